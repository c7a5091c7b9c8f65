/*
 * Runs the game's scripts on the stub engine one frame at a time. Each test holds, releases or
 * presses keys through Engine, moves time on by frames or seconds, then checks the player (P), its
 * current state (State) and scene objects fetched by name. Animation events and UI clicks have no
 * clips or pointer here, so they are fired with SendMessage or Program.Run. RiseAndLand is the
 * shared helper that waits through a jump until the player is back in idle.
 */
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game does, driven by keys and frames.
/// </summary>
public class GameplayTests : LevelTest
{
    [Fact]
    public void WalkMovesAndTurnsThenStops()
    {
        Engine.Hold(KeyCode.D);
        Frames(20);
        Assert.Equal(5, P.rb.velocity.x);
        Assert.InRange(P.transform.position.x, 2.2f, 2.6f);
        Engine.Release(KeyCode.D);
        // The left arrow turns the player like A, so arrows feed the same axis.
        Engine.Hold(KeyCode.LeftArrow);
        Frames(3);
        Assert.Equal(-1, P.facingDir);
        Engine.Release(KeyCode.LeftArrow);
        Frames(2);
        // With no key held the player stops dead and is back in idle within two frames.
        Assert.Equal(0, P.rb.velocity.x);
        Assert.Same(P.idleState, State);
    }

    [Fact]
    public void JumpCostsStaminaGoesHigherWhenHeldAndLandsInIdle()
    {
        // A tapped jump costs 10 stamina; the stamina test shows the player starts from 80.
        Engine.Press(KeyCode.Space);
        Assert.Same(P.jumpState, State);
        Assert.Equal(70, P.currentStamina);
        float tapped = RiseAndLand();

        // Holding Space through the flight must peak at least 0.1 higher than the tap; RiseAndLand
        // releases it on landing.
        Engine.Hold(KeyCode.Space);
        float held = RiseAndLand();
        Assert.True(held > tapped + 0.1f);

        // With double jump off the player is moved to ground at x 34 and left ten frames to
        // settle, and a jump must still start there.
        P.doubleJumpUnlocked = false;
        P.rb.position = new Vector2(34, 1.2f);
        Frames(10);
        Engine.Press(KeyCode.Space);
        Assert.Same(P.jumpState, State);
    }

    [Fact]
    public void DoubleJumpOnceInTheAirOnlyWhenUnlocked()
    {
        // The first press in the air is the double jump and sets y speed to exactly jumpForce; the
        // next press must not.
        Engine.Press(KeyCode.Space);
        Frames(5);
        Engine.Press(KeyCode.Space);
        Assert.Equal(P.jumpForce, P.rb.velocity.y);
        Frames(3);
        Engine.Press(KeyCode.Space);
        Assert.True(P.rb.velocity.y < P.jumpForce);
        // Once in the air state, holding A gives the full -moveSpeed in one frame.
        HoldUntil(KeyCode.D, () => State == P.airState);
        Engine.Hold(KeyCode.A);
        Frames(1);
        Assert.Equal(-P.moveSpeed, P.rb.velocity.x);
        Engine.Release(KeyCode.A);

        RiseAndLand();
        // Landing with no key held clears the sideways speed left from air control.
        Assert.Equal(0, P.rb.velocity.x);
        P.doubleJumpUnlocked = false;
        Engine.Press(KeyCode.Space);
        Frames(5);
        Engine.Press(KeyCode.Space);
        Assert.True(P.rb.velocity.y < P.jumpForce);
    }

