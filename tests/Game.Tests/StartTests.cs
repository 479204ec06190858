/*
 * Runs the game's own launch scene in TestHost and checks that it reaches the home page within ten
 * seconds, keeps its managers across the load, and shows the play button 4.5 seconds later.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LaunchReachesTheHomePageThroughTheGamesOwnCode()
    {
        TestHost.Reset();
        Scenes.WireSceneLoads();
        Scenes.Launch();

        Assert.True(Host.RunUntil(() => TestHost.At(GameConfigs.HOME_SCENE), 10f));
        HomePage home = Object.FindObjectOfType<HomePage>();
        Assert.NotNull(home);
        // The launch scene's managers are kept across the scene load.
        Assert.NotNull(Object.FindObjectOfType<IapManager>());
        Assert.NotNull(GameObject.Find("[GlobalLoading]"));
        Host.Run(4.5f);
        Assert.True(home.playBtn.gameObject.activeInHierarchy);
        Assert.Empty(Host.exceptions);
    }
}
