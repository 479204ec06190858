/*
 * Builds level three's dance scene and links the panel's points with simulated drags, checking the
 * moves, the progress slider and the closing routine. Link sends ActionManager's drag and enter
 * events in the order the event system would, and At builds an event aimed at one point. The
 * full-play test first runs level two's full test and builds level three when the map loads its
 * scene, so the song chosen in level two carries over. The other tests start from a fresh scene
 * through StartedLevel3.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 3 (dance): the lock, the intro, the five moves linked point to point, the closing routine
/// and the way to the map.
/// </summary>
public class Level3Tests
{
    /// <summary>
    /// Set by BuildLevel3 or by the sceneLoaded handler; the full test waits for it to stop being
    /// null.
    /// </summary>
    private DanceUI level;

    [Fact]
    public void Level3PlaysFromTheUnlockToTheMap()
    {
        // A run that chose the third phone song in level 2 and is back on the map.
        new Level2Tests().Level2PlaysFromTheUnlockToTheMap();
        // The handler is added only after level two has finished, so the level is built when the
        // map loads level three's scene.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == GameConfigs.LEVEL3_SCENE)
            {
                level = BuildLevel3();
            }
        };
        Host.Step();
        TestHost.Click(Object.FindObjectOfType<MapManager>().levelBtns[2]);
        Assert.True(Host.RunUntil(() => level != null, 15f));
        Host.Step();
        Host.Build(() => new GameObject("IapManager").AddComponent<IapManager>());
        // Here level three opens through a completed purchase of the levels product, not through
        // TestHost.Unlock.
        PluginManager.Instance.CompletePurchase(GameConfigs.GetIAPID("IAPID_LEVELS"));
        Host.Run(10f);
        Assert.Equal("lv3_opening", level.openAnim.AnimationState.current);
        Assert.Equal(Vector3.zero, level.tool5.transform.localScale);
        Host.Run(2.5f);
        Assert.Equal(0.8f, level.tool5.transform.localScale.x, 3);
        Assert.False(level.openAnim.gameObject.activeSelf);

        ActionManager am = level.actionManager;
        RoleExpressionManager role = level.role.GetComponent<RoleExpressionManager>();
        Button[] moves = { level.tool1, level.tool2, level.tool3, level.tool4, level.tool5 };
        // The seconds each move's clip runs. The test checks at 1.1 seconds and then waits out the
        // rest before ending the move.
        float[] clips = { 7.5f, 4.2f, 3.8f, 6.1f, 6f };
        for (int n = 1; n <= 5; n++)
        {
            TestHost.Click(moves[n - 1]);
            Link(am, am.point1, am.point2);
            Link(am, am.point3, am.point4);
            // Moves 4 and 5 need a second round of two pairs, each laid out 0.6 seconds after the
            // link before it.
            if (n >= 4)
            {
                Host.Run(0.6f);
                Link(am, am.point1, am.point2);
                Host.Run(0.6f);
                Link(am, am.point3, am.point4);
            }
            Host.Run(1.1f);
            Assert.Equal("action" + n, am.girl.currentState);
            Assert.True(level.doneGroup.GetChild(n - 1).gameObject.activeSelf);
            Host.Run(clips[n - 1] - 1.1f);
            // The move is ended by calling Level3End directly.
            role.Level3End();
            if (n < 5)
            {
                // Between moves the block hides and the girl goes back to Standby.
                Assert.False(level.block.activeSelf);
                Assert.Equal("Standby", am.girl.currentState);
            }
        }

        // The whole routine, to the chosen song.
        Host.Run(1.6f);
        Assert.Equal("action1", am.girl.currentState);
        Assert.Equal("music3", TestHost.Playing());
        Host.Run(8f);
        Assert.Equal("action2", am.girl.currentState);
        Assert.Equal(0.2f, am.slider.fillAmount, 3);
        // 20.2 more seconds plays all five moves in order and fills the slider.
        Host.Run(20.2f);
        Assert.Equal(new[] { "action1", "action2", "action3", "action4", "action5" }, am.girl.playedStates.GetRange(am.girl.playedStates.Count - 5, 5));
        Assert.Equal(1f, am.slider.fillAmount);

        Assert.True(Host.RunUntil(() => TestHost.At("Map"), 10f));
        Assert.Equal(3, GameData.Instance.MaxAvailableId);
        Host.Step();
        Assert.True(Object.FindObjectOfType<MapManager>().map.gameObject.activeSelf);
        // Once back on the map, FinishLevel3 is false.
        Assert.False(GameManager.Instance.FinishLevel3);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void MovesFourAndFiveLayOutASecondRoundOfTwoPairs()
    {
        ActionManager am = StartedLevel3();
        TestHost.Click(level.tool4);
        // Move 4 lays its first pair out at fixed local positions with z = 1.
        Assert.Equal(new Vector3(-55, 87, 1), am.point1.localPosition);
        // Four links in total, so each adds 0.25: 0.25, 0.5, 0.75 and then 1.
        Link(am, am.point1, am.point2);
        Assert.Equal(0.25f, am.slider.fillAmount);
        Link(am, am.point3, am.point4);
        Assert.Equal(0.5f, am.slider.fillAmount);
        Host.Run(0.6f);
        // The second round's first pair takes points 1 and 2; points 3 and 4 wait hidden.
        Assert.Equal(new Vector3(134, -10, 1), am.point1.localPosition);
        Assert.Equal(new Vector3(199, 351, 1), am.point2.localPosition);
        Assert.False(am.point3.gameObject.activeSelf);
        Assert.False(am.lightRect1.gameObject.activeSelf);
        // No dance state has started while the second round is in progress.
        Assert.Null(am.girl.currentState);

        Link(am, am.point1, am.point2);
        Assert.Equal(0.75f, am.slider.fillAmount);
        Host.Run(0.6f);
        Assert.Equal(new Vector3(24.6f, -10, 1), am.point3.localPosition);
        Assert.Equal(new Vector3(-64, 351, 1), am.point4.localPosition);
        Assert.True(am.point4.gameObject.activeSelf);
        Assert.False(level.doneGroup.GetChild(3).gameObject.activeSelf);

        Link(am, am.point3, am.point4);
        Assert.Equal(1f, am.slider.fillAmount);
        // The last link shows the block at once, and the move itself starts 1.1 seconds later.
        Assert.True(level.block.activeSelf);
        Host.Run(1.1f);
        Assert.Equal("action4", am.girl.currentState);
        Assert.True(level.doneGroup.GetChild(3).gameObject.activeSelf);
        Assert.Equal(1, level.GetFinishTooCount);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ADragThatStartsAwayFromPointOneOrThreeLinksNothing()
    {
        ActionManager am = StartedLevel3();
        TestHost.Click(level.tool1);
        // From point 2 back into point 1, from the panel into point 2, from point 1 into point 4,
        // and into point 2 after the drag from point 1 has ended.
        Link(am, am.point2, am.point1);
        Link(am, am.transform, am.point2);
        Link(am, am.point1, am.point4);
        am.OnBeginDrag(At(am.point1));
        am.OnEndDrag(At(am.point1));
        am.OnPointerEnter(At(am.point2));
        Host.Run(2f);
        Assert.Equal(0f, am.slider.fillAmount);
        Assert.False(am.lightRect1.gameObject.activeSelf);
        Assert.False(am.lightRect2.gameObject.activeSelf);
        Assert.False(level.doneGroup.GetChild(0).gameObject.activeSelf);

        // Only a real drag from point 3 into point 4 counts: half the slider and lightRect2.
        Link(am, am.point3, am.point4);
        Assert.Equal(0.5f, am.slider.fillAmount);
        Assert.True(am.lightRect2.gameObject.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    private ActionManager StartedLevel3()
    {
        // A fresh scene, unlocked, and 12.5 seconds for the intro to finish before any move is
        // clicked.
        TestHost.Reset();
        level = BuildLevel3();
        Host.Step();
        TestHost.Unlock();
        Host.Run(12.5f);
        return level.actionManager;
    }

    private static PointerEventData At(Transform t)
    {
        // The event carries t's screen position together with t's object.
        return new PointerEventData(Camera.main.WorldToScreenPoint(t.position), t.gameObject);
    }

    /// <summary>
    /// A drag from one object of the dance panel into another, as the event system reports it
    /// to the panel.
    /// </summary>
    private static void Link(ActionManager am, Transform from, Transform to)
    {
        am.OnBeginDrag(At(from));
        am.OnDrag(At(to));
        // The enter comes before OnEndDrag, while the drag is still live; the stray-drag test
        // shows that an enter after the end links nothing.
        am.OnPointerEnter(At(to));
        am.OnEndDrag(At(to));
        Host.Step();
    }

    private static DanceUI BuildLevel3()
    {
        // Creates five move buttons at scale zero, five hidden done markers, a hidden block, four
        // hidden points, two light rects and the slider, all behind a lock.
        return TestHost.Level<DanceUI>(5, (d, canvas) =>
        {
            d.toolsPlate = Scenes.UI<ToolsPlate>("toolsPlate", canvas);
            Button[] b = new Button[5];
            for (int i = 0; i < 5; i++)
            {
                b[i] = Scenes.UI<Button>("tool" + (i + 1), d.toolsPlate.transform);
                b[i].transform.localScale = Vector3.zero;
            }
            d.tool1 = b[0];
            d.tool2 = b[1];
            d.tool3 = b[2];
            d.tool4 = b[3];
            d.tool5 = b[4];
            d.bg = TestHost.NewRenderer("bg");
            d.doneGroup = Host.NewUI("doneGroup", canvas).transform;
            for (int i = 0; i < 5; i++)
            {
                Host.NewUI("done" + i, d.doneGroup).SetActive(false);
            }
            d.block = Host.NewUI("block", canvas);
            d.block.SetActive(false);
            d.openAnim = TestHost.Spine("opening");
            d.phone = TestHost.Spine("phone");
            d.bgm = Resources.Load<AudioClip>("BHUG4007/Sound/Level3/bg");
            Animator girl = new GameObject("girl").AddComponent<Animator>();
            girl.gameObject.AddComponent<RoleExpressionManager>();
            girl.gameObject.SetActive(false);
            d.role = girl.transform;

            ActionManager am = Scenes.UI<ActionManager>("actions", canvas);
            Transform[] p = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                p[i] = Scenes.UI<Image>("point" + (i + 1), am.transform).transform;
                // The points start hidden; clicking a move lays them out.
                p[i].gameObject.SetActive(false);
            }
            am.point1 = p[0];
            am.point2 = p[1];
            am.point3 = p[2];
            am.point4 = p[3];
            am.downSp = Resources.Load<Sprite>("down");
            am.defaultSp = Resources.Load<Sprite>("default");
            am.lightRect1 = Host.NewUI("light1", am.transform).GetComponent<RectTransform>();
            am.lightRect2 = Host.NewUI("light2", am.transform).GetComponent<RectTransform>();
            am.girl = girl;
            am.progress = Host.NewUI("progress", canvas);
            am.slider = Scenes.UI<Image>("slider", am.progress.transform);
            d.actionManager = am;
            TestHost.Lock(d);
        });
    }
}
