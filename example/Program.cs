using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The engine's part: builds the scene, loads it, then runs frames while the stick is held forward.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 20f;
        var scene = GameScene.Build();
        PlayerLoop.Load(scene.roots);
        CrossPlatformInputManager.SetAxis("Vertical", 1f);
        for (int second = 1; second <= seconds; second++)
        {
            PlayerLoop.Run(1f);
            var p = scene.player;
            Console.WriteLine($"{second,3}s  player {p.transform.position}  health {p.GetAbility<Health>().Value:F0}  " +
                $"satiety {p.GetAbility<Satiety>().Value:F0}  endurance {p.GetAbility<Endurance>().Value:F0}  " +
                $"money {scene.gameManager.crystals}  bots {scene.botManager.bots.Count}+{scene.botManager.flyingBots.Count}  " +
                $"task {scene.missionManager.taskNameText.text} {scene.missionManager.taskProgressText.text}");
        }
    }
}
