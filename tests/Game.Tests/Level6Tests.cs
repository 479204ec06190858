using System.IO;
using System.Reflection;
using Bones2D;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 6 (stage) from its unlock to the map, the wires' order rule and the stickers' bounds.
/// </summary>
public class Level6Tests
{
    static BaseTool[] tools;
    static Line[] lines;

    [Fact]
    public void StagePlaysFromTheUnlockToTheMap()
    {
        StageUI stage = Opened();
        Assert.Equal("lv6_opening", stage.open.currentState);
        Assert.Equal(Color.gray, stage.tool2Image.color);
        Assert.False(tools[4].GetComponent<UGUIDrag>().enabled);

        // 1. Music box: three wires, then the slider to 1.
        SoundWindow sound = OpenSound();
        for (int i = 0; i < 3; i++)
        {
            Swipe(lines[i].rightcol, 100);
            Swipe(lines[i].leftcol, -100);
        }
        Assert.True(sound.slider.UserSetValue(1));
        Assert.True(sound.onLight.activeSelf);
        Host.Run(1.2f);
        Assert.True(sound == null);
        Assert.True(tools[1].GetComponent<UGUIDrag>().enabled);
        Assert.Equal(Color.white, stage.tool2Image.color);

        // 2. Music: the second plate, song 3, OK.
        TestHost.Drag(tools[1], Vector3.zero);
        Host.Run(1);
        Assert.False(stage.toolsPlate.gameObject.activeSelf);
        stage.secondTool.transform.Find("music/song3").GetComponent<Toggle>().isOn = true;
        Assert.Equal("music3", BgMusic().clip.name);
        Host.Run(1);
        TestHost.Click(stage.ok);
        Host.Run(1);
        Assert.True(stage.toolsPlate.gameObject.activeSelf);
        Assert.Equal("BHUG4007/Sound/Level6/music/music3", GameManager.Instance.Level5BGMpath);
        Assert.True(BgMusic().isPlaying);

        // 3. Brush: colour 2, a stroke in brush colour 1, a sticker, OK.
        PaintWindow paint = OpenPaint();
        Assert.False(stage.role1.gameObject.activeSelf);
        Pick(paint, PaintType.Color, "content1/c2");
        Pick(paint, PaintType.Pen, "content1/c1");
        Draw(new Vector3(300, 900), new Vector3(700, 900));
        Pick(paint, PaintType.Sticker, "content2/s1");
        Assert.Equal(2, paint.stickerParent.transform.childCount);
        TestHost.Click(paint.ok);
        Host.Run(1);
        GameObject backdrop = GameManager.Instance.Level6PaintObj;
        Assert.True(backdrop.activeInHierarchy);
        Assert.Single(backdrop.GetComponentInChildren<RenderTexturePainter>().strokes);
        Color picked = new Color(255f / 255f, 41f / 255f, 69f / 255f, 1);
        Assert.Equal(picked, stage.bg.color);
        Assert.Equal(picked, GameManager.Instance.Level6BGColor);
        Assert.True(stage.role1.gameObject.activeSelf);

        // 4. Girls, 5. hand flower.
        Assert.False(tools[4].GetComponent<UGUIDrag>().enabled);
        tools[3].OnPointerClick(new PointerEventData(Vector2.zero));
        Host.Run(1.5f);
        Assert.True(tools[4].GetComponent<UGUIDrag>().enabled);
        TestHost.Drag(tools[4], Vector3.zero);
        Assert.True(stage.flower1_1.activeSelf);
        Assert.Equal("lv6_girls2_happy", stage.role2.currentState);
        Host.Run(5);
        Assert.Equal(5, stage.GetFinishTooCount);

        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Map", 15));
        Assert.Equal(6, GameData.Instance.MaxAvailableId);
        Assert.True(GameManager.Instance.gameFinish);
        Assert.True(backdrop != null && backdrop.transform.parent == null);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void WiresJoinOnlyByOutwardSwipesAndTheSliderWaitsForThree()
    {
        Opened();
        SoundWindow sound = OpenSound();
        Sprite plain = lines[0].lineImage.sprite;
        // Inward swipes on either end join nothing.
        Swipe(lines[0].leftcol, 100);
        Swipe(lines[0].rightcol, -100);
        Assert.Same(plain, lines[0].lineImage.sprite);
        Swipe(lines[0].leftcol, -100);
        Assert.Same(lines[0].leftSp, lines[0].lineImage.sprite);
        Swipe(lines[0].rightcol, 100);
        Assert.Same(lines[0].allSp, lines[0].lineImage.sprite);
        Swipe(lines[1].rightcol, 100);
        Swipe(lines[1].leftcol, -100);
        Assert.Same(lines[1].allSp, lines[1].lineImage.sprite);
        Assert.False(sound.slider.UserSetValue(1));
        Swipe(lines[2].leftcol, -100);
        Swipe(lines[2].rightcol, 100);
        Assert.True(sound.slider.UserSetValue(1));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void StickersTurnAndSizeWithinBoundsAndDeleteClearsThePainting()
    {
        Opened();
        PaintWindow paint = OpenPaint();
        Pick(paint, PaintType.Pen, "content1/c1");
        Draw(new Vector3(300, 900), new Vector3(700, 900));
        Pick(paint, PaintType.Sticker, "content2/s1");
        StickerItem item = paint.stickerParent.transform.GetChild(1).GetComponent<StickerItem>();
        RectTransform rt = item.GetComponent<RectTransform>();
        Assert.Equal(new Vector2(200, 100), rt.sizeDelta);

        item.OnPointerDown(new PointerEventData(Vector2.zero));
        Fingers(new Vector2(500, 900), Vector2.zero, new Vector2(600, 900), new Vector2(0, -10), 1);
        Assert.NotEqual(0f, item.transform.localEulerAngles.z);
        // Spread: each step grows 20 %, and stops short of the 600x400 area.
        Fingers(new Vector2(300, 900), new Vector2(-10, 0), new Vector2(700, 900), new Vector2(10, 0), 12);
        Assert.InRange(rt.sizeDelta.x, 500f, 600f);
        // Pinch: stops at 40 % of the sticker's own size.
        Fingers(new Vector2(300, 900), new Vector2(10, 0), new Vector2(700, 900), new Vector2(-10, 0), 20);
        Assert.InRange(rt.sizeDelta.x, 80f, 100f);
        Assert.True(rt.sizeDelta.y >= 40f);

        TestHost.Click(paint.delete);
        Host.Run(0.6f);
        TestHost.Click(Object.FindObjectOfType<BackWindow>().yes);
        Assert.Empty(paint.paint.strokes);
        Assert.Equal(1, paint.stickerParent.transform.childCount);
        Assert.Empty(Host.exceptions);
    }

    static StageUI Opened()
    {
        TestHost.Reset();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Loading")
            {
                Host.Build(() => { Scenes.CameraAndCanvas(); new GameObject("Loading").AddComponent<LoadingManager>(); });
            }
        };
        Prefabs();
        LockIcon lockIcon = null;
        StageUI stage = Host.Build(() => Stage(out lockIcon));
        Host.Step(2);
        Assert.Null(stage.open.currentState);
        // The level's lock: a reward video watched to the end.
        lockIcon.GetComponentInChildren<Button>().OnPointerClick(new PointerEventData(Vector2.zero));
        PluginManager.Instance.CompleteRewardAd();
        Host.Step(2);
        Host.Run(1);
        stage.open.GetComponent<RoleExpressionManager>().Level6OpenEnd();
        Host.Run(2);
        return stage;
    }

    static StageUI Stage(out LockIcon lockIcon)
    {
        Scenes.CameraAndCanvas();
        Transform c = Scenes.canvas;
        StageUI s = c.gameObject.AddComponent<StageUI>();
        s.m_toolsTotalCount = 5;
        s.UIEffect = Host.NewUI("effect", c).transform;
        s.taskBoard = (RectTransform)UI<Button>("taskBoard", c).transform;
        s.backMap = UI<Button>("backMap", c);
        s.store = UI<Button>("store", c);
        s.moreGame = Host.NewUI("moreGame", c);
        s.text = UI<Text>("text", c);
        s.dialogBg = Host.NewUI("dialog", c).transform;
        s.toolsPlate = UI<ToolsPlate>("plate", c);
        s.secondTool = UI<SecondTools>("second", c);
        s.secondTool.gameObject.SetActive(false);
        Transform music = Host.NewUI("music", s.secondTool.transform).transform;
        for (int i = 1; i <= 6; i++)
        {
            Set(UI<Toggle>("song" + i, music).gameObject.AddComponent<MusicItem>(), "m_index", i);
        }
        s.ok = UI<Button>("ok", music);
        s.ok.gameObject.SetActive(false);
        Transform targets = new GameObject("targets").transform;
        new GameObject("stage").AddComponent<BoxCollider2D>().transform.SetParent(targets);
        tools = new BaseTool[] { UI<MusicBoxTool>("tool1", s.toolsPlate.transform), UI<MusicTool>("tool2", s.toolsPlate.transform), UI<CollisionTriggerTool>("tool3", s.toolsPlate.transform), UI<RoleClickTool>("tool4", s.toolsPlate.transform), UI<FlowerClickTool>("tool5", s.toolsPlate.transform) };
        for (int i = 0; i < 5; i++)
        {
            tools[i].transform.localPosition = new Vector3(i - 2, -4, 0);
            tools[i].transform.localScale = Vector3.zero;
            Set(tools[i], "m_collidersContainer", targets);
        }
        ((CollisionTriggerTool)tools[2]).OnDropEvent.AddListener(s.DragPaint);
        s.tool2Image = tools[1].gameObject.AddComponent<Image>();
        s.tool5Image = tools[4].gameObject.AddComponent<Image>();
        s.role1 = UI<Animator>("role1", c);
        s.role2 = UI<Animator>("role2", c);
        s.role1.gameObject.SetActive(false);
        s.role2.gameObject.SetActive(false);
        s.flower1_1 = Host.NewUI("f11", c);
        s.flower1_2 = Host.NewUI("f12", c);
        s.flower2_1 = Host.NewUI("f21", c);
        s.flower2_2 = Host.NewUI("f22", c);
        s.open = UI<Animator>("open", c);
        s.open.gameObject.AddComponent<RoleExpressionManager>();
        s.musicSke = new GameObject("musicSke").AddComponent<SkeletonAnimation>();
        s.music = new GameObject("music").AddComponent<SpriteRenderer>();
        s.bg = new GameObject("bg").AddComponent<SpriteRenderer>();
        s.border = new GameObject("border").AddComponent<SpriteRenderer>();
        s.role = new GameObject("girl").AddComponent<RoleMakeUpManager>();
        s.role.gameObject.AddComponent<Armature>();
        s.role.hairA = new GameObject("hairA").AddComponent<SpriteRenderer>();
        s.role.hairB = new GameObject("hairB").AddComponent<SpriteRenderer>();
        s.role.bowknotMesh = new GameObject("bow").AddComponent<MeshRenderer>();
        lockIcon = UI<Image>("lock", c).gameObject.AddComponent<LockIcon>();
        lockIcon.type = LockType.Levels;
        lockIcon.id = "Level6_Stage";
        lockIcon.controller = s;
        lockIcon.lockImage = Host.NewUI("lockImage", lockIcon.transform);
        UI<Button>("lockBtn", lockIcon.transform);
        return s;
    }

    static void Prefabs()
    {
        Host.RegisterPrefab("BHUG4007/PopWindows/SoundWindow", () =>
        {
            SoundWindow w = Win<SoundWindow>("SoundWindow");
            Transform ct = w.m_WindowContent;
            w.leftcol = Host.NewUI("leftcol", ct).transform;
            w.slider = UI<Slider>("slider", ct);
            w.onLight = Host.NewUI("on", ct);
            w.offLight = Host.NewUI("off", ct);
            for (int i = 0; i < 3; i++)
            {
                Line l = Host.NewUI("line" + i, ct).AddComponent<Line>();
                l.lineImage = UI<Image>("image", l.transform);
                l.leftSp = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
                l.rightSp = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
                l.allSp = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
                l.leftcol = UI<BoxCollider2D>("left", l.transform);
                l.leftcol.transform.localPosition = new Vector3(-2, 2 - 2 * i);
                l.rightcol = UI<BoxCollider2D>("right", l.transform);
                l.rightcol.transform.localPosition = new Vector3(2, 2 - 2 * i);
            }
            return w.gameObject;
        });
        Host.RegisterPrefab("BHUG4007/PopWindows/PaintWindow", () =>
        {
            PaintWindow w = Win<PaintWindow>("PaintWindow");
            Transform ct = w.m_WindowContent;
            w.scrollContent = (RectTransform)Host.NewUI("scroll", ct).transform;
            w.color = Host.NewUI("color", ct);
            w.pen = Host.NewUI("pen", ct);
            w.sticker = Host.NewUI("sticker", ct);
            w.content1 = Host.NewUI("content1", ct);
            w.content2 = Host.NewUI("content2", ct);
            foreach (PaintType type in new[] { PaintType.Color, PaintType.Pen, PaintType.Sticker })
            {
                UI<Toggle>(type.ToString(), ct).gameObject.AddComponent<PaintTool>().type = type;
            }
            Set(UI<Toggle>("c1", w.content1.transform).gameObject.AddComponent<PaintItem>(), "m_index", 1);
            Set(UI<Toggle>("c2", w.content1.transform).gameObject.AddComponent<PaintItem>(), "m_index", 2);
            Set(UI<Toggle>("s1", w.content2.transform).gameObject.AddComponent<PaintItem>(), "m_index", 1);
            w.ok = UI<Button>("ok", ct);
            w.delete = UI<Button>("delete", ct);
            w.paintObj = Host.NewUI("paintObj", ct);
            w.paintBg = UI<Image>("paintBg", w.paintObj.transform);
            w.paint = UI<RenderTexturePainter>("painter", w.paintObj.transform);
            StickerManager manager = UI<StickerManager>("stickers", w.paintObj.transform);
            ((RectTransform)manager.transform).sizeDelta = new Vector2(600, 400);
            w.stickerParent = manager.gameObject;
            Image image = UI<Image>("sticker", manager.transform);
            image.enabled = false;
            image.gameObject.AddComponent<UGUIDrag>();
            StickerItem item = image.gameObject.AddComponent<StickerItem>();
            item.stickerImage = image;
            item.stickManager = manager;
            w.stickerItem = item.gameObject;
            return w.gameObject;
        });
        Host.RegisterPrefab("BHUG4007/PopWindows/BackWindow", () =>
        {
            BackWindow w = Win<BackWindow>("BackWindow");
            w.bg = new GameObject("bg").AddComponent<SpriteRenderer>();
            w.bg.transform.SetParent(w.transform);
            w.yes = UI<Button>("yes", w.m_WindowContent);
            w.no = UI<Button>("no", w.m_WindowContent);
            return w.gameObject;
        });
        // The sticker art, a 200x100 PNG, as the player's StreamingAssets hold it.
        string dir = Path.Combine(Host.streamingAssetsPath, "BHUG4007/Level6/sticker");
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, "sticker_1.png"), new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 200, 0, 0, 0, 100 });
    }

    static SoundWindow OpenSound()
    {
        TestHost.Drag(tools[0], Vector3.zero);
        Host.Run(1);
        lines = Object.FindObjectOfType<SoundWindow>().GetComponentsInChildren<Line>();
        return SoundWindow._instance;
    }

    static PaintWindow OpenPaint()
    {
        TestHost.Drag(tools[2], Vector3.zero);
        Host.Run(1);
        return PaintWindow.Instance;
    }

    static void Pick(PaintWindow paint, PaintType mode, string item)
    {
        paint.transform.Find("content/" + mode).GetComponent<Toggle>().isOn = true;
        paint.m_WindowContent.Find(item).GetComponent<Toggle>().isOn = true;
        Host.Step();
    }

    static void Draw(Vector3 from, Vector3 to)
    {
        Host.SetMouse(from, true);
        Host.Step();
        Host.SetMouse(to, true);
        Host.Step();
        Host.SetMouse(to, false);
        Host.Step();
    }

    static void Swipe(Component end, float dx)
    {
        Vector3 at = Camera.main.WorldToScreenPoint(end.transform.position);
        Draw(at, at + new Vector3(dx, 0));
    }

    static void Fingers(Vector2 p1, Vector2 d1, Vector2 p2, Vector2 d2, int frames)
    {
        Host.SetTouches(new Touch(0, p1, TouchPhase.Moved, d1), new Touch(1, p2, TouchPhase.Moved, d2));
        Host.Step(frames);
        Host.SetTouches();
        Host.Step();
    }

    static AudioSource BgMusic()
    {
        return AudioManager.Instance.transform.Find("BgMusic").GetComponent<AudioSource>();
    }

    static T Win<T>(string name) where T : PopWindow
    {
        T w = Host.NewUI(name).AddComponent<T>();
        w.rectTransform = (RectTransform)w.transform;
        w.m_FullScreenBg = UI<Image>("bg", w.transform);
        w.m_WindowContent = (RectTransform)Host.NewUI("content", w.transform).transform;
        w.closeBtn = UI<Button>("close", w.transform);
        return w;
    }

    static T UI<T>(string name, Transform parent) where T : Component
    {
        return Host.NewUI(name, parent).AddComponent<T>();
    }

    static void Set(object target, string field, object value)
    {
        for (System.Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
    }
}
