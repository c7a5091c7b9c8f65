/*
 * Watches for the player along two horizontal rays cast in the facing direction. The sight ray
 * only logs a detection. The attack ray sets the Animator's isAttacking flag, which AttackEnd
 * clears again. Flip turns the object 180 degrees about Y and negates facingDir, which sets the
 * direction of both rays and of the gizmo lines.
 */
using UnityEngine;

public class Ogre : MonoBehaviour
{
    [Header("Colission info")]
    [SerializeField] Transform playerCheck;
    [SerializeField] float playerCheckDistance;
    [SerializeField] Transform playerCheckForAttack;
    [SerializeField] float playerCheckDistanceForAttack;
    [SerializeField] LayerMask whatIsPlayer;

    public int facingDir { get; private set; } = 1;
    bool facingRight = true;

    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (IsPlayerDetected())
        {
            Debug.Log("Player Found");
        }

        if (IsPlayerDetectedForAttack() == true)
        {
            Debug.Log("Player Found to Attack");
            anim.SetBool("isAttacking", true);
        }
    }

    public void Flip()
    {
        facingDir *= -1;
        facingRight = !facingRight;
        transform.Rotate(0f, 180f, 0f);
    }

    /// <summary>
    /// Flips only when the sign of _x opposes the current facing; an _x of 0 leaves the facing
    /// unchanged.
    /// </summary>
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

    /// <summary>
    /// The ray has no layer mask, so it reports the player only when the first collider it meets is
    /// Player-tagged. Any collider in between hides the player.
    /// </summary>
    bool IsPlayerDetected()
    {
        RaycastHit2D isPlayer = Physics2D.Raycast(playerCheck.position, Vector2.right * facingDir, playerCheckDistance);
        if (isPlayer.collider != null && isPlayer.collider.CompareTag("Player"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Masked with whatIsPlayer, so colliders on other layers are ignored. RaycastHit2D converts to
    /// true when a collider was hit.
    /// </summary>
    public bool IsPlayerDetectedForAttack()
    {
        RaycastHit2D isPlayerDetectedForAttack = Physics2D.Raycast(playerCheckForAttack.position, Vector2.right * facingDir, playerCheckDistanceForAttack, whatIsPlayer);
        return isPlayerDetectedForAttack;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawLine(playerCheck.position, new Vector3(playerCheck.position.x + playerCheckDistance * facingDir, playerCheck.position.y));
        Gizmos.DrawLine(playerCheckForAttack.position, new Vector3(playerCheckForAttack.position.x + playerCheckDistanceForAttack * facingDir, playerCheckForAttack.position.y));
    }

    /// <summary>
    /// Clears the attack flag; the next frame with the player still in attack range sets it again.
    /// </summary>
    void AttackEnd()
    {
        anim.SetBool("isAttacking", false);
    }
}