    [Fact]
    public void DashMovesForItsDurationThenJumpUsesDashJumpForce()
    {
        // One frame in, the dash moves at 15 sideways with no vertical speed; ten frames in all
        // end it in idle, about 3 units along.
        Engine.Press(KeyCode.LeftControl);
        Frames(1);
        Assert.Same(P.dashState, State);
        Assert.True(P.isDashing);
        Assert.Equal(15, P.rb.velocity.x);
        Assert.Equal(0, P.rb.velocity.y);
        Frames(9);
        Assert.Same(P.idleState, State);
        Assert.Equal(0, P.rb.velocity.x);
        Assert.InRange(P.transform.position.x, 2.6f, 3.4f);

        // A dash straight after the last one is refused; after the one second waited below, a dash
        // is taken again.
        Engine.Press(KeyCode.LeftControl);
        Assert.Same(P.idleState, State);
        // A jump just after a dash uses whileDashJumpForce instead of jumpForce.
        Engine.Press(KeyCode.Space);
        Assert.Equal(P.whileDashJumpForce, P.rb.velocity.y);

        RiseAndLand();
        Seconds(1);
        // The key held when the dash starts picks its direction.
        Engine.Hold(KeyCode.A);
        Engine.Press(KeyCode.LeftControl);
        Assert.Equal(-1, P.dashDir);
    }

    [Fact]
    public void ClimbLiftsWithoutGravityAndLeavingGivesOneJump()
    {
        // Double jump is off so that the only air jump is the one earned by leaving the climb.
        P.doubleJumpUnlocked = false;
        WalkTo(16);
        Engine.Hold(KeyCode.LeftShift);
        Engine.Hold(KeyCode.W);
        Frames(40);
        // While climbing, gravity scale is 0 and the after-climb jump is not yet offered.
        Assert.True(P.isClimbing);
        Assert.Equal(0, P.rb.gravityScale);
        Assert.True(P.transform.position.y > 3.5f);
        Assert.False(P.canAfterClimbJump);

        Engine.Release(KeyCode.W);
        Engine.Hold(KeyCode.D);
        Frames(20);
        Engine.Release(KeyCode.D);
        // Walking off and letting Shift go clears canClimb and restores gravity scale 3.5.
        Engine.Release(KeyCode.LeftShift);
        Assert.False(P.canClimb);
        Assert.Equal(3.5f, P.rb.gravityScale);
        Engine.Press(KeyCode.Space);
        Assert.Same(P.jumpState, State);
        // One air jump works; a second press three frames later must not reach jumpForce.
        Frames(3);
        Engine.Press(KeyCode.Space);
        Assert.True(P.rb.velocity.y < P.jumpForce);
    }

    [Fact]
    public void SneakMovesAtSneakSpeed()
    {
        // Shift with a direction sneaks at sneakSpeed; letting Shift go while D stays held returns
        // to moveSpeed.
        Engine.Hold(KeyCode.LeftShift);
        Engine.Hold(KeyCode.D);
        Frames(3);
        Assert.True(P.isSneaking);
        Assert.Equal(P.sneakSpeed, P.rb.velocity.x);
        Engine.Release(KeyCode.LeftShift);
        Frames(3);
        Assert.False(P.isSneaking);
        Assert.Equal(P.moveSpeed, P.rb.velocity.x);

        Engine.Release(KeyCode.D);
        // Shift held while standing still must not block a dash.
        Engine.Hold(KeyCode.LeftShift);
        Frames(2);
        Engine.Press(KeyCode.LeftControl);
        Frames(2);
        Assert.Same(P.dashState, State);
    }

    [Fact]
    public void AttackPlaysUntilTheAnimationEvent()
    {
        // The attack keeps its state until the AnimationTrigger event; with no clips playing,
        // SendMessage stands in for it.
        Engine.Press(KeyCode.Mouse0);
        Frames(5);
        Assert.Same(P.primaryAttack, State);
        Assert.True(P.anim.GetBool("Attack"));
        P.gameObject.SendMessage("AnimationTrigger");
        Frames(1);
        Assert.Same(P.idleState, State);
        Assert.False(P.anim.GetBool("Attack"));
        Engine.Press(KeyCode.Mouse0);
        Frames(2);
        Assert.Same(P.primaryAttack, State);
    }

