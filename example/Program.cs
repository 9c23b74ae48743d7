// The host's part for one scene, as Unity plays it: builds the Plague boss arena as its scene file
// would, then plays the fight as a player would, frame by frame, and prints what the game does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VFX;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Fixes the seed of UnityEngine.Random, so any random choice in the fight comes out the same on
// each run.
Random.InitState(7);
// A new folder each run: SaveSystem.Load then finds no save file until BossHealth.Damage writes
// one, so the final line reports only this fight.
Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "boss-game-example-" + Guid.NewGuid());
SceneManager.scenesInBuild.Add("Plague");
SceneManager.LoadScene("Plague");
// The boss and its projectile prefab are both put on layer 9 below.
Physics2D.IgnoreLayerCollision(9, 9); // the boss's own projectiles pass through it

// Objects are built inactive, filled, then woken, as a scene file loads.
GameObject Make(string name, params Type[] parts)
{
    // Transform kinds, such as RectTransform, are given to the constructor, which sets the
    // object's transform; all other parts are added only after the object is switched off.
    var g = new GameObject(name, parts.Where(typeof(Transform).IsAssignableFrom).ToArray());
    g.SetActive(false);
    return g.AddComponents(parts.Where(p => !typeof(Transform).IsAssignableFrom(p)).ToArray());
}
GameObject Prefab(string name, params Type[] parts) => new GameObject(name) { isPrefab = true }.AddComponents(parts);

var camera = Make("Main Camera", typeof(Camera));
camera.tag = "MainCamera";
// At x 0, y 0 the camera looks at the origin, which the mouse aiming below takes as the screen's
// centre.
camera.transform.position = new Vector3(0, 0, -10);
var states = Make("GameState", typeof(GameStateManager)).GetComponent<GameStateManager>();

// Interface
HeartManager Bar<T>(string name) where T : HeartManager
{
    var g = Make(name, typeof(RectTransform), typeof(Slider), typeof(T));
    var bar = g.GetComponent<T>();
    bar.slider = g.GetComponent<Slider>();
    return bar;
}
var playerBar = Bar<HeartManager>("Player Life");
var bossBar = (BossHealthManager)Bar<BossHealthManager>("Boss Life");
// This screen, the pause menu and the dialogue box are never woken in the setup:
// GameOverScreem.Setup, PauseMenu.Show and StartDialogue switch their own objects on.
var gameOver = Make("Game Over", typeof(RectTransform), typeof(GameOverScreem)).GetComponent<GameOverScreem>();
var pause = Make("Pause Menu", typeof(RectTransform), typeof(PauseMenu)).GetComponent<PauseMenu>();
var box = Make("Dialogue Box", typeof(RectTransform));
TextMeshProUGUI Text(string name)
{
    var g = Make(name, typeof(RectTransform), typeof(TextMeshProUGUI));
    g.transform.SetParent(box.transform);
    g.SetActive(true);
    return g.GetComponent<TextMeshProUGUI>();
}
var dialog = Make("Dialogue", typeof(DialogManager)).GetComponent<DialogManager>();
dialog.dialogueBox = box;
dialog.nameText = Text("Name");
dialog.dialogueText = Text("Sentence");

// Player
var playerObject = Make("Player", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator), typeof(PlayerInputActions),
    typeof(Player), typeof(PlayerCollision), typeof(AudioPlayer));
playerObject.tag = "Player";
playerObject.layer = 8;
// Starts 14 units left of the boss, whose position is left at the origin.
playerObject.transform.position = new Vector3(-14, 0);
GameObject Child(GameObject parent, string name, params Type[] parts)
{
    var g = new GameObject(name);
    g.transform.SetParent(parent.transform, false);
    return g.AddComponents(parts);
}
var audio = playerObject.GetComponent<AudioPlayer>();
// The walk source is stored under walkinAudioSource; the other four under the kind's name plus
// AudioSource.
foreach (var kind in new[] { "walk", "shot", "dash", "damage", "death" })
{
    // Each sound gets its own source and a blank placeholder clip.
    audio.Set(kind == "walk" ? "walkinAudioSource" : kind + "AudioSource", Child(playerObject, kind, typeof(AudioSource)).GetComponent<AudioSource>());
    audio.Set(kind, new[] { new AudioClip { name = kind } });
}

