/*
 * Attack state that adds nothing beyond the base state except switching to idle once the base
 * state's triggerCalled flag becomes true.
 */
using UnityEngine;

public class PlayerPrimaryAttack : PlayerState
{
    public PlayerPrimaryAttack(Player _player, PlayerStateMachine _stateMachine, string _animBoolName) : base(_player, _stateMachine, _animBoolName)
    {

    }

    public override void Enter()
    {

        base.Enter();

    }
    public override void Exit()
    {
        base.Exit();

    }

    public override void Update()
    {
        base.Update();

        if(triggerCalled)
        {
            stateMachine.ChangeState(player.idleState);
        }


    }
}
