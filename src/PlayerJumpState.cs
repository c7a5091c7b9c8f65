/*
 * Jump state: Enter launches the player upward and charges jump stamina. Update lets a held Space
 * raise the jump height for up to jumpTime seconds, steers horizontally, and hands off to the air
 * state once vertical velocity turns negative.
 */
using UnityEngine;

public class PlayerJumpState : PlayerState
{
    bool isSecondJump;
    public PlayerJumpState(Player _player, PlayerStateMachine _stateMachine, string _animBoolName) : base(_player, _stateMachine, _animBoolName)
    {

    }

    public override void Enter()
    {
        base.Enter();
        // Entering while airborne without the after-dash allowance counts as a second jump, which
        // skips the held-Space boost in Update.
        isSecondJump = !player.IsGroundDetected() && !player.canAfterDashJump;


        player.isJumping = true;
        player.jumpTimer = 0;

        if(!player.canAfterDashJump)
        {
            rb.velocity = new Vector2(rb.velocity.x, player.jumpForce);
        }
        else if (player.canAfterDashJump)
        {
            rb.velocity = new Vector2(rb.velocity.x, player.whileDashJumpForce);
        }
        player.whileDashJumpUsageTimer = 0;
        player.playerStamina.StaminaUpdate(player.jumpStaminaTaker);


    }
    public override void Exit()
    {
        base.Exit();
        player.isJumping = false;
    }

    public override void Update()
    {
        base.Update();

        if(player.isJumping && !isSecondJump)
        {
            player.jumpTimer += Time.deltaTime;
            if(Input.GetKey(KeyCode.Space) && player.jumpTimer < player.jumpTime)
            {
                // The velocity follows v = sqrt(2·g·h). Holding Space halfway through jumpTime
                // targets the midpoint between the minimum and maximum jump heights. Releasing
                // Space or running out of time ends the boost for this jump.
                float jumpForceFactor = player.jumpTimer / player.jumpTime;
                float jumpHeight = Mathf.Lerp(player.minJumpHeight, player.maxJumpHeight, jumpForceFactor);

                rb.velocity = new Vector2(rb.velocity.x, Mathf.Sqrt(2 * Mathf.Abs(Physics2D.gravity.y) * jumpHeight));

            }
            else
            {
                player.isJumping = false;
            }
        }

        if(xInput != 0)
        {
            player.SetVelocity(player.moveSpeed / player.jumpMoveSpeed * xInput, rb.velocity.y);
        }

        if (rb.velocity.y < 0)
        {
            stateMachine.ChangeState(player.airState);
        }
    }

    
}
