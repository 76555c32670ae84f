/*
 * Destroys the parent object once this renderer is no longer visible to any camera.
 */
using UnityEngine;

public class VisibleBullet : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        Destroy(transform.parent.gameObject);
    }
}