    [Fact]
    public void HealthClampsAndDeathRespawnsRefilled()
    {
        // From 100, 30 damage and 10 healing give 80; 50 healing would give 130 and clamps to 100;
        // 150 damage would give -50, clamps to 0 and kills.
        P.playerHealth.HealthUpdate(30, 10);
        Assert.Equal(80, P.currentHealth);
        P.playerHealth.HealthUpdate(0, 50);
        Assert.Equal(100, P.currentHealth);
        // Stamina is lowered first so the respawn can be seen refilling it to 80 at (-67, 3).
        P.currentStamina = 20;
        P.playerHealth.HealthUpdate(150, 0);
        Assert.Equal(0, P.currentHealth);
        Assert.True(P.isDead);
        Frames(1);
        Assert.False(P.isDead);
        Assert.Equal(new Vector2(-67, 3), P.rb.position);
        Assert.Equal(100, P.currentHealth);
        Assert.Equal(80, P.currentStamina);
    }

    [Fact]
    public void StaminaRefillsFromHalfASecondAfterTheLastSpend()
    {
        // 80 less 30 is 50, unchanged for 19 frames after the spend and 10 higher by frame 29.
        P.playerStamina.StaminaUpdate(30);
        Assert.Equal(50, P.currentStamina);
        Frames(19);
        Assert.Equal(50, P.currentStamina);
        Frames(10);
        Assert.Equal(60, P.currentStamina);

        // Spending more than is left clamps to 0; three seconds later stamina is full again at 80.
        P.playerStamina.StaminaUpdate(100);
        Assert.Equal(0, P.currentStamina);
        Frames(19);
        Assert.Equal(0, P.currentStamina);
        Seconds(3);
        Assert.Equal(80, P.currentStamina);
    }

    [Fact]
    public void BarsTakeTheCurrentValueAsWidth()
    {
        // Both bars end at 60, their width. Each x offset matches minus half what was lost:
        // -(100-60)/2 is -20 and -(80-60)/2 is -10.
        P.playerHealth.HealthUpdate(40, 0);
        P.playerStamina.StaminaUpdate(20);
        Frames(1);
        RectTransform health = Get<RectTransform>("HealthBar");
        RectTransform stamina = Get<RectTransform>("StaminaBar");
        Assert.Equal(60, health.sizeDelta.x);
        Assert.Equal(-20, health.anchoredPosition.x);
        Assert.Equal(60, stamina.sizeDelta.x);
        Assert.Equal(-10, stamina.anchoredPosition.x);
    }

    [Fact]
    public void HazardCostsHealthAndReturnsToTheCheckpoint()
    {
        // Walking left into the hazard costs 25 health.
        HoldUntil(KeyCode.A, () => P.currentHealth < 100);
        Assert.Equal(75, P.currentHealth);
        // Within five frames the player is back at the checkpoint at x -3 and held still; control
        // returns after 0.3 seconds.
        Engine.Hold(KeyCode.A);
        Frames(5);
        Assert.Equal(-3, P.transform.position.x, 0.01f);
        Assert.False(P.canMove);
        Seconds(0.3f);
        Assert.True(P.canMove);
    }

    [Fact]
    public void CheckpointBecomesTheHazardReturnPoint()
    {
        // Passing the checkpoint at x -3 sets the hazard return point at height 1.
        WalkTo(-3);
        Assert.Equal(new Vector2(-3, 1), P.damageRespawnPoint);
    }

    [Fact]
    public void RespawnPointIsSetWithEInside()
    {
        // E away from a respawn spot leaves the start point; at x 12 it sets (12, 1).
        Engine.Press(KeyCode.E);
        Assert.Equal(new Vector2(-67, 3), P.respawnPoint);
        WalkTo(12);
        Engine.Press(KeyCode.E);
        Assert.Equal(new Vector2(12, 1), P.respawnPoint);
    }

    [Fact]
    public void TeleporterMovesThePlayerToItsTarget()
    {
        // Walking right from x 58.5 into the teleporter lands the player between x 1.5 and 2.5.
        P.rb.position = new Vector2(58.5f, 0.8f);
        HoldUntil(KeyCode.D, () => P.transform.position.x < 10);
        Assert.InRange(P.transform.position.x, 1.5f, 2.5f);
    }

