/*
 * Enables the EnemyController on this object or a parent whenever this renderer becomes visible.
 */
using UnityEngine;

public class isActive : MonoBehaviour
{
    private void OnBecameVisible()
    {
        gameObject.GetComponentInParent<EnemyController>().enabled = true;
    }
}
