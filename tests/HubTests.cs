using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HubTests : Scene
{
    [Fact]
    public void ATrophyMaskShowsOnlyWhenTheSaveMarksItsBossDefeated()
    {
        // A fresh save has no defeats. After Plague is saved, the Plague mask, which keeps
        // CheckMask's default boss type, turns its renderer on, while the Fanatic mask stays
        // hidden.
        Assert.False(SaveSystem.Load().IsBossDefeated(BossType.Plague));
        var save = new SaveData();
        save.SetBossDefeated(BossType.Plague);
        SaveSystem.Save(save);
        var plague = Make("Plague Mask", typeof(SpriteRenderer), typeof(CheckMask));
        var fanatic = Make("Fanatic Mask", typeof(SpriteRenderer), typeof(CheckMask));
        fanatic.GetComponent<CheckMask>().bosstype = BossType.Fanatic;
        Wake(plague.transform);
        Wake(fanatic.transform);
        Run(0.02f);
        Assert.True(plague.GetComponent<SpriteRenderer>().enabled);
        Assert.False(fanatic.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void APortalLoadsItsSceneAndTheLobbyCameraGlidesOrSnapsByTheSceneLeft()
    {
        // The player starts 5 units away, beyond the 1 unit at which two 0.5-radius circles touch
        // in the physics stub, so the scene stays Oca. At the portal's centre the trigger loads
        // Lobby and stores the scene left in PlayerPrefs.
        SceneManager.LoadScene("Oca");
        var portal = Make("Portal", typeof(CircleCollider2D), typeof(LoadScene));
        portal.GetComponent<LoadScene>().sceneName = "Lobby";
        portal.GetComponent<CircleCollider2D>().isTrigger = true;
        Wake(portal.transform);
        var player = Tagged("Player", new Vector3(5, 0), typeof(CircleCollider2D));
        Run(0.05f);
        Assert.Equal("Oca", SceneManager.GetActiveScene().name);
        player.transform.position = Vector3.zero;
        Run(0.05f);
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        Assert.Equal("Oca", PlayerPrefs.GetString("PreviousScene"));

        LobbyCam Cam(string name)
        {
            var cam = Make(name, typeof(Camera), typeof(LobbyCam)).GetComponent<LobbyCam>();
            cam.tag = name;
            cam.heightB = 10f;
            return Wake(cam);
        }
        // When the previous scene is Oca, the lobby camera is at heightB 10 after one short step.
        // After Menu it glides instead: halfway (5) at 0.5 s and at 10 by 1.1 s.
        var snapped = Cam("MainCamera");
        Run(0.02f);
        Assert.Equal(10f, snapped.transform.position.y);
        PlayerPrefs.SetString("PreviousScene", "Menu");
        var glide = Cam("Glide");
        Run(0.5f);
        Assert.Equal(5f, glide.transform.position.y, 1);
        Run(0.6f);
        Assert.Equal(10f, glide.transform.position.y);
    }

    [Fact]
    public void ASceneSetsItsGameStateWhenItWakes()
    {
        var states = States(GameState.NoBattle);
        var scene = Make("Scene", typeof(SceneState)).GetComponent<SceneState>();
        scene.state = GameState.Battle;
        // Waking SceneState is enough to switch the state from NoBattle to Battle, before any time
        // is run.
        Wake(scene);
        Assert.Equal(GameState.Battle, states.GetState());
    }

    [Fact]
    public void TheNpcShowsItsPromptToANearbyPlayerAndOpensItsUiOnInteract()
    {
        var npc = Make("Paje", typeof(CircleCollider2D), typeof(UiTrigger), typeof(PajeInteraction));
        npc.GetComponent<CircleCollider2D>().isTrigger = true;
        var prompt = npc.GetComponent<UiTrigger>();
        prompt.inputImage = Make("Prompt");
        prompt.talkImage = Wake(Make("Talk").transform).gameObject;
        var ui = Make("Ui");
        var paje = npc.GetComponent<PajeInteraction>().Set("ui", ui);
        paje.interactAction = InputActionReference.Create(new InputAction("Interact"));
        var close = Make("Close", typeof(CloseUi)).GetComponent<CloseUi>().Set("targetUi", ui);
        Wake(npc.transform);
        // With the player 5 units away, outside touch range, pressing interact does nothing. At
        // 0.5 units the trigger swaps the talk image for the input prompt, and interact opens the
        // interface, which CloseUi then closes. Walking away swaps the images back.
        var player = Tagged("Player", new Vector3(5, 0), typeof(CircleCollider2D));
        Run(0.05f);
        paje.interactAction.action.Press();
        Assert.False(ui.activeSelf);

        player.transform.position = new Vector3(0.5f, 0);
        Run(0.05f);
        Assert.True(prompt.inputImage.activeSelf);
        Assert.False(prompt.talkImage.activeSelf);
        paje.interactAction.action.Press();
        Assert.True(ui.activeSelf);
        close.Close();
        Assert.False(ui.activeSelf);

        player.transform.position = new Vector3(5, 0);
        Run(0.05f);
        Assert.False(prompt.inputImage.activeSelf);
        Assert.True(prompt.talkImage.activeSelf);
    }

    [Fact]
    public void TheMainMenuSlidesAScreenInAndBack()
    {
        Transform Slot(float x)
        {
            var t = Make("Slot").transform;
            t.position = new Vector3(x, 0);
            return t;
        }
        var menu = Make("Menus", typeof(MenuAnimations)).GetComponent<MenuAnimations>();
        // Slots sit at x -20, 0 and 20. After one step the main menu has moved from 50 to the
        // middle slot and screen 1 to the left slot.
        var main = Slot(50f);
        menu.Set("Menu", main);
        menu.ScreenPositions = new List<Transform> { Slot(-20f), Slot(0f), Slot(20f) };
        menu.Screens = new List<Transform> { Slot(50f), Slot(50f) };
        Wake(menu);
        Run(0.02f);
        Assert.Equal(0f, main.position.x);
        Assert.Equal(-20f, menu.Screens[1].position.x);
        // ChamaSobre(1) slides over about 2 s: the main menu is at 10 after 1 s, halfway to its
        // slot at 20, and ends there with screen 1 in the middle and screen 0 on the left.
        // DevolveSobre brings both back in the same time.
        menu.ChamaSobre(1);
        Run(1f);
        Assert.Equal(10f, main.position.x, 3);
        Run(1.1f);
        Assert.Equal(20f, main.position.x);
        Assert.Equal(0f, menu.Screens[1].position.x);
        Assert.Equal(-20f, menu.Screens[0].position.x);
        menu.DevolveSobre();
        Run(2.1f);
        Assert.Equal(0f, main.position.x);
        Assert.Equal(-20f, menu.Screens[1].position.x);
    }

    [Fact]
    public void TheBossCarouselShiftsAndWrapsWithTheMiddleEntryAtDoubleScale()
    {
        var hud = Make("Carousel", typeof(RectTransform), typeof(ButtonScaleAnimation), typeof(BossSelectionHUD)).GetComponent<BossSelectionHUD>();
        hud.animationScale = hud.GetComponent<ButtonScaleAnimation>();
        var entries = new RectTransform[5];
        // Five entries sit at x 0, 100, 200, 300 and 400; whichever sits at x 200, the middle, is
        // scaled to 2.
        for (int i = 0; i < 5; i++)
        {
            entries[i] = Child(hud.gameObject, "Boss" + i, typeof(RectTransform)).GetComponent<RectTransform>();
            entries[i].anchoredPosition = new Vector2(100 * i, 0);
        }
        Wake(hud);
        Run(0.6f);
        Assert.Equal(2f, entries[2].localScale.x);
        // A left shift moves each entry 100 left and wraps the one at 0 round to 400, so entry 3
        // becomes the middle. A right shift undoes that. A second right shift wraps entry 4 from
        // 400 to 0 and brings entry 1 to the middle.
        hud.AnimateElementsLeft();
        Run(0.6f);
        Assert.Equal(new[] { 400f, 0f, 100f, 200f, 300f }, System.Array.ConvertAll(entries, e => e.anchoredPosition.x));
        Assert.Equal(1f, entries[2].localScale.x);
        Assert.Equal(2f, entries[3].localScale.x);
        hud.AnimateElementsRight();
        Run(0.6f);
        Assert.Equal(new[] { 0f, 100f, 200f, 300f, 400f }, System.Array.ConvertAll(entries, e => e.anchoredPosition.x));
        Assert.Equal(2f, entries[2].localScale.x);
        hud.AnimateElementsRight();
        Run(0.6f);
        Assert.Equal(new[] { 100f, 200f, 300f, 400f, 0f }, System.Array.ConvertAll(entries, e => e.anchoredPosition.x));
        Assert.Equal(2f, entries[1].localScale.x);
        Assert.Equal(1f, entries[2].localScale.x);
    }

    [Fact]
    public void AClickedButtonStaysUnclickableAndHalfFadedForItsCooldown()
    {
        var button = Make("Button", typeof(RectTransform), typeof(Image), typeof(Button), typeof(ButtonCooldown)).GetComponent<Button>();
        button.image = button.GetComponent<Image>();
        button.GetComponent<ButtonCooldown>().myButton = button;
        Wake(button);
        Run(0.02f);
        // The click locks the button at once. At 0.5 s it is half faded and still locked, it is
        // usable again by 1.1 s, and its alpha is back to 1 by 1.4 s.
        button.onClick.Invoke();
        Assert.False(button.interactable);
        Run(0.5f);
        Assert.Equal(0.5f, button.image.color.a);
        Assert.False(button.interactable);
        Run(0.6f);
        Assert.True(button.interactable);
        Run(0.3f);
        Assert.Equal(1f, button.image.color.a);
    }

    [Fact]
    public void TheDropdownSampleShowsBothValuesOrAnErrorWhenNothingIsPicked()
    {
        var sample = Make("Sample", typeof(TextMeshProUGUI), typeof(DropdownSample)).GetComponent<DropdownSample>();
        var plain = Make("Plain", typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        var placeholder = Make("Placeholder", typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        // Value -1 on the placeholder dropdown means nothing is picked, which gives the error.
        // With 2 and 1 chosen, both values are printed.
        placeholder.value = -1;
        sample.Set("text", sample.GetComponent<TextMeshProUGUI>()).Set("dropdownWithoutPlaceholder", plain).Set("dropdownWithPlaceholder", placeholder);
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", sample.GetComponent<TextMeshProUGUI>().text);
        plain.value = 2;
        placeholder.value = 1;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 1", sample.GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void TeleportMovesTheMultiplayerPlayerToARandomSpot()
    {
        var player = Wake(Make("Player", typeof(SimpleMultiplayerPlayer)).transform);
        // The message must move the player to height 0.5 with whole-number x and z between -75 and
        // 74, and the last check expects it to leave the origin.
        player.gameObject.SendMessage("OnTeleport");
        var at = player.position;
        Assert.Equal(0.5f, at.y);
        Assert.InRange(at.x, -75f, 74f);
        Assert.InRange(at.z, -75f, 74f);
        Assert.Equal(System.Math.Round(at.x), at.x);
        Assert.NotEqual(Vector3.zero, at - new Vector3(0, 0.5f, 0));
    }

    [Fact]
    public void ASingletonKeepsTheFirstInstanceAndDestroysALaterOne()
    {
        // States creates the first manager. A second one woken later must be destroyed, while
        // Instance keeps the first.
        var first = States(GameState.Battle);
        var second = Wake(Make("Second", typeof(GameStateManager)).GetComponent<GameStateManager>());
        Run(0.02f);
        Assert.Same(first, GameStateManager.Instance);
        Assert.False(second.gameObject);
        Assert.True(first.gameObject);
    }
}
