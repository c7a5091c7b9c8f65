/*
 * Sneak state. It keeps the isSneaking flag that the move state checks set for as long as it is
 * active and moves at sneakSpeed. It returns to idle when horizontal input stops or Left Shift is
 * released.
 */
using UnityEngine;

public class PlayerSneakState : PlayerState
{

    public PlayerSneakState(Player _player, PlayerStateMachine _stateMachine, string _animBoolName) : base(_player, _stateMachine, _animBoolName)
    {
    }
    public override void AnimationFinishTrigger()
    {
        base.AnimationFinishTrigger();
    }
    public override void Enter()
    {
        base.Enter();
        player.isSneaking = true;
    }
    public override void Exit()
    {
        base.Exit();

        player.isSneaking = false;
    }
    public override void Update()
    {
        base.Update();

        player.SetVelocity(xInput * player.sneakSpeed, rb.velocity.y);

        if (xInput == 0 || !Input.GetKey(KeyCode.LeftShift))
        {
            stateMachine.ChangeState(player.idleState);

        }

    }

}
