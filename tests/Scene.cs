/*
 * Gives each test a freshly reset engine and helpers that build objects the way a loaded scene
 * would: created inactive, fields filled, then woken. PlayerRig assembles the whole player with
 * its camera, audio children, arrow prefab and GameStateManager, and returns it still inactive so
 * tests can add more before Wake. Run advances the shared clock in frames of 1/60 second, while
 * Played and Aim read and drive the rig.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in keeps one scene and one clock, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds scenes with the stand-in as a scene file would: each object inactive until its fields are
/// filled, then woken; then runs them frame by frame.
/// </summary>
public abstract class Scene : IDisposable
{
    /// <summary>
    /// The order matters. PlayerRig adds one audio child per entry, in this order, before any other
    /// child, and Played finds a sound's source by its index in this array.
    /// </summary>
    protected static readonly string[] Sounds = { "walk", "shot", "dash", "damage", "death" };

    protected Scene()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        UnityEngine.InputSystem.Joystick.all.Clear();
        UnityEngine.InputSystem.Gamepad.current = null;
        // Each test gets its own temp folder, named by a fresh Guid, so files saved in one test
        // never reach the next.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "boss-game-tests", Guid.NewGuid().ToString());
    }

    public void Dispose() => Engine.Reset();

    protected static GameObject Make(string name, params Type[] parts)
    {
        // Transform types go to the constructor, so a RectTransform takes the place of the default
        // Transform. Every other part is added after SetActive(false), so it stays asleep until
        // the test has filled its fields.
        var g = new GameObject(name, parts.Where(typeof(Transform).IsAssignableFrom).ToArray());
        g.SetActive(false);
        foreach (var p in parts.Where(p => !typeof(Transform).IsAssignableFrom(p))) g.AddComponent(p);
        return g;
    }

    protected static GameObject Child(GameObject parent, string name, params Type[] parts)
    {
        // The child is set active itself, but under a parent that is still inactive it wakes only
        // when that parent does.
        var g = Make(name, parts);
        g.transform.SetParent(parent.transform, false);
        g.SetActive(true);
        return g;
    }

    protected static GameObject Prefab(string name, params Type[] parts)
    {
        var g = Make(name, parts);
        // The prefab is active and marked isPrefab, and the player tests expect FindObjectsOfType
        // never to return it.
        g.isPrefab = true;
        g.SetActive(true);
        return g;
    }

    /// <summary>A woken object named and tagged tag, at position.</summary>
    protected static GameObject Tagged(string tag, Vector3 position, params Type[] parts)
    {
        var g = Make(tag, parts);
        g.tag = tag;
        g.transform.position = position;
        return Wake(g.transform).gameObject;
    }

    protected static T Wake<T>(T c) where T : Component
    {
        c.gameObject.SetActive(true);
        return c;
    }

    protected static void Run(float seconds)
    {
        // The frame count is seconds times 60, rounded: 0.1 gives 6 frames, 0.08 gives 5 and 0.35
        // gives 21. Each frame advances the clock by 1/60 second.
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame(1f / 60f);
    }

    protected static GameStateManager States(GameState state)
    {
        var states = Wake(Make("States", typeof(GameStateManager)).GetComponent<GameStateManager>());
        states.SetState(state);
        return states;
    }

    /// <summary>The player as the arena holds it, still asleep; parts can be added before Wake.</summary>
    protected static PlayerInputActions PlayerRig(GameState state, params Type[] more)
    {
        // The camera is woken and tagged MainCamera before the player is built, so it already
        // exists when the player wakes.
        var camera = Wake(Make("Camera", typeof(Camera)).GetComponent<Camera>());
        camera.tag = "MainCamera";
        var g = Make("Player", new[] { typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator), typeof(AudioPlayer), typeof(PlayerInputActions) }.Concat(more).ToArray());
        g.tag = "Player";
        // Layer 8 is the player layer that the collision test pairs with the boss on layer 9.
        g.layer = 8;
        var audio = g.GetComponent<AudioPlayer>();
        foreach (var kind in Sounds)
        {
            // The walk source is stored as walkinAudioSource, and every other source as the sound
            // name plus AudioSource. Each sound also gets a one-clip list named after it.
            audio.Set(kind == "walk" ? "walkinAudioSource" : kind + "AudioSource", Child(g, kind, typeof(AudioSource)).GetComponent<AudioSource>());
            audio.Set(kind, new[] { new AudioClip { name = kind } });
        }
        var arrow = Prefab("Arrow", typeof(CircleCollider2D), typeof(FakeHeight));
        arrow.GetComponent<CircleCollider2D>().isTrigger = true;
        arrow.GetComponent<FakeHeight>().trnsBody = Child(arrow, "Body").transform;
        var input = g.GetComponent<PlayerInputActions>();
        input.animator = g.GetComponent<Animator>();
        input.chargeAnimator = Child(g, "Charge", typeof(Animator)).GetComponent<Animator>();
        input.mira_player = Child(g, "Mira");
        input.arrowPrefab = arrow;
        input.cooldown = new Cooldown(3f);
        input._maincamera = camera;
        input.groundDispenseVelocity = new Vector2(8, 8);
        input.verticalDispenseVelocity = new Vector2(3, 4);
        // The audio player and the state manager are filled by field name through Set, after the
        // other fields.
        return input.Set("audioPlayer", audio).Set("gameStateManager", States(state));
    }

    /// <summary>
    /// Reads the number of plays from the child at the sound's index in Sounds. This only holds
    /// while the five audio children are the first children of the player.
    /// </summary>
    protected static int Played(Component player, string sound) =>
        player.transform.GetChild(Array.IndexOf(Sounds, sound)).GetComponent<AudioSource>().played.Count;

    /// <summary>Points the mouse at a world point, with the camera at the origin (108 pixels a unit).</summary>
    protected static void Aim(Vector2 world) =>
        UnityEngine.InputSystem.Mouse.current.position.value = new Vector2(960 + world.x * 108, 540 + world.y * 108);

    protected static DialogManager Dialogue()
    {
        // The box stays inactive, so the dialogue starts hidden until StartDialogue shows it. Its
        // Name and Text children are active themselves and appear along with it.
        var box = Make("Box");
        var dialog = Make("Dialogue", typeof(DialogManager)).GetComponent<DialogManager>();
        dialog.dialogueBox = box;
        dialog.nameText = Child(box, "Name", typeof(RectTransform), typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>();
        dialog.dialogueText = Child(box, "Text", typeof(RectTransform), typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>();
        return Wake(dialog);
    }
}
