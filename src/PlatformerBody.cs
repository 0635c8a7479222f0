/*
 * Moves a 2D body by hand each physics step rather than through Rigidbody2D forces. Move applies
 * horizontal acceleration and friction, then jumping and ground detection, then gravity, and
 * finally calls MovePosition with the accumulated Velocity. Ground contact comes from two downward
 * raycasts against the Ground mask, and walls and ceilings from rays against the layers named
 * Ground and Bullet. Grounded, _jumping and _checkGround form the jump state shared by HandleJump
 * and Move. Awake caches the components and Start derives the ground mask and falling gravity
 * before the first FixedUpdate.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D), typeof(Collider2D))]
public class PlatformerBody : MonoBehaviour
{   
    protected Rigidbody2D _body;
    protected Collider2D _col;
    public LayerMask Ground;

    // Jump Vars
    protected bool _jumping;
    public bool PressedJump;


    [Header("Essentials")]
    public bool UseGravity = true;
    public float Gravity = -50;
    public float HighGravityMultiplyer = 1.6f;
    /// <summary>
    /// Replaced in Start by Gravity * HighGravityMultiplyer (-50 * 1.6 = -80 by default) and
    /// applied whenever the body is not rising in a jump.
    /// </summary>
    protected float _highGravity = -80;
    public Vector2 Velocity = Vector2.zero;
    protected int _groundLayer;


    [Header("Jump")]
    public float JumpVelocity = 20;
    public float CheckGroundDistance = 1;
    public float MaxFallSpeed = 15;
    public float AirAcceleration = 25;
    public float GroundAcceleration = 50;
    public float MaxHorizontalSpeed = 15;
    
    [Header("Movement")]
    [HideInInspector]
    public float xInput ;
    [HideInInspector]
    public float yInput;
    [HideInInspector]
    public float LastXInput;
    public Vector2 Direction = Vector2.right;
    protected float HorizontalMomentum;
    [Range(0, 1)]
    public float FloorFriction = 1;

    public bool Grounded;
    /// <summary>
    /// Off while leaving the floor after a jump so the body is not re-grounded on the first frame;
    /// HandleJump turns it back on once Velocity.y is negative.
    /// </summary>
    protected bool _checkGround = true;
    /// <summary>
    /// True only if a downward ray from either side, inset 0.1 from the collider edges, hits the
    /// ground mask within CheckGroundDistance and the collider is touching a ground layer.
    /// </summary>
    protected virtual bool CheckGround(Vector3 position)
    {
        Vector2 leftOffset = Vector2.left * (_col.bounds.extents.x-0.1f);

        Debug.DrawRay(position.xy() + leftOffset, Vector2.down * CheckGroundDistance, Color.red);
        Debug.DrawRay(position.xy() - leftOffset, Vector2.down * CheckGroundDistance, Color.red);

        bool grounded = (Physics2D.Raycast(position.xy() + leftOffset,
                                           Vector2.down, CheckGroundDistance, _groundLayer)
                      || Physics2D.Raycast(position.xy() - leftOffset,
                                           Vector2.down, CheckGroundDistance, _groundLayer));

        if(grounded && _col.IsTouchingLayers(_groundLayer))
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Being grounded while the two 0.5-long side rays hit at different heights is treated as
    /// standing on a slope.
    /// </summary>
    protected bool CheckSlant(Vector3 position)
    {
        Vector2 leftOffset = Vector2.left * (_col.bounds.extents.x-0.1f);
        float distance = 0.5f;

        Debug.DrawRay(position.xy() + leftOffset, Vector2.down * CheckGroundDistance, Color.red);
        Debug.DrawRay(position.xy() - leftOffset, Vector2.down * CheckGroundDistance, Color.red);

        RaycastHit2D leftHit = Physics2D.Raycast(position.xy() + leftOffset,
                                           Vector2.down, distance, _groundLayer);

        RaycastHit2D rightHit = Physics2D.Raycast(position.xy() - leftOffset,
                                           Vector2.down, distance, _groundLayer);

        if(leftHit.point.y != rightHit.point.y && Grounded)
        {
           return true;
        }

        return false;
    }
    protected virtual bool CheckWalls()
    {
        // Built from layer names, not from the Ground field, so walls and ceilings include
        // Bullet-layer objects.
        int mask = 1 << LayerMask.NameToLayer("Ground")
           | 1 << LayerMask.NameToLayer("Bullet");

        Debug.DrawRay(transform.position, Vector2.up * _col.bounds.extents.y, Color.yellow);

        RaycastHit2D upHit = Physics2D.Raycast(transform.position, Vector2.up * _col.bounds.extents.y, 1f, mask);
                                  
        if(upHit && _col.IsTouchingLayers(mask))
        {
            Velocity.y = 0;
        }
       
        
        float distance = .5f;

        // Unit vector along the sign of Velocity.x, e.g. -7 becomes (-1, 0); walls ahead are
        // looked for 0.5 units away.
        Vector2 forward = (Vector2.right * Velocity.x).normalized;

        Debug.DrawRay(transform.position, forward, Color.magenta);
        RaycastHit2D forwardHit = Physics2D.Raycast(transform.position.xy(), forward, distance, mask);

        if (forwardHit)
        {
            return true;
        }

        return false;
    }

    protected virtual void HandleHorizontalMovement()
    {
 
        if (xInput == 0  || xInput != LastXInput)
        {
            if(Grounded)
            {
                // The damping velocity is rebuilt from Velocity.x every step, so no damping state
                // carries over; FloorFriction 0 starts it at zero.
                float velocityX = -Velocity.x * FloorFriction * 20;
                Velocity.x = Mathf.SmoothDamp(Velocity.x, 0, ref velocityX, 1, MaxHorizontalSpeed, Time.fixedDeltaTime);            }
        }
   
        if(Grounded)
        {
            // Kept only on the ground, so in the air a change from the last grounded input still
            // counts as changed.
            LastXInput = xInput;
        }

        if(Grounded)
        {
            HorizontalMomentum = xInput * GroundAcceleration;
            // With xInput 1, GroundAcceleration 50 and a 0.02 s step, speed rises 1 per step; from
            // 14.5 the target 15.5 is capped to 15.
            float target = Velocity.x + HorizontalMomentum * Time.fixedDeltaTime;

            if(xInput > 0)
            {
                Velocity.x = target < MaxHorizontalSpeed ? target : MaxHorizontalSpeed;
            }
            else if (xInput < 0)
            {
                Velocity.x = target > -MaxHorizontalSpeed ? target : -MaxHorizontalSpeed;
            }
        }
        else //in air
        {
                HorizontalMomentum = xInput * AirAcceleration;
                float target = Velocity.x + HorizontalMomentum * Time.fixedDeltaTime;
                if(xInput > 0)
                {
                    Velocity.x = Mathf.Min(target, MaxHorizontalSpeed); 
                }
                else if (xInput < 0)
                {
                    Velocity.x = Mathf.Max(target, -MaxHorizontalSpeed);
                }

                if (xInput == 0 || xInput != LastXInput)
                {
                    // In the air, damping starts only above MaxHorizontalSpeed, so releasing input
                    // keeps any speed within the limit.
                    if(Velocity.x > MaxHorizontalSpeed || Velocity.x < - MaxHorizontalSpeed)
                    {   
                        float velocityX = -Velocity.x * FloorFriction * 10;
                        Velocity.x = Mathf.SmoothDamp(Velocity.x, 0, ref velocityX, 1, MaxHorizontalSpeed * 2, Time.fixedDeltaTime);
                    }
                }
        }

        if(CheckWalls())
        {
            Velocity.x = 0;
        }

    }

    protected virtual void HandleJump()
    {
        // PressedJump is cleared only here, so a press made in the air stays pending and fires on
        // the first grounded step.
        if (PressedJump && Grounded)
        {
            PressedJump = false;
            Velocity.y = JumpVelocity;
            _jumping = true;
            Grounded = false;
            _checkGround = false;
        }

        if (Velocity.y < 0)
        {
            _checkGround = true;
        }

        if (_checkGround)
        {
            if (CheckGround(transform.position))
            {
                Grounded = true;
                _jumping = false;
                // Move adds gravity right after this, leaving Velocity.y at -1.6 with defaults and
                // a 0.02 s step, which re-enables the ground check on the next step.
                Velocity.y = 0;
                _checkGround = false;
            }
            else
            {
                Grounded = false;
                _checkGround = true;
            }
        }
    }

    protected virtual void Move()
    {

        HandleHorizontalMovement();

        HandleJump();

        if (_jumping)
        {
            // Rising uses Gravity and falling uses _highGravity: with defaults at 0.02 s, a jump
            // of 20 loses 1 per step for 20 steps, then falls 1.6 faster each step, capped at
            // MaxFallSpeed.
            if (Velocity.y > 0)
            {
                Velocity.y = Mathf.Max(Velocity.y + Gravity * Time.fixedDeltaTime, -MaxFallSpeed);
            }
            else
            {
                Velocity.y = Mathf.Max(Velocity.y + _highGravity * Time.fixedDeltaTime, -MaxFallSpeed);
            }

        }
        else
        {
            float hGravity = _highGravity * Time.fixedDeltaTime;
            if(Velocity.y + hGravity < -MaxFallSpeed)
            {
                Velocity.y = -MaxFallSpeed;
            }
            else
            {
                Velocity.y += hGravity;
            }
        }


        // For example, Velocity (15, 0) at a 0.02 s step moves the body 0.3 units right per step.
        Vector2 target = transform.position.xy() + Velocity * Time.fixedDeltaTime;
        _body.MovePosition(target);
        
    }

    protected void Awake()
    {
        _body = GetComponent<Rigidbody2D>();
        _col = GetComponent<Collider2D>();
    }

    protected void Start()
    {
        _groundLayer = Ground.value; 
        _highGravity = Gravity * HighGravityMultiplyer;
    }


    protected void Update()
    {
        
    }

    protected void FixedUpdate()
    {
       Move();
    }
}
