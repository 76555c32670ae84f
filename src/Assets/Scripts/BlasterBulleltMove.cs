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
            var _player = other.GetComponent<PlayerHp>();
            _player.GetDamage(5);
        }
        Destroy(gameObject);
    }
}
