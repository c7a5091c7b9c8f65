/*
 * Checks the refusal branches of the player and level rules: a jump with too little stamina, a
 * hazard hit at low health, a locked or confirm-only teleporter and scene trigger, and Sable
 * without the axe. Each test starts from a fresh level, changes state directly, then drives input
 * through Engine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The branches the gameplay rests on that GameplayTests do not take.
/// </summary>
public class RuleTests : LevelTest
{
    [Fact]
    public void JumpNeedsEnoughStamina()
    {
        P.currentStamina = 5;
        Engine.Press(KeyCode.Space);
        Assert.Same(P.idleState, State);
        Assert.Equal(5, P.currentStamina);
    }

    [Fact]
    public void HazardAtLastHealthSendsToItsPointThenDeathRespawns()
    {
        P.currentHealth = 25;
        // Holding A walks left into the hazard until health reaches zero; the player is expected
        // to be placed at the hazard's point, (-5, 1).
        HoldUntil(KeyCode.A, () => P.currentHealth == 0);
        Assert.Equal(new Vector2(-5, 1), P.rb.position);
        Assert.True(P.isDead);
        // Seconds turns 0.6 s into whole frames, which is enough time for the respawn at x = -67.
        Seconds(0.6f);
        Assert.Equal(-67, P.transform.position.x);
        Assert.Equal(100, P.currentHealth);
        Assert.False(P.isDead);
    }

    [Fact]
    public void TeleporterDoesNothingLockedAndWaitsForEWhenConfirming()
    {
        BetweenSceneTeleporter teleporter = Get<BetweenSceneTeleporter>("Teleporter");
        teleporter.isLocked = true;
        P.rb.position = new Vector2(58.5f, 0.8f);
        WalkTo(60);
        Assert.InRange(P.transform.position.x, 59.5f, 60.5f);

        teleporter.isLocked = false;
        // Level.Set sets the non-public mustConfirm, so standing inside the teleporter no longer
        // moves the player until E is pressed.
        Level.Set(teleporter, "mustConfirm", true);
        Frames(5);
        Assert.InRange(P.transform.position.x, 59.5f, 60.5f);
        Engine.Press(KeyCode.E);
        Assert.InRange(P.transform.position.x, 1.5f, 2.5f);
    }

    [Fact]
    public void SceneTriggerDoesNothingLockedAndWaitsForEWhenConfirming()
    {
        SceneManagerScript trigger = Get<SceneManagerScript>("OutsideTeleport");
        P.rb.position = new Vector2(52.5f, 0.8f);
        WalkTo(54);
        // The trigger is still locked as the level builds it, so the scene stays at build index 0.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        trigger.isLocked = false;
        Level.Set(trigger, "mustConfirm", true);
        Frames(5);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Engine.Press(KeyCode.E);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SableWithoutTheAxeDoesNothing()
    {
        // Enabling Sable's collider makes it reachable, so pressing E isolates the missing-axe
        // branch.
        Get<BoxCollider2D>("Sable").enabled = true;
        WalkTo(24);
        Engine.Press(KeyCode.E);
        Assert.False(Get<Animator>("Sable").GetBool("Activate"));
        Assert.True(Get<SceneManagerScript>("OutsideTeleport").isLocked);
        Assert.True(Get<RightLeftDetection>("NPC").enabled);
    }
}
