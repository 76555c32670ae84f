/*
 * Moves a blaster shot along its negative up axis at speed per second and, on any trigger contact,
 * costs a PlayerHp five hearts.
 */
using UnityEngine;

public class BlasterBulleltMove : MonoBehaviour
{
    public float speed = 8f;
    void Update()
    {
        transform.Translate(-transform.up * speed * Time.deltaTime);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<PlayerHp>())
        {
            other.GetComponent<PlayerHp>().GetDamage(5);
        }
        // The shot is removed on every trigger contact, whatever it hit.
        Destroy(gameObject);
    }
}
