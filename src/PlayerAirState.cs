using UnityEngine;

public class PlayerAirState : PlayerState
{
    public PlayerAirState(Player _player, PlayerStateMachine _stateMachine, string _animBoolName) : base(_player, _stateMachine, _animBoolName)
    {
    }

    public override void Update()
    {
        base.Update();

        if (xInput != 0)
        {
            // Steers as the jump state does.
            player.SetVelocity(player.moveSpeed / player.jumpMoveSpeed * xInput, rb.velocity.y);
        }

        if (player.IsGroundDetected() || player.IsStairsGroundDetected())
        {
            stateMachine.ChangeState(player.idleState);
        }
    }
}
