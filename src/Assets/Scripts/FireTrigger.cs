/*
 * Enables the linked enemy when a PlayerMove collider enters this trigger and disables it when
 * that collider leaves; a destroyed enemy is skipped.
 */
using UnityEngine;

public class FireTrigger : MonoBehaviour
{
    [SerializeField]
    private EnemyController Enemy;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.GetComponent<PlayerMove>() && Enemy != null){
            Enemy.enabled = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.GetComponent<PlayerMove>() && Enemy != null){
            Enemy.enabled = false;
        }
    }
}
