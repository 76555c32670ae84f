/*
 * A shot that moves along its rotated x axis at speed per second. It is removed after 3 seconds or
 * on its first trigger contact. On contact it kills an EnemyController, opens a UseDoor or costs a
 * PlayerHp one heart.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed = 5.0f;
    void Start()
    {
        Invoke("DestroyBullet", 3f);
    }
    void Update()
    {
        transform.Translate(transform.TransformDirection(transform.right) * speed * Time.deltaTime);
        // Turns off collisions between layers 8 and 9 and within layer 8; this is global physics
        // state and is set again every frame.
        Physics2D.IgnoreLayerCollision(8,9);
        Physics2D.IgnoreLayerCollision(8,8);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<EnemyController>())
        {
            other.GetComponent<EnemyController>().Die();
        }
        if (other.GetComponent<UseDoor>())
        {
            other.GetComponent<UseDoor>().OpenDoor();
        }
        if (other.GetComponent<PlayerHp>())
        {
            other.GetComponent<PlayerHp>().GetDamage(1);
        }
        DestroyBullet();

    }

    void DestroyBullet()
    {
        Destroy(gameObject);
    }
}
