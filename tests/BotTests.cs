/*
 * Xunit checks of bots and their AI, run on the scene inherited from SceneTest. A test may first
 * edit scene objects or prefabs, then calls Load, advances time with Run, and asserts on the
 * manager's bot lists, path targets, health and saved values. Spawn, Press, Shown and Ability come
 * from the base class.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BotTests : SceneTest
{
    [Fact]
    public void ManagerSpawnsBotsAndSwitchesOffTheFarOnes()
    {
        // The manager sits at the origin before Load; one second later at least the configured
        // numbers of ground and flying bots must exist, with some ground bot active.
        scene.botManager.transform.position = Vector3.zero;
        Load();
        Run(1);
        Assert.True(scene.botManager.bots.Count >= scene.botManager.maxBots);
        Assert.True(scene.botManager.flyingBots.Count >= scene.botManager.maxFlyingBots);
        Assert.Contains(scene.botManager.bots, b => b.gameObject.activeSelf);
        // A thousand units along -x is far enough that one more second must leave no ground bot
        // active.
        player.transform.position = new Vector3(-1000, 0, 0);
        Run(1);
        Assert.DoesNotContain(scene.botManager.bots, b => b.gameObject.activeSelf);
    }

    [Fact]
    public void ManagerWithoutFlyingPrefabsStillSpawnsGroundBots()
    {
        // An empty flying prefab array must not stop ground bots from spawning.
        scene.gameManager.GetComponent<GamePrefabs>().flyingBots = new GameObject[0];
        scene.botManager.transform.position = Vector3.zero;
        Load();
        Run(0.5f);
        Assert.True(scene.botManager.bots.Count >= scene.botManager.maxBots);
    }

    [Fact]
    public void RandomPicksAreDistinctAndCanBeTheDefaultValue()
    {
        var values = new[] { 0, 1, 2 };
        // Forty picks of two values from {0, 1, 2}, half with the second argument false; 0 equals
        // default(int), and the last check needs it in at least one pick.
        var picks = Enumerable.Range(0, 20).Select(i => values.RandomArray(2)).Concat(Enumerable.Range(0, 20).Select(i => values.RandomArray(2, false))).ToList();
        Assert.All(picks, p => Assert.NotEqual(p[0], p[1]));
        Assert.Contains(picks, p => p.Contains(0));
    }

    [Fact]
    public void AnimationWithoutAnimatorPlaysTheActionAndAimsItsEventAtTheModel()
    {
        var model = new GameObject("Model");
        var animation = model.AddComponent<Animation>();
        var helper = model.AddComponent<AnimationsHelper>();
        // The helper has an Animation but no Animator, so SetTrigger must find the action by its
        // name "attack", play its clip "Bite", make it current and aim its event at the model.
        var bite = new CharacterAction { name = "attack", animationName = "Bite", interrupt = true, events = new[] { new CharacterAction.AnimationEvent { functionName = "Bitten" } } };
        helper.animation = animation;
        helper.currentAction = new CharacterAction();
        helper.actions = new[] { bite };
        helper.SetTrigger("attack");
        Assert.True(animation.IsPlaying("Bite"));
        Assert.Same(bite, helper.currentAction);
        Assert.Same(model, bite.events[0].go);
    }

    [Fact]
    public void MissionPlacesFiveBossesWithRedMarks()
    {
        Load();
        var bosses = scene.botManager.bots.Where(b => b.GetAbility<BossAbility>() != null).ToList();
        // Bosses are counted by distinct positions, so two on one spot would fail the count of
        // five.
        Assert.Equal(5, bosses.Select(b => b.transform.position).Distinct().Count());
        Assert.All(bosses, b => Assert.Equal(Color.red, b.mapMark.GetComponentInChildren<Renderer>().material.color));
    }

    [Fact]
    public void AllyFollowsThePlayerAndDefendsIt()
    {
        Load();
        var ant = Spawn(scene.allyPrefab);
        Assert.True(Shown("Allies"));
        Press("Allies");
        var ally = ant.GetAbility<AllyAbility>();
        Assert.True(ally.isAlly);
        // Pressing Allies recruits the ant and saves the count under mission_alliesCount.
        Assert.Equal(1, PlayerPrefs.GetInt("mission_alliesCount"));
        Run(0.5f);
        Assert.Equal(player.transform, ant.GetAbility<PathFindAbility>().target);

        // A spider must take the ally's path target from the player within 0.15 s, and 2 more
        // seconds must bring the spider below 50 health.
        var spider = Spawn(scene.predatorPrefab, 5);
        Run(0.15f);
        Assert.Equal(spider.transform, ant.GetAbility<PathFindAbility>().target);
        Run(2);
        Assert.True(spider.GetAbility<Health>().Value < 50);
    }

    [Fact]
    public void LosingTheEscortedAllyRestartsTheMission()
    {
        Load();
        var ant = Spawn(scene.allyPrefab);
        Press("Allies");
        // From task 2, the escorted ally's death must reset the task index to 0, clear the ally
        // count and log "Ally killed".
        scene.mission.currentTask = 2;
        ant.GetAbility<Health>().ApplyDamage(999, true);
        Assert.Equal(0, scene.mission.currentTask);
        Assert.Equal(0, Ability<GetAllysAbility>().alliesCount);
        Assert.Contains("Ally killed", LANRIDORFlurry.Instance.events);
    }

    [Fact]
    public void HurtPeacefulAnimalRunsToAWayPoint()
    {
        Load();
        var beetle = Spawn(scene.beetlePrefab);
        // Non-lethal damage makes a peaceful beetle flee: within 0.1 s its path target must be one
        // of the manager's waypoints.
        beetle.GetAbility<Health>().ApplyDamage(5, false);
        Run(0.1f);
        Assert.Contains(beetle.GetAbility<PathFindAbility>().target, scene.botManager.wayPoints);
    }

    [Fact]
    public void PredatorChasesAndBitesThePlayer()
    {
        Load();
        var spider = Spawn(scene.predatorPrefab, 2);
        Run(3);
        // After 3 s the spider must target the player and have brought its health under 100.
        Assert.Equal(player.transform, spider.GetAbility<PathFindAbility>().target);
        Assert.True(Ability<Health>().Value < 100);
    }

    [Fact]
    public void FlyingBotLandsToChaseAGroundedPlayer()
    {
        Load();
        // The wasp starts in the air; a grounded player must make it land within a second.
        var wasp = (FlyingBot)Spawn(scene.waspPrefab, 3);
        Assert.True(wasp.isFlying);
        Run(1);
        Assert.False(wasp.isFlying);
    }
}
