/*
 * Each time a PlayerMove collider enters the trigger, spawns one blaster shot 0.9 units below
 * Blaster.
 */
using UnityEngine;

public class UseBlaster : MonoBehaviour
{
    [SerializeField]
    private GameObject Blaster;
    [SerializeField]
    private GameObject BlasterBullet;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<PlayerMove>())
        {
            Instantiate(BlasterBullet, Blaster.transform.position + new Vector3(0, -0.9f),Quaternion.identity);
        }
    }
}
