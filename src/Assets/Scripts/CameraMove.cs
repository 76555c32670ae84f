/*
 * Holds the camera 1 unit above and 9 units back from Target, and stops moving once Target is
 * destroyed.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    [SerializeField]
    private GameObject Target;
    void Update()
    {
        if (Target != null)
        {
            transform.position = Target.transform.position + new Vector3(0, 1, -9);            
        }
    }
}