    [Fact]
    public void SceneTriggerLoadsTheTargetSceneAndKeepsThePlayer()
    {
        Player first = P;
        // The trigger starts locked, so it is opened by hand; the walk ends once scene 1 is
        // active.
        Get<SceneManagerScript>("OutsideTeleport").isLocked = false;
        P.rb.position = new Vector2(52.5f, 0.8f);
        HoldUntil(KeyCode.D, () => SceneManager.GetActiveScene().buildIndex == 1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The same Player survives the load and is still among the engine's objects.
        Assert.Same(first, P);
        Assert.Contains(first.gameObject, Engine.Objects);
        Assert.InRange(P.transform.position.x, 1.5f, 2.5f);
    }

    [Fact]
    public void ASecondPlayerDestroysItself()
    {
        Player first = P;
        // Scene 1 brings its own Player; two frames later the first is still Instance and only one
        // object carries a Player.
        SceneManager.LoadScene(1);
        Frames(2);
        Assert.Same(first, Player.Instance);
        Assert.Single(Engine.Objects, o => o.GetComponent<Player>() != null);
    }

    [Fact]
    public void CameraFollowsAndShiftsAfterTheDelay()
    {
        // Screen y rests at 0.65; 15 frames of S give 0.45, five are not yet enough, 15 of W give
        // 0.85, and letting go or holding Shift returns 0.65 in one frame.
        CinemachineFramingTransposer framing = Get<CinemachineFramingTransposer>("Camera");
        Assert.Same(P.transform, Get<CinemachineVirtualCamera>("Camera").Follow);
        WalkTo(16);
        Engine.Hold(KeyCode.S);
        Frames(5);
        Assert.Equal(0.65f, framing.m_ScreenY);
        Frames(10);
        Assert.Equal(0.45f, framing.m_ScreenY);
        Engine.Release(KeyCode.S);
        Frames(1);
        Assert.Equal(0.65f, framing.m_ScreenY);

        Engine.Hold(KeyCode.W);
        Frames(15);
        Assert.Equal(0.85f, framing.m_ScreenY);
        Engine.Hold(KeyCode.LeftShift);
        Frames(1);
        Assert.Equal(0.65f, framing.m_ScreenY);
    }

    [Fact]
    public void CrystalIsCollectedOnce()
    {
        // E beside the crystal starts its collect animation; the CrystalCollected event then stops
        // the animator and shows the dark sprite.
        Animator anim = Get<Animator>("Crystal");
        WalkTo(4);
        Engine.Press(KeyCode.E);
        Assert.True(anim.GetBool("isCollected"));
        GameObject.Find("Crystal").SendMessage("CrystalCollected");
        Assert.False(anim.enabled);
        Assert.Equal("CrystalBlacked", Get<SpriteRenderer>("Crystal").sprite.name);
        // With the flag reset by hand, a second E must not set it again.
        anim.SetBool("isCollected", false);
        Engine.Press(KeyCode.E);
        Assert.False(anim.GetBool("isCollected"));
    }

    [Fact]
    public void GroundChangerShowsTheInteriorInside()
    {
        // GameObject.Find skips inactive objects, so null means that tile is switched off: inside
        // at x 8 only the interior shows, at x 3 only the foreground.
        WalkTo(8);
        Assert.True(GameObject.Find("InsideGroundTile").activeSelf);
        Assert.Null(GameObject.Find("ForeGroundTile"));
        WalkTo(3);
        Assert.True(GameObject.Find("ForeGroundTile").activeSelf);
        Assert.Null(GameObject.Find("InsideGroundTile"));
    }

    [Fact]
    public void ItemSelectorCyclesAndRefreshDoesNotAdvance()
    {
        Image main = Get<Image>("MainSlot");
        Image top = Get<Image>("TopSlot");
        Image low = Get<Image>("LowSlot");
        // Each UpArrow moves the main slot on one of three items, with the previous item on top
        // and the remaining one below.
        Engine.Press(KeyCode.UpArrow);
        Assert.Equal(new[] { "Item1", "Item0", "Item2" }, new[] { main.sprite.name, top.sprite.name, low.sprite.name });
        Engine.Press(KeyCode.UpArrow);
        Assert.Equal(new[] { "Item2", "Item1", "Item0" }, new[] { main.sprite.name, top.sprite.name, low.sprite.name });
        Engine.Press(KeyCode.UpArrow);
        // Three presses bring Item0 back to the main slot, and RefreshMenu redraws without moving
        // on.
        Get<ItemSelector>("ItemSelector").RefreshMenu();
        Assert.Equal(new[] { "Item0", "Item2", "Item1" }, new[] { main.sprite.name, top.sprite.name, low.sprite.name });
    }

    [Fact]
    public void WoodStorageGivesTheAxeOnce()
    {
        ItemSelector items = Get<ItemSelector>("ItemSelector");
        // E at the wood storage puts FellingAxe in the main slot, shows the empty storage and
        // enables the Sable's collider.
        WalkTo(20);
        Engine.Press(KeyCode.E);
        Assert.Equal("FellingAxe", items.mainSlotName);
        Assert.Equal("FellingAxe", Get<Image>("MainSlot").sprite.name);
        Assert.Equal("WoodStorageEmpty", Get<SpriteRenderer>("WoodStorage").sprite.name);
        Assert.True(Get<BoxCollider2D>("Sable").enabled);
        // Slot 0 is overwritten by hand; a second E must leave it alone.
        items.itemListName[0] = "Twig";
        Engine.Press(KeyCode.E);
        Assert.Equal("Twig", items.itemListName[0]);
    }

    [Fact]
    public void SableFallsToTheAxeAndUnlocksTheSceneTrigger()
    {
        // With the axe, E beside the Sable starts its fall, hides the NPC, disables the collider
        // and unlocks the trigger; AnimationEventEnding then shows the felled sprite.
        WalkTo(20);
        Engine.Press(KeyCode.E);
        WalkTo(24);
        Engine.Press(KeyCode.E);
        Assert.True(Get<Animator>("Sable").GetBool("Activate"));
        Assert.False(Get<RightLeftDetection>("NPC").enabled);
        Assert.Null(Get<SpriteRenderer>("NPC").sprite);
        Assert.False(Get<BoxCollider2D>("Sable").enabled);
        Assert.False(Get<SceneManagerScript>("OutsideTeleport").isLocked);
        GameObject.Find("Sable").SendMessage("AnimationEventEnding");
        Assert.Equal("SableFelled", Get<SpriteRenderer>("Sable").sprite.name);
    }

    [Fact]
    public void PushBlockMovesWhileEIsHeldAndStops()
    {
        Transform block = GameObject.Find("PushBlock").transform;
        Rigidbody2D body = block.GetComponent<Rigidbody2D>();
        // Walking right from x 44 reaches the block; 40 frames of E push it past 46.5, leaving
        // stamina just under 80.
        P.rb.position = new Vector2(44, 0.8f);
        Engine.Hold(KeyCode.D);
        Frames(20);
        Engine.Hold(KeyCode.E);
        Frames(40);
        Assert.True(block.position.x > 46.5f);
        Assert.InRange(P.currentStamina, 79.98f, 79.999f);

        // Releasing E leaves the block kinematic and still.
        Engine.Release(KeyCode.E);
        Frames(1);
        float stopped = block.position.x;
        Frames(10);
        Assert.Equal(stopped, block.position.x);
        Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);

        // With E held but no stamina, the block stays put.
        Engine.Hold(KeyCode.E);
        P.currentStamina = 0;
        Frames(1);
        stopped = block.position.x;
        Frames(5);
        Assert.Equal(stopped, block.position.x);
    }

