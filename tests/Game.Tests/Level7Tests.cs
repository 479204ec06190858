using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 7 (cheer) and the preview from the unlock to the map; the missed button and the no-repeat rule.
/// Also the scene-building helpers that Level6Tests shares.
/// </summary>
public class Level7Tests
{
    [Fact]
    public void CheerAndPreviewPlayFromTheUnlockToTheMap()
    {
        EndingUI e = Started();
        GameObject backdrop = GameManager.Instance.Level6PaintObj;
        Assert.Same(e.transform, backdrop.transform.parent);
        Assert.Equal(Color.blue, e.bgColor.color);
        for (int n = 1; n <= 15; n++)
        {
            Assert.True(Host.RunUntil(() => e.actionClick.gameObject.activeSelf, 3));
            int move = Move(e);
            TestHost.Click(e.actionClick);
            Assert.Equal("action" + move, e.leader.currentState);
            Assert.Equal(n / 15f, e.fill.fillAmount, 4);
            Host.Run(1);
            // The end of the dancers' move.
            e.leader.GetComponent<RoleExpressionManager>().Level7ActionEnd();
        }
        Assert.Equal("music2", TestHost.BgMusic().clip.name);
        Assert.True(e.endSlider.transform.parent.gameObject.activeSelf);
        Host.Run(25);
        Assert.Equal("action5", e.right.currentState);
        Assert.Equal(0.8f, e.endSlider.fillAmount);
        Host.Run(3);
        Assert.Equal("animation", e.end.AnimationState.current);
        Host.Run(16);
        Assert.Equal("O~K~", e.text.text);
        Assert.True(e.preview.activeSelf);
        Host.Run(1);
        Assert.StartsWith("What should I do?", e.preview.GetComponent<PreViewManager>().text.text);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Map", 15));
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
            Assert.True(Host.RunUntil(() => button.localPosition.y < 0, 21));
            Assert.True(Host.RunUntil(() => button.localPosition.y == 658, 21));
            Assert.True(e.actionClick.gameObject.activeSelf && e.actionClick.enabled);
            int move = Move(e);
            Assert.NotEqual(last, move);
            five |= move == 5;
            last = move;
        }
        Assert.True(five);
        Assert.Equal(0f, e.fill.fillAmount);
        Assert.Empty(Host.exceptions);
    }

    static int Move(EndingUI e)
    {
        return System.Array.IndexOf(e.actionIcon, e.actionClick.GetComponent<Image>().sprite) + 1;
    }

    /// <summary>
    /// Level 6 played before (backdrop, colour, song), the scene built, the level bought, the countdown run.
    /// </summary>
    static EndingUI Started()
    {
        Fresh();
        GameManager gm = GameManager.Instance;
        gm.Level6BGColor = Color.blue;
        gm.Level5BGMpath = "BHUG4007/Sound/Level6/music/music2";
        gm.Level6PaintObj = N("paintObj(Clone)", null);
        Object.DontDestroyOnLoad(gm.Level6PaintObj);
        EndingUI e = Host.Build(Scene);
        Host.Step(2);
        Assert.False(e.goStart.activeSelf);
        PluginManager.Instance.CompletePurchase(GameConfigs.GetIAPID("IAPID_LEVELS"));
        Host.Step(2);
        Assert.True(e.goStart.activeSelf);
        Assert.False(e.actionClick.gameObject.activeSelf);
        Host.Run(4.5f);
        Assert.True(e.slider.activeSelf);
        Assert.True(e.actionClick.gameObject.activeSelf);
        return e;
    }

    static EndingUI Scene()
    {
        Scenes.CameraAndCanvas();
        Transform c = Scenes.canvas;
        new GameObject("IapManager").AddComponent<IapManager>();
        EndingUI e = c.gameObject.AddComponent<EndingUI>();
        Controller(e);
        e.leader = Dancer("leader", c);
        e.left = Dancer("left", c);
        e.right = Dancer("right", c);
        e.end = Off(N("end", c)).AddComponent<SkeletonAnimation>();
        e.actionClick = UI<Button>("action", c);
        ((RectTransform)e.actionClick.transform).sizeDelta = new Vector2(200, 200);
        Off(e.actionClick.gameObject).AddComponent<Image>();
        e.actionIcon = new Sprite[5];
        e.doneIcon = new Sprite[5];
        e.aduios = new AudioClip[5];
        for (int i = 0; i < 5; i++)
        {
            e.actionIcon[i] = Sp();
            e.doneIcon[i] = Sp();
            e.aduios[i] = Resources.Load<AudioClip>("cheer" + i);
        }
        e.slider = Off(N("slider", c));
        e.fill = UI<Image>("fill", e.slider.transform);
        e.endSlider = UI<Image>("endFill", Off(N("endBar", c)).transform);
        e.finger = UI<FingerTool>("finger", c);
        e.canvasScalar = c.gameObject.AddComponent<CanvasScaler>();
        e.canvasScalar.referenceResolution = new Vector2(1920, 1080);
        e.bgMusic = Resources.Load<AudioClip>("level7");
        e.bg = R("bg");
        e.border = R("border");
        e.bgColor = R("bgColor");
        e.Ayaka = Off(N("Ayaka", c));
        GoStart go = UI<GoStart>("goStart", c);
        go.image = UI<Image>("count", go.transform);
        go.mask = N("mask", go.transform);
        go.sprites = new[] { Sp(), Sp(), Sp() };
        e.goStart = Off(go.gameObject);
        PreViewManager preview = UI<PreViewManager>("preview", c);
        preview.text = UI<Text>("text", preview.transform);
        e.preview = Off(preview.gameObject);
        return e;
    }

    static Animator Dancer(string name, Transform c)
    {
        Animator a = UI<Animator>(name, c);
        a.gameObject.AddComponent<RoleExpressionManager>();
        return a;
    }

    /// <summary>
    /// A fresh world whose host builds the Loading scene when the game loads it.
    /// </summary>
    internal static void Fresh()
    {
        TestHost.Reset();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Loading")
            {
                Host.Build(() => { Scenes.CameraAndCanvas(); new GameObject("Loading").AddComponent<LoadingManager>(); });
            }
        };
    }

    /// <summary>
    /// The level controller's common parts, and the level's lock (its button asks for a reward).
    /// </summary>
    internal static void Controller(UIController s)
    {
        Transform c = s.transform;
        s.UIEffect = N("effect", c).transform;
        s.taskBoard = (RectTransform)UI<Button>("taskBoard", c).transform;
        s.backMap = UI<Button>("backMap", c);
        s.store = UI<Button>("store", c);
        s.moreGame = N("moreGame", c);
        s.text = UI<Text>("text", c);
        s.dialogBg = N("dialog", c).transform;
        LockIcon icon = UI<Image>("lock", c).gameObject.AddComponent<LockIcon>();
        icon.type = LockType.Levels;
        icon.id = s.GetType().Name;
        icon.controller = s;
        icon.lockImage = N("lockImage", icon.transform);
        UI<Button>("lockBtn", icon.transform);
    }

    internal static T UI<T>(string name, Transform parent) where T : Component
    {
        return N(name, parent).AddComponent<T>();
    }

    internal static GameObject N(string name, Transform parent)
    {
        return Host.NewUI(name, parent);
    }

    internal static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    internal static SpriteRenderer R(string name)
    {
        return new GameObject(name).AddComponent<SpriteRenderer>();
    }

    internal static Sprite Sp()
    {
        return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
    }
}
