/*
 * When a Bullet enters this trigger, it tints the child sprite green, starts Object's Destroy
 * animation, removes BlasterTrigger at once and destroys Object half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyBlaster : MonoBehaviour
{
    [SerializeField]
    private GameObject Object;
    [SerializeField]
    private GameObject BlasterTrigger;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Bullet>() != null)
        {
            gameObject.GetComponentInChildren<SpriteRenderer>().color = Color.green;
            Object.GetComponent<Animator>().SetBool("Destroy",true);
            Destroy(BlasterTrigger);
            StartCoroutine(DestroyBlast());
        }
    }
    IEnumerator DestroyBlast(){
        // The delay gives the Destroy animation time to play before Object disappears.
        yield return new WaitForSeconds(0.5f); 
        Destroy(Object);
    }
}