    [Fact]
    public void OgreAttacksAPlayerInItsRayAndTurns()
    {
        Ogre ogre = Get<Ogre>("Ogre");
        Animator anim = Get<Animator>("Ogre");
        // At x 29 the ogre attacks; at x 26 no new attack follows AttackEnd until the ogre turns
        // to -1, which moves its check point to x 27.4.
        P.rb.position = new Vector2(29, 0.8f);
        Frames(1);
        Assert.True(anim.GetBool("isAttacking"));
        P.rb.position = new Vector2(26, 0.8f);
        Frames(1);
        GameObject.Find("Ogre").SendMessage("AttackEnd");
        Frames(1);
        Assert.False(anim.GetBool("isAttacking"));

        ogre.FlipController(-1);
        Assert.Equal(-1, ogre.facingDir);
        Assert.Equal(27.4f, GameObject.Find("PlayerCheckForAttack").transform.position.x, 0.001f);
        Frames(1);
        Assert.True(anim.GetBool("isAttacking"));
    }

    [Fact]
    public void NpcFacesThePlayerSide()
    {
        SpriteRenderer npc = Get<SpriteRenderer>("NPC");
        // The NPC sprite follows the player's side: NpcRight at x 26, NpcLeft at x 22.
        WalkTo(26);
        Assert.Equal("NpcRight", npc.sprite.name);
        WalkTo(22);
        Assert.Equal("NpcLeft", npc.sprite.name);
    }

