/*
 * Builds level two's dress-up scene behind a lock, with the hair and phone windows registered as
 * prefabs, and plays it through drags and clicks. The constructor wires the loading and map scenes
 * at the start, so the full run can end on the map without more setup. Drop drags a tool onto the
 * girl and waits; Rub scrubs the comb over the hair for a set number of frames. Level3Tests also
 * calls the full-play test, as the setup that carries the chosen song and the unlock into level
 * three.
 */
using System.Reflection;
using Bones2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 2 (dress-up): the lock, the intro, the five dress tools with the hair and phone windows,
/// and the way to the map.
/// </summary>
public class Level2Tests
{
    private DressUp level;
    private Button lockBtn;

    public Level2Tests()
    {
        TestHost.Reset();
        TestHost.WireLoadingAndMap();
        level = BuildLevel2(out lockBtn);
        Host.Step();
    }

    [Fact]
    public void Level2PlaysFromTheUnlockToTheMap()
    {
        TestHost.Unlock();
        // After unlocking, 3.5 seconds lets the opening play and the girl move from x = 6 to 0.18.
        Host.Run(3.5f);
        Assert.Contains("lv2_opening", level.openAnim.AnimationState.history);
        RoleDressManager role = level.role;
        Vector3 girl = role.transform.position;
        Assert.Equal(0.18f, girl.x, 3);
        Assert.Equal(1f, level.getTool("tool5").transform.localScale.x, 3);

        Drop("tool1");
        HairWindow hairWin = Object.FindObjectOfType<HairWindow>();
        CombTool comb = hairWin.GetComponentInChildren<CombTool>();
        Sprite[] sp = comb.hairSp;
        // After 59 moves the hair is still not the first sprite, and the 60th move brings it. Each
        // next sprite then takes 80 more moves.
        Rub(comb, 59);
        Assert.NotEqual(sp[0], comb.hair.sprite);
        Rub(comb, 1);
        Assert.Equal(sp[0], comb.hair.sprite);
        Rub(comb, 80);
        Assert.Equal(sp[1], comb.hair.sprite);
        Rub(comb, 80);
        Assert.Equal(sp[2], comb.hair.sprite);
        // The hair window is still there at 0.9 seconds and gone by 1.6. Only then is the girl's
        // hair slot switched to attachment 1.
        Host.Run(0.9f);
        Assert.True(hairWin != null);
        Assert.Equal(0, role.hair.displayIndex);
        Host.Run(0.7f);
        Assert.True(hairWin == null);
        Assert.Equal(1, role.hair.displayIndex);
        Assert.Equal(0, role.bowkont.displayIndex);

        Drop("tool2");
        // The top tool puts on a top and hides the dress.
        Assert.Equal(0, role.top.displayIndex);
        Assert.False(role.dress.gameObject.activeSelf);
        Drop("tool3");
        Assert.Equal(0, role.shoes.displayIndex);
        Drop("tool4");
        Assert.Equal("lv2_girl_flower", role.GetComponent<Animator>().currentState);
        Assert.Equal(0, role.handFlower1.displayIndex);

        PhoneWindow phone = OpenPhone();
        // Two presses of next from the first song reach music3. Closing the phone keeps music3 as
        // level three's music, and level three's test checks for it.
        TestHost.Click(phone.nextBtn);
        TestHost.Click(phone.nextBtn);
        TestHost.Click(phone.closeBtn);
        Assert.EndsWith("music3", GameManager.Instance.Level3BGMpath);
        Assert.Equal("music3", TestHost.Playing());
        Assert.True(level.phoneAnim.gameObject.activeSelf);

        Assert.True(Host.RunUntil(() => TestHost.At("Map"), 15f));
        // Finishing level two raises MaxAvailableId to 2, and the stored int under the fixed key
        // reads 2.
        Assert.Equal(2, GameData.Instance.MaxAvailableId);
        Assert.Equal(2, PlayerPrefs.GetInt("dfkjksdfj454dgd14545dfg21d5f45dg1ds5gas5", 0));
        Assert.EndsWith("music3", GameManager.Instance.Level3BGMpath);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void NothingStartsBehindTheLockAndAnUnwatchedRewardKeepsIt()
    {
        Host.Run(2f);
        // The lock is clicked without being unlocked, so it asks once for a rewarded ad. With no
        // reward granted, the intro, the girl and the tools all stay as built.
        lockBtn.OnPointerClick(new PointerEventData(Vector2.zero));
        Host.Run(2f);
        Assert.Empty(level.openAnim.AnimationState.history);
        Assert.False(level.role.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, level.getTool("tool1").transform.localScale);
        Assert.True(level.GetComponentInChildren<LockIcon>().lockImage.activeSelf);
        Assert.Equal(1, PluginManager.Instance.rewardAdsAsked);
    }

    [Fact]
    public void PhoneSongsStopAtBothEndsAndPauseStopsSongAndDance()
    {
        TestHost.Unlock();
        Host.Run(3.5f);
        PhoneWindow phone = OpenPhone();
        Assert.Equal("music1", TestHost.Playing());
        // At the first song, pre does nothing. Six presses of next stop at music6, the last song.
        TestHost.Click(phone.preBtn);
        Assert.Equal("music1", TestHost.Playing());
        for (int i = 0; i < 6; i++)
        {
            TestHost.Click(phone.nextBtn);
        }
        Assert.Equal("music6", TestHost.Playing());

        // Here play pauses: nothing is playing and the phone animator's speed is zero.
        TestHost.Click(phone.playBtn);
        Assert.Equal("", TestHost.Playing());
        Assert.Equal(0f, phone.musicAnim.speed);
        // Browsing while paused changes the song without playing it.
        TestHost.Click(phone.preBtn);
        Assert.Equal("", TestHost.Playing());
        // stop resumes on the song that was picked while paused and shows the play button again.
        TestHost.Click(phone.stopBtn);
        Assert.Equal("music5", TestHost.Playing());
        Assert.Equal(1f, phone.musicAnim.speed);
        Assert.True(phone.playBtn.gameObject.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    private void Drop(string tool)
    {
        // The tool is dropped on the girl's position, and 0.6 seconds covers its effect or the
        // window it opens.
        TestHost.Drag(level.getTool(tool), level.role.transform.position);
        Host.Run(0.6f);
    }

    private PhoneWindow OpenPhone()
    {
        Drop("tool5");
        return Object.FindObjectOfType<PhoneWindow>();
    }

    private static void Rub(CombTool comb, int moves)
    {
        UGUIDrag drag = comb.GetComponent<UGUIDrag>();
        // The drag begins on the comb, and every move after that reports the hair's position.
        PointerEventData data = new PointerEventData(Camera.main.WorldToScreenPoint(comb.transform.position));
        drag.OnBeginDrag(data);
        data.position = Camera.main.WorldToScreenPoint(comb.hair.transform.position);
        for (int i = 0; i < moves; i++)
        {
            drag.OnDrag(data);
            // One frame per move, so moves and frames stay equal in number.
            Host.Step();
        }
        drag.OnEndDrag(data);
    }

    private static DressUp BuildLevel2(out Button lockButton)
    {
        // Both window prefabs are registered before the level exists, so tools 1 and 5 can open
        // them.
        TestHost.Prefab<HairWindow>("HairWindow", (w, c) =>
        {
            Transform area = Host.NewUI("hairArea", c).transform;
            CombTool comb = Scenes.UI<CombTool>("comb", c);
            comb.transform.localPosition = new Vector3(1.5f, -1f, 0);
            comb.hair = Scenes.UI<Image>("hair", area);
            comb.hair.transform.localPosition = new Vector3(0, 1f, 0);
            comb.hair.gameObject.AddComponent<BoxCollider2D>();
            comb.hairSp = new[] { Resources.Load<Sprite>("hair_1"), Resources.Load<Sprite>("hair_2"), Resources.Load<Sprite>("hair_3") };
            comb.hair_window = w;
            TestHost.Targets(comb, area);
        });
        TestHost.Prefab<PhoneWindow>("PhoneWindow", (w, c) =>
        {
            w.preBtn = Scenes.UI<Button>("pre", c);
            w.nextBtn = Scenes.UI<Button>("next", c);
            w.playBtn = Scenes.UI<Button>("play", c);
            w.stopBtn = Scenes.UI<Button>("stop", c);
            w.stopBtn.gameObject.SetActive(false);
            w.musicbg = TestHost.NewRenderer("musicbg");
            w.musicbg.transform.SetParent(c, false);
            w.musicAnim = Scenes.UI<Animator>("musicAnim", c);
        });
        Button btn = null;
        DressUp level = TestHost.Level<DressUp>(5, (d, canvas) =>
        {
            d.openAnim = TestHost.Spine("opening");
            d.phoneAnim = TestHost.Spine("phoneAnim");
            d.phoneAnim.gameObject.SetActive(false);
            d.phoneCol = new GameObject("phoneCol");

            RoleDressManager role = new GameObject("girl").AddComponent<RoleDressManager>();
            role.gameObject.AddComponent<Animator>();
            // The girl starts at x = 6; the intro moves her.
            role.transform.position = new Vector3(6f, 0, 0);
            BoxCollider2D body = new GameObject("body").AddComponent<BoxCollider2D>();
            body.transform.SetParent(role.transform, false);
            body.size = new Vector2(2f, 4f);
            Transform r = role.transform;
            // Each public field of RoleDressManager gets a Slot with two children, a and b,
            // through reflection. Every such field must accept a Slot, or SetValue throws.
            foreach (FieldInfo f in typeof(RoleDressManager).GetFields())
            {
                // Each slot shows one of its two attachments.
                Slot slot = new GameObject(f.Name).AddComponent<Slot>();
                slot.transform.SetParent(r, false);
                new GameObject("a").transform.SetParent(slot.transform, false);
                new GameObject("b").transform.SetParent(slot.transform, false);
                f.SetValue(role, slot);
            }
            // The girl stays inactive until the intro shows her.
            role.gameObject.SetActive(false);
            d.role = role;

            d.toolsPlate = Scenes.UI<ToolsPlate>("toolsPlate", canvas);
            d.toolsPlate.transform.localPosition = new Vector3(2.5f, 0, 0);
            for (int i = 0; i < 5; i++)
            {
                DressTool tool = Scenes.UI<DressTool>("tool" + (i + 1), d.toolsPlate.transform);
                // The tool's type is its index, so tool1 gets DressType 0, and so on.
                tool.type = (DressTool.DressType)i;
                tool.transform.localPosition = new Vector3(0, 3f - 1.5f * i, 0);
                // The tools start at scale zero; the full test sees tool5 at scale one after the
                // intro.
                tool.transform.localScale = Vector3.zero;
                TestHost.Targets(tool, r);
            }
            btn = TestHost.Lock(d).GetComponentInChildren<Button>();
        });
        lockButton = btn;
        return level;
    }
}
