/*
 * Builds level one's scene by hand in the constructor and waits until the eyebrow group shows. The
 * tests then drive the five tools through drags, touches and mouse presses, stepping frames on
 * Host between inputs. BuildLevel and BuildPotions set up the objects that the level and the
 * potion window read. The fields keep the transforms and tools those builders create, so the tests
 * can aim at them. Drag, Pop and Mask are the shared input helpers, and each ends by stepping
 * frames, so the asserts that follow see the state after the level has reacted. The full-play test
 * uses the tools in plate order because each works on what the earlier ones left.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 1 (make-up), built as the scene holds it and played with drags, touches and frames.
/// </summary>
public class Level1Tests
{
    private MakeUp ui;
    private Transform plate, glass, maskCol, piece, potionCol;
    /// <summary>
    /// Filled by BuildLevel in plate order: 0 potion, 1 glove, 2 clean, 3 cream, 4 facial mask.
    /// </summary>
    private BaseTool[] tools = new BaseTool[5];
    /// <summary>
    /// brows are the clean tool's targets, pimples the glove's targets and creams the two rub
    /// overlays; BuildLevel fills each list once.
    /// </summary>
    private List<Transform> brows = new List<Transform>(), pimples = new List<Transform>(), creams = new List<Transform>();

    public Level1Tests()
    {
        // Reset comes first so that no objects or state from an earlier test remain.
        TestHost.Reset();
        ui = TestHost.Level<MakeUp>(5, BuildLevel);
        // The potion window prefab is registered before the first frame, because the potion tool
        // opens it later through OpenPotions.
        TestHost.Prefab<PotionManager>("MagicPotion", BuildPotions);
        Host.Step();
        // Up to 30 seconds covers the opening. The extra half second after it is why tool 5's
        // scale already reads one when the first test checks it.
        Assert.True(Host.RunUntil(() => ui.eyeBrow.activeSelf, 30f));
        Host.Run(0.5f);
    }

    [Fact]
    public void LevelOnePlaysFromItsStartToTheMap()
    {
        // history[0] is the first clip the opening skeleton played.
        Assert.Equal("lv.1_opening", ui.openAnim.AnimationState.history[0]);
        Assert.Equal(Vector3.one, tools[4].transform.localScale);
        PotionManager w = OpenPotions();
        // Only the potions whose sprites sit in the three slots are poured, each found through
        // Potion and given 3 seconds.
        foreach (Image slot in w.selectImage)
        {
            Drag(Potion(w, slot), true, null, w.pot.position);
            Host.Run(3f);
        }
        Host.Run(5f);
        // A destroyed Unity object converts to false, so this checks that the window removed
        // itself after the last pour.
        Assert.False(w);
        Assert.False(ui.tooth.activeSelf);
        // Each pimple gets a 30-pixel pinch, above the 25-pixel limit that the glove test pins
        // down.
        pimples.ForEach(p => Pop(p, 30f));
        // This first drag is released at the world origin, away from every brow, so brows[0] is
        // still active afterwards.
        Drag(tools[2], true, Vector3.zero, brows[0].position);
        Assert.True(brows[0].gameObject.activeSelf);
        foreach (Transform brow in brows)
        {
            // The tool is held over each brow without release. The plucked piece shows up as the
            // plate's child 0 with an indicator, and the release over the plate ends that drag
            // before the next brow.
            Drag(tools[2], true, null, brow.position);
            Host.Run(0.4f);
            Assert.NotNull(plate.GetChild(0).Find("indicator"));
            Drag(tools[2], false, plate.position, plate.position);
            Host.Run(0.5f);
        }
        // The count is taken here so that only states played from now on are searched.
        int played = ui.girl.playedStates.Count;
        // The path is cream0 three times and then cream1 three times, which matches the rubCount
        // of 3 set in BuildLevel.
        Drag(tools[3], true, null, creams.SelectMany(c => Enumerable.Repeat(c.position, 3)).ToArray());
        Host.Run(2.5f);
        // Both spots fade out, and the girl is happy once.
        Assert.Single(ui.girl.playedStates.Skip(played), s => s == "lv1_lv4_happy");
        // No drop point, so the mask is held over its target. The (dx, dy) pairs then swipe left,
        // right, up and down, the order the mask test shows it accepts.
        Mask(null, -100, 0, 100, 0, 0, 100, 0, -100);
        Host.Run(3f);
        // A press on the peel and then a press over the plate, a short wait apart, carries the
        // peel to the plate.
        Host.SetMouse(Camera.main.WorldToScreenPoint(piece.position), true);
        Host.Run(0.5f);
        Host.SetMouse(Camera.main.WorldToScreenPoint(plate.position), true);
        Host.Step(2);
        // All five tools have now finished.
        Assert.Equal(5, ui.GetFinishTooCount);
        // The loading and map scenes are wired only now, so the level's own move to the map can be
        // awaited.
        TestHost.WireLoadingAndMap();
        Assert.True(Host.RunUntil(() => TestHost.At("Map"), 40f));
        // The int stored under this fixed key reads 1 once level one ends; level two's test
        // expects 2.
        Assert.Equal(1, PlayerPrefs.GetInt("dfkjksdfj454dgd14545dfg21d5f45dg1ds5gas5", 0));
        Assert.Equal(new[] { true, true, false }, Singleton<GameManager>.Instance.levelClick.Take(3));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void APotionNotChosenGoesBackAndAChosenOnePoursAndColoursTheWater()
    {
        PotionManager w = OpenPotions();
        // Picks a potion whose sprite is in none of the slots, using its sibling index into
        // potionSprite. Five potions and three slots mean at least two qualify.
        Transform other = w.potionGroup.Cast<Transform>().First(p => !w.selectImage.Any(s => s.sprite == w.potionSprite[p.GetSiblingIndex()]));
        Vector3 home = other.position;
        Drag(other, true, null, w.pot.position);
        Host.Run(3f);
        // A potion that is not asked for returns to its start and changes neither the count nor
        // any slot colour.
        Assert.Equal(home, other.position);
        Assert.Equal(0, w.potionCount);
        Assert.DoesNotContain(w.selectImage, s => s.color == Color.gray);
        Transform chosen = Potion(w, w.selectImage[1]);
        // end is null, so there is no release: the drag into the pot plus one frame is enough to
        // grey the slot and start the pour.
        Drag(chosen, true, null, w.pot.position);
        Assert.Equal(Color.gray, w.selectImage[1].color);
        Assert.Equal("pour", chosen.GetComponent<SkeletonGraphic>().AnimationState.current);
        Host.Run(5f);
        Assert.Equal(1, w.potionCount);
        // The water colour after one correct pour, written as the bytes 99, 76 and 224 over 255.
        Assert.Equal(new Color(99f / 255, 76f / 255, 224f / 255), w.water_front.color);
        // The poured potion's UGUIDrag is disabled afterwards.
        Assert.False(chosen.GetComponent<UGUIDrag>().enabled);
    }

    [Fact]
    public void TheGlovePopsOnlyAPressedPimpleOnAPinchOfMoreThan25Pixels()
    {
        SpriteRenderer pimple = pimples[0].GetComponent<SpriteRenderer>();
        // A pinch of exactly 25 pixels does not pop the pimple, and neither does a 30-pixel pinch
        // whose first finger lands 300 pixels to the side. Alpha stays 1 until the 26-pixel pinch.
        Pop(pimples[0], 25f);
        Pop(pimples[0], 30f, 300f);
        Assert.Equal(1f, pimple.color.a);
        Pop(pimples[0], 26f);
        Assert.Equal(0f, pimple.color.a);
        // Dropping the glove on the popped pimple again leaves the glass at scale zero, so the
        // pop-up does not open. With four pimples left, no tool is finished.
        Drag(tools[1], true, null, pimples[0].position);
        Host.Run(1f);
        Assert.Equal(Vector3.zero, glass.localScale);
        Assert.Equal(0, ui.GetFinishTooCount);
    }

    [Fact]
    public void CreamRaisesASpotsAlphaWithEachRubAndFadesItAtRubCount()
    {
        Vector3 at = creams[0].position;
        // Two rubs from a clear start give alpha 2/3, so each rub adds 1/3 of rubCount 3.
        Drag(tools[3], true, Vector3.zero, at, at);
        Assert.Equal(2f / 3f, creams[0].GetComponent<SpriteRenderer>().color.a, 4);
        // The third rub reaches rubCount and alpha becomes 1. Within 2.5 seconds the spot's parent
        // is hidden, but with one of two spots done no tool has finished.
        Drag(tools[3], true, null, at, at);
        Host.Run(2.5f);
        Assert.Equal(1f, creams[0].GetComponent<SpriteRenderer>().color.a);
        Assert.False(creams[0].parent.gameObject.activeSelf);
        Assert.Equal(0, ui.GetFinishTooCount);
    }

    [Fact]
    public void TheMaskDroppedOnTheFaceTakesFourSwipesInOrderThenTheClockUnlocksThePeel()
    {
        // Dropped on its target, the mask takes left, right and up; the fourth swipe, right, is
        // out of order and is not counted, although the mask already shows fully.
        Mask(maskCol.position, -100, 0, 100, 0, 0, 100, 100, 0);
        Host.Run(2f);
        Assert.Equal(1f, maskCol.GetComponent<SpriteRenderer>().color.a);
        // The missing down swipe completes the set and starts the clock.
        Mask(null, 0, -100);
        Host.Run(1.6f);
        // While the clock runs, the potion tool's icon is grey, cream dragging is off and the
        // peel's collider stays off. One more second turns the last two back on.
        Assert.Equal(Color.gray, tools[0].GetComponentInChildren<Image>().color);
        Assert.False(tools[3].GetComponent<UGUIDrag>().enabled);
        Assert.Equal("animation", ((FacialMaskTool)tools[4]).alarm_clock.AnimationState.current);
        Assert.False(piece.GetComponent<Collider2D>().enabled);
        Host.Run(1f);
        Assert.True(piece.GetComponent<Collider2D>().enabled);
        Assert.True(tools[3].GetComponent<UGUIDrag>().enabled);
    }

    // Drags c (from where it is, if begin) over the points, a frame each; releases it at end.
    private static void Drag(Component c, bool begin, Vector3? end, params Vector3[] path)
    {
        UGUIDrag d = c.GetComponent<UGUIDrag>();
        // Each world point goes to screen pixels through Camera.main, the way the event system
        // reports positions.
        System.Func<Vector3, PointerEventData> ev = p => new PointerEventData(Camera.main.WorldToScreenPoint(p));
        if (begin)
        {
            d.OnBeginDrag(ev(c.transform.position));
        }
        foreach (Vector3 p in path)
        {
            d.OnDrag(ev(p));
            // One frame per point lets the tool react to each position in turn.
            Host.Step();
        }
        if (end != null)
        {
            d.OnEndDrag(ev(end.Value));
            Host.Step();
        }
    }

    private PotionManager OpenPotions()
    {
        Drag(tools[0], true, null, potionCol.position);
        Host.Run(1f);
        return PotionManager._instance;
    }

    private static Transform Potion(PotionManager w, Image slot)
    {
        return w.potionGroup.GetChild(w.potionSprite.IndexOf(slot.sprite));
    }

    // Drops the glove on a pimple, touches the pop-up (off px beside its sprite), pinches by px.
    private void Pop(Transform pimple, float by, float off = 0f)
    {
        Drag(tools[1], true, null, pimple.position);
        // 1.1 seconds lets the glove's pop-up open before any finger touches it.
        Host.Run(1.1f);
        Vector2 at = Camera.main.WorldToScreenPoint(glass.position) + new Vector3(off, 0);
        // two puts a second finger x pixels to the right of the first one.
        System.Func<float, TouchPhase, Touch> two = (x, phase) => new Touch(at + new Vector2(x, 0), phase);
        Host.SetTouches(new Touch(at, TouchPhase.Began));
        Host.Step();
        // The second finger begins 100 pixels away and moves to 100 - by, so the gap closes by
        // exactly by pixels. For example, by = 26 moves it from 100 to 74.
        Host.SetTouches(new Touch(at, TouchPhase.Stationary), two(100, TouchPhase.Began));
        Host.Step();
        Host.SetTouches(new Touch(at, TouchPhase.Stationary), two(100 - by, TouchPhase.Moved));
        Host.Step();
        // Passing no touches lifts both fingers. The 2 seconds that follow let the pop and the
        // closing of the pop-up finish.
        Host.SetTouches();
        Host.Run(2f);
    }

    // Places the mask if not placed (released at drop, else dragged over the face), then swipes.
    private void Mask(Vector3? drop, params float[] swipes)
    {
        // BuildLevel starts the mask's renderer disabled, so a disabled renderer means the mask
        // has not been placed yet.
        if (!maskCol.GetComponent<SpriteRenderer>().enabled)
        {
            // With a drop point, the path is the origin and the release happens at drop. Without
            // one, the mask is held over its target with no release.
            Drag(tools[4], true, drop, drop != null ? Vector3.zero : maskCol.position);
        }
        // swipes is read as (dx, dy) pairs, so its length must be even.
        for (int i = 0; i < swipes.Length; i += 2)
        {
            Vector3 at = Camera.main.WorldToScreenPoint(maskCol.position);
            Host.SetMouse(at, true);
            Host.Step();
            // The button goes down on the mask's screen point and comes up one frame later, moved
            // by the pair.
            Host.SetMouse(at + new Vector3(swipes[i], swipes[i + 1]), false);
            Host.Step();
        }
    }

    // A component on a new UI object (or the object's RectTransform) under parent at (x, y).
    private static T Add<T>(string name, Transform parent, float x = 0f, float y = 0f, bool active = true) where T : Component
    {
        GameObject go = Host.NewUI(name, parent);
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        // NewUI already provides the RectTransform, so that type is fetched instead of added a
        // second time.
        return typeof(T) == typeof(RectTransform) ? go.GetComponent<T>() : go.AddComponent<T>();
    }

    /// <summary>
    /// Creates everything MakeUp and the tools read: the face targets, five tools at scale zero on
    /// the plate, the glove's pop-up, the brows, the plate, the cream spots and the mask with its
    /// peel.
    /// </summary>
    private void BuildLevel(MakeUp ui, Transform canvas)
    {
        Transform face = Add<RectTransform>("Face", null);
        ui.openAnim = Add<SkeletonAnimation>("Opening", null);
        ui.drinkAnim = Add<SkeletonAnimation>("Drink", null, 0, 0, false);
        ui.girl = Add<Animator>("girl", Add<RectTransform>("GirlRoot", null, 10f), 0, 0, false);
        ui.bg = Add<SpriteRenderer>("bg", null);
        ui.tooth = Add<RectTransform>("tooth", face).gameObject;
        ui.eyeBrow = Add<RectTransform>("EyeBrow", face).gameObject;
        ui.toolsPlate = Add<ToolsPlate>("ToolsPlate", canvas, 0, -4);
        for (int i = 0; i < 5; i++)
        {
            GameObject t = Add<UGUIDrag>("tool" + (i + 1), ui.toolsPlate.transform, -2 + i).gameObject;
            t.transform.localScale = Vector3.zero;
            Add<Image>("icon", t.transform);
            // This array sets the tool order that the fields comment lists, and the casts in this
            // method depend on it.
            tools[i] = (BaseTool)t.AddComponent(new[] { typeof(PotionTool), typeof(GloveTool), typeof(CleanTool), typeof(CreamTool), typeof(FacialMaskTool) }[i]);
        }
        potionCol = Add<BoxCollider2D>("potionCol", Add<RectTransform>("PotionTarget", face), 0, 1, false).transform;
        ((PotionTool)tools[0]).potionCol = potionCol.gameObject;
        TestHost.Targets(tools[0], potionCol.parent);
        GloveTool glove = (GloveTool)tools[1];
        glove.container = face.gameObject;
        TestHost.Targets(glove, Add<RectTransform>("Pimples", face));
        for (int i = 0; i < 5; i++)
        {
            PimpleManger p = Add<BoxCollider2D>("pimple" + i, face.Find("Pimples"), -2f + i, 2f).gameObject.AddComponent<PimpleManger>();
            p.pimpleDefault = p.gameObject.AddComponent<SpriteRenderer>();
            p.pimpleboom = Add<SpriteRenderer>("boom", p.transform);
            pimples.Add(p.transform);
        }
        glass = Add<SpriteLayerInputManager>("Glass", null).transform;
        // The glass starts at scale zero; the glove test uses that scale to tell whether the
        // pop-up opened.
        glass.localScale = Vector3.zero;
        glove.gloveWindow = glass.gameObject.AddComponent<GlassPopupCtr>();
        glove.gloveWindow.block = Add<RectTransform>("block", glass, 0, 0, false).gameObject;
        glove.gloveWindow.spriteContainer = Add<RectTransform>("sprites", glass);
        Add<BoxCollider2D>("pimpleBig", glove.gloveWindow.spriteContainer).gameObject.AddComponent<SpriteRenderer>();
        for (int i = 0; i < 3; i++)
        {
            brows.Add(Add<BoxCollider2D>("brow" + i, ui.eyeBrow.transform, -1 + i, 3f).transform);
        }
        // The plate starts inactive, and its Plate component is shared by the clean tool and the
        // peel's drag.
        plate = Add<RectTransform>("plate", null, 2f, -1.5f, false);
        Add<BoxCollider2D>("plate", plate);
        Plate p2 = plate.gameObject.AddComponent<Plate>();
        ((CleanTool)tools[2]).plate = p2;
        TestHost.Targets(tools[2], ui.eyeBrow.transform);
        Transform spots = Add<RectTransform>("Spots", face);
        for (int i = 0; i < 2; i++)
        {
            SpriteRenderer spot = Add<SpriteRenderer>("spot" + i, spots, -1f + 2f * i);
            creams.Add(Add<BoxCollider2D>("cream" + i, spot.transform).transform);
            // The cream overlays start clear, so each rub raises alpha from 0.
            creams[i].gameObject.AddComponent<SpriteRenderer>().color = Color.clear;
        }
        ((CreamTool)tools[3]).spriteCount = 2;
        TestHost.Set(tools[3], "rubCount", 3);
        TestHost.Targets(tools[3], spots);
        FacialMaskTool mask = (FacialMaskTool)tools[4];
        mask.facialMaskCol = Add<BoxCollider2D>("mask", Add<RectTransform>("MaskTarget", face), 0f, -1.5f);
        // The mask's collider and renderer both start off. Mask reads the renderer to know whether
        // the mask has been placed.
        mask.facialMaskCol.enabled = false;
        maskCol = mask.facialMaskCol.transform;
        maskCol.gameObject.AddComponent<SpriteRenderer>().enabled = false;
        TestHost.Targets(mask, maskCol.parent);
        mask.alarm_clock = Add<SkeletonGraphic>("clock", canvas, 3f, 3f, false);
        mask.facialMask = Add<SpriteRenderer>("peel", null, -2f, 1f, false).gameObject;
        piece = mask.facialMask.transform;
        // The peel's collider starts off, and the mask test expects it to turn on one second after
        // the clock has run.
        piece.gameObject.AddComponent<BoxCollider2D>().enabled = false;
        FacialMaskDrag drag = piece.gameObject.AddComponent<FacialMaskDrag>();
        drag.plate = p2;
        drag.tool = mask;
        TestHost.Targets(drag, plate);
    }

    private static void BuildPotions(PotionManager w, Transform content)
    {
        // Fills the potion window: a pot with spoon and water images, five potions, each with its
        // own sprite and a pour animation, and three slot images.
        w.pot = Add<BoxCollider2D>("pot", content, 0f, 1f).transform;
        w.spoon = Add<RectTransform>("spoon", w.pot);
        w.water_front = Add<Image>("front", w.pot);
        w.water_back = Add<Image>("back", w.pot);
        w.potionGroup = Add<RectTransform>("potions", content, 0f, -2f);
        for (int i = 0; i < 5; i++)
        {
            // A new 8x8 texture for each sprite keeps the five sprites separate objects, which
            // IndexOf in Potion depends on.
            w.potionSprite.Add(Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero));
            PotionDrag d = Add<UGUIDrag>("potion" + i, w.potionGroup, -2f + i).gameObject.AddComponent<PotionDrag>();
            d.index = i;
            d.anim_nam = "pour";
            d.ske = d.gameObject.AddComponent<SkeletonGraphic>();
            TestHost.Targets(d, w.pot);
            // Only three slots exist for five potions, so at least two potions are never asked
            // for.
            if (i < 3)
            {
                w.selectImage.Add(Add<Image>("slot" + i, content, -1f + i, 3f));
            }
        }
    }
}
