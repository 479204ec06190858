/*
 * Plays the face decoration level through the shared test host. The constructor resets the host,
 * wires the loading and map scenes, builds the window prefabs and the level scene in code, then
 * runs one simulated second. Each fact then uses tools by drag, rub, click or toggle pick, moves
 * simulated time on with Host.Run or Host.Step, and asserts on the level, the role's renderers and
 * GameManager's indices. The helpers at the bottom build toggle lists whose child order is the
 * index that Pick and Tab use, so the indices in the facts follow the build order in Build.
 */
using System;
using Bones2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static TestHost;

/// <summary>
/// Level 4 (face decoration): comb, eye and mouth windows, blusher and face paint, from the unlock
/// to the map.
/// </summary>
public class Level4Tests
{
    /// <summary>
    /// Hair sits two units above Face. Tools aimed at the hair are built with a target at Hair,
    /// face tools with one at Face, and the facts drop tools on these points.
    /// </summary>
    static readonly Vector3 Hair = new Vector3(0, 2, 0), Face = Vector3.zero;
    FaceDecoration level;
    RoleMakeUpManager role;
    GameManager gm;
    /// <summary>
    /// Chosen face paint design, written by Design and read by Paint to find the design's spot
    /// children under paintGroup, so Design must run before Paint.
    /// </summary>
    int design;

    /// <summary>
    /// xUnit makes a new instance for each fact, so every fact starts from a freshly reset host and
    /// a newly built level.
    /// </summary>
    public Level4Tests()
    {
        TestHost.Reset();
        WireLoadingAndMap();
        Build();
        gm = GameManager.Instance;
        Host.Run(1f);
    }

