/*
 * Central player component: it holds the health, stamina, movement and ability settings that other
 * scripts read and write, and it runs a state machine of movement states. Awake builds each state.
 * Start fetches components, fills health and stamina and enters idle. Update advances the current
 * state, checks sneak, dash, jump, climb and death input in that order, then clamps health and
 * stamina to their maximums. Ground detection casts three downward rays, and SetVelocity moves the
 * body and turns the player toward the x direction.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Set to the first Player whose Start runs; a later Player destroys its own GameObject.
    /// </summary>
    public static Player Instance;

    public PlayerStamina playerStamina;
    public PlayerHealth playerHealth;

    [Header("Health info")]
    public float maxHealth = 100;
    /// <summary>
    /// Amount KillingGround removes from health on each touch.
    /// </summary>
    public float voidHealthTaker = 25;

    [Header("Stamina info")]
    public float maxStamina = 80;

    [Header("Position")]
    public Vector2 lastPositionWhileOnGround;
    public bool groundCheckLeftGrounded;
    public bool groundCheckRightGrounded;

    [Header("Death info")]
    public Vector2 respawnPoint;
    /// <summary>
    /// Written by respawn trigger objects; a damaged but living player is moved here.
    /// </summary>
    public Vector2 damageRespawnPoint;
    public bool isDead;
    public float currentHealth;
    public float currentStamina;

    public float jumpStaminaTaker;

    /// <summary>
    /// While false, input checks are skipped and Update zeroes the body's velocity every frame.
    /// </summary>
    public bool canMove = true;


    [Header("Move info")]
    public float sneakSpeed;
    public bool isSneaking;
    public float moveSpeed;
    public float jumpMoveSpeed;

    [Header("Climb info")]
    public float climbSpeed;
    public bool canClimb;
    public bool isClimbing;

    [Header("Climb jump info")]
    public bool canAfterClimbJump;

    [Header("Jump info")]
    public float jumpForce;
    public bool isJumping;
    public float jumpTimer;
    public bool canSecondJump;
    public float maxJumpHeight = 4;
    public float minJumpHeight = 2;
    public float jumpTime = 0.05f;
    public float gravityScale = 3.5f;


    [Header("Dash jump info")]
    public float whileDashJumpForce;
    public float whileDashJumpUsageTimer;
    public float whiteDashJumpDuration;
    public bool canAfterDashJump;

    [Header("Dash info")]
    [SerializeField] private float dashCooldown;
    private float dashUsageTimer;
    public float dashSpeed;
    public float dashDuration;
    public float dashDir { get; private set; }
    public bool isDashing;

    [Header("Abilities")]
    public bool dashUnlocked;
    public bool doubleJumpUnlocked;

    [Header("Colission info")]
    [SerializeField] private Transform groundCheckLeft;
    [SerializeField] private Transform groundCheckMiddle;
    [SerializeField] private Transform groundCheckRight;
    [SerializeField] private float groundCheckDistanceLeft;
    [SerializeField] private float groundCheckDistanceMiddle;
    [SerializeField] private float groundCheckDistanceRight;
    [SerializeField] private Transform wallCheck;
    [SerializeField] private float wallCheckDistance;
    [SerializeField] private LayerMask groundLayerMask;
    [SerializeField] private LayerMask stairsGroundLayerMask;

    #region Components

    public Rigidbody2D rb { get; private set; }
    public Animator anim { get; private set; }
    #endregion

    #region States

    public PlayerStateMachine stateMachine { get; private set; }
    public PlayerIdleState idleState { get; private set; }
    public PlayerMoveState moveState { get; private set; }
    public PlayerJumpState jumpState { get; private set; }
    public PlayerAirState airState { get; private set; }
    public PlayerDashState dashState { get; private set; }
    public PlayerPrimaryAttack primaryAttack { get; private set; }
    public PlayerClimbState climbState { get; private set; }
    public PlayerSneakState sneakState { get; private set; }

    /// <summary>
    /// States are built in Awake so they exist before any Start. airState reuses the Jump animation
    /// bool.
    /// </summary>
    private void Awake()
    {
        stateMachine = new PlayerStateMachine();
        idleState = new PlayerIdleState(this, stateMachine, "Idle");
        moveState = new PlayerMoveState(this, stateMachine, "Move");
        jumpState = new PlayerJumpState(this, stateMachine, "Jump");
        airState = new PlayerAirState(this, stateMachine, "Jump");
        dashState = new PlayerDashState(this, stateMachine, "Dash");
        climbState = new PlayerClimbState(this, stateMachine, "Climb");
        sneakState = new PlayerSneakState(this, stateMachine, "Sneak");
        primaryAttack = new PlayerPrimaryAttack(this, stateMachine, "Attack");
    }
    /// <summary>
    /// rb and the other components are assigned only here, so other scripts cannot use them before
    /// this Start has run.
    /// </summary>
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        playerStamina = GetComponent<PlayerStamina>();
        playerHealth = GetComponent<PlayerHealth>();
        currentHealth = maxHealth;
        currentStamina = maxStamina;

        // Overwrites any inspector value with the point used after death.
        respawnPoint = new Vector2(-67, 3);

        stateMachine.Initialize(idleState);

        // The duplicate check runs after this copy has already entered idle. A duplicate then
        // destroys its whole GameObject, and the kept instance survives scene loads.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    void Update()
    {
        stateMachine.currentState.Update();

        // Shift while walking on the ground means sneak; CheckForClimbInput runs later in the same
        // frame, so while climbable the climb state wins.
        if (canMove && stateMachine.currentState == moveState && Input.GetKey(KeyCode.LeftShift) && IsGroundDetected())
        {
            stateMachine.ChangeState(sneakState);
        }

        if (canMove)
        {
            CheckForDashInput();
            CheckForJumpInput();
            CheckForClimbInput();
            CheckForDeath();
        }

        // Holds the player still while canMove is false, as during KillingGround's cooldown.
        if (!canMove)
        {
            rb.velocity = new Vector2(0, 0);
        }

        // Clamping after input handling catches overshoots, such as regeneration adding 1 to 79.5
        // stamina and reaching 80.5.
        if (currentStamina > maxStamina)
        {
            currentStamina = maxStamina;
        }

        if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
    }

    /// <summary>
    /// Runs only while canMove is true. It moves the player to respawnPoint and refills health and
    /// stamina in one frame.
    /// </summary>
    void CheckForDeath()
    {
        if (isDead)
        {
            rb.position = respawnPoint;
            currentHealth = maxHealth;
            currentStamina = maxStamina;
            isDead = false;
        }
    }

    /// <summary>
    /// A climb starts only inside a Climb-tagged trigger with Left Shift held, and never restarts
    /// while already climbing.
    /// </summary>
    void CheckForClimbInput()
    {
        if (canClimb && Input.GetKey(KeyCode.LeftShift) && stateMachine.currentState != climbState)
        {
            stateMachine.ChangeState(climbState);
        }
    }

    public void AnimationTrigger()
    {
        stateMachine.currentState.AnimationFinishTrigger();
    }

    void CheckForJumpInput()
    {
        // The after-dash jump window counts down by frame time, and canAfterDashJump is cleared
        // once the timer reaches zero or below.
        if (whileDashJumpUsageTimer > 0)
        {
            whileDashJumpUsageTimer -= Time.deltaTime;
        }

        if (whileDashJumpUsageTimer <= 0)
        {
            canAfterDashJump = false;
        }


        // Touching ground ends the after-climb jump that leaving the climb state grants.
        if (IsGroundDetected())
        {
            canAfterClimbJump = false;
        }

        // A jump needs at least jumpStaminaTaker stamina. Horizontal speed is zeroed first, and
        // because x is 0, SetVelocity leaves the facing unchanged.
        if (Input.GetKeyDown(KeyCode.Space) && currentStamina >= jumpStaminaTaker)
        {
            SetVelocity(0, rb.velocity.y);

            // Order matters. A grounded or stairs jump consumes nothing. A double jump consumes
            // canSecondJump. An after-climb jump consumes both flags, so each airborne chance is
            // used once.
            if (IsGroundDetected() || IsStairsGroundDetected())
            {
                stateMachine.ChangeState(jumpState);
            }
            else if (canSecondJump && doubleJumpUnlocked)
            {
                canSecondJump = false;
                stateMachine.ChangeState(jumpState);
            }
            else if (canAfterClimbJump)
            {
                canSecondJump = false;
                canAfterClimbJump = false;
                stateMachine.ChangeState(jumpState);
            }
        }
    }

    void CheckForDashInput()
    {
        if (dashUnlocked)
        {
            dashUsageTimer -= Time.deltaTime;

            // Example: with dashCooldown 1, a dash sets the timer to 1, and the next dash is
            // accepted once it counts below 0, about one second later. The timer keeps falling
            // between dashes, so a press after a long pause works at once.
            if (Input.GetKeyDown(KeyCode.LeftControl) && dashUsageTimer < 0)
            {
                dashUsageTimer = dashCooldown;
                dashDir = Input.GetAxisRaw("Horizontal");

                // With no horizontal input, the dash goes in the direction the player faces.
                if (dashDir == 0)
                {
                    dashDir = facingDir;
                }

                stateMachine.ChangeState(dashState);
            }
        }
    }
    #endregion

    /// <summary>
    /// Every velocity change made through here also turns the player toward a non-zero x.
    /// </summary>
    public void SetVelocity(float _xVelocity, float _yVelocity)
    {
        rb.velocity = new Vector2(_xVelocity, _yVelocity);
        FlipController(_xVelocity);
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Climb"))
        {
            canClimb = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Climb"))
        {
            canClimb = false;
        }
    }

    /// <summary>
    /// A hit by any one of the three downward rays on groundLayerMask counts as grounded, so
    /// standing half over an edge still counts.
    /// </summary>
    public bool IsGroundDetected()
    {
        if (Physics2D.Raycast(groundCheckLeft.position, Vector2.down, groundCheckDistanceLeft, groundLayerMask))
        {
            return true;
        }
        if (Physics2D.Raycast(groundCheckMiddle.position, Vector2.down, groundCheckDistanceMiddle, groundLayerMask))
        {
            return true;
        }
        if (Physics2D.Raycast(groundCheckRight.position, Vector2.down, groundCheckDistanceRight, groundLayerMask))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same three rays, tested against stairsGroundLayerMask. CheckForJumpInput accepts either
    /// result for a first jump.
    /// </summary>
    public bool IsStairsGroundDetected()
    {
        if (Physics2D.Raycast(groundCheckLeft.position, Vector2.down, groundCheckDistanceLeft, stairsGroundLayerMask))
        {
            return true;
        }
        if (Physics2D.Raycast(groundCheckMiddle.position, Vector2.down, groundCheckDistanceMiddle, stairsGroundLayerMask))
        {
            return true;
        }
        if (Physics2D.Raycast(groundCheckRight.position, Vector2.down, groundCheckDistanceRight, stairsGroundLayerMask))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Draws the three ground rays and the wall check line. The wall line always points toward +x,
    /// whatever the facing.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.DrawLine(groundCheckLeft.position, new Vector3(groundCheckLeft.position.x, groundCheckLeft.position.y - groundCheckDistanceLeft));
        Gizmos.DrawLine(groundCheckMiddle.position, new Vector3(groundCheckMiddle.position.x, groundCheckMiddle.position.y - groundCheckDistanceMiddle));
        Gizmos.DrawLine(groundCheckRight.position, new Vector3(groundCheckRight.position.x, groundCheckRight.position.y - groundCheckDistanceRight));
        Gizmos.DrawLine(wallCheck.position, new Vector3(wallCheck.position.x + wallCheckDistance, wallCheck.position.y));
    }
    #region Flip

    public int facingDir { get; private set; } = 1;
    private bool facingRight = true;
    /// <summary>
    /// Rotating 180 degrees about Y mirrors the player, and facingDir tracks the result as +1 or
    /// -1.
    /// </summary>
    public void Flip()
    {
        facingDir *= -1;
        facingRight = !facingRight;
        transform.Rotate(0f, 180f, 0f);
    }

    public void FlipController(float _x)
    {
        if (_x > 0 && !facingRight)
        {
            Flip();
        }
        else if (_x < 0 && facingRight)
        {
            Flip();
        }
    }
    #endregion
}
