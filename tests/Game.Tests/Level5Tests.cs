/*
 * Plays the DIY level. The constructor resets the host, builds four window prefabs and the level,
 * seeds GameManager with level 4's picks, unlocks the level and runs 10.5 s, so every fact starts
 * with the plate open. Facts drag tools onto the girl to open windows, then cut, spray, stroke and
 * drag inside each window. The asserts cover the role's slots, renderers and GameManager. Tie, Cut
 * and Open bundle the repeated steps. Level tools are built at zero scale, except tool6, which is
 * at full scale but inactive until the end.
 */
using Bones2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static TestHost;

/// <summary>
/// Level 5 (DIY): bow, clothes, shoes, glitter pen and hand flower, from the unlock to the map.
/// </summary>
public class Level5Tests
{
    /// <summary>
    /// Knot and Flower are the drop points inside the windows. Girl is the level's body target.
    /// </summary>
    static readonly Vector3 Girl = Vector3.zero, Knot = new Vector3(0, 2, 0), Flower = new Vector3(0, 1, 0);
    /// <summary>
    /// Half-unit diagonal offsets for Stroke. -LeftDown is an up-right stroke.
    /// </summary>
    static readonly Vector3 RightDown = new Vector3(0.5f, -0.5f, 0), LeftDown = new Vector3(-0.5f, -0.5f, 0);
    DIYUI level;
    Level5RoleDress role;

    /// <summary>
    /// Runs before each fact, since xUnit makes a new instance for every fact.
    /// </summary>
    public Level5Tests()
    {
        TestHost.Reset();
        WireLoadingAndMap();
        Build();
        GameManager gm = GameManager.Instance;
        // What level 4 left on the girl.
        gm.hairColorIndex = 3;
        gm.facePaintIndex = 3;
        gm.lipColorIndex = 16;
        Host.Step();
        Unlock();
        Host.Run(10.5f);
    }

