/*
 * Drives the level 7 EndingUI in the headless TestHost. Started builds the scene with Scene, seeds
 * the level-6 state that the ending reads from GameManager, completes the levels purchase and
 * waits out the countdown. The first fact taps the action button fifteen times, ending each dancer
 * move by hand, then follows the timed finale, the preview and the load of the map. The second
 * fact lets the button fall unpressed sixty times and checks that it comes back each time with a
 * new move. Move turns the button's current sprite back into a 1-based move number through
 * actionIcon.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static TestHost;

/// <summary>
/// Level 7 (cheer) and the preview from the unlock to the map; the missed button and the no-repeat rule.
/// </summary>
public class Level7Tests
{
    [Fact]
    public void CheerAndPreviewPlayFromTheUnlockToTheMap()
    {
        EndingUI e = Started();
        GameObject backdrop = GameManager.Instance.Level6PaintObj;
        // The backdrop kept from level 6 must be reparented under the ending UI.
        Assert.Same(e.transform, backdrop.transform.parent);
        // bgColor takes Level6BGColor, which Started sets to blue.
        Assert.Equal(Color.blue, e.bgColor.color);
        for (int n = 1; n <= 15; n++)
        {
            Assert.True(Host.RunUntil(() => e.actionClick.gameObject.activeSelf, 3));
            int move = Move(e);
            TestHost.Click(e.actionClick);
            Assert.Equal("action" + move, e.leader.currentState);
            // Each hit adds one fifteenth to the fill, so after tap n the amount is n/15: after
            // the fifth tap it is 0.3333, compared to four decimal places.
            Assert.Equal(n / 15f, e.fill.fillAmount, 4);
            Host.Run(1);
            // The end of the dancers' move.
            e.leader.GetComponent<RoleExpressionManager>().Level7ActionEnd();
        }
        // After the fifteenth hit the song becomes the clip named by the last segment of
        // Level5BGMpath, and the end bar's parent shows.
        Assert.Equal("music2", BgMusic().clip.name);
        Assert.True(e.endSlider.transform.parent.gameObject.activeSelf);
        // These waits follow the finale's schedule. After 25 seconds the right dancer is on
        // action5 and the end bar is at 0.8, 3 more seconds start the end animation, and 16 more
        // show the text and the preview.
        Host.Run(25);
        Assert.Equal("action5", e.right.currentState);
        Assert.Equal(0.8f, e.endSlider.fillAmount);
        Host.Run(3);
        Assert.Equal("animation", e.end.AnimationState.current);
        Host.Run(16);
        Assert.Equal("O~K~", e.text.text);
        Assert.True(e.preview.activeSelf);
        // One more second lets PreViewManager write its text.
        Host.Run(1);
        Assert.StartsWith("What should I do?", e.preview.GetComponent<PreViewManager>().text.text);
        Assert.True(Host.RunUntil(() => At("Map"), 15));
        // Reaching the map after level 7 leaves MaxAvailableId at 7.
        Assert.Equal(7, GameData.Instance.MaxAvailableId);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AMissedButtonFallsAwayAndNoMoveComesTwiceInARow()
    {
        EndingUI e = Started();
        Transform button = e.actionClick.transform;
        int last = Move(e);
        bool five = false;
        for (int i = 0; i < 60; i++)
        {
            // Each round waits for the unpressed button to drop below y 0 and then return to its
            // start height of 658, each within 21 seconds.
            Assert.True(Host.RunUntil(() => button.localPosition.y < 0, 21));
            Assert.True(Host.RunUntil(() => button.localPosition.y == 658, 21));
            Assert.True(e.actionClick.gameObject.activeSelf && e.actionClick.enabled);
            int move = Move(e);
            // A move never repeats the previous one, and over 60 rounds move 5 must come up at
            // least once.
            Assert.NotEqual(last, move);
            five |= move == 5;
            last = move;
        }
        Assert.True(five);
        // Missed buttons never add to the fill.
        Assert.Equal(0f, e.fill.fillAmount);
        Assert.Empty(Host.exceptions);
    }

    static int Move(EndingUI e)
    {
        // Icons 0 to 4 give moves 1 to 5, and a sprite not found in actionIcon gives IndexOf's -1,
        // so the result is 0.
        return System.Array.IndexOf(e.actionIcon, e.actionClick.GetComponent<Image>().sprite) + 1;
    }

    /// <summary>
    /// Level 6 played before (backdrop, colour, song), the scene built, the level bought, the countdown run.
    /// </summary>
    static EndingUI Started()
    {
        TestHost.Reset();
        WireLoadingAndMap();
        GameManager gm = GameManager.Instance;
        gm.Level6BGColor = Color.blue;
        gm.Level5BGMpath = "BHUG4007/Sound/Level6/music/music2";
        // The backdrop is made as a named clone and kept across scene loads, as level 6 leaves it.
        gm.Level6PaintObj = Host.NewUI("paintObj(Clone)", null);
        Object.DontDestroyOnLoad(gm.Level6PaintObj);
        EndingUI e = Scene();
        Host.Step(2);
        // The countdown stays hidden until the levels purchase completes; two steps after the
        // purchase, goStart is active.
        Assert.False(e.goStart.activeSelf);
        PluginManager.Instance.CompletePurchase(GameConfigs.GetIAPID("IAPID_LEVELS"));
        Host.Step(2);
        Assert.True(e.goStart.activeSelf);
        Assert.False(e.actionClick.gameObject.activeSelf);
        // 4.5 seconds of countdown bring up the progress slider and the first action button.
        Host.Run(4.5f);
        Assert.True(e.slider.activeSelf);
        Assert.True(e.actionClick.gameObject.activeSelf);
        return e;
    }

    static EndingUI Scene()
    {
        return Level<EndingUI>(0, (e, c) =>
        {
            new GameObject("IapManager").AddComponent<IapManager>();
            Lock(e);
            e.leader = Dancer("leader", c);
            e.left = Dancer("left", c);
            e.right = Dancer("right", c);
            e.end = Off(Host.NewUI("end", c)).AddComponent<SkeletonAnimation>();
            e.actionClick = UI<Button>("action", c);
            ((RectTransform)e.actionClick.transform).sizeDelta = new Vector2(200, 200);
            Off(e.actionClick.gameObject).AddComponent<Image>();
            // One icon, done icon and clip per move, five in all; Move depends on each actionIcon
            // entry being a distinct sprite.
            e.actionIcon = new Sprite[5];
            e.doneIcon = new Sprite[5];
            e.aduios = new AudioClip[5];
            for (int i = 0; i < 5; i++)
            {
                e.actionIcon[i] = NewSprite();
                e.doneIcon[i] = NewSprite();
                // Clips load as cheer0 through cheer4.
                e.aduios[i] = Resources.Load<AudioClip>("cheer" + i);
            }
            e.slider = Off(Host.NewUI("slider", c));
            e.fill = UI<Image>("fill", e.slider.transform);
            e.endSlider = UI<Image>("endFill", Off(Host.NewUI("endBar", c)).transform);
            e.finger = UI<FingerTool>("finger", c);
            e.canvasScalar = c.gameObject.AddComponent<CanvasScaler>();
            e.canvasScalar.referenceResolution = new Vector2(1920, 1080);
            e.bgMusic = Resources.Load<AudioClip>("level7");
            e.bg = NewRenderer("bg");
            e.border = NewRenderer("border");
            e.bgColor = NewRenderer("bgColor");
            e.Ayaka = Off(Host.NewUI("Ayaka", c));
            GoStart go = UI<GoStart>("goStart", c);
            go.image = UI<Image>("count", go.transform);
            go.mask = Host.NewUI("mask", go.transform);
            // The countdown gets three sprites.
            go.sprites = new[] { NewSprite(), NewSprite(), NewSprite() };
            e.goStart = Off(go.gameObject);
            PreViewManager preview = UI<PreViewManager>("preview", c);
            preview.text = UI<Text>("text", preview.transform);
            e.preview = Off(preview.gameObject);
        });
    }

    static Animator Dancer(string name, Transform c)
    {
        // Each dancer carries a RoleExpressionManager, and the first fact calls its
        // Level7ActionEnd to finish a move.
        Animator a = UI<Animator>(name, c);
        a.gameObject.AddComponent<RoleExpressionManager>();
        return a;
    }
}