var arrow = Prefab("Arrow", typeof(CircleCollider2D), typeof(FakeHeight));
arrow.layer = 10;
// A trigger, so FakeHeight's OnTriggerEnter2D runs when an arrow meets the boss's collider and
// deals its damage.
arrow.GetComponent<CircleCollider2D>().isTrigger = true;
// FakeHeight raises and lowers this child's local y as the arrow's height while the arrow itself
// moves over the ground.
arrow.GetComponent<FakeHeight>().trnsBody = Child(arrow, "Body", typeof(SpriteRenderer)).transform;

var input = playerObject.GetComponent<PlayerInputActions>();
input.animator = playerObject.GetComponent<Animator>();
input.chargeAnimator = Child(playerObject, "Charge", typeof(Animator)).GetComponent<Animator>();
input.mira_player = Child(playerObject, "Mira");
input.arrowPrefab = arrow;
input.dialogManager = dialog;
input.pauseMenu = pause;
input.cooldown = new Cooldown(3f);
input._maincamera = camera.GetComponent<Camera>();
input.groundDispenseVelocity = new Vector2(8, 8);
input.verticalDispenseVelocity = new Vector2(3, 4);
input.Set("audioPlayer", audio).Set("gameStateManager", states);
var player = playerObject.GetComponent<Player>();
player.lifeBar = playerBar;
player.gameOverScreen = gameOver;
var collision = playerObject.GetComponent<PlayerCollision>();
collision.player = player;
collision.audioPlayer = audio;
collision.lifeBar = playerBar;
var skillObject = Make("Dash Icon", typeof(RectTransform), typeof(Image), typeof(skill));
skillObject.GetComponent<skill>().player = input;
skillObject.GetComponent<skill>().skillImage = skillObject.GetComponent<Image>();

// Plague boss
var effect = Prefab("Explosion Effect", typeof(VisualEffect));
var aoe = Prefab("Area", typeof(EllipseAoE));
aoe.GetComponent<EllipseAoE>().vfx = effect.GetComponent<VisualEffect>();
var projectile = Prefab("Light", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(LightProjectile));
projectile.tag = "ProjetilE";
projectile.layer = 9;

var boss = Make("Plague", typeof(CircleCollider2D), typeof(Animator), typeof(BossHealth), typeof(AreaExplosion),
    typeof(ProjectileThrow), typeof(PlagueBehaviourTree));
boss.tag = "Boss";
boss.layer = 9;
boss.GetComponent<CircleCollider2D>().radius = 1f;
var health = boss.GetComponent<BossHealth>();
// Set before waking, so Awake starts CurrentLife at 150 instead of the default 100.
health.maxHealth = 150;
health.bossType = BossType.Plague;
health.lifeBar = bossBar;
var melee = boss.GetComponent<AreaExplosion>();
melee.fireRate = 4f;
melee.aoePrefab = aoe;
melee.PreAttackAnimationName = "Plague_Melee";
var ranged = boss.GetComponent<ProjectileThrow>();
ranged.projectilePrefab = projectile;
ranged.PreAttackAnimationName = "Plague_Throw";
// The mask and the portal stay off at the start; Watch prints when each is switched on.
var mask = Make("Plague Mask", typeof(SpriteRenderer));
var portal = Make("Portal", typeof(CircleCollider2D), typeof(LoadScene));
portal.GetComponent<LoadScene>().sceneName = "Lobby";
var tree = boss.GetComponent<PlagueBehaviourTree>();
tree.health = health;
tree.animator = boss.GetComponent<Animator>();
tree.mask = mask;
tree.portal = portal;
tree.lifeBar = bossBar;
tree.player = playerObject.transform;
tree.dialogManager = dialog;
tree.dialogue = new Dialog { name = "Plague", sentences = new[] { "Who walks into my marsh?", "Then rot with the rest." } };
tree.dialogue2 = new Dialog { name = "Plague", sentences = new[] { "The mask... take it.", "The way out is open." } };
tree.abilities = new Ability[] { melee, ranged };
tree.Set("dissolveMaterial", new Material()).Set("gameStateManager", states);

