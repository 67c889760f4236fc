/*
 * Xunit checks of missions, shops and screens, each on the SceneTest scene. Saved state is written
 * to PlayerPrefs before Load to stand for an earlier session, and keys are read back afterwards to
 * check what was saved. Money comes from AddMoney, so prices show up as differences in crystals.
 * One test rebuilds the scene after PlayerLoop.Clear to check what survives a restart, and the
 * cloud test wires a lone screen by hand instead of loading the scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MissionTests : SceneTest
{
    [Fact]
    public void SavedProgressResumesAndKillsAdvanceTheTask()
    {
        // Saved progress 1 resumes at the second task; killing one beetle completes it, so the
        // index and the saved progress both become 2 and the reward leaves 50 crystals.
        PlayerPrefs.SetInt("Mission_Mission_progress", 1);
        Load();
        Assert.Equal("Kill 1 peaceful animals", scene.missionManager.taskNameText.text);
        Assert.Equal("0/1", scene.missionManager.taskProgressText.text);
        Spawn(scene.beetlePrefab).GetAbility<Health>().ApplyDamage(999, true);
        Assert.Equal(2, scene.mission.currentTask);
        Assert.Equal(2, PlayerPrefs.GetInt("Mission_Mission_progress"));
        Assert.Equal(50, scene.gameManager.crystals);
    }

    [Fact]
    public void TasksAreGeneratedPastTheEndOfTheList()
    {
        Load();
        // Three NextTask calls from task 0 reach index 3, one past the starting list, so a fourth
        // task must be generated from the manager's available types and its name shown.
        scene.mission.NextTask();
        scene.mission.NextTask();
        scene.mission.NextTask();
        Assert.Equal(4, scene.mission.tasks.Count);
        Assert.Equal(3, scene.mission.currentTask);
        Assert.Contains(scene.mission.tasks[3].type, scene.missionManager.availableTasks);
        Assert.Equal(scene.mission.tasks[3].name, scene.missionManager.taskNameText.text);
    }

    [Fact]
    public void SavedProgressPastAOneTaskListGeneratesTheNextTask()
    {
        // Generation is off and only the first task is kept, so the saved index 5 lies past the
        // list; the load must still append one task and resume at index 1.
        scene.mission.generate = false;
        scene.mission.tasks.RemoveRange(1, scene.mission.tasks.Count - 1);
        PlayerPrefs.SetInt("Mission_Mission_progress", 5);
        // The seed at which the one-in-five resume at index 1 is drawn.
        UnityEngine.Random.InitState(14);
        Load();
        Assert.Equal(2, scene.mission.tasks.Count);
        Assert.Equal(1, scene.mission.currentTask);
    }
}

public class ShopTests : SceneTest
{
    [Fact]
    public void UpgradeNeedsMoneyAndRaisesTheStat()
    {
        Load();
        var health = Ability<Health>();
        // Without money the upgrade does nothing. With 150 crystals the first one costs 100 (150 -
        // 100 = 50 left), raises Health to level 1 and value 120, saves the level under a key
        // naming skin 0, and after a frame the next price reads 200.
        scene.abilitiesShop.Upgrade(0);
        Assert.Equal(0, health.level);
        scene.gameManager.AddMoney(150);
        scene.abilitiesShop.Upgrade(0);
        Assert.Equal(1, health.level);
        Assert.Equal(120f, health.Value);
        Assert.Equal(50, scene.gameManager.crystals);
        Assert.Equal(1, PlayerPrefs.GetInt("Ability_Health_skin0_level"));
        Assert.Contains("upgrade", GBNHZshow.Instance.shown);
        Run(0.1f);
        Assert.Equal("200", scene.abilitiesShop.upgradableAbilities[0].priceText.text);
    }

    [Fact]
    public void SkinIsBoughtOnlyWithMoneyAndKeepsItsOwnUpgrades()
    {
        Load();
        var renderer = player.GetComponentInChildren<Renderer>();
        // Skin 1 cannot be picked with no money, so skin 0 and Green stay; with 100 crystals it is
        // bought for all of them, switches the material to Gold and saves both the bought and the
        // selected flag.
        scene.skinsShop.SelectSkin(1);
        Assert.Equal(0, scene.skinsShop.selectedSkin);
        Assert.Equal("Green", renderer.material.name);

        scene.gameManager.AddMoney(100);
        scene.skinsShop.SelectSkin(1);
        Assert.Equal(1, scene.skinsShop.selectedSkin);
        Assert.Equal("Gold", renderer.material.name);
        Assert.Equal(0, scene.gameManager.crystals);
        Assert.Equal(1, PlayerPrefs.GetInt("Customizable_CustomizeAbillity_1_bought"));
        Assert.Equal(1, PlayerPrefs.GetInt("Customizable_CustomizeAbillity_selected"));

        // Disabling and enabling the abilities shop runs its enable path again, after which Health
        // must read level 1 while skin 1 is selected.
        scene.abilitiesShop.gameObject.SetActive(false);
        scene.abilitiesShop.gameObject.SetActive(true);
        Assert.Equal(1, Ability<Health>().level);
    }

    [Fact]
    public void BoughtSkinStaysBoughtAndSelectedAtTheNextStart()
    {
        Load();
        scene.gameManager.AddMoney(320);
        scene.skinsShop.SelectSkin(2);
        // Clear and a fresh GameScene.Build stand for a restart; the saved values survive, so 320
        // - 300 = 20 crystals, the bought flag and the selection of skin 2 return, with the Night
        // material on the player.
        PlayerLoop.Clear();
        var again = GameScene.Build();
        PlayerLoop.Load(again.roots);
        PlayerLoop.Frame();
        Assert.Equal(20, again.gameManager.crystals);
        Assert.True(again.skinsShop.customize.customizable[2].bought);
        Assert.Equal(2, again.skinsShop.selectedSkin);
        Assert.Equal(1, PlayerPrefs.GetInt("Customizable_CustomizeAbillity_2_bought"));
        Assert.Equal("Night", again.player.GetComponentInChildren<Renderer>().material.name);
    }

    [Fact]
    public void AbilityBoughtForASkinIsFreedWhenThatSkinIsSelectedAgain()
    {
        Load();
        Spawn(scene.beetlePrefab);
        var poison = Ability<PoisonAttackAbility>();
        scene.gameManager.AddMoney(600);
        // Poison is bought while skin 0 is selected; with skin 1 it must be inactive and with skin
        // 0 again active, each time after the shop is re-enabled and a frame runs.
        scene.abilitiesShop.Buy(0);
        scene.skinsShop.SelectSkin(1);
        scene.abilitiesShop.gameObject.SetActive(false);
        scene.abilitiesShop.gameObject.SetActive(true);
        PlayerLoop.Frame();
        Assert.False(poison.active);
        scene.skinsShop.SelectSkin(0);
        scene.abilitiesShop.gameObject.SetActive(false);
        scene.abilitiesShop.gameObject.SetActive(true);
        PlayerLoop.Frame();
        Assert.True(poison.active);
    }
}

public class ScreenTests : SceneTest
{
    [Fact]
    public void DailyRewardShowsTheFirstDay()
    {
        Load();
        var daily = Object.FindObjectOfType<LANRIDOR.DailyReward>();
        // On a first run the daily reward shows the Day1 sprite.
        Assert.Equal("Day1", daily.todayImage.sprite.name);
    }

    [Fact]
    public void MoneyCounterShowsTheMoney()
    {
        Load();
        scene.gameManager.AddMoney(70);
        // The counter text follows the money only after a frame has run.
        PlayerLoop.Frame();
        Assert.Equal("70", Object.FindObjectOfType<LANRIDOR.CounterUpdater>().GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void SettingsAreLoadedAndSaved()
    {
        // A saved music volume is loaded into its slider, and a moved sound slider is saved after
        // one frame.
        PlayerPrefs.SetFloat("musicVolume", 0.25f);
        Load();
        var settings = SettingsManager.Instance;
        Assert.Same(Object.FindObjectOfType<SettingsManager>(), settings);
        Assert.Equal(0.25f, settings.musicSlider.value);
        settings.soundSlider.value = 0.5f;
        PlayerLoop.Frame();
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("soundVolume"));
    }

    [Fact]
    public void LowRatingWritesAMailAndHighRatingOpensTheStore()
    {
        Load();
        var rate = Object.FindObjectOfType<RateAs>();
        rate.RateAsButton(2);
        Assert.StartsWith("mailto:feedback.h@mail.example?", Application.lastOpenedURL);
        Assert.True(rate.starsOn[1].activeSelf && !rate.starsOn[2].activeSelf);
        rate.RateAsButton(5);
        Assert.StartsWith("market://", Application.lastOpenedURL);
    }

    [Fact]
    public void AdsAreAskedForOnPauseAndWinLoseAndByTimer()
    {
        // Free mode is set before Load. Three CountWinLose calls leave the saved count at 0 and a
        // fourth at 1; with the interval set to 12 s, 13 s of play must show the interval ad.
        scene.missionManager.missionMode = false;
        Load();
        Press("Pause");
        Assert.Contains("pause", GBNHZshow.Instance.shown);
        var ads = AdsControl.Instance;
        for (int i = 0; i < 3; i++) ads.CountWinLose();
        Assert.Equal(0, PlayerPrefs.GetInt("countWinLose"));
        ads.CountWinLose();
        Assert.Equal(1, PlayerPrefs.GetInt("countWinLose"));
        ads.intervalAdTime = 12;
        Run(13);
        Assert.Contains("interval", GBNHZshow.Instance.shown);
    }

    [Fact]
    public void CloudTestScreenListsTheSheetRowsOrShowsItsError()
    {
        // The cloud is a temp folder named by CLOUD_PATH, holding book1/characters.csv with a
        // header and two rows, the second with a quoted name that contains a comma.
        string cloud = Path.Combine(Path.GetTempPath(), "game-tests-cloud");
        Directory.CreateDirectory(Path.Combine(cloud, "book1"));
        File.WriteAllText(Path.Combine(cloud, "book1", "characters.csv"), "name,age,health\nBee,3,12.5\n\"Ant, red\",1,4\n");
        System.Environment.SetEnvironmentVariable("CLOUD_PATH", cloud);
        var screen = new GameObject("TestAds").AddComponent<TestAds>();
        var text = new GameObject("Chars").AddComponent<UnityEngine.UI.Text>();
        text.transform.SetParent(screen.transform, false);
        // The screen's loading panel, text and book id are set by name before its first frame, in
        // place of the full scene.
        GameScene.Set(screen, "loadingPanel", new GameObject("Loading"));
        GameScene.Set(screen, "charText", text);
        GameScene.Set(screen, "bookId", "book1");
        PlayerLoop.Load(screen.gameObject);
        PlayerLoop.Frame();
        // Each row reads index - name (age) with health in a red color tag; 12.5f goes through
        // interpolation so the expectation uses the current culture's decimal separator, and the
        // quoted comma stays inside the name.
        Assert.Equal($"0 - Bee (3) <color=red>{12.5f}</color>\n1 - Ant, red (1) <color=red>4</color>\n", text.text);
        // book2 has no folder, so UpdateData must replace the list with the error text.
        GameScene.Set(screen, "bookId", "book2");
        screen.UpdateData();
        Assert.Equal("Не удалось подключиться к облаку", text.text);
        // Unsetting CLOUD_PATH keeps the temp cloud from reaching later tests.
        System.Environment.SetEnvironmentVariable("CLOUD_PATH", null);
    }

    [Fact]
    public void CameraFollowsAndWorldKeepsMoving()
    {
        Load();
        var camera = Camera.main;
        // With the player at z = 30, 2 s must bring the camera past z = 20, turn the ally's map
        // mark to face it (a dot product over 0.99 is within about 8 degrees) and change the
        // skybox exposure.
        player.transform.position = new Vector3(0, 0.05f, 30);
        var mark = Spawn(scene.allyPrefab).mapMark;
        float exposure = RenderSettings.skybox.GetFloat("_Exposure");
        Run(2);
        Assert.True(camera.transform.position.z > 20);
        Assert.True(Vector3.Dot(mark.transform.forward, (camera.transform.position - mark.transform.position).normalized) > 0.99f);
        Assert.NotEqual(exposure, RenderSettings.skybox.GetFloat("_Exposure"));
    }

    [Fact]
    public void WaterDrownsThePlayer()
    {
        Load();
        // Standing at the water's position for 4 s must bring health to exactly 0 and log
        // "Drowned".
        player.transform.position = scene.water.position;
        Run(4);
        Assert.Equal(0f, Ability<Health>().Value);
        Assert.Contains("Drowned", LANRIDORFlurry.Instance.events);
    }

    [Fact]
    public void StartProgramRuns()
    {
        PlayerLoop.Clear();
        // Main runs on an emptied loop and must leave the player past z = 3.
        Program.Main(new[] { "2" });
        Assert.True(Player.Instance.transform.position.z > 3);
    }
}
