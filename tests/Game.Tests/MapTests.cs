/*
 * Tests the map scene and the scenes around it in TestHost. Before each fact the constructor
 * resets the host and wires the scene loads, the windows, and the Loading and map scenes. Visit
 * loads the map and steps once, Prompted counts as a visit and looks for the rate window, and Walk
 * samples the arrow each frame against the node table until the level group has zoomed. The facts
 * cover button states from saved progress, the arrow's path and the scene it loads, the rate
 * prompt's cadence, the one-time level-3 animation, the Loading scene's level flags and ad, and
 * the back windows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level map (buttons by saved progress, the arrow's walk, the rate prompt, the level-3
/// animation), the Loading scene and the confirm windows that lead to and from the map.
/// </summary>
public class MapTests
{
    /// <summary>
    /// Anchored arrow positions in path order. Level 1 stands at node 0, levels 2 to 5 at nodes 1
    /// to 4, node 5 is the bend, and level 6 stands at node 6, as the walks below show: button 5
    /// loads Level6_Stage and the next visit starts at node 6.
    /// </summary>
    private static readonly Vector2[] s_nodes =
    {
        new Vector2(-127f, -226f), new Vector2(73.4f, -97.4f), new Vector2(-40.5f, -34.1f), new Vector2(-157f, 50f),
        new Vector2(39f, 154f), new Vector2(88.5f, 165f), new Vector2(-31f, 265f), new Vector2(-152f, 339f)
    };

    public MapTests()
    {
        TestHost.Reset();
        Scenes.WireSceneLoads();
        TestHost.Windows();
        TestHost.WireLoadingAndMap();
    }

    [Fact]
    public void OpenLevelsByProgressAndTheArrowWalksToATappedLevel()
    {
        // Level 5's end saves progress 5: levels up to 6 open, 6 marked new.
        Singleton<GameManager>.Instance.SetMaxLevel(5);
        MapManager map = Visit();
        for (int i = 1; i < 7; i++)
        {
            // With progress 5, buttons 1 to 5 are enabled. Button 5 takes levelBtnBg[3] and shows
            // its second child as the new mark, lower buttons take levelBtnBg[1] and button 6
            // takes levelBtnBg[0]; the loop starts at 1, so button 0 is not checked.
            Assert.Equal(i <= 5, map.levelBtns[i].enabled);
            Assert.Equal(map.levelBtnBg[i == 5 ? 3 : i < 5 ? 1 : 0], map.levelBtns[i].GetComponent<Image>().sprite);
            Assert.Equal(i == 5, map.levelBtns[i].transform.GetChild(1).gameObject.activeSelf);
        }
        Assert.Equal(map.after, map.arrow.GetComponent<Image>().sprite);

        // A closed level does nothing.
        TestHost.Click(map.levelBtns[6]);
        Host.Run(1f);
        // The arrow is still on node 0.
        Assert.Equal(s_nodes[0], map.arrow.anchoredPosition);

        // From 1 to 6 the arrow takes the bend between 5 and 6, then the map zooms and loads the level.
        TestHost.Click(map.levelBtns[5]);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, Walk(map));
        // Loading comes within 1.1 seconds of the zoom, then the level comes after
        // LoadingManager.delay.
        Assert.True(Host.RunUntil(() => TestHost.At("Loading"), 1.1f));
        Assert.True(Host.RunUntil(() => TestHost.At("Level6_Stage"), LoadingManager.delay + 0.1f));

        // Back on the map the arrow starts at 6 and walks backwards to 3.
        map = Visit();
        Assert.Equal(s_nodes[6], map.arrow.anchoredPosition);
        TestHost.Click(map.levelBtns[2]);
        // A second tap during the walk changes nothing.
        TestHost.Click(map.levelBtns[4]);
        // The walk ends at node 2, so the second tap was ignored.
        Assert.Equal(new[] { 6, 5, 4, 3, 2 }, Walk(map));
        Assert.True(Host.RunUntil(() => TestHost.At("Level3_Dance"), 1.2f + LoadingManager.delay));
        map = Visit();
        TestHost.Click(map.levelBtns[1]);
        Assert.Equal(new[] { 2, 1 }, Walk(map));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void RatePromptOpensOnEveryThirdVisit()
    {
        int visits = 1;
        // The first prompted visit must come within three visits; after it, two plain visits and
        // then a prompt show that the prompt comes on every third visit.
        while (!Prompted())
        {
            Assert.True(++visits <= 3);
        }
        // On a prompted visit the moreGame button stays hidden.
        Assert.False(UnityEngine.Object.FindObjectOfType<MapManager>().moreGame.gameObject.activeSelf);
        Assert.False(Prompted());
        Assert.False(Prompted());
        Assert.True(Prompted());
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LevelThreeMapAnimationPlaysOnce()
    {
        // Set by level 3's end.
        Singleton<GameManager>.Instance.FinishLevel3 = true;
        MapManager map = Visit();
        // The first visit after FinishLevel3 shows the map animation and hides buildingGroup; the
        // next visit shows only the buildings.
        Assert.True(map.map.gameObject.activeSelf);
        Assert.False(map.buildingGroup.activeSelf);
        map = Visit();
        Assert.False(map.map.gameObject.activeSelf);
        Assert.True(map.buildingGroup.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LoadingSetsTheLevelsAndWaitsForTheAdOnlyFromALevel()
    {
        AudioManager.Instance.PlayBgMusic(Resources.Load<AudioClip>("level"));
        GameData.Instance.setMaxAvailableId(3);
        // With a 2-second delay, Loading must still be showing at 1.9 seconds and reach the map
        // within 0.2 seconds more.
        LoadingManager.delay = 2f;
        LoadingManager.SCENE_NAME = GameConfigs.MAP_SCENE;
        Singleton<GameManager>.Instance.HomeTOMap = false;
        Host.LoadScene("Loading");
        Host.Step();
        Assert.False(TestHost.BgMusic().isPlaying);
        // MaxAvailableId 3 opens levelClick entries 0 to 3.
        Assert.Equal(new[] { true, true, true, true, false, false, false }, Singleton<GameManager>.Instance.levelClick);
        Assert.False(Host.RunUntil(() => !TestHost.At("Loading"), 1.9f));
        Assert.True(Host.RunUntil(() => TestHost.At(GameConfigs.MAP_SCENE), 0.2f));
        // HomeTOMap is false, so exactly one interstitial is asked.
        Assert.Equal(new[] { AdType.Interstitial }, PluginManager.Instance.adsPlugin.adsAsked);

        // Coming from home or the map, no ad is asked.
        Singleton<GameManager>.Instance.HomeTOMap = true;
        LoadingManager.SCENE_NAME = GameConfigs.HOME_SCENE;
        Host.LoadScene("Loading");
        Assert.True(Host.RunUntil(() => TestHost.At(GameConfigs.HOME_SCENE), 2.1f));
        // Coming from home adds no second ad.
        Assert.Single(PluginManager.Instance.adsPlugin.adsAsked);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void MapHomeButtonAsksThenGoesHome()
    {
        TestHost.Click(Visit().homeBtn);
        BackWindow home = TestHost.Window<BackWindow>("BackWindow");
        // The sprite name tells which back window opened.
        Assert.Equal("BackToHomePpage", home.bg.sprite.name);
        // Half a second passes before the yes tap.
        Host.Run(0.5f);
        TestHost.Click(home.yes);
        Assert.True(Host.RunUntil(() => TestHost.At(GameConfigs.HOME_SCENE), 1.2f));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LevelBackButtonAsksThenGoesToTheMapAfterTheAd()
    {
        MakeUp level = TestHost.LevelOne();
        Assert.True(Host.RunUntil(() => level.backMap.gameObject.activeInHierarchy, 10f));
        TestHost.Click(level.backMap);
        BackWindow back = TestHost.Window<BackWindow>("BackWindow");
        Assert.Equal("ReturnToMap", back.bg.sprite.name);
        Host.Run(0.5f);
        TestHost.Click(back.yes);
        Assert.True(Host.RunUntil(() => TestHost.At(GameConfigs.MAP_SCENE), 1.2f));
        // Returning from a level asks one interstitial.
        Assert.Equal(new[] { AdType.Interstitial }, PluginManager.Instance.adsPlugin.adsAsked);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LockedLevelsMapButtonAsksThenGoesToTheMap()
    {
        DressUp level = TestHost.PlainLevel<DressUp>();
        LockIcon lockIcon = Host.Build(() =>
        {
            LockIcon icon = TestHost.Lock(level);
            icon.map = TestHost.Btn("map", Scenes.canvas);
            return icon;
        });
        Host.Step();
        Assert.True(lockIcon.lockImage.activeSelf);
        // A locked level hides backMap, so the lock icon's map button is the way out.
        Assert.False(level.backMap.gameObject.activeSelf);
        TestHost.Click(lockIcon.map);
        Assert.Equal("ReturnToMap", TestHost.Window<BackWindow>("BackWindow").bg.sprite.name);
        Host.Run(0.5f);
        TestHost.Click(TestHost.Window<BackWindow>("BackWindow").yes);
        Assert.True(Host.RunUntil(() => TestHost.At(GameConfigs.MAP_SCENE), 1.2f));
        Assert.Empty(Host.exceptions);
    }

    private static MapManager Visit()
    {
        Host.LoadScene(GameConfigs.MAP_SCENE);
        // One step lets the scene's start code run before MapManager is found.
        Host.Step();
        return UnityEngine.Object.FindObjectOfType<MapManager>();
    }

    private static bool Prompted()
    {
        Visit();
        // The rate window is found by its name.
        return GameObject.Find("RateUs") != null;
    }

    /// <summary>
    /// The path nodes the arrow stands on, in order, until the map has zoomed in.
    /// </summary>
    private static int[] Walk(MapManager map)
    {
        List<int> path = new List<int>();
        // Sampling stops once levelGroup's scale reaches 1.2, the map's zoom before it loads a
        // level.
        while (map.levelGroup.transform.localScale.x < 1.2f)
        {
            int node = Array.IndexOf(s_nodes, map.arrow.anchoredPosition);
            // Only positions exactly on a node count, and a node held over several frames is added
            // once, so the result reads as a list of node indices.
            if (node >= 0 && (path.Count == 0 || path[path.Count - 1] != node))
            {
                path.Add(node);
            }
            // This fails the test if 60 seconds of game time pass without a zoom.
            Assert.True(Time.time < 60f);
            Host.Step();
        }
        return path.ToArray();
    }
}
