/*
 * Plays the stage level and checks the wire order rule and the sticker gestures. Opened rebuilds
 * everything, including the static tools array, so every fact calls it first. OpenSound fills the
 * static lines array from the open SoundWindow, so lines is valid only after it. The statics are
 * shared by all facts, and each fact reassigns them before use. Input is sent as simulated mouse
 * and touch states that are stepped frame by frame.
 */
using Bones2D;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static TestHost;

/// <summary>
/// Level 6 (stage) from its unlock to the map, the wires' order rule and the stickers' bounds.
/// </summary>
public class Level6Tests
{
    /// <summary>
    /// The plate tools in build order: 0 music box, 1 music, 2 paint trigger, 3 role click, 4
    /// flower click.
    /// </summary>
    static BaseTool[] tools;
    static Line[] lines;

    [Fact]
    public void StagePlaysFromTheUnlockToTheMap()
    {
        StageUI stage = Opened();
        // Right after the opening the music tool's image is gray and tool5 cannot be dragged.
        Assert.Equal("lv6_opening", stage.open.currentState);
        Assert.Equal(Color.gray, stage.tool2Image.color);
        Assert.False(Drag(4).enabled);

        // 1. Music box: three wires, then the slider to 1.
        SoundWindow sound = OpenSound();
        // Every wire is joined by outward swipes: the right end 100 px right and the left end 100
        // px left.
        foreach (Line l in lines)
        {
            Swipe(l.rightcol, 100);
            Swipe(l.leftcol, -100);
        }
        // The slider accepts 1 only once all three wires are joined, and the light then turns on.
        Assert.True(sound.slider.UserSetValue(1));
        Assert.True(sound.onLight.activeSelf);
        Host.Run(1.2f);
        Assert.True(sound == null && Drag(1).enabled);

        // 2. Music: the second plate, song 3, OK.
        TestHost.Drag(tools[1], Vector3.zero);
        Host.Run(1);
        Assert.False(stage.toolsPlate.gameObject.activeSelf);
        // The song toggles are found by path under the second tool.
        stage.secondTool.transform.Find("music/song3").GetComponent<Toggle>().isOn = true;
        Host.Run(1);
        TestHost.Click(stage.ok);
        Host.Run(1);
        Assert.True(stage.toolsPlate.gameObject.activeSelf);
        Assert.Equal("BHUG4007/Sound/Level6/music/music3", GameManager.Instance.Level5BGMpath);
        Assert.True(BgMusic().isPlaying && BgMusic().clip.name == "music3");

        // 3. Brush: colour 2, a stroke in brush colour 1, a sticker, OK.
        PaintWindow paint = OpenPaint();
        // Colour item c2 sets the background, pen item c1 sets the stroke colour, and Draw makes
        // one horizontal stroke.
        Pick(paint, PaintType.Color, "content1/c2");
        Pick(paint, PaintType.Pen, "content1/c1");
        Draw(new Vector3(300, 900), new Vector3(700, 900));
        Pick(paint, PaintType.Sticker, "content2/s1");
        // The sticker parent already holds the template sticker, so one added sticker makes two
        // children.
        Assert.Equal(2, paint.stickerParent.transform.childCount);
        TestHost.Click(paint.ok);
        Host.Run(1);
        GameObject backdrop = GameManager.Instance.Level6PaintObj;
        Assert.True(backdrop.activeInHierarchy);
        Assert.Single(backdrop.GetComponentInChildren<RenderTexturePainter>().strokes);
        // The colour expected from picking c2, on both the stage background and GameManager.
        Color picked = new Color(1, 41f / 255f, 69f / 255f, 1);
        Assert.Equal(picked, stage.bg.color);
        Assert.Equal(picked, GameManager.Instance.Level6BGColor);

        // 4. Girls, 5. hand flower.
        Assert.False(Drag(4).enabled);
        // tools[3] is used by a click, and 1.5 s later tool5 can be dragged.
        tools[3].OnPointerClick(new PointerEventData(Vector2.zero));
        Host.Run(1.5f);
        Assert.True(Drag(4).enabled);
        TestHost.Drag(tools[4], Vector3.zero);
        Assert.True(stage.flower1_1.activeSelf);
        Assert.Equal("lv6_girls2_happy", stage.role2.currentState);
        Host.Run(5);
        // All five plate tools count as finished.
        Assert.Equal(5, stage.GetFinishTooCount);
        // The level's finish shows its particles once.
        Assert.True(Host.RunUntil(() => GameObject.Find("particles_finishlevel") != null, 5));
        Assert.Single(GameObject.Find("/Canvas").GetComponentsInChildren<Transform>(), t => t.name == "particles_finishlevel");

        Assert.True(Host.RunUntil(() => At("Map"), 15));
        Assert.Equal(6, GameData.Instance.MaxAvailableId);
        Assert.True(GameManager.Instance.gameFinish);
        // The painted backdrop outlives the map load with no parent.
        Assert.True(backdrop != null && backdrop.transform.parent == null);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void WiresJoinOnlyByOutwardSwipesAndTheSliderWaitsForThree()
    {
        Opened();
        SoundWindow sound = OpenSound();
        Image wire = lines[0].lineImage;
        // Inward swipes on either end join nothing.
        Swipe(lines[0].leftcol, 100);
        Swipe(lines[0].rightcol, -100);
        Assert.Null(wire.sprite);
        Swipe(lines[0].leftcol, -100);
        // A single outward swipe shows only the left-end sprite. The outward swipe on the right
        // end completes it.
        Assert.Same(lines[0].leftSp, wire.sprite);
        Swipe(lines[0].rightcol, 100);
        Assert.Same(lines[0].allSp, wire.sprite);
        Swipe(lines[1].rightcol, 100);
        Swipe(lines[1].leftcol, -100);
        // With two wires joined the slider still refuses 1.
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
        // The pen draws only once a brush colour is picked.
        Pick(paint, PaintType.Pen, null);
        Draw(new Vector3(300, 900), new Vector3(700, 900));
        Assert.Empty(paint.paint.strokes);
        Pick(paint, PaintType.Pen, "content1/c1");
        Draw(new Vector3(300, 900), new Vector3(700, 900));
        Assert.Single(paint.paint.strokes);
        Pick(paint, PaintType.Sticker, "content2/s1");
        // Child 0 is the template, so child 1 is the sticker just added. Its size comes from the
        // 200x100 art registered in Prefabs.
        StickerItem item = paint.stickerParent.transform.GetChild(1).GetComponent<StickerItem>();
        RectTransform rt = item.GetComponent<RectTransform>();
        Assert.Equal(new Vector2(200, 100), rt.sizeDelta);

        // A pointer down selects the sticker before the touches.
        item.OnPointerDown(new PointerEventData(Vector2.zero));
        // Moving only the second finger down for one frame turns the sticker.
        Fingers(Vector2.zero, new Vector2(0, -10), 1);
        Assert.NotEqual(0f, item.transform.localEulerAngles.z);
        // Spread: each step grows 20 %, and stops short of the 600x400 area.
        Fingers(new Vector2(-10, 0), new Vector2(10, 0), 12);
        Assert.InRange(rt.sizeDelta.x, 500f, 600f);
        // Pinch: stops at 40 % of the sticker's own size.
        Fingers(new Vector2(10, 0), new Vector2(-10, 0), 20);
        Assert.InRange(rt.sizeDelta.x, 80f, 100f);
        Assert.True(rt.sizeDelta.y >= 40f);

        TestHost.Click(paint.delete);
        Host.Run(0.6f);
        // Yes clears the strokes and removes the added sticker, leaving only the template.
        TestHost.Click(Object.FindObjectOfType<BackWindow>().yes);
        Assert.Empty(paint.paint.strokes);
        Assert.Equal(1, paint.stickerParent.transform.childCount);
        Assert.Empty(Host.exceptions);
    }

    static StageUI Opened()
    {
        TestHost.Reset();
        WireLoadingAndMap();
        Prefabs();
        StageUI stage = Level<StageUI>(5, Stage);
        // Two frames pass first, with no opening state, so nothing plays before the unlock.
        Host.Step(2);
        Assert.Null(stage.open.currentState);
        Unlock();
        Host.Step();
        Host.Run(1);
        // The opening's end event is called directly, and 2 s later the plate is ready.
        stage.open.GetComponent<RoleExpressionManager>().Level6OpenEnd();
        Host.Run(2);
        return stage;
    }

    static void Stage(StageUI s, Transform c)
    {
        // The second tool starts hidden. It holds six song toggles with m_index 1 to 6 and a
        // hidden OK button.
        Lock(s);
        s.toolsPlate = UI<ToolsPlate>("plate", c);
        s.secondTool = UI<SecondTools>("second", c);
        Off(s.secondTool.gameObject);
        Transform music = Host.NewUI("music", s.secondTool.transform).transform;
        for (int i = 1; i <= 6; i++)
        {
            Set(UI<Toggle>("song" + i, music).gameObject.AddComponent<MusicItem>(), "m_index", i);
        }
        s.ok = UI<Button>("ok", music);
        Off(s.ok.gameObject);
        // A root of drop targets that holds one collider named stage. Every tool that is a
        // CollisionTriggerTool gets it as its target.
        Transform targets = new GameObject("targets").transform;
        new GameObject("stage").AddComponent<BoxCollider2D>().transform.SetParent(targets);
        Transform p = s.toolsPlate.transform;
        tools = new BaseTool[] { UI<MusicBoxTool>("tool1", p), UI<MusicTool>("tool2", p), UI<CollisionTriggerTool>("tool3", p), UI<RoleClickTool>("tool4", p), UI<FlowerClickTool>("tool5", p) };
        // Tools sit at x = -2 to 2 on y = -4 at zero scale.
        for (int i = 0; i < 5; i++)
        {
            tools[i].transform.localPosition = new Vector3(i - 2, -4, 0);
            tools[i].transform.localScale = Vector3.zero;
            if (tools[i] is CollisionTriggerTool)
            {
                Targets(tools[i], targets);
            }
        }
        ((CollisionTriggerTool)tools[2]).OnDropEvent.AddListener(s.DragPaint);
        s.tool2Image = tools[1].gameObject.AddComponent<Image>();
        s.tool5Image = tools[4].gameObject.AddComponent<Image>();
        // Off hides the object and returns it, so the Animator is added to a hidden role.
        s.role1 = Off(Host.NewUI("role1", c)).AddComponent<Animator>();
        s.role2 = Off(Host.NewUI("role2", c)).AddComponent<Animator>();
        s.flower1_1 = Off(Host.NewUI("f11", c));
        s.flower1_2 = Off(Host.NewUI("f12", c));
        s.flower2_1 = Off(Host.NewUI("f21", c));
        s.flower2_2 = Off(Host.NewUI("f22", c));
        s.open = UI<Animator>("open", c);
        s.open.gameObject.AddComponent<RoleExpressionManager>();
        s.musicSke = UI<SkeletonAnimation>("musicSke", c);
        s.music = NewRenderer("music");
        s.bg = NewRenderer("bg");
        s.border = NewRenderer("border");
        s.role = UI<RoleMakeUpManager>("girl", c);
        s.role.gameObject.AddComponent<Armature>();
        s.role.hairA = NewRenderer("hairA");
        s.role.hairB = NewRenderer("hairB");
        s.role.bowknotMesh = UI<MeshRenderer>("bow", c);
    }

    static void Prefabs()
    {
        // Three wires, each with a left end at x = -2 and a right end at x = 2, on rows y = 2, 0
        // and -2.
        Prefab<SoundWindow>("SoundWindow", (w, ct) =>
        {
            w.leftcol = Host.NewUI("leftcol", ct).transform;
            w.slider = UI<Slider>("slider", ct);
            w.onLight = Host.NewUI("on", ct);
            w.offLight = Host.NewUI("off", ct);
            for (int i = 0; i < 3; i++)
            {
                Line l = UI<Line>("line" + i, ct);
                l.lineImage = UI<Image>("image", l.transform);
                l.leftSp = NewSprite();
                l.rightSp = NewSprite();
                l.allSp = NewSprite();
                l.leftcol = UI<BoxCollider2D>("left", l.transform);
                l.leftcol.transform.localPosition = new Vector3(-2, 2 - 2 * i);
                l.rightcol = UI<BoxCollider2D>("right", l.transform);
                l.rightcol.transform.localPosition = new Vector3(2, 2 - 2 * i);
            }
        });
        Prefab<PaintWindow>("PaintWindow", (w, ct) =>
        {
            w.scrollContent = (RectTransform)Host.NewUI("scroll", ct).transform;
            w.color = Host.NewUI("color", ct);
            w.pen = Host.NewUI("pen", ct);
            w.sticker = Host.NewUI("sticker", ct);
            w.content1 = Host.NewUI("content1", ct);
            w.content2 = Host.NewUI("content2", ct);
            foreach (PaintType type in new[] { PaintType.Color, PaintType.Pen, PaintType.Sticker })
            {
                // The mode toggles are named after the PaintType values so that Pick can find them
                // with mode.ToString().
                UI<Toggle>(type.ToString(), ct).gameObject.AddComponent<PaintTool>().type = type;
            }
            // Items are found by path: c1 and c2 under content1, s1 under content2.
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
            // The template sticker starts with its image disabled and stays as child 0 of the
            // sticker parent.
            StickerItem item = UI<StickerItem>("sticker", manager.transform);
            item.stickerImage = item.gameObject.AddComponent<Image>();
            item.stickerImage.enabled = false;
            item.stickManager = manager;
            item.gameObject.AddComponent<UGUIDrag>();
            w.stickerItem = item.gameObject;
        });
        Windows();
        // The sticker art, as the player's StreamingAssets hold it.
        Art("BHUG4007/Level6/sticker/sticker_1.png", 200, 100);
    }

    /// <summary>
    /// Drops the music box, waits a second and caches the open window's three wires in lines.
    /// </summary>
    static SoundWindow OpenSound()
    {
        TestHost.Drag(tools[0], Vector3.zero);
        Host.Run(1);
        lines = SoundWindow._instance.GetComponentsInChildren<Line>();
        return SoundWindow._instance;
    }

    static PaintWindow OpenPaint()
    {
        TestHost.Drag(tools[2], Vector3.zero);
        Host.Run(1);
        return PaintWindow.Instance;
    }

    /// <summary>
    /// Whether a tool can be dragged shows in whether its UGUIDrag is enabled.
    /// </summary>
    static UGUIDrag Drag(int tool)
    {
        return tools[tool].GetComponent<UGUIDrag>();
    }

    /// <summary>
    /// Turns on the mode toggle, then the item toggle unless item is null, then steps one frame.
    /// </summary>
    static void Pick(PaintWindow paint, PaintType mode, string item)
    {
        paint.m_WindowContent.Find(mode.ToString()).GetComponent<Toggle>().isOn = true;
        if (item != null)
        {
            paint.m_WindowContent.Find(item).GetComponent<Toggle>().isOn = true;
        }
        Host.Step();
    }

    /// <summary>
    /// Press at from, move to to while held, then release there, one frame each.
    /// </summary>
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
        // A screen-space drag of dx pixels from the collider's screen point. Positive dx swipes
        // right.
        Vector3 at = Camera.main.WorldToScreenPoint(end.transform.position);
        Draw(at, at + new Vector3(dx, 0));
    }

    static void Fingers(Vector2 d1, Vector2 d2, int frames)
    {
        // Two fingers 200 px apart on y = 900, moved by d1 and d2 on each of the given frames,
        // then lifted and stepped once.
        Host.SetTouches(new Touch(new Vector2(400, 900), TouchPhase.Moved, d1), new Touch(new Vector2(600, 900), TouchPhase.Moved, d2));
        Host.Step(frames);
        Host.SetTouches();
        Host.Step();
    }

}
