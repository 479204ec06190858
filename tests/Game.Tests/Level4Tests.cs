using System;
using System.Reflection;
using Bones2D;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Kit;

/// <summary>
/// Level 4 (face decoration): the comb, the eye and mouth windows, the blusher and the face paint,
/// from the level's unlock to the map.
/// </summary>
public class Level4Tests
{
    static readonly Vector3 Hair = new Vector3(0, 2, 0), Face = Vector3.zero;
    FaceDecoration level;
    RoleMakeUpManager role;
    GameManager gm;

    public Level4Tests()
    {
        TestHost.Reset();
        Build();
        gm = GameManager.Instance;
    }

    [Fact]
    public void FaceDecorationPlaysFromItsUnlockToTheMap()
    {
        Host.Run(1f);
        CombRub comb = (CombRub)level.getTool("tool1");
        Assert.Empty(level.openAnim.AnimationState.history);
        Open();
        Assert.Equal(Vector3.one, comb.transform.localScale);

        Rub(comb, Hair, 319);
        Assert.False(comb.bowknot.transform.GetChild(0).gameObject.activeSelf);
        Rub(comb, Hair, 1);
        Assert.True(comb.bowknot.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Asked("hair_2.png") && Asked("hairb_4.png"));
        Assert.False(comb.gameObject.activeSelf);
        TestHost.Drag(level.tool6, Hair);
        Host.Run(2.5f);
        Assert.False(level.toolsPlate.gameObject.activeSelf);
        Assert.Equal(270f, Hue(role.hairA));
        Pick(level.hairColorGroup, 3);
        Assert.Equal(335f, Hue(role.hairB));
        Ok(3, gm.hairColorIndex);

        EyeWindow eye = OpenWindow<EyeWindow>("tool2");
        Stroke(Face, Hair);
        Texture painted = eye.paintCanvas.canvasMat.mainTexture;
        Assert.NotEmpty(eye.paintCanvas.strokes);
        Tab<EyeTool>(eye, t => t.type == EyeToolType.Eyelight);
        Pick(eye.eyelightContent, 2);
        Tab<EyeTool>(eye, t => t.type == EyeToolType.EyeFigure);
        Pick(eye.scrollView2, 3);
        TestHost.Click(eye.ok);
        Host.Run(1f);
        Assert.True(eye == null);
        Assert.Same(painted, gm.eyeshadowTexture);
        Assert.Same(painted, role.eyeShadowLeft.texture);
        Assert.True(Asked("smalleyelight_2.png") && Asked("smalleyefigure_3.png"));

        MouthWindow mouth = OpenWindow<MouthWindow>("tool3");
        Pick(mouth.mouthColor, 5);
        Assert.Equal(255f, Hue(mouth.mouthDown));
        TestHost.Click(mouth.ok);
        Host.Run(1f);
        Assert.Same(role.upTex, role.lipUp.texture);
        Assert.Equal(255f, role.hsv.GetFloat("_Hue"));

        TestHost.Drag(level.getTool("tool4"), Face);
        Host.Run(2f);
        Assert.True(level.blusherGroup.activeInHierarchy && !level.hairColorGroup.activeSelf);
        Assert.Equal(1, gm.blusherIndex);
        Pick(level.blusherGroup, 2);
        Ok(2, gm.blusherIndex);

        FacePaintingWindow paint = Design(1);
        Transform spots = paint.paintGroup.GetChild(1);
        FacePaintDragTool[] stickers = paint.GetComponentsInChildren<FacePaintDragTool>();
        Paint(stickers[0], spots, 0);
        Paint(stickers[5], spots, 0);
        Assert.True(stickers[5].gameObject.activeSelf);
        for (int i = 1; i < 5; i++)
        {
            Paint(stickers[i], spots, i);
        }
        Host.Run(1.5f);
        Assert.True(paint == null);
        Assert.False(level.mask.activeSelf);
        Assert.Equal(2, gm.facePaintIndex);
        Assert.True(Asked("facepaint_2.png"));

        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == GameConfigs.MAP_SCENE, 15f));
        Assert.Equal(4, GameData.Instance.MaxAvailableId);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void EyeDeleteAsksAndYesClearsPaintLightAndFigure()
    {
        Open();
        EyeWindow eye = OpenWindow<EyeWindow>("tool2");
        Stroke(Face, Hair);
        Tab<EyeTool>(eye, t => t.type == EyeToolType.Eyelight);
        Pick(eye.eyelightContent, 2);
        Tab<EyeTool>(eye, t => t.type == EyeToolType.EyeFigure);
        Pick(eye.scrollView2, 3);
        Pick(eye.scrollView2, 0);
        Assert.Equal(0, gm.eyeFigureIndex);
        Pick(eye.scrollView2, 1);
        TestHost.Click(eye.delete);
        Host.Run(0.6f);
        BackWindow confirm = UnityEngine.Object.FindObjectOfType<BackWindow>();
        Assert.Equal(2, gm.eyelightIndex);
        TestHost.Click(confirm.yes);
        Host.Run(1f);
        Assert.True(confirm == null);
        Assert.Empty(eye.paintCanvas.strokes);
        Assert.Equal(0, gm.eyelightIndex + gm.eyeFigureIndex);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void MouthAppliesStyleOverFigureOverColourAndDeleteResets()
    {
        Open();
        MouthWindow mouth = OpenWindow<MouthWindow>("tool3");
        Pick(mouth.mouthColor, 5);
        Tab<MouthTool>(mouth, t => t.type == MouthToolType.MouthFigure);
        Pick(mouth.mouthFigure, 2);
        Tab<MouthTool>(mouth, t => t.type == MouthToolType.MouthStyle);
        Pick(mouth.mouthStyle, 3);
        Assert.True(mouth.mouthStyleUp.gameObject.activeSelf);
        TestHost.Click(mouth.ok);
        Host.Run(1f);
        Assert.True(Asked("smallmouthstyleup_3.png") && !Asked("smallmouthfigureup_2.png"));
        Assert.Null(role.lipUp.texture);

        mouth = OpenWindow<MouthWindow>("tool3");
        Tab<MouthTool>(mouth, t => t.type == MouthToolType.MouthStyle);
        Pick(mouth.mouthStyle, 0);
        Assert.False(mouth.mouthStyleUp.gameObject.activeSelf);
        TestHost.Click(mouth.ok);
        Host.Run(1f);
        Assert.True(Asked("smallmouthfigureup_2.png"));
        Assert.Null(role.lipUp.texture);

        mouth = OpenWindow<MouthWindow>("tool3");
        TestHost.Click(mouth.delete);
        Host.Run(0.6f);
        TestHost.Click(UnityEngine.Object.FindObjectOfType<BackWindow>().yes);
        Assert.Equal(0, gm.lipColorIndex + gm.lipFigureIndex + gm.lipStyleIndex);
        Pick(mouth.mouthColor, 16);
        TestHost.Click(mouth.ok);
        Host.Run(1f);
        Assert.Same(role.upTex, role.lipUp.texture);
        Assert.Equal(222f, role.hsv.GetFloat("_Hue"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void FacePaintClosedEarlyClearsTheDesign()
    {
        Open();
        FacePaintingWindow paint = Design(3);
        Assert.Equal(4, gm.facePaintIndex);
        Paint(paint.GetComponentsInChildren<FacePaintDragTool>()[0], paint.paintGroup.GetChild(3), 0);
        TestHost.Click(paint.closeBtn);
        Host.Run(2f);
        Assert.True(paint == null);
        Assert.Equal(0, gm.facePaintIndex);
        Assert.False(level.mask.activeSelf);
        Assert.False(level.isToolFinished("tool5"));
        Assert.Empty(Host.exceptions);
    }

    void Open()
    {
        Unlock();
        Host.Run(3.5f);
    }

    T OpenWindow<T>(string tool) where T : PopWindow
    {
        TestHost.Drag(level.getTool(tool), Face);
        Host.Run(2.3f);
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    void Ok(int expected, int index)
    {
        Assert.Equal(expected, index);
        TestHost.Click(level.hairColorOkBtn);
        Host.Run(1f);
        Assert.True(level.toolsPlate.gameObject.activeSelf && !level.secondTool.gameObject.activeSelf);
    }

    FacePaintingWindow Design(int index)
    {
        TestHost.Drag(level.getTool("tool5"), Face);
        Host.Run(2.3f);
        Assert.True(level.mask.activeSelf);
        FacePaintSelectWindow select = UnityEngine.Object.FindObjectOfType<FacePaintSelectWindow>();
        TestHost.Click(new[] { select.item1, select.item2, select.item3, select.item4 }[index]);
        Host.Run(1f);
        Assert.True(select == null);
        return UnityEngine.Object.FindObjectOfType<FacePaintingWindow>();
    }

    static void Paint(FacePaintDragTool sticker, Transform spots, int spot)
    {
        TestHost.Drag(sticker, spots.GetChild(spot).position);
        Host.Run(0.5f);
    }

    void Build()
    {
        Win<BackWindow>("BackWindow", (w, t) =>
        {
            w.yes = TestHost.UI<Button>("yes", t);
            w.no = TestHost.UI<Button>("no", t);
        });
        Win<EyeWindow>("EyeWindow", (w, t) =>
        {
            w.openEye = Host.NewUI("openEye", t);
            w.delete = TestHost.UI<Button>("delete", t);
            w.ok = TestHost.UI<Button>("ok", t);
            w.eyelight = TestHost.UI<SpriteRenderer>("eyelight", t);
            w.eyeFigure = TestHost.UI<SpriteRenderer>("eyeFigure", t);
            w.scrollView1 = Host.NewUI("sv1", t);
            w.scrollView2 = List<EyeItem>("sv2", t, 4);
            w.eyeshadowContent = List<EyeItem>("shadows", w.scrollView1.transform, 3);
            w.eyelightContent = List<EyeItem>("lights", w.scrollView1.transform, 3);
            w.scrollContent = (RectTransform)Host.NewUI("scroll", t).transform;
            w.paintCanvas = TestHost.UI<RenderTexturePainter>("paint", t);
            w.tempPaintCanvas = TestHost.UI<RenderTexturePainter>("temp", t);
            foreach (EyeToolType type in Enum.GetValues(typeof(EyeToolType)))
            {
                List<EyeTool>("tab", t, 1).GetComponentInChildren<EyeTool>().type = type;
            }
        });
        Win<MouthWindow>("MouthWindow", (w, t) =>
        {
            w.ok = TestHost.UI<Button>("ok", t);
            w.delete = TestHost.UI<Button>("delete", t);
            w.mouthUp = TestHost.UI<SpriteRenderer>("up", t);
            w.mouthDown = TestHost.UI<SpriteRenderer>("down", t);
            w.mouthStyleUp = TestHost.UI<SpriteRenderer>("styleUp", t);
            w.mouthStyleDown = TestHost.UI<SpriteRenderer>("styleDown", t);
            w.scrollview = Host.NewUI("scrollview", t);
            w.scrollContent = (RectTransform)Host.NewUI("scroll", t).transform;
            w.mouthColor = List<MouthItem>("colours", w.scrollview.transform, 17);
            w.mouthFigure = List<MouthItem>("figures", w.scrollview.transform, 4);
            w.mouthStyle = List<MouthItem>("styles", t, 4);
            foreach (MouthToolType type in Enum.GetValues(typeof(MouthToolType)))
            {
                List<MouthTool>("tab", t, 1).GetComponentInChildren<MouthTool>().type = type;
            }
        });
        Win<FacePaintSelectWindow>("FacePaintingSelect", (w, t) =>
        {
            w.item1 = TestHost.UI<Button>("item1", t);
            w.item2 = TestHost.UI<Button>("item2", t);
            w.item3 = TestHost.UI<Button>("item3", t);
            w.item4 = TestHost.UI<Button>("item4", t);
        });
        Win<FacePaintingWindow>("FacePaintingWindow", (w, t) =>
        {
            w.num = TestHost.UI<Text>("num", t);
            w.paintGroup = Host.NewUI("designs", t).transform;
            for (int d = 0; d < 4; d++)
            {
                Transform design = Host.NewUI("design" + d, w.paintGroup).transform;
                design.gameObject.SetActive(false);
                for (int i = 0; i < 5; i++)
                {
                    TestHost.UI<Image>("spot" + i, design).gameObject.AddComponent<BoxCollider2D>().transform.position = new Vector3(i - 2, 1, 0);
                }
            }
            for (int i = 0; i < 6; i++)
            {
                Tool<FacePaintDragTool>("sticker", t, new Vector3(i % 5 - 2, i < 5 ? -3 : -4, 0), w.paintGroup);
            }
        });
        LoadingToMap();
        Host.Build(() =>
        {
            level = Level<FaceDecoration>(5);
            Transform c = level.transform, hair = Target("hair", c, Hair).transform.parent, face = Target("face", c, Face).transform.parent;
            level.mask = Host.NewUI("mask", c);
            level.mask.SetActive(false);
            level.openAnim = TestHost.UI<SkeletonAnimation>("opening", c);
            role = level.makeUpRole = Role(c);
            Transform[] stroke = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                stroke[i] = Host.NewUI("p" + i, c).transform;
                stroke[i].position = new Vector3(i * 0.2f, 0, 0);
            }
            CombRub comb = Tool<CombRub>("tool1", level.toolsPlate.transform, new Vector3(-2, -4, 0), hair);
            comb.hair = role.hairA;
            comb.hairB = role.hairB;
            comb.bowknot = TestHost.UI<Slot>("bowknot", c);
            Host.NewUI("bow", comb.bowknot.transform).SetActive(false);
            for (int i = 2; i <= 5; i++)
            {
                if (i == 4)
                {
                    HairColorTool blusher = Tool<HairColorTool>("tool4", level.toolsPlate.transform, new Vector3(1, -4, 0), face);
                    blusher.trans = stroke;
                    blusher.type = FaceType.Blusher;
                    continue;
                }
                FacePaintTool tool = Tool<FacePaintTool>("tool" + i, level.toolsPlate.transform, new Vector3(i - 3, -4, 0), face);
                tool.type = (FacePaintTool.FaceType)(i == 5 ? 2 : i - 2);
                tool.trans = stroke;
                tool.mask = level.mask;
            }
            HairColorTool hairColor = Tool<HairColorTool>("tool6", level.toolsPlate.transform, new Vector3(-2, -4, 0), hair);
            hairColor.trans = stroke;
            hairColor.gameObject.SetActive(false);
            level.tool6 = hairColor;
            foreach (CollisionTriggerTool tool in level.toolsPlate.GetComponentsInChildren<CollisionTriggerTool>(true))
            {
                tool.transform.localScale = Vector3.zero;
            }
            level.secondTool = TestHost.UI<SecondTools>("second", c);
            level.secondTool.gameObject.SetActive(false);
            Transform scroll = Host.NewUI("ScrollView", level.secondTool.transform).transform;
            level.hairColorGroup = List<HairColorItem>("hairColours", scroll, 5);
            level.blusherGroup = List<HairColorItem>("blushers", scroll, 5);
            foreach (HairColorItem item in level.blusherGroup.GetComponentsInChildren<HairColorItem>(true))
            {
                item.type = FaceType.Blusher;
            }
            level.hairColorOkBtn = TestHost.UI<Button>("ok", c);
            level.hairColorOkBtn.gameObject.SetActive(false);
        });
    }
}

/// <summary>
/// The host's part shared by the level 4 and level 5 tests: the level controller's common objects,
/// its lock, tools, lists, pop-up window prefabs, input and the way to the map.
/// </summary>
internal static class Kit
{
    /// <summary>
    /// The level controller on the Canvas with the buttons, boards and tool plate every level has,
    /// behind a level lock.
    /// </summary>
    public static T Level<T>(int tools) where T : UIController
    {
        Scenes.CameraAndCanvas();
        Transform c = Scenes.canvas;
        T level = c.gameObject.AddComponent<T>();
        level.m_toolsTotalCount = tools;
        level.UIEffect = Host.NewUI("effect", c).transform;
        level.backMap = TestHost.UI<Button>("backMap", c);
        level.store = TestHost.UI<Button>("store", c);
        level.taskBoard = (RectTransform)TestHost.UI<Button>("taskBoard", c).transform;
        level.moreGame = Host.NewUI("moreGame", c);
        level.text = TestHost.UI<Text>("text", c);
        level.dialogBg = Host.NewUI("dialog", c).transform;
        level.toolsPlate = TestHost.UI<ToolsPlate>("toolsPlate", c);
        LockIcon lockIcon = TestHost.UI<Image>("lock", c).gameObject.AddComponent<LockIcon>();
        lockIcon.type = LockType.Levels;
        lockIcon.id = typeof(T).Name;
        lockIcon.controller = level;
        lockIcon.lockImage = Host.NewUI("lockImage", lockIcon.transform);
        TestHost.UI<Button>("watch", lockIcon.transform);
        return level;
    }

    /// <summary>
    /// The player taps the lock and watches the reward video to its end; the game unlocks the level.
    /// </summary>
    public static void Unlock()
    {
        Host.Step();
        Button watch = UnityEngine.Object.FindObjectOfType<LockIcon>().GetComponentInChildren<Button>();
        watch.OnPointerClick(new PointerEventData(Vector2.zero));
        PluginManager.Instance.CompleteRewardAd();
        Host.Step();
    }

    public static RoleMakeUpManager Role(Transform parent)
    {
        GameObject girl = Host.NewUI("girl", parent);
        girl.AddComponent<Armature>();
        girl.AddComponent<Animator>();
        RoleMakeUpManager role = girl.AddComponent<RoleMakeUpManager>();
        role.hairA = TestHost.UI<SpriteRenderer>("hairA", girl.transform);
        role.hairB = TestHost.UI<SpriteRenderer>("hairB", girl.transform);
        role.hsv = new Material("hsv");
        role.upTex = new Texture2D(4, 4);
        role.downTex = new Texture2D(4, 4);
        role.eyeShadowLeft = TestHost.UI<SpriteFrame>("shadowL", girl.transform);
        role.eyeShadowRight = TestHost.UI<SpriteFrame>("shadowR", girl.transform);
        role.lipUp = TestHost.UI<SpriteMesh>("lipUp", girl.transform);
        role.lipDown = TestHost.UI<SpriteMesh>("lipDown", girl.transform);
        return role;
    }

    /// <summary>
    /// A drag tool at a world point whose targets are the colliders under targets.
    /// </summary>
    public static T Tool<T>(string name, Transform parent, Vector3 at, Transform targets) where T : CollisionTriggerTool
    {
        T tool = TestHost.UI<T>(name, parent);
        tool.gameObject.AddComponent<UGUIDrag>();
        TestHost.UI<Image>("icon", tool.transform);
        tool.transform.position = at;
        typeof(CollisionTriggerTool).GetField("m_collidersContainer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tool, targets);
        return tool;
    }

    /// <summary>
    /// A target collider (one unit square) at a world point, under its own container.
    /// </summary>
    public static BoxCollider2D Target(string name, Transform parent, Vector3 at)
    {
        BoxCollider2D col = TestHost.UI<BoxCollider2D>(name, Host.NewUI(name + "s", parent).transform);
        col.transform.position = at;
        return col;
    }

    /// <summary>
    /// A list of n toggle entries with the script T, in sibling order (an entry's index).
    /// </summary>
    public static GameObject List<T>(string name, Transform parent, int n) where T : Component
    {
        GameObject list = Host.NewUI(name, parent);
        for (int i = 0; i < n; i++)
        {
            TestHost.UI<Toggle>(name + i, list.transform).gameObject.AddComponent<T>();
        }
        return list;
    }

    /// <summary>
    /// A tap on entry i of a list.
    /// </summary>
    public static void Pick(GameObject list, int i)
    {
        list.transform.GetChild(i).GetComponent<Toggle>().OnPointerClick(new PointerEventData(Vector2.zero));
        Host.Step();
    }

    public static void Tab<T>(Component window, Func<T, bool> which) where T : Component
    {
        Pick(Array.Find(window.GetComponentsInChildren<T>(), t => which(t)).transform.parent.gameObject, 0);
    }

    /// <summary>
    /// Registers a pop-up window prefab as the project holds it: full-screen background, content,
    /// close button, and the window's own parts wired by wire.
    /// </summary>
    public static void Win<T>(string name, Action<T, Transform> wire) where T : PopWindow
    {
        Host.RegisterPrefab("BHUG4007/PopWindows/" + name, () =>
        {
            GameObject go = Host.NewUI(name);
            T w = go.AddComponent<T>();
            w.rectTransform = (RectTransform)go.transform;
            w.m_FullScreenBg = TestHost.UI<Image>("bg", go.transform);
            w.m_WindowContent = (RectTransform)Host.NewUI("content", go.transform).transform;
            w.closeBtn = TestHost.UI<Button>("close", w.m_WindowContent);
            wire(w, w.m_WindowContent);
            return go;
        });
    }

    /// <summary>
    /// The Loading scene, built when the game loads it.
    /// </summary>
    public static void LoadingToMap()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == GameConfigs.LOADING_SCENE)
            {
                Host.Build(() => new GameObject("Loading").AddComponent<LoadingManager>());
            }
        };
    }

    /// <summary>
    /// Drag moves over one point, each a rub.
    /// </summary>
    public static void Rub(Component tool, Vector3 at, int moves)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(at);
        PointerEventData data = new PointerEventData(p);
        UGUIDrag drag = tool.GetComponent<UGUIDrag>();
        drag.OnBeginDrag(data);
        for (int i = 0; i < moves; i++)
        {
            data.position = p + new Vector3(i % 2, 0, 0);
            drag.OnDrag(data);
            Host.Step();
        }
        drag.OnEndDrag(data);
        Host.Run(0.5f);
    }

    /// <summary>
    /// A mouse press at a, moved to b and released there.
    /// </summary>
    public static void Stroke(Vector3 a, Vector3 b)
    {
        Camera cam = Camera.main;
        Host.SetMouse(cam.WorldToScreenPoint(a), true);
        Host.Step(2);
        Host.SetMouse(cam.WorldToScreenPoint(b), true);
        Host.Step(2);
        Host.SetMouse(cam.WorldToScreenPoint(b), false);
        Host.Step(2);
    }

    public static float Hue(Renderer r)
    {
        return r.material.GetFloat("_Hue");
    }

    /// <summary>
    /// Whether the game asked for that art (absent here, so its load is logged).
    /// </summary>
    public static bool Asked(string file)
    {
        return Host.log.Exists(l => l.EndsWith("/" + file));
    }
}
