/*
 * OpenDoor tints this object green and disables its own collider and the door's. It shows
 * openDoorSprite shifted 0.5 right at unit scale, or clears the door sprite if none is set.
 */
using UnityEngine;

public class UseDoor : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer Door;
    public Sprite openDoorSprite;
    public void OpenDoor(){
        GetComponentInChildren<SpriteRenderer>().color = Color.green;
        GetComponent<Collider2D>().enabled = false;
        if(openDoorSprite != null){
            Door.sprite = openDoorSprite;
            Door.transform.position = Door.transform.position + new Vector3(0.5f,0);
            Door.transform.localScale = Vector3.one;
        }
        else{
            Door.sprite = null;
        }
        Door.GetComponent<Collider2D>().enabled = false;
        
    }
}