    [Fact]
    public void FaceDecorationPlaysFromItsUnlockToTheMap()
    {
        CombRub comb = (CombRub)level.getTool("tool1");
        // Nothing has played on the opening animation before the unlock.
        Assert.Empty(level.openAnim.AnimationState.history);
        // The plate tools are built at zero scale, and after Open the comb must be at full scale.
        Open();
        Assert.Equal(Vector3.one, comb.transform.localScale);
        // After 319 moves the bow child is still hidden. One more move in a second drag (320 in
        // all) shows it and hides the comb.
        Rub(comb, Hair, 319);
        GameObject bow = comb.bowknot.transform.GetChild(0).gameObject;
        Assert.False(bow.activeSelf);
        Rub(comb, Hair, 1);
        Assert.True(bow.activeSelf && !comb.gameObject.activeSelf);
        Assert.True(Asked("hair_2.png") && Asked("hairb_4.png"));
        // The hair colour tool is built inactive. Dropping it on the hair hides the tools plate
        // for the colour list.
        TestHost.Drag(level.tool6, Hair);
        Host.Run(2.5f);
        Assert.False(level.toolsPlate.gameObject.activeSelf);
        // hairA is expected at hue 270 before any pick. Picking colour item 3 gives hairB hue 335
        // and hairColorIndex 3.
        Assert.Equal(270f, Hue(role.hairA));
        Pick(level.hairColorGroup, 3);
        Assert.Equal(335f, Hue(role.hairB));
        Ok(3, gm.hairColorIndex);

        EyeWindow eye = Window<EyeWindow>("tool2");
        // The texture on the canvas material is captured after the stroke, and OK must hand this
        // same object to GameManager and to the left eye shadow.
        Stroke(Face, Hair);
        Texture painted = eye.paintCanvas.canvasMat.mainTexture;
        Assert.NotEmpty(eye.paintCanvas.strokes);
        LightAndFigure(eye, 3);
        TestHost.Click(eye.ok);
        Host.Run(1f);
        // Unity's overloaded == makes a destroyed component compare equal to null, so this checks
        // that the window was destroyed.
        Assert.True(eye == null);
        Assert.Same(painted, gm.eyeshadowTexture);
        Assert.Same(painted, role.eyeShadowLeft.texture);
        Assert.True(Asked("smalleyelight_2.png") && Asked("smalleyefigure_3.png"));

        MouthWindow mouth = Window<MouthWindow>("tool3");
        // Colour item 5 sets hue 255 on the mouth preview. After OK the role's upper lip uses
        // upTex and its material carries the same hue.
        Pick(mouth.mouthColor, 5);
        Assert.Equal(255f, Hue(mouth.mouthDown));
        MouthOk(mouth);
        Assert.Same(role.upTex, role.lipUp.texture);
        Assert.Equal(255f, role.hsv.GetFloat("_Hue"));

        // tool4 is the blusher HairColorTool. Dropping it on the face shows the blusher list
        // instead of the hair colours and sets blusherIndex to 1 before any pick.
        TestHost.Drag(level.getTool("tool4"), Face);
        Host.Run(2f);
        Assert.True(level.blusherGroup.activeInHierarchy && !level.hairColorGroup.activeSelf);
        Assert.Equal(1, gm.blusherIndex);
        Pick(level.blusherGroup, 2);
        Ok(2, gm.blusherIndex);

        // The six drag stickers are found in build order: five on the y = -3 row and one on the y
        // = -4 row.
        FacePaintingWindow paint = Design(1);
        FacePaintDragTool[] stickers = paint.GetComponentsInChildren<FacePaintDragTool>();
        Paint(paint, stickers[0], 0);
        // Dropping sticker 5 on spot 0, which sticker 0 already holds, leaves sticker 5 active.
        Paint(paint, stickers[5], 0);
        Assert.True(stickers[5].gameObject.activeSelf);
        // Stickers 1 to 4 fill spots 1 to 4, so all five spots of the design are taken.
        for (int i = 1; i < 5; i++)
        {
            Paint(paint, stickers[i], i);
        }
        Host.Run(1.5f);
        Assert.True(paint == null && !level.mask.activeSelf);
        // Design(1) picks item2, and the design's picture is asked for as facepaint_2.png, one
        // above the zero-based design index.
        Assert.True(Asked("facepaint_2.png"));
        Assert.True(Host.RunUntil(() => At(GameConfigs.MAP_SCENE), 15f));
        // Finishing the level raises MaxAvailableId to 4.
        Assert.Equal(4, GameData.Instance.MaxAvailableId);
        // Every fact ends by requiring an empty Host.exceptions.
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void EyeDeleteAsksAndYesClearsPaintLightAndFigure()
    {
        Open();
        EyeWindow eye = Window<EyeWindow>("tool2");
        Stroke(Face, Hair);
        LightAndFigure(eye, 3);
        // Figure item 0 sets eyeFigureIndex to 0. The fact then picks figure 1, so there is a
        // nonzero figure to clear.
        Pick(eye.scrollView2, 0);
        Assert.Equal(0, gm.eyeFigureIndex);
        Pick(eye.scrollView2, 1);
        BackWindow confirm = Confirm(eye.delete);
        // While the confirmation is open, eyelightIndex still holds item 2 from LightAndFigure.
        Assert.Equal(2, gm.eyelightIndex);
        TestHost.Click(confirm.yes);
        Host.Run(1f);
        Assert.True(confirm == null);
        Assert.Empty(eye.paintCanvas.strokes);
        // Yes clears the strokes and sets both the light and the figure index to zero.
        Assert.Equal(0, gm.eyelightIndex + gm.eyeFigureIndex);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void MouthAppliesStyleOverFigureOverColourAndDeleteResets()
    {
        Open();
        MouthWindow mouth = Window<MouthWindow>("tool3");
        Pick(mouth.mouthColor, 5);
        Tab(mouth, MouthToolType.MouthFigure);
        Pick(mouth.mouthFigure, 2);
        Tab(mouth, MouthToolType.MouthStyle);
        // With style 3 chosen, OK asks for both style pictures and not the figure picture, and the
        // upper lip texture stays null.
        Pick(mouth.mouthStyle, 3);
        Assert.True(mouth.mouthStyleUp.gameObject.activeSelf);
        MouthOk(mouth);
        Assert.True(Asked("smallmouthstyleup_3.png") && Asked("smallmouthstyledown_3.png") && !Asked("smallmouthfigureup_2.png"));
        Assert.Null(role.lipUp.texture);

        mouth = Window<MouthWindow>("tool3");
        Tab(mouth, MouthToolType.MouthStyle);
        // Style item 0 hides the style overlay, and OK then asks for figure 2's picture.
        Pick(mouth.mouthStyle, 0);
        Assert.False(mouth.mouthStyleUp.gameObject.activeSelf);
        MouthOk(mouth);
        Assert.True(Asked("smallmouthfigureup_2.png"));
        Assert.Null(role.lipUp.texture);

        mouth = Window<MouthWindow>("tool3");
        // Delete followed by yes zeroes all three lip indices and puts the plain lipUp and lipDown
        // sprites back.
        TestHost.Click(Confirm(mouth.delete).yes);
        Assert.Equal(0, gm.lipColorIndex + gm.lipFigureIndex + gm.lipStyleIndex);
        Assert.Equal("lipUp lipDown", mouth.mouthUp.sprite.name + " " + mouth.mouthDown.sprite.name);
        // Colour item 16 is the last of the 17 colours, and it is expected at hue 222.
        Pick(mouth.mouthColor, 16);
        MouthOk(mouth);
        Assert.Same(role.upTex, role.lipUp.texture);
        Assert.Equal(222f, role.hsv.GetFloat("_Hue"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void FacePaintClosedEarlyClearsTheDesign()
    {
        Open();
        FacePaintingWindow paint = Design(3);
        // Design index 3 gives facePaintIndex 4, one above the zero-based design index.
        Assert.Equal(4, gm.facePaintIndex);
        Paint(paint, paint.GetComponentInChildren<FacePaintDragTool>(), 0);
        // Closing after only one of the five spots is filled zeroes facePaintIndex and leaves
        // tool5 unfinished.
        TestHost.Click(paint.closeBtn);
        Host.Run(2f);
        Assert.True(paint == null && !level.mask.activeSelf);
        Assert.Equal(0, gm.facePaintIndex);
        Assert.False(level.isToolFinished("tool5"));
        Assert.Empty(Host.exceptions);
    }

    void Open()
    {
        Unlock();
        // Unlocks the level and waits 3.5 simulated seconds for the opening to finish.
        Host.Run(3.5f);
    }

    /// <summary>
    /// Drops the named plate tool on Face, waits 2.3 s and returns the open window of type T, or
    /// null when none is open, as FindObjectOfType returns.
    /// </summary>
    T Window<T>(string tool) where T : PopWindow
    {
        TestHost.Drag(level.getTool(tool), Face);
        Host.Run(2.3f);
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Switches to the matching tab before each pick: eyelight item 2, then the given figure item.
    /// </summary>
    static void LightAndFigure(EyeWindow eye, int figure)
    {
        Tab(eye, EyeToolType.Eyelight);
        Pick(eye.eyelightContent, 2);
        Tab(eye, EyeToolType.EyeFigure);
        Pick(eye.scrollView2, figure);
    }

    static void MouthOk(MouthWindow mouth)
    {
        TestHost.Click(mouth.ok);
        Host.Run(1f);
    }

    /// <summary>
    /// Clicks a delete button, waits 0.6 s and returns the confirmation window that opened.
    /// </summary>
    static BackWindow Confirm(Button delete)
    {
        TestHost.Click(delete);
        Host.Run(0.6f);
        return UnityEngine.Object.FindObjectOfType<BackWindow>();
    }

    /// <summary>
    /// Checks the index the last pick set, then clicks the OK button shared by the hair colour and
    /// blusher lists. The plate must come back and the second tool must hide.
    /// </summary>
    void Ok(int expected, int index)
    {
        Assert.Equal(expected, index);
        TestHost.Click(level.hairColorOkBtn);
        Host.Run(1f);
        Assert.True(level.toolsPlate.gameObject.activeSelf && !level.secondTool.gameObject.activeSelf);
    }

    /// <summary>
    /// Maps the zero-based index to item1 to item4, so Design(1) clicks item2. The mask must show
    /// while the select window is open, and the select window must be gone a second after the
    /// click.
    /// </summary>
    FacePaintingWindow Design(int index)
    {
        design = index;
        FacePaintSelectWindow select = Window<FacePaintSelectWindow>("tool5");
        Assert.True(level.mask.activeSelf);
        // Index 3 clicks item4, and any index above 3 throws from the array.
        TestHost.Click(new[] { select.item1, select.item2, select.item3, select.item4 }[index]);
        Host.Run(1f);
        Assert.True(select == null);
        return UnityEngine.Object.FindObjectOfType<FacePaintingWindow>();
    }

    void Paint(FacePaintingWindow w, FacePaintDragTool sticker, int spot)
    {
        // Spot positions are the same in all four designs, so only the chosen design's index tells
        // which child is used.
        TestHost.Drag(sticker, w.paintGroup.GetChild(design).GetChild(spot).position);
        Host.Run(0.5f);
    }

    void Build()
    {
        // TestHost.Windows is called before the level windows' prefabs are registered.
        TestHost.Windows();
        Prefab<FacePaintSelectWindow>("FacePaintingSelect", (w, t) => Fill(w, t));
        Prefab<EyeWindow>("EyeWindow", (w, t) =>
        {
            w.scrollView2 = List<EyeItem>("figures", t, 4);
            w.eyeshadowContent = List<EyeItem>("shadows", t, 3);
            w.eyelightContent = List<EyeItem>("lights", t, 3);
            // One tab for each EyeToolType value, named "tab" plus the value so that Tab can find
            // it.
            Tabs<EyeTool, EyeToolType>(t, (tab, type) => tab.type = type);
            Fill(w, t);
        });
        Prefab<MouthWindow>("MouthWindow", (w, t) =>
        {
            // Seventeen colours, so index 16 is the last one.
            w.mouthColor = List<MouthItem>("colours", t, 17);
            w.mouthFigure = List<MouthItem>("figures", t, 4);
            w.mouthStyle = List<MouthItem>("styles", t, 4);
            Tabs<MouthTool, MouthToolType>(t, (tab, type) => tab.type = type);
            Fill(w, t);
            // These sprite names are what a delete in the mouth test must restore.
            w.mouthUp.sprite = Resources.Load<Sprite>("lipUp");
            w.mouthDown.sprite = Resources.Load<Sprite>("lipDown");
        });
        Prefab<FacePaintingWindow>("FacePaintingWindow", (w, t) =>
        {
            w.paintGroup = Host.NewUI("designs", t).transform;
            // Four designs, each inactive, with five collider spots at x = -2 to 2 on y = 1.
            for (int d = 0; d < 4; d++)
            {
                Transform design = Host.NewUI("design" + d, w.paintGroup).transform;
                design.gameObject.SetActive(false);
                for (int i = 0; i < 5; i++)
                {
                    UI<Image>("spot", design).gameObject.AddComponent<BoxCollider2D>().transform.position = new Vector3(i - 2, 1, 0);
                }
            }
            // Six stickers: i = 0 to 4 at x = -2 to 2 on y = -3, and i = 5 at x = 5 % 5 - 2 = -2
            // on y = -4.
            for (int i = 0; i < 6; i++)
            {
                Tool<FacePaintDragTool>("sticker", t, new Vector3(i % 5 - 2, i < 5 ? -3 : -4, 0), w.paintGroup);
            }
            Fill(w, t);
        });
        level = Level<FaceDecoration>(5, (l, c) =>
        {
            l.toolsPlate = UI<ToolsPlate>("toolsPlate", c);
            Lock(l);
            Transform hair = Target("hair", c, Hair), face = Target("face", c, Face), plate = l.toolsPlate.transform;
            l.mask = Host.NewUI("mask", c);
            l.mask.SetActive(false);
            role = l.makeUpRole = Role(c);
            // Four stroke points shared as trans by the three face tools, the blusher and the hair
            // colour tool.
            Transform[] stroke = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                stroke[i] = Host.NewUI("p" + i, c).transform;
            }
            CombRub comb = Tool<CombRub>("tool1", plate, new Vector3(-2, -4, 0), hair);
            comb.hair = role.hairA;
            comb.hairB = role.hairB;
            comb.bowknot = UI<Slot>("bowknot", c);
            Host.NewUI("bow", comb.bowknot.transform).SetActive(false);
            foreach (int i in new[] { 2, 3, 5 })
            {
                FacePaintTool tool = Tool<FacePaintTool>("tool" + i, plate, new Vector3(i - 3, -4, 0), face);
                // Face types come from the tool number: tool2 gives 0, tool3 gives 1 and tool5
                // gives 2. Positions are i - 3, so x = -1, 0 and 2.
                tool.type = (FacePaintTool.FaceType)(i == 5 ? 2 : i - 2);
                tool.trans = stroke;
                tool.mask = l.mask;
            }
            HairColorTool blusher = Tool<HairColorTool>("tool4", plate, new Vector3(1, -4, 0), face);
            // The hair colour tool takes the comb's spot at x = -2 and starts inactive.
            HairColorTool hairColour = Tool<HairColorTool>("tool6", plate, new Vector3(-2, -4, 0), hair);
            blusher.trans = hairColour.trans = stroke;
            blusher.type = FaceType.Blusher;
            hairColour.gameObject.SetActive(false);
            l.tool6 = hairColour;
            // Every plate tool starts at zero scale, so a full scale shows that the opening has
            // finished.
            foreach (Transform tool in plate)
            {
                tool.localScale = Vector3.zero;
            }
            l.secondTool = UI<SecondTools>("second", c);
            l.secondTool.gameObject.SetActive(false);
            Transform scroll = Host.NewUI("ScrollView", l.secondTool.transform).transform;
            // Both lists hold five items under one ScrollView. Only the blusher items are marked
            // as Blusher.
            l.hairColorGroup = List<HairColorItem>("hairColours", scroll, 5);
            l.blusherGroup = List<HairColorItem>("blushers", scroll, 5);
            foreach (HairColorItem item in l.blusherGroup.GetComponentsInChildren<HairColorItem>(true))
            {
                item.type = FaceType.Blusher;
            }
            Fill(l, c);
        });
    }

    /// <summary>
    /// Builds n toggles named name plus the index, each carrying a T. The child index is the item
    /// index that Pick clicks.
    /// </summary>
    static GameObject List<T>(string name, Transform parent, int n) where T : Component
    {
        GameObject list = Host.NewUI(name, parent);
        for (int i = 0; i < n; i++)
        {
            UI<Toggle>(name + i, list.transform).gameObject.AddComponent<T>();
        }
        return list;
    }

    /// <summary>
    /// Makes one single-toggle list for each enum value, in the order Enum.GetValues returns, and
    /// hands its T to set with that value.
    /// </summary>
    static void Tabs<T, E>(Transform parent, Action<T, E> set) where T : Component
    {
        foreach (E type in Enum.GetValues(typeof(E)))
        {
            set(List<T>("tab" + type, parent, 1).GetComponentInChildren<T>(), type);
        }
    }

    static void Tab(PopWindow window, object type)
    {
        // The enum value arrives boxed, and string concatenation uses its name, which matches the
        // "tab" plus value names that Tabs builds.
        Pick(window.m_WindowContent.Find("tab" + type).gameObject, 0);
    }

    static void Pick(GameObject list, int i)
    {
        // Clicks the i-th child toggle as a pointer click, then steps one frame.
        list.transform.GetChild(i).GetComponent<Toggle>().OnPointerClick(new PointerEventData(Vector2.zero));
        Host.Step();
    }

    // One drag with that many moves over a point.
    static void Rub(Component tool, Vector3 at, int moves)
    {
        // The drag works in screen space, so the world point is turned into a screen point by the
        // main camera.
        Vector3 p = Camera.main.WorldToScreenPoint(at);
        PointerEventData data = new PointerEventData(p);
        UGUIDrag drag = tool.GetComponent<UGUIDrag>();
        drag.OnBeginDrag(data);
        for (int i = 0; i < moves; i++)
        {
            // Positions alternate between p and one pixel to its right, so consecutive moves are
            // never at the same point.
            data.position = p + new Vector3(i % 2, 0, 0);
            drag.OnDrag(data);
            // One frame for each move.
            Host.Step();
        }
        drag.OnEndDrag(data);
        Host.Run(0.5f);
    }
}
