/*
 * Climbing state. On entry it turns gravity off and sets isClimbing. Each frame it moves the
 * player by the inherited xInput and yInput times climbSpeed, and it returns to idle when Left
 * Shift is released or the player leaves the Climb trigger.
 */
using UnityEngine;

public class PlayerClimbState : PlayerState
{
    public PlayerClimbState(Player _player, PlayerStateMachine _stateMachine, string _animBoolName) : base(_player, _stateMachine, _animBoolName)
    {
    }

    public override void Enter()
    {
        base.Enter();

        // With gravity at 0, zero input leaves the player hanging still.
        player.rb.gravityScale = 0;
        player.isClimbing = true;
    }

    public override void Exit()
    {
        base.Exit();
        // Gravity is restored from player.gravityScale, not from the value it had before entry.
        // Leaving the climb grants one after-climb jump until ground is touched.
        player.rb.gravityScale = player.gravityScale;
        player.canAfterClimbJump = true;
        player.isClimbing = false;
    }

    public override void Update()
    {
        base.Update();

        player.SetVelocity(xInput * player.climbSpeed, yInput * player.climbSpeed);

        if (!Input.GetKey(KeyCode.LeftShift))
        {
            stateMachine.ChangeState(player.idleState);
        }
 
        if (!player.canClimb)
        {
            stateMachine.ChangeState(player.idleState);
        }
    }
}
