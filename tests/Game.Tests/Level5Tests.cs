using Bones2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Kit;

/// <summary>
/// Level 5 (DIY): the bow, clothes, shoes, glitter pen and hand flower, from the level's unlock to
/// the map.
/// </summary>
public class Level5Tests
{
    static readonly Vector3 Girl = Vector3.zero, Knot = new Vector3(0, 2, 0), Flower = new Vector3(0, 1, 0);
    DIYUI level;
    Level5RoleDress role;

    public Level5Tests()
    {
        TestHost.Reset();
        GameManager gm = GameManager.Instance;
        // What level 4 left on the girl.
        gm.hairColorIndex = 3;
        gm.facePaintIndex = 3;
        gm.lipColorIndex = 16;
        Build();
        Unlock();
        Host.Run(10.5f);
    }

    [Fact]
    public void DiyPlaysFromItsUnlockToTheMap()
    {
        Assert.False(level.girl.gameObject.activeSelf);
        Assert.Equal(335f, Hue(role.hairA));
        Assert.True(role.facePaint.transform.GetChild(3).gameObject.activeSelf);
        Assert.Same(role.upTex, role.lipFrameUp.texture);
        Assert.Equal(222f, role.hsv.GetFloat("_Hue"));

        BowknotWindow bow = Tie(1);
        Cut(bow.scissors, bow.bownKnot.transform.GetChild(0));
        Cut(bow.scissors, bow.bownKnot.transform.GetChild(1));
        Assert.False(bow.scissors.gameObject.activeSelf);
        TestHost.Drag(bow.cloth.transform, Knot);
        Host.Run(2f);
        Assert.True(bow == null);
        Assert.Equal(1, GameManager.Instance.bowknotIndex);
        Assert.True(role.bowknotSlot.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(1, role.bowknot.transform.childCount);

        TestHost.Drag(level.getTool("tool2"), Girl);
        Assert.True(role.top.enabled && !role.dress.gameObject.activeSelf);

        ShoesWindow shoes = Open<ShoesWindow>("tool3");
        ScissorsTool lace = shoes.GetComponentInChildren<ScissorsTool>();
        Cut(lace, shoes.shoeslace.transform);
        TestHost.Drag(shoes.tool2.transform, shoes.shoeslaceColor.transform.position);
        Vector3 at = shoes.shoeslaceColor.transform.position;
        Stroke(at, at + new Vector3(0.5f, -0.5f, 0));
        Assert.Null(shoes.shoeslaceColor.GetComponent<Image>().sprite);
        Stroke(at, at + new Vector3(-0.5f, -0.5f, 0));
        Stroke(at, at + new Vector3(0.5f, -0.5f, 0));
        Host.Run(2f);
        Assert.True(shoes == null);
        Assert.True(role.shoesL.enabled && !role.shoesLSp.gameObject.activeSelf);

        FluorescentWindow pen = Open<FluorescentWindow>("tool4");
        TestHost.Click(pen.colorGroup.GetComponentInChildren<Button>());
        Assert.False(pen.captool.GetComponent<UGUIDrag>().enabled);
        TestHost.Drag(pen.golddust.transform.parent, Knot);
        Host.Run(3.5f);
        Assert.False(pen.captool.GetComponent<UGUIDrag>().enabled);
        Host.Run(1f);
        Assert.Equal("liquid3_2", pen.color.sprite.name);
        TestHost.Drag(pen.captool.transform, Knot);
        Host.Run(4f);
        Assert.True(pen == null);
        Assert.True(role.flicker.gameObject.activeSelf);
        Assert.Null(Object.FindObjectOfType<BoxManager>());

        HandFlowerWindow flower = Open<HandFlowerWindow>("tool5");
        ScissorsTool bg = flower.tool2.GetComponent<ScissorsTool>();
        TestHost.Drag(bg, flower.bg.transform.position);
        bg.EndCut();
        Assert.Same(flower.cutBg, flower.bg.sprite);
        TestHost.Drag(flower.tool1.transform, Flower);
        TestHost.Drag(flower.tool3.transform, Flower);
        Cut(flower.tool4.GetComponent<ScissorsTool>(), flower.colGroup.transform.GetChild(1));
        Cut(flower.tool4.GetComponent<ScissorsTool>(), flower.colGroup.transform.GetChild(2));
        for (int i = 4; i <= 6; i++)
        {
            Stroke(Flower, Flower + new Vector3(0.3f, 0, 0));
            Assert.Same(flower.flowerSp[i], flower.pullFlower.sprite);
        }
        Host.Run(2f);
        Assert.True(flower == null);
        TestHost.Drag(level.tool6, Girl);
        Assert.Equal("LV5_twirl", role.GetComponent<Animator>().currentState);
        Assert.True(role.handFlower1.transform.GetChild(0).gameObject.activeSelf);
        role.GetComponent<RoleExpressionManager>().Level5Twirl();

        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == GameConfigs.MAP_SCENE, 15f));
        Assert.Equal(5, GameData.Instance.MaxAvailableId);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BowIsTiedRightDownThenLeftDownOnly()
    {
        BowknotWindow bow = Tie(-1);
        Stroke(Knot, Knot + new Vector3(-0.5f, -0.5f, 0));
        Stroke(Knot, Knot + new Vector3(0.5f, 0.5f, 0));
        Assert.False(Asked("orangebowknot0.png"));
        Stroke(Knot, Knot + new Vector3(0.5f, -0.5f, 0));
        Assert.True(Asked("orangebowknot0.png"));
        Assert.False(bow.scissors.gameObject.activeSelf);
        Stroke(Knot, Knot + new Vector3(-0.5f, -0.5f, 0));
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
        Assert.Equal(Color.gray, glitter.GetComponentInChildren<Image>().color);
        TestHost.Drag(level.getTool("tool2"), Girl);
        Assert.Equal(Color.white, glitter.GetComponentInChildren<Image>().color);
        Assert.NotNull(Open<FluorescentWindow>("tool4"));
        Assert.Empty(Host.exceptions);
    }

