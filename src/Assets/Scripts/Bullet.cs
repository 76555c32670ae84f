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
        Physics2D.IgnoreLayerCollision(8,9);
        Physics2D.IgnoreLayerCollision(8,8);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<EnemyController>())
        {
            var enemyController = other.GetComponent<EnemyController>();
            enemyController.Die();
        }
        if (other.GetComponent<UseDoor>())
        {
            var _door = other.GetComponent<UseDoor>();
            _door.OpenDoor();
        }
        if (other.GetComponent<PlayerHp>())
        {
            var _player = other.GetComponent<PlayerHp>();
            _player.GetDamage(1);
        }
        DestroyBullet();

    }

    void DestroyBullet()
    {
        Destroy(gameObject);
    }
}
