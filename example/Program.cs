using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: builds the Launch scene as Unity would, runs the frames on the simulated clock and
/// prints the game's log, until the home page shows its play button.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Reset();
        Scenes.WireSceneLoads();
        HomePage home = null;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("[host] scene loaded: " + scene.name);
            home = UnityEngine.Object.FindObjectOfType<HomePage>();
        };
        Scenes.Launch();
        Host.RunUntil(() => home != null, 30f);
        if (home == null)
        {
            Console.WriteLine("[host] the home page did not load");
            return;
        }
        Console.WriteLine("[host] ads asked: " + string.Join(", ", PluginManager.Instance.adsPlugin.adsAsked) + " (no ad fills)");
        Host.Run(1.5f);
        Console.WriteLine("[host] t=" + Time.time.ToString("0.0") + "s logo animation: " + home.logo.currentState);
        Host.Run(3f);
        Console.WriteLine("[host] t=" + Time.time.ToString("0.0") + "s logo animation: " + home.logo.currentState
            + ", play button shown: " + home.playBtn.gameObject.activeInHierarchy
            + ", play animation: " + home.play.currentState);
    }
}