    [Fact]
    public void StoneDoorOpensRisesAndGoesDark()
    {
        Transform door = GameObject.Find("StoneDoor").transform;
        Light2D light = Get<Light2D>("StoneDoor");
        P.rb.position = new Vector2(38, 0.8f);
        WalkTo(39.2f);
        Engine.Hold(KeyCode.E);
        Frames(1);
        Assert.Equal("StoneDoorOpened", Get<SpriteRenderer>("StoneDoor").sprite.name);
        Assert.True(light.intensity > 0);
        // The door stays at y 2 until 1.4 s, is partway up at 1.7 s and has reached y 7, with its
        // light at 0, by 3.6 s.
        Seconds(1.4f);
        Assert.Equal(2, door.position.y);
        Seconds(0.3f);
        Assert.InRange(door.position.y, 2.25f, 3);
        Seconds(1.9f);
        Assert.Equal(7, door.position.y);
        Assert.Equal(0, light.intensity);
    }

    [Fact]
    public void DropdownSampleShowsBothValuesOrAnError()
    {
        // A click with nothing chosen shows the error; once both dropdowns are picked, the text
        // lists both values.
        GameObject.Find("DropdownSample").SendMessage("OnButtonClick");
        Assert.Equal("Error: Please make a selection", Get<TextMeshProUGUI>("DropdownText").text);
        Program.Run(new[] { "pick", "DropdownWithoutPlaceholder", "1" });
        Program.Run(new[] { "pick", "DropdownWithPlaceholder", "2" });
        Program.Run(new[] { "event", "DropdownSample", "OnButtonClick" });
        Assert.Equal("Selected values:\n1 - 2", Get<TextMeshProUGUI>("DropdownText").text);
    }

    [Fact]
    public void DigitValidatorTakesDigitsOnly()
    {
        // The letter is dropped and the caret ends at 3, the end of the text.
        Assert.Equal("\"123\" pos 3", Program.Run(new[] { "type", "digit", "12a3" }));
    }

    [Fact]
    public void PhoneValidatorFormatsTenDigits()
    {
        // Ten digits become the 14-character form with the caret at its end; letters are dropped
        // and digits past the tenth ignored.
        Assert.Equal("\"(123) 456-7890\" pos 14", Program.Run(new[] { "type", "phone", "1234567890" }));
        Assert.Equal("\"(123) 456-7890\" pos 14", Program.Run(new[] { "type", "phone", "12a345678901" }));
    }

    /// <summary>
    /// Runs frames until the player has left the air state for idle; returns the highest y.
    /// </summary>
    static float RiseAndLand()
    {
        // flew turns true only once the air state is seen, so the idle before take-off does not
        // end the loop.
        bool flew = false;
        float peak = P.transform.position.y;
        // Capped at 200 frames, so a player that never lands fails the asserts below instead of
        // hanging.
        for (int i = 0; i < 200 && !(flew && State == P.idleState); i++)
        {
            Engine.Frame();
            flew |= State == P.airState;
            peak = System.Math.Max(peak, P.transform.position.y);
        }
        // Releasing here keeps a hold begun by the caller from carrying into the next step.
        Engine.Release(KeyCode.Space);
        Assert.True(flew);
        Assert.Same(P.idleState, State);
        return peak;
    }
}
