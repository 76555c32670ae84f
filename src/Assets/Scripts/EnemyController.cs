/*
 * Shooting enemy that stays disabled until FireTrigger or isActive enables it. While alive and
 * enabled it fires every 1.5 s and keeps its fire slot placed for its pose and facing. Die plays
 * the death animation and then removes the enemy. Status reads and writes the Animator's integer
 * Status parameter, so the enum order must match the animator's values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public enum AnimationEnemyStatus{
    Idl,
    Fire,
    Die, 
}
public class EnemyController : MonoBehaviour
{
    public AnimationEnemyStatus Status
    {
        get => (AnimationEnemyStatus)_anim.GetInteger("Status");
        set => _anim.SetInteger("Status", (int)value);
    }
    [SerializeField]
    private GameObject OriginBullet;
    [SerializeField]
    private GameObject FireSlot;
    [SerializeField]
    private Sprite sitSprite;
    [SerializeField]
    private GameObject ObjectBoundTrigget;

    private SpriteRenderer _sprite;
    private Animator _anim;
    private bool isDead;
     /// <summary>
     /// Disabling here also delays Start, so the component lookups and the fire timer begin only on
     /// the first enabled frame.
     /// </summary>
     void Awake(){
        enabled = false;
    }
    void Start()
    {
        _sprite = GetComponentInChildren<SpriteRenderer>();
        _anim = GetComponent<Animator>();
        InvokeRepeating("Fire", 0f, 1.5f);

    }
    void Update()
    {
        // Reset every frame, so the Fire status set by Fire lasts only until the next Update;
        // isDead overrides it further down.
        Status = AnimationEnemyStatus.Idl;
        //отразив спрайт, отразится патрон
        if (_sprite.sprite == sitSprite)
        {
            if (_sprite.flipX == true)
            {
                // The sitting sprite gets a lower fire slot; flipX moves the slot to the left side
                // and mirrors its sprite.
                FireSlot.transform.localPosition = new Vector3(-2.75f, -0.25f);
                FireSlot.GetComponentInChildren<SpriteRenderer>().flipX = true;
            }
            else
            {
                FireSlot.transform.localPosition = new Vector3(-0.03f, -0.25f);
                FireSlot.GetComponentInChildren<SpriteRenderer>().flipX = false;
            }
        }
        else
        {
            if (_sprite.flipX == true)
            {
                FireSlot.transform.localPosition = new Vector3(-3.23f, 0);
                FireSlot.GetComponentInChildren<SpriteRenderer>().flipX = true;
            }
            else
            {
                FireSlot.transform.localPosition = new Vector3(0.45f, 0);
                FireSlot.GetComponentInChildren<SpriteRenderer>().flipX = false;
            }
        }
        if (isDead == true)
        {
            Status = AnimationEnemyStatus.Die;
        }
    }

    /// <summary>
    /// InvokeRepeating keeps calling this while the component is disabled, so enabled is checked to
    /// pause shooting once FireTrigger turns the enemy off.
    /// </summary>
    public void Fire()
    {
        //стрелять автоматом
        if (!isDead && enabled)
        {
            Vector3 firePoint;
            // Offsets are measured from the enemy's position: for example, standing and facing
            // left spawns the shot at position + (-1.5, 0.45).
            if (_sprite.sprite == sitSprite)
            {
                if (_sprite.flipX == true)
                {
                    firePoint = transform.position + new Vector3(-1, 0.17f);
                }
                else
                {
                    firePoint = transform.position + new Vector3(1, 0.17f);
                }
            }
            else
            {
                if (_sprite.flipX == true)
                {
                    firePoint = transform.position + new Vector3(-1.5f, 0.45f);
                }
                else
                {
                    firePoint = transform.position + new Vector3(1.5f, 0.45f);
                }
            }

            GameObject enemybullet = Instantiate(OriginBullet, firePoint, Quaternion.identity);
            if (_sprite.flipX == true)
            {
                // This quaternion is a half turn about y, which mirrors the shot for a left-facing
                // enemy.
                enemybullet.transform.rotation = new Quaternion(0, 180, 0, 0);
            }
            Status = AnimationEnemyStatus.Fire;
        }
    }
    public void Die()
    {
        isDead = true;
        if (ObjectBoundTrigget != null)
        {
            Destroy(ObjectBoundTrigget);
        }
        StartCoroutine(Dead());
    }
    IEnumerator Dead()
    {
        // The 0.65 s delay lets the Die animation play; isDead already stops shooting during it.
        yield return new WaitForSeconds(0.65f); 
        Destroy(gameObject);
    }
}
