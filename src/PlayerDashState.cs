using UnityEngine;

public class PlayerDashState : PlayerState
{
    float dashTimer;

    public PlayerDashState(Player _player, PlayerStateMachine _stateMachine, string _animBoolName) : base(_player, _stateMachine, _animBoolName)
    {
    }

    public override void Enter()
    {
        base.Enter();

        dashTimer = player.dashDuration;
        player.isDashing = true;
    }

    public override void Exit()
    {
        base.Exit();

        player.SetVelocity(0, rb.velocity.y);
        player.isDashing = false;
        // Opens the window in which a jump uses whileDashJumpForce; CheckForJumpInput counts it
        // down.
        player.canAfterDashJump = true;
        player.whileDashJumpUsageTimer = player.whiteDashJumpDuration;
    }

    public override void Update()
    {
        base.Update();

        player.SetVelocity(player.dashSpeed * player.dashDir, 0);

        dashTimer -= Time.deltaTime;
        if (dashTimer < 0)
        {
            stateMachine.ChangeState(player.idleState);
        }
    }
}
