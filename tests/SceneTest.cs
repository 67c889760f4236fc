using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the example's game scene, built but not yet loaded, on an empty loop with no
/// saved preferences. The bots' area is moved far from the player unless a test brings it back.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly GameScene scene;
    protected Player player => scene.player;

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt"));
        PlayerLoop.Clear();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        foreach (var axis in new[] { "Horizontal", "Vertical", "Height" }) CrossPlatformInputManager.SetAxis(axis, 0);
        GBNHZshow.Instance.shown.Clear();
        LANRIDORFlurry.Instance.events.Clear();
        scene = GameScene.Build();
        scene.botManager.transform.position = new Vector3(1000, 0, 0);
    }

    public void Dispose() => PlayerLoop.Clear();

    protected void Load()
    {
        PlayerLoop.Load(scene.roots);
        PlayerLoop.Frame();
    }

    protected static void Run(float seconds) => PlayerLoop.Run(seconds);
    protected T Ability<T>() where T : Ability => player.GetAbility<T>();
    protected void Press(string button) => scene.buttons[button].onClick.Invoke();
    protected bool Shown(string button) => scene.buttons[button].gameObject.activeSelf;

    /// <summary>Puts a copy of a prefab beside the player, inside its trigger, and lets physics see it.</summary>
    protected Animal Spawn(GameObject prefab, float x = 1f)
    {
        var go = UnityEngine.Object.Instantiate(prefab, player.transform.position + new Vector3(x, 0, 0.5f), Quaternion.identity);
        PlayerLoop.Frame();
        return go.GetComponent<Animal>();
    }

    protected GameObject NearFood(int index)
    {
        var food = scene.food[index];
        food.transform.position = player.transform.position + new Vector3(0, 0.2f, 1);
        PlayerLoop.Frame();
        return food;
    }
}
