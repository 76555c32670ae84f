/*
 * Picks the player's animator Status each frame while alive, places the fire slot for facing and
 * crouch, and fires on F with a 0.5 s cooldown. Later checks override earlier ones. Die sets
 * playerDead, which also stops PlayerMove, and removes the object after 0.6 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public enum AnimationStatus
{
    Idl, 
    Walk,
    Jump,
    Sit,
    Fire,
    Damage,
    Die,
}
public class PlayerAnimation : MonoBehaviour
{
    public AnimationStatus Status
    {
        get => (AnimationStatus)_anim.GetInteger("Status");
        set => _anim.SetInteger("Status", (int)value);
    }

    [SerializeField]
    private Transform FireSlot;
    [SerializeField]
    private GameObject originBullet;
    private GameObject _bullet;
    private PlayerMove _playerMove;
    /// <summary>
    /// Time.time of the last shot; the cooldown is measured from it.
    /// </summary>
    private float _time;

    public bool playerDead;
    public Animator _anim;
    
    void Start()
    {
        _anim = GetComponent<Animator>();
        _playerMove = GetComponent<PlayerMove>();
    }
    void Update()
    {
        if(!playerDead){
            // The order decides the result: holding D while airborne skips Walk and ends as Jump,
            // and holding S as well ends as Sit.
            if (_playerMove.player.velocity.y == 0)
            {
                Status = AnimationStatus.Idl;
            }
            // Facing is read from the second sprite here and from the first elsewhere; PlayerMove
            // flips both together.
            if (_playerMove.playerSprite[1].flipX == true)
            {
                FireSlot.localPosition = new Vector2(-1.34f, 0.37f);
            }
            else
            {
                FireSlot.localPosition = new Vector2(1.34f, 0.37f);
            }

            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
            {
                if (_playerMove.isGrounded() && _playerMove.isMove)
                {
                    Status = AnimationStatus.Walk;
                }
            }
            if (!_playerMove.isGrounded())
            {
                Status = AnimationStatus.Jump;
            }
            if (Input.GetKey(KeyCode.S))
            {
                Status = AnimationStatus.Sit;
                //change direction fireslot
                if (_playerMove.playerSprite[0].flipX)
                {
                    // This is added to the base position set above in the same frame, so it does
                    // not accumulate: facing left gives (-1.34, 0.37) + (0.2, -0.65) = (-1.14,
                    // -0.28).
                    FireSlot.localPosition += new Vector3(0.2f, -0.65f);
                }
                else
                {
                    FireSlot.localPosition += new Vector3(-0.2f, -0.65f);
                }
            }
            // The Fire status is set even when the cooldown blocks the shot.
            if (Input.GetKeyDown(KeyCode.F) && _playerMove.isGrounded())
            {
                SpawnBullet();
                Status = AnimationStatus.Fire;
            }
        }
    }

    private void SpawnBullet()
    {
        if (Time.time - _time > 0.5f)
        {
            _bullet = Instantiate(originBullet, transform.position + new Vector3(1.2f, 0.37f), Quaternion.identity);
            if (_playerMove.playerSprite[0].flipX == true)
            {
                _bullet.transform.position = transform.position + new Vector3(-1.2f, 0.37f);
                _bullet.transform.rotation = new Quaternion(0, 180, 0, 0);
            }
            // Status still holds this frame's earlier choice, so a crouching shot moves 0.2 left
            // and 0.7 down: facing right, it spawns at position + (1.0, -0.33).
            if (Status == AnimationStatus.Sit)
            {
                _bullet.transform.position = _bullet.transform.position + new Vector3(-0.2f, -0.7f);
            }
            _time = Time.time;
        }
    }
    public void Die()
    {
        Status = AnimationStatus.Die;
        playerDead = true;
        StartCoroutine(DestroyPlayer());
    }
    IEnumerator DestroyPlayer()
    {
        yield return new WaitForSeconds(0.6f); 
        Destroy(gameObject);
    }
}