    [Fact]
    public void DiyPlaysFromItsUnlockToTheMap()
    {
        // After the opening the girl's animator object is hidden and the plate tools are at full
        // scale.
        Assert.False(level.girl.gameObject.activeSelf);
        Assert.Equal(Vector3.one, level.getTool("tool5").transform.localScale);
        Assert.Equal(335f, Hue(role.hairA));
        Assert.True(role.facePaint.transform.GetChild(3).gameObject.activeSelf);
        Assert.Same(role.upTex, role.lipFrameUp.texture);
        Assert.Equal(222f, role.hsv.GetFloat("_Hue"));

        BowknotWindow bow = Tie(true);
        // Cuts both cut points on the knot. The scissors must then be hidden.
        Cut(bow.scissors, bow.bownKnot.transform.GetChild(0));
        Cut(bow.scissors, bow.bownKnot.transform.GetChild(1));
        Assert.False(bow.scissors.gameObject.activeSelf);
        TestHost.Drag(bow.cloth.transform, Knot);
        Host.Run(2f);
        Assert.True(bow == null);
        // Tying and dropping the cloth sets bowknotIndex to 1 and shows display child 2 of the
        // bowknot slot.
        Assert.Equal(1, GameManager.Instance.bowknotIndex);
        Assert.True(role.bowknotSlot.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(1, role.bowknot.transform.childCount);

        TestHost.Drag(level.getTool("tool2"), Girl);
        // The clothes tool needs no window. A drop turns the top renderer on and hides the dress.
        Assert.True(role.top.enabled && !role.dress.gameObject.activeSelf);

        ShoesWindow shoes = Open<ShoesWindow>("tool3");
        Cut(shoes.GetComponentInChildren<ScissorsTool>(), shoes.shoeslace.transform);
        Vector3 lace = shoes.shoeslaceColor.transform.position;
        // The colour tool is dropped on the lace colour, and then three strokes colour it.
        TestHost.Drag(shoes.tool2.transform, lace);
        Stroke(lace, RightDown);
        // One right-down stroke is not enough, so the sprite is still null.
        Assert.Null(shoes.shoeslaceColor.GetComponent<Image>().sprite);
        Stroke(lace, LeftDown);
        Stroke(lace, RightDown);
        // After left-down and right-down the window closes within 2 s, and the left shoe is shown
        // instead of its placeholder.
        Host.Run(2f);
        Assert.True(shoes == null);
        Assert.True(role.shoesL.enabled && !role.shoesLSp.gameObject.activeSelf);

        FluorescentWindow pen = Open<FluorescentWindow>("tool4");
        TestHost.Click(pen.colorGroup.GetComponentInChildren<Button>());
        // The gold dust animator sits under the bottle tool, so its parent is the bottle that gets
        // dragged.
        TestHost.Drag(pen.golddust.transform.parent, Knot);
        Host.Run(3.5f);
        // The cap cannot be dragged for the first 3.5 s after the bottle drop, and a second later
        // the colour sprite is expected to be liquid3_2.
        Assert.False(pen.captool.GetComponent<UGUIDrag>().enabled);
        Host.Run(1f);
        Assert.Equal("liquid3_2", pen.color.sprite.name);
        TestHost.Drag(pen.captool.transform, Knot);
        Host.Run(4f);
        // Putting the cap on closes the window, shows the flicker and removes the BoxManager with
        // it.
        Assert.True(pen == null && role.flicker.gameObject.activeSelf);
        Assert.Null(Object.FindObjectOfType<BoxManager>());

        HandFlowerWindow flower = Open<HandFlowerWindow>("tool5");
        ScissorsTool bg = flower.tool2.GetComponent<ScissorsTool>();
        TestHost.Drag(bg, flower.bg.transform.position);
        // The bg scissors' cut is ended by calling EndCut directly.
        bg.EndCut();
        Assert.Same(flower.cutBg, flower.bg.sprite);
        TestHost.Drag(flower.tool1.transform, Flower);
        TestHost.Drag(flower.tool3.transform, Flower);
        // colGroup child 0 is the line. Children 1 and 2 are the up and down cut points.
        Cut(flower.tool4.GetComponent<ScissorsTool>(), flower.colGroup.transform.GetChild(1));
        Cut(flower.tool4.GetComponent<ScissorsTool>(), flower.colGroup.transform.GetChild(2));
        // Each right-down stroke moves the pulled flower one sprite further: 4, then 5, then 6.
        for (int i = 4; i <= 6; i++)
        {
            Stroke(Flower, RightDown);
            Assert.Same(flower.flowerSp[i], flower.pullFlower.sprite);
        }
        Host.Run(2f);
        Assert.True(flower == null);
        // tool6 starts the twirl animation state. Level5Twirl is then called directly to finish
        // it.
        TestHost.Drag(level.tool6, Girl);
        Assert.Equal("LV5_twirl", role.GetComponent<Animator>().currentState);
        Assert.True(role.handFlower1.transform.GetChild(0).gameObject.activeSelf);
        role.GetComponent<RoleExpressionManager>().Level5Twirl();

        Assert.True(Host.RunUntil(() => At(GameConfigs.MAP_SCENE), 15f));
        // Finishing the level raises MaxAvailableId to 5.
        Assert.Equal(5, GameData.Instance.MaxAvailableId);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AChosenLipStyleIsAskedForBothLipsOnTheRoleAndTheGirl()
    {
        // Resets and builds again without an unlock, so only the build and the seeded lip style
        // are acted on.
        TestHost.Reset();
        Build();
        GameManager.Instance.lipStyleIndex = 2;
        Host.Step();
        // Exactly two requests must end in the style 2 lower lip path.
        Assert.Equal(2, Host.log.FindAll(l => l.EndsWith("/smallmouthstyle/smallmouthstyledown_2.png")).Count);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BowIsTiedRightDownThenLeftDownOnly()
    {
        BowknotWindow bow = Tie(false);
        // A left-down stroke first and an up-right stroke both leave the bow untied.
        Stroke(Knot, LeftDown);
        Stroke(Knot, -LeftDown);
        Assert.False(Asked("orangebowknot0.png"));
        // Right-down asks for the first bow picture, and the scissors stay hidden until the
        // left-down that follows.
        Stroke(Knot, RightDown);
        Assert.True(Asked("orangebowknot0.png"));
        Assert.False(bow.scissors.gameObject.activeSelf);
        Stroke(Knot, LeftDown);
        // After left-down the scissors show while the box stays hidden.
        Assert.True(bow.scissors.gameObject.activeSelf && !bow.box.gameObject.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void GlitterPenStaysLockedUntilTheClothes()
    {
        BaseTool glitter = level.getTool("tool4");
        TestHost.Drag(glitter, Girl);
        Host.Run(1f);
        Assert.Null(Object.FindObjectOfType<FluorescentWindow>());
        // Before the clothes are on, a drop opens nothing and the glitter tool's image stays gray.
        Assert.Equal(Color.gray, glitter.GetComponentInChildren<Image>().color);
        TestHost.Drag(level.getTool("tool2"), Girl);
        Assert.Equal(Color.white, glitter.GetComponentInChildren<Image>().color);
        Assert.NotNull(Open<FluorescentWindow>("tool4"));
        Assert.Empty(Host.exceptions);
    }

    /// <summary>
    /// Drops the named plate tool on the girl, waits 0.6 s and returns the open window of type T,
    /// or null when none is open.
    /// </summary>
    T Open<T>(string tool) where T : PopWindow
    {
        TestHost.Drag(level.getTool(tool), Girl);
        Host.Run(0.6f);
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Opens the bow window, sprays the ribbon with can 1 (its clip's end event comes) and drags the
    /// ribbon onto the knot; tie also swipes right-down, then left-down.
    /// </summary>
    BowknotWindow Tie(bool tie)
    {
        BowknotWindow bow = Open<BowknotWindow>("tool1");
        SprayPaintTool can = bow.tool2.GetComponent<SprayPaintTool>();
        TestHost.Drag(can, bow.ribbons.transform.position);
        // The drop turns on the can's animator.
        Assert.True(can.GetComponent<Animator>().enabled);
        can.AnimEnd();
        // After the clip's end the first can is hidden.
        Assert.False(bow.tool1.gameObject.activeSelf);
        // The ribbon's drag is built disabled, and this drop must swap the big ribbon for the
        // small one.
        TestHost.Drag(bow.ribbons, Knot);
        Assert.True(bow.smallRibbons.gameObject.activeSelf && !bow.ribbons.gameObject.activeSelf);
        if (tie)
        {
            Stroke(Knot, RightDown);
            Stroke(Knot, LeftDown);
        }
        return bow;
    }

    static void Cut(ScissorsTool scissors, Transform at)
    {
        // Drops the scissors on the point and waits 3.5 s.
        TestHost.Drag(scissors, at.position);
        Host.Run(3.5f);
    }

    // A window tool with its own Image and an Animator (off until its clip plays), bottom right.
    static T Prop<T>(string name, Transform parent, Transform targets) where T : CollisionTriggerTool
    {
        // Placed at (2, -3). Callers that need another place move the tool afterwards.
        T tool = Tool<T>(name, parent, new Vector3(2, -3, 0), targets);
        tool.gameObject.AddComponent<Animator>().enabled = false;
        tool.gameObject.AddComponent<Image>();
        return tool;
    }

    void Build()
    {
        Prefab<BowknotWindow>("BowknotWindow", (w, t) =>
        {
            // The knot has two cut points, at Knot plus (i * 2 - 3, 0): i = 1 gives x = -1 and i =
            // 2 gives x = +1. Both start hidden and the knot's own collider starts disabled.
            Transform knot = Host.NewUI("knotArea", t).transform;
            w.bownKnot = UI<Image>("knot", knot);
            w.bownKnot.transform.position = Knot;
            w.bownKnot.gameObject.AddComponent<BoxCollider2D>().enabled = false;
            for (int i = 1; i <= 2; i++)
            {
                UI<BoxCollider2D>("cut" + i, w.bownKnot.transform).transform.position = Knot + new Vector3(i * 2 - 3, 0, 0);
            }
            w.bownKnot.transform.GetChild(0).gameObject.SetActive(false);
            w.bownKnot.transform.GetChild(1).gameObject.SetActive(false);
            w.box = Col(Target("box", t, Knot));
            w.box.gameObject.SetActive(false);
            w.smallRibbons = UI<Image>("small", Host.NewUI("smallArea", t).transform);
            w.smallRibbons.gameObject.SetActive(false);
            Transform ribbon = Host.NewUI("ribbonArea", t).transform;
            // The ribbon drops on a spot at Knot, and its drag starts disabled.
            w.ribbons = Tool<Ribbons>("ribbon", ribbon, Vector3.down, Target("spot", t, Knot)).gameObject.AddComponent<Image>();
            w.ribbons.gameObject.AddComponent<BoxCollider2D>();
            w.ribbons.GetComponent<UGUIDrag>().enabled = false;
            // Big and small sprites share one array of three null sprites.
            w.bigSprites = w.smallSprites = new Sprite[3];
            UGUIDrag[] cans = new UGUIDrag[3];
            // Three cans at x = -1, 0 and 1 on y = -3, each with its index and a spray child.
            // Their drags become tool1 to tool3.
            for (int i = 0; i < 3; i++)
            {
                SprayPaintTool can = Prop<SprayPaintTool>("can", t, ribbon);
                can.transform.position = new Vector3(i - 1, -3, 0);
                can.particle = Host.NewUI("spray", can.transform);
                can.index = i;
                cans[i] = can.GetComponent<UGUIDrag>();
            }
            w.tool1 = cans[0];
            w.tool2 = cans[1];
            w.tool3 = cans[2];
            // The scissors aim at the knot and start hidden. The cloth aims at the knot area and
            // starts inactive.
            w.scissors = Prop<ScissorsTool>("scissors", t, w.bownKnot.transform);
            w.scissors.gameObject.SetActive(false);
            w.cloth = Tool<ClothTool>("cloth", t, new Vector3(-2, -3, 0), knot).gameObject;
            w.cloth.SetActive(false);
            Fill(w, t);
        });
        Prefab<ShoesWindow>("ShoesWindow", (w, t) =>
        {
            // The second colour sprite is null.
            w.colorSps = new[] { Resources.Load<Sprite>("colour"), null };
            // The lace sits at Knot and its colour one unit to the left. The colour's collider and
            // image start disabled.
            Transform lace = Target("shoelace", t, Knot), colour = Target("colour", t, Knot + Vector3.left);
            w.shoeslace = Col(lace).gameObject;
            w.shoeslaceColor = Col(colour);
            w.shoeslaceColor.enabled = false;
            w.shoeslaceColor.gameObject.AddComponent<Image>().enabled = false;
            Prop<ScissorsTool>("scissors", t, lace);
            w.tool2 = Prop<ShoeslaceTool>("colourTool", t, colour).gameObject;
            w.tool2.transform.position = new Vector3(-2, -3, 0);
            Fill(w, t);
        });
        Prefab<FluorescentWindow>("FluorescentWindow", (w, t) =>
        {
            Transform cup = Target("cup", t, Knot);
            w.cap = Host.NewUI("cap", t);
            w.cap.SetActive(false);
            CollisionTriggerTool capTool = Tool<CollisionTriggerTool>("capTool", t, new Vector3(-2, -3, 0), cup);
            // The cap tool's drop calls ShowCup and the bottle's drop calls GoldDustEvent. Both
            // tools start inactive.
            capTool.OnDropEvent.AddListener(w.ShowCup);
            w.captool = capTool.gameObject;
            CollisionTriggerTool bottle = Tool<CollisionTriggerTool>("bottle", t, new Vector3(2, -3, 0), cup);
            bottle.OnDropEvent.AddListener(w.GoldDustEvent);
            w.golddust = UI<Animator>("golddust", bottle.transform);
            w.captool.SetActive(false);
            bottle.gameObject.SetActive(false);
            w.colorGroup = Host.NewUI("colours", t);
            // The only colour button is red, and a click calls ClickRedColor.
            UI<Button>("red", w.colorGroup.transform).onClick.AddListener(w.ClickRedColor);
            BoxManager box = UI<BoxManager>("box", t);
            w.box = Fill(box, box.transform).gameObject;
            Fill(w, t);
        });
        Prefab<HandFlowerWindow>("HandFlowerWindow", (w, t) =>
        {
            // The bg, the pulled flower and the flower are collider targets, and the flower's
            // collider starts disabled.
            w.bg = Col(Target("handflowerbg", t, Knot)).gameObject.AddComponent<Image>();
            Transform pull = Target("pull", t, Flower);
            w.pullFlower = Col(pull).gameObject.AddComponent<Image>();
            Col(pull).enabled = false;
            w.flower = Col(Target("flower", t, Flower));
            w.flower.enabled = false;
            // Seven flower sprites, flower0 to flower6. The pull strokes reach indices 4 to 6.
            w.flowerSp = new Sprite[7];
            for (int i = 0; i < 7; i++)
            {
                w.flowerSp[i] = Resources.Load<Sprite>("flower" + i);
            }
            // The cut group holds the line at child 0, up at (-1, 3) as child 1 and down at (1, 3)
            // as child 2. It starts hidden.
            w.colGroup = Host.NewUI("cuts", t);
            Host.NewUI("line", w.colGroup.transform);
            UI<BoxCollider2D>("up", w.colGroup.transform).transform.position = new Vector3(-1, 3, 0);
            UI<BoxCollider2D>("down", w.colGroup.transform).transform.position = new Vector3(1, 3, 0);
            w.colGroup.SetActive(false);
            // The first scissors aim at the bg's parent. The second scissors aim at the cut group
            // and start inactive.
            w.tool2 = Prop<ScissorsTool>("scissors", t, w.bg.transform.parent).gameObject;
            w.tool4 = Prop<ScissorsTool>("scissors2", t, w.colGroup.transform).gameObject;
            w.tool4.SetActive(false);
            // The puller's drop calls SetPullFlower and the fastener's drop calls FastenFlower.
            // Both aim at the pull target and are then moved to x = -2 and -1.
            CollisionTriggerTool puller = Prop<CollisionTriggerTool>("pull", t, pull);
            puller.OnDropEvent.AddListener(w.SetPullFlower);
            CollisionTriggerTool fasten = Prop<CollisionTriggerTool>("fasten", t, pull);
            fasten.OnDropEvent.AddListener(w.FastenFlower);
            w.tool1 = puller.gameObject;
            w.tool3 = fasten.gameObject;
            w.tool1.transform.position = new Vector3(-2, -3, 0);
            w.tool3.transform.position = new Vector3(-1, -3, 0);
            Fill(w, t);
        });
        level = Level<DIYUI>(6, (l, c) =>
        {
            l.toolsPlate = UI<ToolsPlate>("toolsPlate", c);
            Lock(l);
            Transform body = Target("body", c, Girl);
            // A makeup role marked as level 5, whose Animator becomes the level's girl.
            RoleMakeUpManager girl = Role(c);
            girl.isLevel5 = true;
            l.girl = girl.GetComponent<Animator>();
            GameObject r = Host.NewUI("role", c);
            r.AddComponent<Armature>();
            r.AddComponent<Animator>();
            r.AddComponent<RoleExpressionManager>();
            role = l.role = Fill(r.AddComponent<Level5RoleDress>(), r.transform);
            // The top and left shoe start off and the flicker hidden, so the facts can see these
            // tools turn them on.
            role.top.enabled = role.shoesL.enabled = false;
            role.flicker.gameObject.SetActive(false);
            // Each slot gets four hidden display children, and the facts check them by index.
            foreach (Slot slot in new[] { role.facePaint, role.bowknotSlot, role.handFlower1 })
            {
                for (int i = 0; i < 4; i++)
                {
                    Host.NewUI("display" + i, slot.transform).SetActive(false);
                }
            }
            // Six DIY tools at x = -2.5 to 2.5, with types 0 to 5. The loop leaves the last one,
            // tool6, in l.tool6.
            for (int i = 1; i <= 6; i++)
            {
                DIYTool tool = Tool<DIYTool>("tool" + i, l.toolsPlate.transform, new Vector3(i - 3.5f, -4, 0), body);
                tool.type = (DIYTool.DIYType)(i - 1);
                tool.transform.localScale = Vector3.zero;
                l.tool6 = tool;
            }
            // tool6 is at full scale but inactive.
            l.tool6.transform.localScale = Vector3.one;
            l.tool6.gameObject.SetActive(false);
            Fill(l, c);
        });
    }
}
