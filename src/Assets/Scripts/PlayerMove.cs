/*
 * Moves the player from keyboard input until PlayerAnimation marks it dead. FixedUpdate walks left
 * or right on A/D unless crouching, and Update jumps on a W press when grounded. isGrounded probes
 * below the collider with three short rays. Run also samples x positions to set isMove, which the
 * walk animation needs.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public Rigidbody2D player;
    private PlayerAnimation _anim;
    /// <summary>
    /// Run and PlayerAnimation index the first two child sprites, so at least two are expected.
    /// </summary>
    public SpriteRenderer[] playerSprite;
    private List<float> _movementDirection;
    public bool isMove{
        get; private set;
    }
    public float moveSpeed = 5f;
    public float jumpSpeed = 4f;
    void Start()
    {
        player = GetComponent<Rigidbody2D>();
        playerSprite = GetComponentsInChildren<SpriteRenderer>();
        _movementDirection = new List<float>();
        _anim = GetComponent<PlayerAnimation>();
    }
    void FixedUpdate()
    {
        if(!_anim.playerDead){
            if (Input.GetKey( KeyCode.A) || Input.GetKey( KeyCode.D))
            {
                // The Sit status, set by PlayerAnimation, blocks horizontal movement.
                if(_anim.Status != AnimationStatus.Sit){
                    Run();
                }
            }
        }
    }
    void Update()
    {
        if(!_anim.playerDead){
            if(isGrounded()){
                if(player.velocity.y == 0 && Input.GetKeyDown(KeyCode.W)){
                    Jump();
                }
            }
        }
    }
    void Run(){
        // Both directions move moveSpeed times the step; inside FixedUpdate, Time.deltaTime is the
        // fixed step, so 5 * 0.02 gives 0.1 units.
        if(Input.GetKey(KeyCode.A)){
            Vector3 direction = Vector2.left;
            transform.Translate( direction * moveSpeed * Time.deltaTime);
            playerSprite[0].flipX = true;
            playerSprite[1].flipX = true;
        }
        else if(Input.GetKey(KeyCode.D)){
            Vector3 direction = Vector2.right;
            transform.position = Vector3.MoveTowards(transform.position , transform.position + direction, moveSpeed * Time.deltaTime); 
            playerSprite[0].flipX = false;
            playerSprite[1].flipX = false;            
        }
        _movementDirection.Add(transform.position.x);
        if(_movementDirection.Count > 3){
            // Four calls are sampled, but only the second and third are compared: x values 2.0,
            // 2.1, 2.1, 2.2 give isMove false.
            isMove = CheckMove(_movementDirection[1],_movementDirection[2]);
            _movementDirection.Clear();
        }
    }
    void Jump()
    {
        player.AddForce(transform.up * jumpSpeed, ForceMode2D.Impulse);
    }
    
    public bool isGrounded(){
        List<Vector3> PointCheker = new List<Vector3>();
        float distanceToGround = 0.02f;
        // Probes sit on the collider's bottom edge at its centre and 0.53 units to either side,
        // and each casts 0.02 units down.
        Vector2 heroRight = GetComponent<Collider2D>().bounds.center + new Vector3(0.53f, -GetComponent<Collider2D>().bounds.size.y/2);
        Vector2 heroLeft = GetComponent<Collider2D>().bounds.center + new Vector3(-0.53f, -GetComponent<Collider2D>().bounds.size.y/2);
        Vector2 heroMiddle = GetComponent<Collider2D>().bounds.center + new Vector3(0, -GetComponent<Collider2D>().bounds.size.y/2);

        PointCheker.Add(heroMiddle);
        PointCheker.Add(heroRight);
        PointCheker.Add(heroLeft);

        foreach (Vector2 vectorcheck in PointCheker)
        {
            if (Physics2D.Raycast(vectorcheck, Vector2.down, distanceToGround).collider != null)
            {
                // A hit counts only at zero vertical velocity, so any rising or falling reads as
                // not grounded.
                if(player.velocity.y == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private bool CheckMove(float startPos, float endPos)
    {
        if(startPos != endPos)
            return true;
        return false;

    }
}