    T Open<T>(string tool) where T : PopWindow
    {
        TestHost.Drag(level.getTool(tool), Girl);
        Host.Run(0.6f);
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Opens the bow window, sprays the ribbon with can 1 and drags it onto the knot; with a
    /// direction, also ties it with a swipe right-down and then one in that direction.
    /// </summary>
    BowknotWindow Tie(int second)
    {
        BowknotWindow bow = Open<BowknotWindow>("tool1");
        SprayPaintTool can = bow.tool2.GetComponent<SprayPaintTool>();
        TestHost.Drag(can, bow.ribbons.transform.position);
        Assert.True(can.GetComponent<Animator>().enabled);
        can.AnimEnd();
        Assert.False(bow.tool1.gameObject.activeSelf);
        TestHost.Drag(bow.ribbons, Knot);
        Assert.True(bow.smallRibbons.gameObject.activeSelf && !bow.ribbons.gameObject.activeSelf);
        if (second > 0)
        {
            Stroke(Knot, Knot + new Vector3(0.5f, -0.5f, 0));
            Stroke(Knot, Knot + new Vector3(-0.5f, -0.5f, 0));
        }
        return bow;
    }

    static void Cut(ScissorsTool scissors, Transform at)
    {
        TestHost.Drag(scissors, at.position);
        Host.Run(3.5f);
    }

    void Build()
    {
        Win<BowknotWindow>("BowknotWindow", (w, t) =>
        {
            Transform knot = Host.NewUI("knotArea", t).transform;
            w.bownKnot = TestHost.UI<Image>("knot", knot);
            w.bownKnot.transform.position = Knot;
            w.bownKnot.gameObject.AddComponent<BoxCollider2D>().enabled = false;
            for (int i = 1; i <= 2; i++)
            {
                BoxCollider2D cut = TestHost.UI<BoxCollider2D>("cut" + i, w.bownKnot.transform);
                cut.transform.position = Knot + new Vector3(i * 2 - 3, 0, 0);
                cut.gameObject.SetActive(false);
            }
            w.box = Target("box", t, Knot);
            w.box.gameObject.SetActive(false);
            w.smallRibbons = TestHost.UI<Image>("small", Host.NewUI("smallArea", t).transform);
            w.smallRibbons.gameObject.SetActive(false);
            w.ribbons = Tool<Ribbons>("ribbon", Host.NewUI("ribbonArea", t).transform, new Vector3(0, -1, 0), Target("spot", t, Knot).transform.parent).gameObject.AddComponent<Image>();
            w.ribbons.gameObject.AddComponent<BoxCollider2D>();
            w.ribbons.GetComponent<UGUIDrag>().enabled = false;
            w.bigSprites = new Sprite[3];
            w.smallSprites = new Sprite[3];
            w.shadow = Host.NewUI("shadow", t);
            UGUIDrag[] cans = new UGUIDrag[3];
            for (int i = 0; i < 3; i++)
            {
                SprayPaintTool can = Tool<SprayPaintTool>("can", t, new Vector3(i - 1, -3, 0), w.ribbons.transform.parent);
                can.gameObject.AddComponent<Animator>().enabled = false;
                can.particle = Host.NewUI("spray", can.transform);
                can.index = i;
                cans[i] = can.GetComponent<UGUIDrag>();
            }
            w.tool1 = cans[0];
            w.tool2 = cans[1];
            w.tool3 = cans[2];
            w.scissors = Tool<ScissorsTool>("scissors", t, new Vector3(2, -3, 0), w.bownKnot.transform);
            w.scissors.gameObject.AddComponent<Animator>();
            w.scissors.gameObject.SetActive(false);
            w.cloth = Tool<ClothTool>("cloth", t, new Vector3(-2, -3, 0), knot).gameObject;
            w.cloth.SetActive(false);
        });
        Win<ShoesWindow>("ShoesWindow", (w, t) =>
        {
            w.colorSps = new[] { Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero), null };
            w.shoeslace = Target("shoelace", t, Knot).gameObject;
            w.shoeslaceColor = Target("laceColour", t, Knot + Vector3.left);
            w.shoeslaceColor.enabled = false;
            w.shoeslaceColor.gameObject.AddComponent<Image>().enabled = false;
            Tool<ScissorsTool>("scissors", t, new Vector3(2, -3, 0), w.shoeslace.transform.parent).gameObject.AddComponent<Animator>();
            w.tool2 = Tool<ShoeslaceTool>("colour", t, new Vector3(-2, -3, 0), w.shoeslaceColor.transform.parent).gameObject;
            w.tool2.AddComponent<Image>();
        });
        Win<FluorescentWindow>("FluorescentWindow", (w, t) =>
        {
            Transform cup = Target("cup", t, Knot).transform.parent;
            w.color = TestHost.UI<Image>("colour", t);
            w.color.gameObject.SetActive(false);
            w.cap = Host.NewUI("cap", t);
            w.cap.SetActive(false);
            CollisionTriggerTool capTool = Tool<CollisionTriggerTool>("capTool", t, new Vector3(-2, -3, 0), cup);
            capTool.OnDropEvent.AddListener(w.ShowCup);
            w.captool = capTool.gameObject;
            w.captool.SetActive(false);
            CollisionTriggerTool bottle = Tool<CollisionTriggerTool>("bottle", t, new Vector3(2, -3, 0), cup);
            bottle.OnDropEvent.AddListener(w.GoldDustEvent);
            bottle.gameObject.SetActive(false);
            w.golddust = TestHost.UI<Animator>("golddust", bottle.transform);
            w.colorGroup = Host.NewUI("colours", t);
            Button red = TestHost.UI<Button>("red", w.colorGroup.transform);
            red.onClick.AddListener(w.ClickRedColor);
            w.box = Host.NewUI("box", t);
            BoxManager box = w.box.AddComponent<BoxManager>();
            box.top = Host.NewUI("top", w.box.transform).transform;
            box.particle = Host.NewUI("particle", w.box.transform);
        });
        Win<HandFlowerWindow>("HandFlowerWindow", (w, t) =>
        {
            w.cutBg = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
            w.bg = Target("handflowerbg", t, Knot).gameObject.AddComponent<Image>();
            w.pullFlower = Target("pull", t, Flower).gameObject.AddComponent<Image>();
            w.pullFlower.GetComponent<BoxCollider2D>().enabled = false;
            w.flower = Target("flower", t, Flower);
            w.flower.enabled = false;
            w.flowerSp = new Sprite[7];
            for (int i = 0; i < 7; i++)
            {
                w.flowerSp[i] = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
            }
            w.colGroup = Host.NewUI("cuts", t);
            Host.NewUI("line", w.colGroup.transform);
            TestHost.UI<BoxCollider2D>("up", w.colGroup.transform).transform.position = new Vector3(-1, 3, 0);
            TestHost.UI<BoxCollider2D>("down", w.colGroup.transform).transform.position = new Vector3(1, 3, 0);
            w.colGroup.SetActive(false);
            w.dottedLine = Host.NewUI("dotted", t);
            w.cutbgTrans = w.bg.transform;
            w.tool2 = Tool<ScissorsTool>("scissors", t, new Vector3(2, -3, 0), w.bg.transform.parent).gameObject;
            w.tool4 = Tool<ScissorsTool>("scissors2", t, new Vector3(2, -2, 0), w.colGroup.transform).gameObject;
            w.tool4.SetActive(false);
            CollisionTriggerTool pull = Tool<CollisionTriggerTool>("pull", t, new Vector3(-2, -3, 0), w.pullFlower.transform.parent);
            pull.OnDropEvent.AddListener(w.SetPullFlower);
            CollisionTriggerTool fasten = Tool<CollisionTriggerTool>("fasten", t, new Vector3(-1, -3, 0), w.pullFlower.transform.parent);
            fasten.OnDropEvent.AddListener(w.FastenFlower);
            w.tool1 = pull.gameObject;
            w.tool3 = fasten.gameObject;
            foreach (GameObject tool in new[] { w.tool1, w.tool2, w.tool3, w.tool4 })
            {
                tool.AddComponent<Image>();
                if (tool.GetComponent<ScissorsTool>())
                {
                    tool.AddComponent<Animator>();
                }
            }
        });
        LoadingToMap();
        Host.Build(() =>
        {
            level = Level<DIYUI>(6);
            Transform c = level.transform, body = Target("body", c, Girl).transform.parent;
            RoleMakeUpManager girl = Role(c);
            girl.isLevel5 = true;
            level.girl = girl.GetComponent<Animator>();
            GameObject r = Host.NewUI("role", c);
            r.AddComponent<Armature>();
            r.AddComponent<Animator>();
            r.AddComponent<RoleExpressionManager>();
            role = level.role = r.AddComponent<Level5RoleDress>();
            role.hsv = new Material("hsv");
            role.upTex = new Texture2D(4, 4);
            role.lipFrameUp = TestHost.UI<SpriteFrame>("lipUp", r.transform);
            role.hairA = TestHost.UI<SpriteRenderer>("hairA", r.transform);
            role.hairB = TestHost.UI<SpriteRenderer>("hairB", r.transform);
            role.dress = TestHost.UI<SpriteRenderer>("dress", r.transform);
            role.top = TestHost.UI<MeshRenderer>("top", r.transform);
            role.down = TestHost.UI<MeshRenderer>("down", r.transform);
            role.shoesL = TestHost.UI<MeshRenderer>("shoesL", r.transform);
            role.shoesR = TestHost.UI<MeshRenderer>("shoesR", r.transform);
            role.top.enabled = role.shoesL.enabled = false;
            role.shoesLSp = TestHost.UI<SpriteRenderer>("shoesLSp", r.transform);
            role.shoesRSp = TestHost.UI<SpriteRenderer>("shoesRSp", r.transform);
            role.bowknot = TestHost.UI<SpriteRenderer>("bow", r.transform);
            role.flicker = TestHost.UI<SpriteRenderer>("flicker", r.transform);
            role.flicker.gameObject.SetActive(false);
            foreach (string slot in new[] { "facePaint", "bowknotSlot", "handFlower1", "handFlower2" })
            {
                Slot s = TestHost.UI<Slot>(slot, r.transform);
                for (int i = 0; i < 4; i++)
                {
                    Host.NewUI(slot + i, s.transform).SetActive(false);
                }
                typeof(Level5RoleDress).GetField(slot).SetValue(role, s);
            }
            for (int i = 1; i <= 6; i++)
            {
                DIYTool tool = Tool<DIYTool>("tool" + i, level.toolsPlate.transform, new Vector3(i - 3.5f, -4, 0), body);
                tool.type = (DIYTool.DIYType)(i - 1);
                tool.transform.localScale = Vector3.zero;
            }
            level.tool6 = level.toolsPlate.transform.GetChild(5).GetComponent<DIYTool>();
            level.tool6.transform.localScale = Vector3.one;
            level.tool6.gameObject.SetActive(false);
        });
    }
}
