/*
 * Checks the boss fight code end to end: the Plague and Fanatic behaviour trees, the arrow, area,
 * projectile and teleport abilities, each behaviour tree node on its own, and the shot and archer
 * scripts. Scene tests build objects, run the scene for set times and then assert on positions,
 * animations, life and save data, so most times are chosen just before or just after a cooldown or
 * a flight ends. The Boss helper gives a tree only teleport abilities named Cast0, Cast1 and so
 * on, so the playing animation shows which ability was picked and the distance to the player shows
 * that it landed. Node tests use Leaf to fix each child's result and count its calls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;
using Xunit;

public class BossTests : Scene
{
    /// <summary>
    /// A node with a fixed but settable result that counts its runs, so a test can prove that a
    /// parent skipped a child or stopped calling it.
    /// </summary>
    class Leaf : Node
    {
        public NodeState result;
        public int calls;
        public Leaf(NodeState result) { this.result = result; }
        public override NodeState Execute()
        {
            calls++;
            return result;
        }
    }

    /// <summary>
    /// A tree with no nodes that only counts Vanish calls, so the dissolve test can check that the
    /// boss vanishes once however often the node runs.
    /// </summary>
    class CountingTree : BehaviourTree
    {
        public int vanished;
        protected override void InitializeTree() { }
        public override void Vanish() => vanished++;
    }

    /// <summary>A boss whose abilities are teleports, so each cast shows where the boss lands.</summary>
    static T Boss<T>(GameObject player, DialogManager dialog, params float[] fireRates) where T : BehaviourTree
    {
        var g = Make("Boss", typeof(Animator), typeof(BossHealth), typeof(T));
        g.tag = "Boss";
        var tree = g.GetComponent<T>();
        tree.health = g.GetComponent<BossHealth>();
        tree.animator = g.GetComponent<Animator>();
        tree.mask = Make("Mask");
        tree.portal = Make("Portal");
        // Makes one TeleportAbility per fire rate, each landing 10 units from its target and with
        // its own pre-attack animation, so rates 1, 1 give Cast0 and Cast1.
        var abilities = fireRates.Select((rate, i) =>
        {
            var a = g.AddComponent<TeleportAbility>();
            a.fireRate = rate;
            a.distanceFromTarget = 10f;
            a.PreAttackAnimationName = "Cast" + i;
            return (Ability)a;
        }).ToArray();
        // The game state starts at NoBattle, so waking the boss must switch it to Battle. The two
        // Dialog entries supply the greeting and the farewell that the helpers below look for.
        return tree.Set("player", player.transform).Set("dialogManager", dialog).Set("abilities", abilities)
            .Set("gameStateManager", States(GameState.NoBattle)).Set("dissolveMaterial", new Material())
            .Set("dialogue", new Dialog { name = "Boss", sentences = new[] { "Hello" } })
            .Set("dialogue2", new Dialog { name = "Boss", sentences = new[] { "Bye" } });
    }

    /// <summary>
    /// The tests put the player at x 20, so half a second passes with no dialogue. Moving him to x
    /// 4 must wake the boss within one short step, start the battle and show the first line. That
    /// line is then dismissed so the fight can start.
    /// </summary>
    static void WakeAndTalk(BehaviourTree tree, GameObject player, DialogManager dialog)
    {
        Run(0.5f);
        Assert.False(dialog.isDialogueActive);
        player.transform.position = new Vector3(4, 0);
        Run(0.05f);
        Assert.Equal(GameState.Battle, GameStateManager.Instance.GetState());
        Assert.Equal("Hello", dialog.dialogueText.text);
        dialog.DisplayNextSentence();
    }

    /// <summary>
    /// Kills the boss with its full max health, then checks the death order. The farewell line
    /// shows first, and the mask stays hidden until that line is dismissed. The mask then appears
    /// where the boss stands and the portal opens. The boss object is still active after a second
    /// and inactive 2.1 seconds later.
    /// </summary>
    static void DieTalkAndVanish(BehaviourTree tree, DialogManager dialog)
    {
        tree.health.Damage(tree.health.maxHealth);
        Run(0.05f);
        Assert.Equal("Bye", dialog.dialogueText.text);
        Assert.False(tree.mask.activeSelf);
        dialog.DisplayNextSentence();
        Run(0.05f);
        Assert.True(tree.mask.activeSelf);
        Assert.Equal(tree.transform.position, tree.mask.transform.position);
        Assert.True(tree.portal.activeSelf);
        Run(1f);
        Assert.True(tree.gameObject.activeSelf);
        Run(1.1f);
        Assert.False(tree.gameObject.activeSelf);
    }

    [Fact]
    public void ThePlagueSleepsTalksChasesCastsAndOnDeathDropsItsMaskOpensThePortalAndVanishes()
    {
        var player = Tagged("Player", new Vector3(20, 0));
        var dialog = Dialogue();
        var tree = Boss<PlagueBehaviourTree>(player, dialog, 1f, 1f);
        var bar = Make("Bar", typeof(Slider), typeof(BossHealthManager)).GetComponent<BossHealthManager>();
        bar.slider = bar.GetComponent<Slider>();
        tree.lifeBar = tree.health.lifeBar = Wake(bar);
        Wake(tree);
        WakeAndTalk(tree, player, dialog);
        // Half a second after the talk the boss is expected to have moved about one unit toward
        // the player at x 4, to have begun Cast0, and to face him with scale x 1.
        Run(0.5f);
        Assert.InRange(tree.transform.position.x, 0.8f, 1.2f);
        Assert.Equal("Cast0", tree.animator.playing);
        Assert.Equal(1f, tree.transform.localScale.x);
        // 1.2 seconds later the first teleport has put the boss its 10 units from the player,
        // within a small tolerance, and the second ability, Cast1, is now playing.
        Run(1.2f);
        Assert.InRange(Vector3.Distance(tree.transform.position, player.transform.position), 9.5f, 10.01f);
        Assert.Equal("Cast1", tree.animator.playing);

        // 30 damage must read 70 on the slider, which fits a boss that starts at 100 life and a
        // bar that shows the life left.
        tree.health.Damage(30);
        Assert.Equal(70f, bar.slider.value);
        DieTalkAndVanish(tree, dialog);
    }

    [Fact]
    public void TheFanaticCastsItsAbilitiesByRange()
    {
        var player = Tagged("Player", new Vector3(20, 0));
        var dialog = Dialogue();
        // Three abilities with fire rates 1, 100 and 1; the test checks which one the tree picks
        // with the player at two distances.
        var tree = Wake(Boss<FanaticBehaviourTree>(player, dialog, 1f, 100f, 1f));
        WakeAndTalk(tree, player, dialog);
        // At the first distance Cast0 starts. After it lands, the boss sits 9 to 10 units from the
        // player and Cast0 is still the animation shown.
        Run(0.6f);
        Assert.Equal("Cast0", tree.animator.playing);
        Run(0.5f);
        Assert.InRange(Vector3.Distance(tree.transform.position, player.transform.position), 9f, 10f);
        Assert.Equal("Cast0", tree.animator.playing);

        // Putting the player 18 units to the boss's left must make the tree pick the third
        // ability, Cast2, and flip the boss to scale x -1 to face left.
        player.transform.position = tree.transform.position + new Vector3(-18, 0);
        Run(0.05f);
        Assert.Equal("Cast2", tree.animator.playing);
        Assert.Equal(-1f, tree.transform.localScale.x);
        DieTalkAndVanish(tree, dialog);
    }

    [Fact]
    public void ArrowsDamageTheBossTheyTouchAndItsDefeatIsSaved()
    {
        // The boss has a collider so that the arrow's trigger can reach it. Arrows move at 8 units
        // per second along x, so 0.4 s covers 3.2 units, past the boss at x 3.
        var boss = Tagged("Boss", new Vector3(3, 0), typeof(CircleCollider2D), typeof(BossHealth)).GetComponent<BossHealth>();
        boss.bossType = BossType.Fanatic;
        var prefab = Prefab("Arrow", typeof(CircleCollider2D), typeof(FakeHeight));
        prefab.GetComponent<CircleCollider2D>().isTrigger = true;
        prefab.GetComponent<FakeHeight>().trnsBody = Child(prefab, "Body").transform;
        FakeHeight Shoot(float hold)
        {
            var arrow = Object.Instantiate(prefab).GetComponent<FakeHeight>();
            arrow.Initialize(new Vector2(8, 0), 3f, hold);
            return arrow;
        }

        // The third argument is the hold value: a hold of 50 leaves the boss at 40 life, and a
        // later hold of 100 finishes it.
        var first = Shoot(50f);
        Run(0.4f);
        // A destroyed Unity object compares false, so this checks that the arrow was removed when
        // it hit the boss.
        Assert.False(first);
        Assert.Equal(40, boss.CurrentLife);
        // Only a defeat writes the save: after the first hit, which does not kill, the Fanatic is
        // still recorded as undefeated.
        Assert.False(SaveSystem.Load().IsBossDefeated(BossType.Fanatic));
        Shoot(100f);
        Run(0.4f);
        Assert.True(boss.CurrentLife <= 0);
        Assert.True(SaveSystem.Load().IsBossDefeated(BossType.Fanatic));
    }

    [Fact]
    public void AnArrowArcsOverTheGroundAndStopsWhereItLands()
    {
        // No collider here, so the arrow only flies and lands.
        var prefab = Prefab("Arrow", typeof(FakeHeight));
        var body = Child(prefab, "Body").transform;
        prefab.GetComponent<FakeHeight>().trnsBody = body;
        var arrow = Object.Instantiate(prefab).GetComponent<FakeHeight>();
        // Ground velocity (0, 5) with hold 0. The Body child's local height is checked for the
        // arc, while the arrow object moves over the ground.
        arrow.Initialize(new Vector2(0, 5), 3f, 0f);
        body = arrow.trnsBody;
        // At 0.3 s the arrow has gone 1.5 units (5 × 0.3) and the body is 0.4 to 0.5 above it,
        // mid-arc.
        Run(0.3f);
        Assert.InRange(body.localPosition.y, 0.4f, 0.5f);
        Assert.Equal(1.5f, arrow.transform.position.y, 1);
        // By 0.7 s the body is back at height 0 and the arrow has stopped near y 3, which is about
        // 0.6 s of flight at 5 units per second. The last 0.3 s checks that it no longer moves.
        Run(0.4f);
        Assert.Equal(0f, body.localPosition.y);
        float landed = arrow.transform.position.y;
        Assert.InRange(landed, 2.9f, 3.1f);
        Run(0.3f);
        Assert.Equal(landed, arrow.transform.position.y);
    }

    [Fact]
    public void AnAreaExplosionGrowsAtThePlayerThenHurtsHimOnceSpawnsItsEffectAndDisappears()
    {
        var player = Tagged("Player", new Vector3(3, 1), typeof(CircleCollider2D), typeof(Animator), typeof(Player)).GetComponent<Player>();
        var bar = Make("Bar", typeof(Slider), typeof(HeartManager)).GetComponent<HeartManager>();
        bar.slider = bar.GetComponent<Slider>();
        player.lifeBar = Wake(bar);
        var area = Prefab("Area", typeof(EllipseAoE));
        area.GetComponent<EllipseAoE>().vfx = Prefab("Effect", typeof(VisualEffect)).GetComponent<VisualEffect>();
        var blast = Make("Boss", typeof(AreaExplosion)).GetComponent<AreaExplosion>();
        blast.fireRate = 1f;
        blast.aoePrefab = area;
        Wake(blast);
        // With fireRate 1, an Activate at 0.5 s spawns nothing, while the one at 1.1 s spawns the
        // area.
        Run(0.5f);
        blast.Activate();
        Assert.Empty(Object.FindObjectsOfType<EllipseAoE>());

        Run(0.6f);
        blast.Activate();
        var aoe = Object.FindObjectsOfType<EllipseAoE>().Single();
        // The area spawns on the player's position. It has not hurt him 0.1 s later. By 0.3 s it
        // has dealt 10 damage, removed itself and left one effect whose "tamanho" float is 2.
        Assert.Equal(player.transform.position, aoe.transform.position);
        Run(0.1f);
        Assert.Equal(100, player.vida_atual);
        Run(0.2f);
        Assert.Equal(90, player.vida_atual);
        Assert.False(aoe);
        Assert.Equal(2f, Object.FindObjectsOfType<VisualEffect>().Single().GetFloat("tamanho"));
        // Two more seconds prove that the hit happens only once and that the effect removes
        // itself.
        Run(2f);
        Assert.Equal(90, player.vida_atual);
        Assert.Empty(Object.FindObjectsOfType<VisualEffect>());
    }

    [Fact]
    public void AThrownProjectileFliesAtThePlayerAndVanishesOnContact()
    {
        // The player sits at (0, 4) with a 0.5-radius collider, the same as the projectile's. In
        // the physics stub, two circles touch once their centres are 1 unit apart or less.
        Tagged("Player", new Vector3(0, 4), typeof(CircleCollider2D));
        var boss = Make("Boss", typeof(ProjectileThrow));
        boss.tag = "Boss";
        var ranged = boss.GetComponent<ProjectileThrow>();
        ranged.projectileSpeed = 1f;
        ranged.projectilePrefab = Prefab("Light", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(LightProjectile));
        Wake(ranged);
        Run(2.1f);
        ranged.Activate();
        var light = Object.FindObjectsOfType<LightProjectile>().Single();
        // At speed 1 the projectile is 2 units up after 2 s and has not drifted in x. By 3.1 s it
        // has passed y 3, where it touches the player's collider, and it is gone.
        Run(2f);
        Assert.Equal(2f, light.transform.position.y, 1);
        Assert.Equal(0f, light.transform.position.x);
        Run(1.1f);
        Assert.False(light);
    }

    [Fact]
    public void ATeleportPutsTheBossItsDistanceFromThePlayer()
    {
        // No distance is set here, so the boss landing 8 units from the player comes from the
        // ability's default. The Activate at 0.5 s leaves the boss at the origin, while the one
        // after 20 s fires.
        var player = Tagged("Player", new Vector3(2, 3));
        var teleport = Tagged("Boss", Vector3.zero, typeof(TeleportAbility)).GetComponent<TeleportAbility>();
        Run(0.5f);
        teleport.Activate();
        Assert.Equal(Vector3.zero, teleport.transform.position);
        Run(20f);
        teleport.Activate();
        Assert.Equal(8f, Vector3.Distance(teleport.transform.position, player.transform.position), 3);
    }

    [Fact]
    public void SelectorAndSequenceStopOnRunningAndParallelCountsItsThreshold()
    {
        // last is placed third so that its call count shows whether Selector and Sequence stop at
        // the Running child; it must stay at 0.
        var last = new Leaf(NodeState.Success);
        Assert.Equal(NodeState.Running, new SelectorNode(new List<Node> { new Leaf(NodeState.Failure), new Leaf(NodeState.Running), last }).Execute());
        Assert.Equal(NodeState.Running, new SequenceNode(new List<Node> { new Leaf(NodeState.Success), new Leaf(NodeState.Running), last }).Execute());
        Assert.Equal(0, last.calls);
        // A selector whose only child fails also fails. A sequence fails at its first failing
        // child, here after running last once.
        Assert.Equal(NodeState.Failure, new SelectorNode(new List<Node> { new Leaf(NodeState.Failure) }).Execute());
        Assert.Equal(NodeState.Failure, new SequenceNode(new List<Node> { last, new Leaf(NodeState.Failure) }).Execute());

        // One child each succeeds, runs and fails, so there is one success. Only threshold 1
        // succeeds; with a child still running, threshold 2 gives Running, and threshold 3 gives
        // Failure.
        var mixed = new List<Node> { new Leaf(NodeState.Success), new Leaf(NodeState.Running), new Leaf(NodeState.Failure) };
        Assert.Equal(NodeState.Success, new ParallelNode(mixed, 1).Execute());
        Assert.Equal(NodeState.Running, new ParallelNode(mixed, 2).Execute());
        Assert.Equal(NodeState.Failure, new ParallelNode(mixed, 3).Execute());
    }

    [Fact]
    public void InverterOneShotConditionalAndSleepFollowTheirRules()
    {
        // Inverter passes Running through and turns Success into Failure.
        Assert.Equal(NodeState.Running, new InverterNode(new Leaf(NodeState.Running)).Execute());
        Assert.Equal(NodeState.Failure, new InverterNode(new Leaf(NodeState.Success)).Execute());

        // OneShot returns Running while its child runs and passes on the child's first Success.
        // After that it fails without calling the child again, which calls staying at 2 proves.
        var child = new Leaf(NodeState.Running);
        var once = new OneShotNode(child);
        Assert.Equal(NodeState.Running, once.Execute());
        child.result = NodeState.Success;
        Assert.Equal(NodeState.Success, once.Execute());
        Assert.Equal(NodeState.Failure, once.Execute());
        Assert.Equal(2, child.calls);

        // A false condition fails without running the child, so calls is still 2. A true one runs
        // the child and returns its Success.
        Assert.Equal(NodeState.Failure, new ConditionalNode(child, () => false).Execute());
        Assert.Equal(2, child.calls);
        Assert.Equal(NodeState.Success, new ConditionalNode(child, () => true).Execute());

        // Sleep stays Running until it is told to wake, then succeeds once and fails after that.
        var sleep = new SleepNode();
        Assert.Equal(NodeState.Running, sleep.Execute());
        sleep.SetShouldWakeUp(true);
        Assert.Equal(NodeState.Success, sleep.Execute());
        Assert.Equal(NodeState.Failure, sleep.Execute());
    }

    [Fact]
    public void SceneNodesWakeSpawnDropTalkCastAndDissolve()
    {
        var player = Tagged("Player", new Vector3(6, 0));
        var boss = Make("Boss", typeof(Animator), typeof(TeleportAbility));
        boss.transform.localPosition = new Vector3(1, 2);
        var teleport = boss.GetComponent<TeleportAbility>();
        teleport.fireRate = 1f;
        boss.tag = "Boss";
        Wake(boss.transform);
        // Boss at (1, 2) and player at (6, 0) are √29 ≈ 5.39 apart. That is below the 6 to 10
        // range and beyond the wake radius of 5, so both nodes fail. Moving the player to (5, 2)
        // cuts the distance to 4, and the wake node succeeds.
        Assert.Equal(NodeState.Failure, new InRangeNode(boss.transform, player.transform, 6f, 10f).Execute());
        var wake = new WakeUpNode(boss.transform, player.transform, 5f);
        Assert.Equal(NodeState.Failure, wake.Execute());
        player.transform.position = new Vector3(5, 2);
        Assert.Equal(NodeState.Success, wake.Execute());

        var portal = Make("Portal");
        // A missing portal fails; a present one is switched on. The mask is then activated at the
        // boss's position (1, 2).
        Assert.Equal(NodeState.Failure, new SpawnPortalNode(null).Execute());
        Assert.Equal(NodeState.Success, new SpawnPortalNode(portal).Execute());
        Assert.True(portal.activeSelf);
        var mask = Make("Mask");
        Assert.Equal(NodeState.Success, new DropMask(mask, boss.transform).Execute());
        Assert.True(mask.activeSelf);
        Assert.Equal(new Vector3(1, 2), mask.transform.localPosition);

        var dialog = Dialogue();
        var talk = new StartDeathDialogueNode(dialog, new Dialog { sentences = new[] { "Last" } });
        // A null dialogue fails. The death dialogue reports Running while its line is open and
        // Success once the line is dismissed.
        Assert.Equal(NodeState.Failure, new StartDialogueNode(dialog, null).Execute());
        Assert.Equal(NodeState.Running, talk.Execute());
        dialog.DisplayNextSentence();
        Assert.Equal(NodeState.Success, talk.Execute());

        // fireRate is 1 and no time has run yet, so the ability is not ready: the node fails
        // without playing Jump. After 1.1 s the node plays Jump and returns Running, but the boss
        // has not moved. Once the 0.5 s delay passes it succeeds, and the teleport has put the
        // boss 8 units from the player.
        var cast = new AbilityNode(null, teleport, boss.GetComponent<Animator>(), "Jump", 0.5f);
        Assert.Equal(NodeState.Failure, cast.Execute());
        Assert.Null(boss.GetComponent<Animator>().playing);
        Run(1.1f);
        Assert.Equal(NodeState.Running, cast.Execute());
        Assert.Equal("Jump", boss.GetComponent<Animator>().playing);
        Assert.Equal(new Vector3(1, 2), boss.transform.position);
        Run(0.55f);
        Assert.Equal(NodeState.Success, cast.Execute());
        Assert.Equal(8f, Vector3.Distance(boss.transform.position, player.transform.position), 3);

        // Dissolve keeps reporting Success but calls Vanish only once.
        var tree = Wake(Make("Tree", typeof(CountingTree)).GetComponent<CountingTree>());
        var dissolve = new DissolveNode(tree);
        Assert.Equal(NodeState.Success, dissolve.Execute());
        Assert.Equal(NodeState.Success, dissolve.Execute());
        Assert.Equal(1, tree.vanished);
    }

    [Fact]
    public void AShotKeepsItsVelocityAndRotation()
    {
        // 0.5 s in direction (0, 1) is expected to reach y 5, a speed of 10. Velocity and rotation
        // are then cleared to prove that the script sets them again on the next step.
        var shot = Make("Shot", typeof(Rigidbody2D), typeof(Shoot)).GetComponent<Shoot>();
        shot.rb = shot.GetComponent<Rigidbody2D>();
        shot.direcao = new Vector3(0, 1);
        shot.rotacao_angulo = 90f;
        Wake(shot);
        Run(0.5f);
        Assert.Equal(5f, shot.transform.position.y, 1);
        shot.rb.linearVelocity = Vector2.zero;
        shot.transform.rotation = Quaternion.identity;
        Run(0.02f);
        Assert.Equal(new Vector2(0, 10), shot.rb.linearVelocity);
        Assert.Equal(90f, shot.transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void AnArcherArrowFliesToThePlayerAndIsRemovedThere()
    {
        // Arrows move at 4 units per second, one per second. After 0.5 s the first is about 2
        // units along x, and by 1.1 s a second has been fired. By 1.3 s the first would be near x
        // 5.2, close to the player at x 6, and it has been removed.
        Tagged("Player", new Vector3(6, 0));
        var shooter = Make("Archer", typeof(Shooter)).GetComponent<Shooter>();
        shooter.Set("arrowPrefab", Prefab("Arrow", typeof(Arrow))).Set("arrowSpawnPoint", shooter.transform)
            .Set("arrowSpeed", 4f).Set("arrowRate", 1f);
        Wake(shooter);

        Run(0.5f);
        var arrow = Object.FindObjectsOfType<Arrow>().Single();
        Assert.InRange(arrow.transform.position.x, 1.8f, 2.1f);
        Assert.Equal(0f, arrow.transform.position.y);
        Run(0.6f);
        Assert.Equal(2, Object.FindObjectsOfType<Arrow>().Length);
        Run(0.2f);
        Assert.False(arrow);
    }
}