foreach (var g in new[] { camera, states.gameObject, playerBar.gameObject, bossBar.gameObject, dialog.gameObject, playerObject, skillObject, boss })
    g.SetActive(true);

// What the game does, printed as it changes.
float t = 0;
// Each arrow is printed once: HashSet.Add is false for one already seen.
var seen = new HashSet<FakeHeight>();
string said = "", state = "";
int playerLife = -1, bossLife = -1;
bool maskShown = false, portalShown = false;
void Say(string what) => Console.WriteLine($"[{t,6:F2}s] {what}");
void Watch()
{
    // The assignment inside the message stores the sentence shown, so a sentence prints only when
    // the text changes.
    if (box.activeSelf && dialog.dialogueText.text != said) Say($"{dialog.nameText.text}: \"{said = dialog.dialogueText.text}\"");
    if (states.GetState().ToString() != state) Say("Game state: " + (state = states.GetState().ToString()));
    if (player.vida_atual != playerLife) Say($"Player life: {playerLife = player.vida_atual}");
    if (health.CurrentLife != bossLife) Say($"Plague life: {bossLife = health.CurrentLife}");
    foreach (var a in Object.FindObjectsOfType<FakeHeight>().Where(seen.Add)) Say($"Arrow fired, damage {a.damage:F1}");
    // The assignment is true and runs only on the first pass that sees the mask, so this prints
    // once.
    if (mask.activeSelf && !maskShown && (maskShown = true)) Say($"The mask drops at {mask.transform.position}");
    if (portal.activeSelf && !portalShown && (portalShown = true)) Say("The portal opens");
}
void Run(float seconds, Func<bool> until = null)
{
    // t is the shared clock: each pass plays one 1/60 s frame, and until is checked before each
    // frame, so if it already holds no frame is played. Run(0.5f) plays about 30 frames.
    for (float end = t + seconds; t < end && !(until?.Invoke() ?? false); t += 1f / 60f)
    {
        Engine.Frame(1f / 60f);
        Watch();
    }
}
void Tap(UnityEngine.InputSystem.InputAction action)
{
    action.Press();
    action.Release();
    Watch();
}

// About six frames before any input, so Start, where the boss tree is built, has run first.
Run(0.1f);
Say("The player walks up to the Plague.");
input.input.Player.Movement.Press(Vector2.right);
Run(10f, () => dialog.isDialogueActive);
input.input.Player.Movement.Release();
// The box shows the first sentence on opening; with two sentences, the first tap shows the second
// and the second tap closes the dialogue and ends the loop.
while (dialog.isDialogueActive)
{
    Run(0.5f);
    Tap(input.input.UI.NextSentence);
}
// Rounds go on until either life is 0 or less.
while (health.CurrentLife > 0 && player.vida_atual > 0)
{
    // Aims the mouse at the boss: the camera shows 108 pixels a unit around the screen's centre.
    var at = boss.transform.position - camera.transform.position;
    // With the boss at the origin and the camera at z -10, at is (0, 0, 10) and the mouse sits at
    // (960, 540).
    UnityEngine.InputSystem.Mouse.current.position.value = new Vector2(960 + at.x * 108, 540 + at.y * 108);
    // Each round holds the charged attack for a second, lets go, then waits half a second.
    input.input.Player.holdAttack.Press();
    Run(1f);
    input.input.Player.holdAttack.Release();
    Watch();
    Run(0.5f);
}
Run(5f, () => dialog.isDialogueActive);
while (dialog.isDialogueActive)
{
    Run(0.5f);
    Tap(input.input.UI.NextSentence);
}
Run(5f, () => !boss.activeSelf);
Say(boss.activeSelf ? "The Plague is still standing." : "The Plague has vanished.");
// Reads the file BossHealth.Damage writes when the boss's life reaches 0.
Say("Saved: Plague defeated = " + SaveSystem.Load().IsBossDefeated(BossType.Plague));

static class SceneFile
{
    /// <summary>
    /// Adds each type in order and returns the same object, so calls can be chained.
    /// </summary>
    public static GameObject AddComponents(this GameObject g, Type[] parts)
    {
        foreach (var p in parts) g.AddComponent(p);
        return g;
    }
}
