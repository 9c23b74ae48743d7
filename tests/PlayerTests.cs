/*
 * Drives the player rig with scripted input and fixed 60 Hz frames, then checks the physics,
 * animator values, sounds, UI and game state that result. Each test builds its objects through the
 * Scene helpers, fills their fields while they are inactive, wakes them, and then alternates input
 * presses with Run calls. Assertions read the rigidbody, the animator, the per-sound audio
 * children counted by Played, and shared singletons such as GameStateManager.Instance. Every test
 * starts from the engine reset done by the Scene constructor.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Scene
{
    [Fact]
    public void WalkingRampsFromMinToMaxSpeedAndFrictionStopsThePlayer()
    {
        var input = Wake(PlayerRig(GameState.NoBattle));
        var body = input.GetComponent<Rigidbody2D>();
        // Pressing (0, 2) pushes straight up. After Run(0.1f), six frames, the speed is expected
        // to be only partway to the 10 units a second reached after another 60 frames.
        input.input.Player.Movement.Press(new Vector2(0, 2));
        Run(0.1f);
        Assert.InRange(body.linearVelocity.y, 5f, 6f);
        Run(1f);
        Assert.Equal(10f, body.linearVelocity.y, 3);
        // From the (0, 2) input, the animator is expected to get 1 for Vertical but 2 for Speed,
        // so the two parameters are not fed the same value.
        Assert.Equal(1f, input.animator.GetFloat("Vertical"));
        Assert.Equal(2f, input.animator.GetFloat("Speed"));
        Assert.True(Played(input, "walk") > 0);
        int steps = Played(input, "walk");
        Run(3f);
        // Only five or six more walk sounds are expected over 180 frames, so steps are spaced out
        // rather than played once per frame.
        Assert.InRange(Played(input, "walk") - steps, 5, 6);
        Assert.True(input.transform.position.y > 5f);

        input.input.Player.Movement.Release();
        // After release, 21 frames still leave some upward speed, but 27 frames must leave exactly
        // zero, so friction brings the body fully to rest inside that window.
        Run(0.35f);
        Assert.True(body.linearVelocity.y > 0f);
        Run(0.1f);
        Assert.Equal(Vector2.zero, body.linearVelocity);
        Assert.Equal(0f, input.animator.GetFloat("Speed"));
    }

    [Fact]
    public void TheAimTurnsToTheMouseOrToTheStickWhenAJoystickOrGamepadSentData()
    {
        var input = Wake(PlayerRig(GameState.NoBattle));
        var reticle = Make("Reticle", typeof(MiraUI)).GetComponent<MiraUI>();
        reticle._maincamera = input._maincamera;
        Wake(reticle);
        // Aim(3, 3) puts the mouse at pixel (1284, 864), equally up and right of the screen
        // centre. That gives 45 degrees for both the player's Mira child and the reticle, which
        // shares its camera.
        Aim(new Vector2(3, 3));
        Run(0.05f);
        Assert.Equal(45f, input.mira_player.transform.rotation.eulerAngles.z, 3);
        Assert.Equal(45f, reticle.transform.rotation.eulerAngles.z, 3);

        // A joystick flagged as updated this frame makes the stick, not the mouse, steer the aim.
        // (0, -1) points straight down, which eulerAngles reads as 270 degrees.
        Joystick.all.Add(new Joystick { wasUpdatedThisFrame = true });
        input.input.Player.Mira.Press(new Vector2(0, -1));
        Run(0.05f);
        Assert.Equal(270f, input.mira_player.transform.rotation.eulerAngles.z, 3);

        Joystick.all.Clear();
        // The joystick list is emptied first, so only the gamepad flag can select the stick here.
        // (-1, 0) points left, 180 degrees.
        Gamepad.current = new Gamepad { wasUpdatedThisFrame = true };
        input.input.Player.Mira.Press(new Vector2(-1, 0));
        Run(0.05f);
        Assert.Equal(180f, input.mira_player.transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void DashHoldsAFixedVelocityAlongTheLastMoveAndIsRefusedWhileCoolingDown()
    {
        var input = PlayerRig(GameState.Battle);
        var icon = Make("Icon", typeof(RectTransform), typeof(Image), typeof(skill)).GetComponent<skill>();
        icon.player = input;
        icon.skillImage = icon.GetComponent<Image>();
        input.dashDuration = 0.5f;
        Wake(input);
        Wake(icon);
        var body = input.GetComponent<Rigidbody2D>();
        // The move is released before the dash, so the dash direction has to come from the last
        // move, (-1, 0), and not from current input.
        input.input.Player.Movement.Press(new Vector2(-1, 0));
        Run(0.1f);
        input.input.Player.Movement.Release();
        input.input.Player.Dash.Press();
        Run(0.2f);
        Assert.Equal(new Vector2(-20, 0), body.linearVelocity);
        // A full icon, fillAmount 1, marks a cooldown that has just started.
        Assert.Equal(1f, icon.skillImage.fillAmount);
        Assert.Equal(1, Played(input, "dash"));

        Run(0.5f);
        Assert.False(input.isDash);
        // 0.2 + 0.5 seconds pass between the dash press and this check. With the 3 second Cooldown
        // from PlayerRig, 2.3 of 3 seconds remain, and the icon is expected to show that remaining
        // fraction.
        Assert.Equal(2.3f / 3f, icon.skillImage.fillAmount, 2);
        // A press during the cooldown must not start a dash. After 2.5 more seconds, 3.2 seconds
        // have passed, which is more than the cooldown, so the next press is accepted and a second
        // dash sound confirms it.
        input.input.Player.Dash.Press();
        Assert.False(input.isDash);
        Run(2.5f);
        Assert.Equal(0f, icon.skillImage.fillAmount);
        input.input.Player.Dash.Press();
        Assert.True(input.isDash);
        Assert.Equal(2, Played(input, "dash"));
    }

    [Fact]
    public void AHeldAttackChargesCutsTheWalkAndFiresAnArrowWithTheHoldPercentage()
    {
        var input = Wake(PlayerRig(GameState.Battle));
        // Aim(5, 0) points along +x, so the arrow is expected to fly right with no vertical drift.
        Aim(new Vector2(5, 0));
        input.input.Player.Movement.Press(Vector2.right);
        Run(0.05f);
        input.input.Player.holdAttack.Press();
        Run(1f);
        Assert.True(input.chargeAnimator.gameObject.activeSelf);
        Assert.Equal(1f, input.chargeAnimator.GetFloat("ChargeProgress"));
        // While charging, the walk speed is expected to drop to 10/7, about 1.429 units a second,
        // against 10 when walking freely.
        Assert.Equal(10f / 7f, input.GetComponent<Rigidbody2D>().linearVelocity.x, 3);

        input.input.Player.holdAttack.Release();
        // Single here, and Empty in later tests, only pass if FindObjectsOfType does not return
        // the arrow prefab made by PlayerRig. Releasing the hold must spawn exactly one arrow.
        var arrow = Object.FindObjectsOfType<FakeHeight>().Single();
        Assert.Equal(60f, arrow.damage, 3);
        Assert.Equal(1, Played(input, "shot"));
        Assert.False(input.chargeAnimator.gameObject.activeSelf);
        float start = arrow.transform.position.x;
        Run(0.25f);
        // 15 frames move the arrow 2 units, which is 8 units a second. That equals the x of
        // groundDispenseVelocity set in PlayerRig, and y stays at 0.
        Assert.Equal(start + 2f, arrow.transform.position.x, 2);
        Assert.Equal(0f, arrow.transform.position.y, 3);
    }

    [Fact]
    public void AReleaseOfATenthOfASecondOrLessFiresNothing()
    {
        var input = Wake(PlayerRig(GameState.Battle));
        Run(0.05f);
        input.input.Player.holdAttack.Press();
        // 0.08 seconds rounds to five frames, which is under the tenth of a second the test name
        // sets as the minimum.
        Run(0.08f);
        input.input.Player.holdAttack.Release();
        Assert.Empty(Object.FindObjectsOfType<FakeHeight>());
        Assert.False(input.chargeAnimator.gameObject.activeSelf);
    }

    [Fact]
    public void TheHoldPercentageIsShownOnScreen()
    {
        var hold = Make("Hold", typeof(MouseHoldPress)).GetComponent<MouseHoldPress>();
        // MouseHoldPress reads its own InputAction, so that action and the player's holdAttack are
        // both pressed.
        hold.holdAttackAction = InputActionReference.Create(new InputAction("holdAttack"));
        var input = Wake(PlayerRig(GameState.Battle));
        Wake(hold);
        Run(0.05f);
        hold.holdAttackAction.action.Press();
        input.input.Player.holdAttack.Press();
        Run(0.5f);
        // After 30 frames of holding, the 25.00% line must be drawn exactly twice. With no
        // joystick present, the no-joystick notice must be drawn as well.
        Assert.Equal(2, GUILayout.drawn.Count(line => line == "Hold Percentage: 25.00%"));
        Assert.Contains("Nenhum joystick ativo", GUILayout.drawn);
    }

    [Fact]
    public void NoBattleAllowsWalkingOnlyAndPauseBlocksAllThenRestoresThePreviousState()
    {
        var input = PlayerRig(GameState.NoBattle);
        input.pauseMenu = Make("Pause", typeof(PauseMenu)).GetComponent<PauseMenu>();
        Wake(input);
        var states = GameStateManager.Instance;
        Run(0.05f);
        // In NoBattle, a dash and a half-second charged shot must both be refused, while walking
        // still moves the player.
        input.input.Player.Dash.Press();
        input.input.Player.holdAttack.Press();
        Run(0.5f);
        input.input.Player.holdAttack.Release();
        Assert.False(input.isDash);
        Assert.Empty(Object.FindObjectsOfType<FakeHeight>());
        input.input.Player.Movement.Press(Vector2.right);
        Run(0.2f);
        Assert.True(input.transform.position.x > 0f);

        // Pause switches the state to Paused and shows the menu. A move pressed during the pause
        // then leaves the position unchanged over 30 frames.
        input.input.UI.Pause.Press();
        Assert.Equal(GameState.Paused, states.GetState());
        Assert.True(input.pauseMenu.gameObject.activeSelf);
        Run(0.5f);
        float x = input.transform.position.x;
        input.input.Player.Movement.Press(Vector2.right);
        Run(0.5f);
        Assert.Equal(x, input.transform.position.x);

        // The second press restores NoBattle, the state held before the pause, and hides the menu.
        input.input.UI.Pause.Press();
        Assert.Equal(GameState.NoBattle, states.GetState());
        Assert.False(input.pauseMenu.gameObject.activeSelf);
    }

    [Fact]
    public void NextSentenceShowsTheNextLineAndTheDialogueEndsAfterTheLast()
    {
        var input = PlayerRig(GameState.NoBattle);
        var dialog = input.dialogManager = Dialogue();
        Wake(input);
        // StartDialogue shows the first sentence at once. Each NextSentence press advances one
        // line, and a press on the last line closes the box and sets isDialogueFinished.
        dialog.StartDialogue(new Dialog { name = "Paje", sentences = new[] { "One", "Two" } });
        Assert.True(dialog.dialogueBox.activeSelf);
        Assert.Equal("Paje", dialog.nameText.text);
        Assert.Equal("One", dialog.dialogueText.text);
        input.input.UI.NextSentence.Press();
        Assert.Equal("Two", dialog.dialogueText.text);
        Assert.False(dialog.isDialogueFinished);

        input.input.UI.NextSentence.Press();
        Assert.False(dialog.dialogueBox.activeSelf);
        Assert.False(dialog.isDialogueActive);
        Assert.True(dialog.isDialogueFinished);
    }

    [Fact]
    public void ContactsHurtThePlayerAndAtZeroLifeHeStopsBehindTheGameOverScreen()
    {
        // Build index 2 is loaded first, and index 0 is loaded just before RestartButton. The
        // final assertion therefore shows that the restart goes to index 2 and not to the scene
        // active at that moment.
        SceneManager.LoadScene(2);
        var input = PlayerRig(GameState.Battle, typeof(Player), typeof(PlayerCollision));
        var bar = Make("Bar", typeof(RectTransform), typeof(Slider), typeof(HeartManager)).GetComponent<HeartManager>();
        bar.slider = bar.GetComponent<Slider>();
        var over = Make("Game Over", typeof(GameOverScreem)).GetComponent<GameOverScreem>();
        var player = input.GetComponent<Player>();
        player.lifeBar = Wake(bar);
        player.gameOverScreen = over;
        var contact = input.GetComponent<PlayerCollision>();
        contact.player = player;
        contact.audioPlayer = input.GetComponent<AudioPlayer>();
        contact.lifeBar = bar;
        Wake(input);
        // The light carries the ProjetilE tag and sits inactive at the origin, where the player
        // is, so waking it later makes the contact in place.
        var light = Make("Light", typeof(CircleCollider2D));
        light.tag = "ProjetilE";
        // The boss goes on layer 9 at (5, 0), out of reach, and is moved to the origin later for a
        // second contact.
        var boss = Tagged("Boss", new Vector3(5, 0), typeof(CircleCollider2D));
        boss.layer = 9;
        Run(0.1f);

        Wake(light.transform);
        Run(0.1f);
        // One hit from the light takes both life and the slider to 90 and deactivates the light.
        Assert.Equal(90, player.vida_atual);
        Assert.Equal(90, bar.slider.value);
        Assert.False(light.activeSelf);
        // Right after a hit, animator layer 1 is at full weight and collisions between layers 9
        // and 8 are ignored. 180 frames later both are back, so the hurt window ends within three
        // seconds.
        Assert.Equal(1, input.animator.GetLayerWeight(1));
        Assert.True(Physics2D.GetIgnoreLayerCollision(9, 8));
        Run(3f);
        Assert.Equal(0, input.animator.GetLayerWeight(1));
        Assert.False(Physics2D.GetIgnoreLayerCollision(9, 8));

        // With 10 life left, the boss contact brings life to 0, plays damage and death once each,
        // and shows the game-over screen. Movement input afterwards leaves the player at the
        // origin.
        player.vida_atual = 10;
        boss.transform.position = Vector3.zero;
        Run(0.1f);
        Assert.Equal(0, player.vida_atual);
        Assert.Equal(1, Played(input, "damage"));
        Assert.Equal(1, Played(input, "death"));
        Assert.True(over.gameObject.activeSelf);
        input.input.Player.Movement.Press(Vector2.right);
        Run(0.5f);
        Assert.Equal(Vector3.zero, input.transform.position);
        SceneManager.LoadScene(0);
        over.RestartButton();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }
}
