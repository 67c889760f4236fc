/*
 * Xunit checks of the player's abilities on the SceneTest scene, driven as a player would:
 * CrossPlatformInputManager axes for the stick, Press for on-screen buttons, and Run or
 * PlayerLoop.Frame to let time pass. Some tests change the player or scene before Load, such as a
 * short footstep clip, a removed ability or an extra wall. Assertions read ability state, stat
 * values, button visibility and the player's transform.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class PlayerAbilityTests : SceneTest
{
    [Fact]
    public void StickMovesAndTurnsThePlayer()
    {
        Load();
        // Full forward stick for 1 s must carry the player past z = 2; adding full right stick for
        // 0.5 s must turn it past 10 degrees of yaw.
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Run(1);
        Assert.True(player.transform.position.z > 2);
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Run(0.5f);
        Assert.True(player.transform.eulerAngles.y > 10);
    }

    [Fact]
    public void FootstepsPlayAgainAfterAShortClipHasEnded()
    {
        // The clip is made 0.02 s long before Load; passing true lets GetComponentInChildren find
        // the ability even if it is inactive.
        player.GetComponentInChildren<WallMoveAbility>(true).moveSound = new AudioClip { length = 0.02f };
        Load();
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Run(0.5f);
        bool played = false;
        // Any one of 30 frames playing is enough, since a clip this short can have ended on any
        // single frame.
        for (int i = 0; i < 30; i++)
        {
            PlayerLoop.Frame();
            played |= player.audioSource.isPlaying;
        }
        Assert.True(played);
    }

    [Fact]
    public void EatingFoodCompletesTheEatTaskAndPays()
    {
        Load();
        // The Eat button shows only once food is near; eating completes the first task and pays 50
        // crystals.
        Assert.False(Shown("Eat"));
        var berry = NearFood(0);
        Assert.True(Shown("Eat"));
        Press("Eat");
        Run(0.5f);
        // The berry is destroyed, and a destroyed UnityEngine Object compares equal to null with
        // ==.
        Assert.True(berry == null);
        Assert.Equal(1, scene.mission.currentTask);
        Assert.Equal(50, scene.gameManager.crystals);
    }

    [Fact]
    public void SpecialFoodPaysItsRewardAndFreeModeNoMission()
    {
        scene.missionManager.missionMode = false;
        Load();
        // Food index 3 pays 200, saved under money; with mission mode off the task index stays 0.
        NearFood(3);
        Press("Eat");
        Run(0.5f);
        Assert.Equal(200, scene.gameManager.crystals);
        Assert.Equal(200, PlayerPrefs.GetInt("money"));
        Assert.Equal(0, scene.mission.currentTask);
    }

    [Fact]
    public void SleepingAtHomeRefillsSleepinessWhileTimeStands()
    {
        Load();
        Assert.False(Shown("Sleep"));
        // The offset (0, -0.45, 1) from home is close enough for Sleep to show after one frame;
        // asleep, movement is off and time stands at 2 s, and by 8 s time runs again with
        // sleepiness above 99.
        player.transform.position = scene.home.position + new Vector3(0, -0.45f, 1);
        PlayerLoop.Frame();
        Assert.True(Shown("Sleep"));
        Ability<Sleepinness>().Value = 40;
        Press("Sleep");
        Assert.False(Ability<MoveAbility>().active);
        Run(2);
        Assert.Equal(0f, Time.timeScale);
        Run(6);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Ability<Sleepinness>().Value > 99);
        Assert.True(Ability<MoveAbility>().active);
    }

    [Fact]
    public void TooSleepyPlayerFallsAsleepAnywhere()
    {
        Load();
        // Sleepiness at 5.02 with no button press must also stop time within 2 s and be above 30
        // by 10 s.
        Ability<Sleepinness>().Value = 5.02f;
        Run(2);
        Assert.Equal(0f, Time.timeScale);
        Run(8);
        Assert.True(Ability<Sleepinness>().Value > 30);
    }

    [Fact]
    public void FlyButtonTakesOffAndLands()
    {
        Load();
        var toggle = Ability<FlyLandToggle>();
        // Taking off turns wall movement off; the Height axis lifts the player above y = 2 in a
        // second, and landing turns wall movement on and flying movement off.
        Press("Fly");
        Assert.True(toggle.isFlying);
        Assert.False(Ability<WallMoveAbility>().active);
        CrossPlatformInputManager.SetAxis("Height", 1);
        Run(1);
        Assert.True(player.transform.position.y > 2);
        Press("Fly");
        Assert.False(toggle.isFlying);
        Assert.True(Ability<WallMoveAbility>().active);
        Assert.False(Ability<FlyMoveAbility>().active);
    }

    [Fact]
    public void LowEnduranceKeepsThePlayerOnTheGround()
    {
        Load();
        // At endurance 20 the Fly button is hidden after a frame and pressing it does not take
        // off.
        Ability<Endurance>().Value = 20;
        PlayerLoop.Frame();
        Assert.False(Shown("Fly"));
        Press("Fly");
        Assert.False(Ability<FlyLandToggle>().isFlying);
    }

    [Fact]
    public void SprintSpeedsUpUntilEnduranceRunsOut()
    {
        Load();
        var wall = Ability<WallMoveAbility>();
        // Two presses leave both speed multipliers at 1.5; with endurance at 0 and the player
        // moving, 0.3 s drops the wall multiplier to 0.5 and makes Sprint non-interactable.
        Press("Sprint");
        Press("Sprint");
        Assert.Equal(1.5f, wall.speedMultiplyer, 3);
        Assert.Equal(1.5f, Ability<FlyMoveAbility>().speedMultiplyer, 3);
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Ability<Endurance>().Value = 0;
        Run(0.3f);
        Assert.Equal(0.5f, wall.speedMultiplyer, 3);
        Assert.False(scene.buttons["Sprint"].interactable);
    }

    [Fact]
    public void GrabbedFoodIsCarriedAndFeedsTheYoung()
    {
        Load();
        var grab = Ability<GrabAbility>();
        var berry = NearFood(0);
        Press("Grab");
        Run(1);
        Press("Grab");
        // After two Grab presses the berry is moved 20 units, yet 3.5 s later exactly one Food
        // sits under the mouth as foodInMouth, with movement on and attack off.
        berry.transform.position += new Vector3(0, 0, 20);
        Run(3.5f);
        Assert.NotNull(grab.foodInMouth);
        Assert.Single(grab.mouth.GetComponentsInChildren<Food>());
        Assert.True(Ability<MoveAbility>().activated);
        Assert.Equal(grab.mouth, grab.foodInMouth.transform.parent);
        Assert.False(Ability<AttackAbility>().activated);

        // MakeChild adds a ChildAbility as the first ally; Grab near a hungry child feeds it the
        // carried food, emptying the mouth and taking satiety from 10 to 100.
        Press("MakeChild");
        Run(0.2f);
        var child = Ability<GetAllysAbility>().allies[0];
        Assert.IsType<ChildAbility>(child);
        child.GetAbility<Satiety>().Value = 10;
        Press("Grab");
        Assert.Null(grab.foodInMouth);
        Assert.Equal(100f, child.GetAbility<Satiety>().Value);
    }

    [Fact]
    public void YoungInRangeOfAnAnimalThatCannotMakeYoungIsNoChild()
    {
        // With MakeChildAbility removed before Load, the larva must still be among the grab
        // trigger's collided objects.
        Object.Destroy(player.GetComponentInChildren<MakeChildAbility>(true));
        Load();
        var larva = Spawn(scene.childPrefab);
        Run(0.2f);
        Assert.Contains(larva.gameObject, Ability<GrabAbility>().triggerCollider.collidedObjects);
    }

    [Fact]
    public void PoisonAttackWorksOnlyOnceBought()
    {
        Load();
        var beetle = Spawn(scene.beetlePrefab);
        var poison = Ability<PoisonAttackAbility>();
        Assert.False(poison.active);
        // The first Buy has no money and changes nothing; with 500 added it activates poison.
        scene.abilitiesShop.Buy(0);
        PlayerLoop.Frame();
        Assert.False(poison.active);

        scene.gameManager.AddMoney(500);
        scene.abilitiesShop.Buy(0);
        PlayerLoop.Frame();
        Assert.True(poison.active);
        Press("Poison");
        // One press sets PoisonStat to 75, and 5.2 s of poison leave the beetle at 35, compared to
        // one decimal place.
        Assert.Equal(75f, Ability<PoisonStat>().Value);
        Run(5.2f);
        Assert.Equal(35f, beetle.GetAbility<Health>().Value, 1);

        var killed = Spawn(scene.beetlePrefab);
        Assert.True(poison.active);
        // Killing a second beetle must turn off both poison and the plain attack.
        killed.GetAbility<Health>().ApplyDamage(999, true);
        PlayerLoop.Frame();
        Assert.False(poison.active);
        Assert.False(Ability<AttackAbility>().active);
    }

    [Fact]
    public void BitesSkipADestroyedEnemyInTheTrigger()
    {
        Load();
        // The first beetle is destroyed at once, so the attacks that follow must still reach the
        // live one: under 50 after 1.1 s of poison and under 25 after a super attack.
        Object.Destroy(Spawn(scene.beetlePrefab).gameObject);
        var beetle = Spawn(scene.beetlePrefab);
        scene.gameManager.AddMoney(500);
        scene.abilitiesShop.Buy(0);
        PlayerLoop.Frame();
        Press("Poison");
        Run(1.1f);
        Assert.True(beetle.GetAbility<Health>().Value < 50);
        Press("SuperAttack");
        Assert.True(beetle.GetAbility<Health>().Value < 25);
    }

    [Fact]
    public void AttacksHurtTheFirstEnemyInRange()
    {
        Load();
        Assert.False(Shown("SuperAttack"));
        var beetle = Spawn(scene.beetlePrefab);
        PlayerLoop.Frame();
        Assert.True(Shown("Attack") && Shown("SuperAttack"));
        Press("Attack");
        // An attack takes the beetle from 50 to 40 and a super attack to 15; the bar shows 15 / 50
        // = 0.3.
        Assert.Equal(40f, beetle.GetAbility<Health>().Value);
        Press("SuperAttack");
        Assert.Equal(15f, beetle.GetAbility<Health>().Value);
        Assert.Equal(0.3f, Ability<AttackAbility>().enemyHealthBar.FillAmount, 2);
    }

    [Fact]
    public void ShineLightsAndDimsTheParticles()
    {
        Load();
        var shine = Ability<ShineAbility>();
        // Particles must be playing 0.2 s after ShineOn and stopped 0.2 s after ShineOff.
        shine.ShineOn();
        Run(0.2f);
        Assert.True(shine.shineParticles.isPlaying);
        shine.ShineOff();
        Run(0.2f);
        Assert.False(shine.shineParticles.isPlaying);
    }

    [Fact]
    public void WallAheadIsClimbed()
    {
        // The wall's box, 4 wide, 40 high and 1 deep around (4, 20, 6), spans y 0 to 40 and z 5.5
        // to 6.5, straight ahead of the player at z = 2; it is put first among the roots before
        // Load.
        var wall = new GameObject("Wall") { layer = GameScene.GroundLayer };
        wall.transform.position = new Vector3(4, 20, 6);
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 40, 1);
        scene.roots = new[] { wall }.Concat(scene.roots).ToArray();
        player.transform.position = new Vector3(4, 0.05f, 2);
        Load();
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Run(5);
        // After 5 s forward the player is above y = 10 with its up vector tilted toward -z; Fall
        // then brings it below y = 1 within 3 s and leaves gravity off on its rigidbody.
        Assert.True(player.transform.position.y > 10);
        Assert.True(player.transform.up.z < -0.5f);
        Assert.True(scene.buttons["Fall"].gameObject.activeSelf);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Press("Fall");
        Run(3);
        Assert.True(player.transform.position.y < 1);
        Assert.False(player.rb.useGravity);
    }

    [Fact]
    public void DeadAnimalInRangeBecomesFood()
    {
        Load();
        var beetle = Spawn(scene.beetlePrefab);
        beetle.GetAbility<Health>().ApplyDamage(9999, true);
        Run(0.2f);
        // 0.2 s after a lethal hit the dead beetle is retagged food and can be eaten, after which
        // it is destroyed.
        Assert.Equal("food", beetle.tag);
        Assert.True(Shown("Eat"));
        Press("Eat");
        Run(1);
        Assert.True(beetle == null);
    }

    [Fact]
    public void EnemyIsSummonedAfterSittingStill()
    {
        Load();
        // No special bot comes in the first 10 s of standing still; by 16 s one has appeared with
        // the player as its path target.
        Run(10);
        Assert.Null(Object.FindObjectOfType<SpecialBot>());
        Run(6);
        var enemy = Object.FindObjectOfType<SpecialBot>();
        Assert.NotNull(enemy);
        Assert.Equal(player.transform, enemy.pathFindAbility.target);
    }
}
