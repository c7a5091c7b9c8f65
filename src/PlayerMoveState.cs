/*
 * Grounded walking state. It sets the isMoving animator flag while active and drives horizontal
 * velocity from input unless the player is sneaking or canMove is off. It returns to idle as soon
 * as horizontal input is zero.
 */
using UnityEngine;

public class PlayerMoveState : PlayerGroundedState
{
    public PlayerMoveState(Player _player, PlayerStateMachine _stateMachine, string _animBoolName) : base(_player, _stateMachine, _animBoolName) { }


    public override void Enter()
    {
        base.Enter();
        player.anim.SetBool("isMoving", true);
    }
    public override void Exit()
    {
        base.Exit();

        player.anim.SetBool("isMoving", false);
    }

    public override void Update()
    {
        base.Update();

        if (!player.isSneaking && player.canMove)
        {
            player.SetVelocity(xInput * player.moveSpeed, rb.velocity.y);
        }

        if(xInput == 0)
        {
            stateMachine.ChangeState(player.idleState);
        }

    }

    
}
