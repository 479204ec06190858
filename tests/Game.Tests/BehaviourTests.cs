/*
 * Checks the shared game behaviours by building objects inside Host.Build, moving the simulated
 * clock with Host.Step and Host.Run, and asserting on positions, scales, active flags, playing
 * sounds and animation names. xUnit creates a new instance for every test, so the constructor
 * gives each test a freshly reset world with a camera and canvas. The fields hold state only
 * within one test. Touch input is fed one frame at a time, and vectors are compared with a small
 * tolerance. Every test finishes by asserting that Host recorded no exceptions.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shared behaviours where the scenes put them: UI effects, timers and shakes, gestures, scene starters.
/// </summary>
public class BehaviourTests
{
    /// <summary>
    /// Set only by Sticker(); the finger tests read the manager's selection and the model's
    /// rotation and scale through these.
    /// </summary>
    private StickerManager m_manager;
    private StickerScale m_model;

    public BehaviourTests()
    {
        TestHost.Reset();
        Host.Build(Scenes.CameraAndCanvas);
    }

    [Fact]
    public void EffectsComeInFromTheirAppearPointAndLeaveOnTheBroadcast()
    {
        bool shown = false;
        UIEffect left = Place<UIEffect>("left", new Vector3(1, 2, 0), e =>
        {
            e.appearDirection = UIEffect.AppearDirection.Left;
            e.appearOffset = 3;
            e.delay = 0.3f;
            e.OnShowEnd += () => shown = true;
        });
        UIEffect top = Place<UIEffect>("top", Vector3.zero, e =>
        {
            e.targetType = UIEffect.TargetType.TOP;
            e.appearDirection = UIEffect.AppearDirection.Up;
        });
        Host.Step();
        // Before any time passes, the left effect sits appearOffset 3 to the left of its placed
        // point (1,2,0), so x = 1 - 3 = -2; the top effect is expected one unit above the (0,5,0)
        // it ends at.
        Near(new Vector3(-2, 2, 0), left.transform.position);
        Near(new Vector3(0, 6, 0), top.transform.position);
        // 0.25 s is still inside the 0.3 s delay, so the left effect must not have moved yet.
        Host.Run(0.25f);
        Near(new Vector3(-2, 2, 0), left.transform.position);
        // By 0.85 s in total the delay and the move are over, so OnShowEnd has fired and both
        // effects are at their targets.
        Host.Run(0.6f);
        Assert.True(shown);
        Near(new Vector3(1, 2, 0), left.transform.position);
        Near(new Vector3(0, 5, 0), top.transform.position);

        // A disabled effect is expected to ignore the DisAppearUI broadcast and stay shown where
        // it is, while the enabled left one returns to its appear point and deactivates.
        top.enabled = false;
        Effect.DisAppearUI();
        Host.Run(0.6f);
        Near(new Vector3(-2, 2, 0), left.transform.position);
        Assert.False(left.gameObject.activeSelf);
        Near(new Vector3(0, 5, 0), top.transform.position);
        Assert.True(top.gameObject.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ViewEffectDropsItsPanelInAndEffectsLeaveByTheFarSide()
    {
        Image mask = null;
        bool gone = false;
        ViewEffect view = Place<ViewEffect>("panel", new Vector3(0, 1, 0), e =>
        {
            mask = Scenes.UI<Image>("mask", Scenes.canvas);
            e.mask = mask;
            e.OnDisAppearEnd += () => gone = true;
        });
        UIEffect center = Place<UIEffect>("center", new Vector3(2, 3, 0), e =>
        {
            e.appearDirection = UIEffect.AppearDirection.Center;
            e.disAppearType = UIEffect.DisAppearType.OppositeAppearPoint;
            e.showMoveBackEffect = true;
            e.disappearDelay = 0.5f;
        });
        Host.Step();
        // At the first frame the panel waits 9 units above its placed point (0,1,0) with a
        // transparent mask, and the Center effect starts at the origin.
        Near(new Vector3(0, 10, 0), view.transform.position);
        Near(Vector3.zero, center.transform.position);
        Assert.Equal(0f, mask.color.a);
        Host.Run(0.65f);
        // A tenth past the target, then back.
        Assert.True(center.transform.position.x > 2.1f);
        // At 1.05 s the overshoot has settled on the target, and the panel has not moved by
        // itself, because nothing has called show yet.
        Host.Run(0.4f);
        Near(new Vector3(2, 3, 0), center.transform.position);
        Near(new Vector3(0, 10, 0), view.transform.position);

        // Shown by the scene's own call.
        view.show();
        Host.Run(0.9f);
        Near(new Vector3(0, 1, 0), view.transform.position);
        // After 0.9 s the panel has dropped to its placed point and the mask has faded to half
        // alpha.
        Assert.Equal(0.5f, mask.color.a, 3);

        Effect.DisAppearUI();
        Host.Run(0.4f);
        // Within 0.4 s the panel raises OnDisAppearEnd and is destroyed; Unity's overloaded ==
        // reports a destroyed object as null. The mask is clear again, while the center effect is
        // still waiting out its 0.5 s disappearDelay.
        Assert.True(gone);
        Assert.True(view == null);
        Assert.Equal(0f, mask.color.a, 3);
        Near(new Vector3(2, 3, 0), center.transform.position);
        Host.Run(0.6f);
        // OppositeAppearPoint mirrors the start through the target: the effect came from (0,0,0)
        // to (2,3,0), so it leaves for 2*(2,3,0) - (0,0,0) = (4,6,0) and then deactivates.
        Near(new Vector3(4, 6, 0), center.transform.position);
        Assert.False(center.gameObject.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TimersAndShakesRunOnTheClock()
    {
        // Registers the alert window prefab with a Text child wired as msgText, so Open below can
        // instantiate it.
        TestHost.Prefab<AlertWindow>(GameConfigs.Alter_Window, (w, c) => w.msgText = Scenes.UI<Text>("msg", c));
        Transform tools = null;
        Button button = null;
        AutoDestroy star = null;
        // The star removes itself after 1 s, the button's click runs a ButtonScale pulse, and the
        // tool group holds five hidden slots whose sprites are 20+i by 30 px, each paired with a
        // piece under the DropManager.
        DropManager drop = Host.Build(() =>
        {
            star = new GameObject("star").AddComponent<AutoDestroy>();
            star.delay = 1f;
            button = Scenes.UI<Button>("button", Scenes.canvas);
            button.onClick.AddListener(button.gameObject.AddComponent<ButtonScale>().Click);
            tools = Host.NewUI("tools", Scenes.canvas).transform;
            DropManager d = Scenes.UI<DropManager>("drop", Scenes.canvas);
            d.toolGroup = tools;
            for (int i = 0; i < 5; i++)
            {
                Image slot = Scenes.UI<Image>("tool" + i, tools);
                slot.sprite = Sprite.Create(new Texture2D(20 + i, 30), new Rect(0, 0, 20 + i, 30), Vector2.one * 0.5f);
                slot.transform.localPosition = new Vector3(100 * i, -300, 0);
                slot.gameObject.SetActive(false);
                Scenes.UI<Image>("piece" + i, d.transform);
            }
            return d;
        });
        int closed = 0;
        // The last argument is the close callback; counting its calls lets the test check that it
        // runs exactly once.
        AlertWindow alert = Singleton<PopWindowMgr>.Instance.Open<AlertWindow>(GameConfigs.Alter_Window, WindowAnimationType.ScaleFromCenter, null, null, () => closed++);
        alert.SetText("saved");

        TestHost.Click(button);
        Assert.Equal(1, Sounds("BHUG4007/Sound/UI/button36"));
        Host.Run(0.2f);
        // At 0.2 s the click's scale pulse is under way, and by 0.6 s the button is back at scale
        // one.
        Assert.NotEqual(Vector3.one, button.transform.localScale);
        Host.Run(0.4f);
        Assert.Equal(Vector3.one, button.transform.localScale);
        Assert.True(star != null);
        Assert.Equal(1, Sounds("BHUG4007/Sound/Common/cracking"));
        Image piece = drop.transform.GetChild(4).GetComponent<Image>();
        Assert.Same(tools.GetChild(4).GetComponent<Image>().sprite, piece.sprite);
        // By 0.6 s the DropManager has given each piece its slot's sprite and native size: slot
        // 4's texture is 20 + 4 = 24 by 30 px.
        Assert.Equal(new Vector2(24, 30), piece.rectTransform.sizeDelta);

        // At 1.1 s the 1 s star is gone, but the alert is still open; it is expected to close
        // without any input before 1.7 s, playing the close sound and calling the callback once.
        Host.Run(0.5f);
        Assert.True(star == null);
        Assert.True(alert != null);
        Host.Run(0.6f);
        Assert.True(alert == null);
        Assert.Equal(1, Sounds("BHUG4007/Sound/UI/pop_up_close"));
        Assert.Equal(1, closed);
        // Each piece is expected to end on its slot's local position and hide, while the slots it
        // stood for are shown.
        for (int i = 0; i < 5; i++)
        {
            Near(tools.GetChild(i).localPosition, drop.transform.GetChild(i).localPosition);
            Assert.False(drop.transform.GetChild(i).gameObject.activeSelf);
            Assert.True(tools.GetChild(i).gameObject.activeSelf);
        }
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AParticleStopsBeforeItGoesAndResetRestartsTheTimer()
    {
        ParticleSystem particle = null;
        AutoDestroy later = null;
        LevelButton level = Host.Build(() =>
        {
            particle = new GameObject("sparks").AddComponent<ParticleSystem>();
            particle.duration = 2f;
            particle.loop = true;
            particle.Play();
            particle.gameObject.AddComponent<AutoDestroy>().delay = 1f;
            later = new GameObject("later").AddComponent<AutoDestroy>();
            later.delay = 1f;
            return new GameObject("level1").AddComponent<LevelButton>();
        });
        // Wired to the level button's onClick in the scene.
        level.Click();
        Assert.Equal(1, Sounds("Sound/Common/levelbutton"));
        Host.Run(0.6f);
        // Reset at 0.6 s restarts the 1 s timer, so the object must survive until 1.1 s (0.5 s
        // after the reset) and be gone by 1.7 s (1.1 s after it).
        later.Reset();
        Host.Run(0.5f);
        // At 1.1 s the particle has stopped, yet its object is still there at 1.7 s and gone by
        // 2.1 s, so stopping comes before destruction.
        Assert.False(particle.isPlaying);
        Assert.True(later != null);
        Host.Run(0.6f);
        Assert.True(later == null);
        Assert.True(particle != null);
        Host.Run(0.4f);
        Assert.True(particle == null);
        // The level button's click pulse has finished and the scale is back to one.
        Assert.Equal(Vector3.one, level.transform.localScale);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void FingersTurnAndSizeStickers()
    {
        StickerItem sticker = Sticker();
        RectTransform rt = (RectTransform)sticker.transform;
        Assert.Equal(new Vector2(400, 300), rt.sizeDelta);

        // One finger turns the model, two size it; with nothing selected the stickers stay.
        Fingers(T(500, 900, 10, 20));
        // One finger moved by (10,20) turns the model to Euler (20,-10,0): the vertical delta
        // becomes the x angle, and the negated horizontal delta becomes the y angle.
        Assert.True(Quaternion.Angle(Quaternion.Euler(20, -10, 0), m_model.transform.localRotation) < 0.01f);
        Fingers(new Touch(new Vector2(500, 900), TouchPhase.Stationary), new Touch(new Vector2(600, 900), TouchPhase.Began));
        // The second finger started 100 px from the first; the fingers are now 625 - 475 = 150 px
        // apart, so the model scales by 150 / 100 = 1.5.
        Fingers(T(475, 900, -25), T(625, 900, 25));
        Assert.Equal(1.5f, m_model.transform.localScale.x, 3);
        Assert.Equal(new Vector2(400, 300), rt.sizeDelta);

        // A pointer down on the sticker makes it the manager's current selection, so the
        // two-finger gestures that follow act on it.
        sticker.OnPointerDown(new PointerEventData(new Vector2(540, 960)));
        Assert.Same(sticker.transform, m_manager.cur_select);
        // Spread by 10 px: a tenth bigger.
        Fingers(T(495, 900, -5), T(605, 900, 5));
        // The spacing goes from 600 - 500 = 100 px to 605 - 495 = 110 px, so 400 x 300 times 1.1
        // gives 440 x 330; Near takes the Vector2 through its implicit conversion to Vector3.
        Near(new Vector2(440, 330), rt.sizeDelta);
        // A quarter turn of the fingers turns the sticker the same way, faster.
        Fingers(T(550, 850, 50, -50), T(550, 950, -50, 50));
        // The line between the fingers turns from horizontal, (500,900)-(600,900), to vertical,
        // (550,850)-(550,950), which is 90 degrees. The test expects that turn multiplied by PI/2,
        // about 141.37 degrees. The spacing stays 100 px, so the size does not change.
        Assert.Equal(90f * Mathf.PI / 2, sticker.transform.localEulerAngles.z, 2);
        Near(new Vector2(440, 330), rt.sizeDelta);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void StickerSizesStayWithinTheirBounds()
    {
        StickerItem sticker = Sticker();
        RectTransform rt = (RectTransform)sticker.transform;

        // A model under 0.3, a sticker under 40 % of its own size or over the manager's width: refused.
        Fingers(T(300, 900), new Touch(new Vector2(700, 900), TouchPhase.Began));
        // The spacing drops from 400 to 10 px, a factor of 0.025, which would take the model below
        // 0.3, so its scale stays one.
        Fingers(T(300, 900), T(310, 900));
        Assert.Equal(Vector3.one, m_model.transform.localScale);
        m_manager.SetSelect(sticker.transform);
        // The spacing falls from 565 - 465 = 100 px to 30 px, which would shrink the sticker to
        // 0.3 of its size, below the 40 % floor, so its size is unchanged.
        Fingers(T(500, 900, 35), T(530, 900, -35));
        Assert.Equal(new Vector2(400, 300), rt.sizeDelta);
        // The spacing doubles from 625 - 475 = 150 px to 300 px, and the test expects the sticker
        // to keep its size.
        Fingers(T(400, 900, -75), T(700, 900, 75));
        Assert.Equal(new Vector2(400, 300), rt.sizeDelta);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SceneStartersIdleTheRoleAndStartMusicAndBackground()
    {
        TestHost.Art("BHUG4007/Level3/bg.png", 1080, 1920);
        AudioClip song = Resources.Load<AudioClip>("BHUG4007/Sound/BGM/level3");
        LevelManager level = null;
        RoleAnimationManager role = Host.Build(() =>
        {
            level = new GameObject("LevelManager").AddComponent<LevelManager>();
            level.bgMusic = song;
            level.bg = TestHost.NewRenderer("bg");
            level.path = "BHUG4007/Level3/bg.png";
            GameObject go = new GameObject("role");
            go.AddComponent<SkeletonAnimation>();
            return go.AddComponent<RoleAnimationManager>();
        });
        Host.Step();
        AudioSource music = TestHost.BgMusic();
        Assert.Same(song, music.clip);
        Assert.True(music.isPlaying && music.loop);
        // After one step the level manager has loaded the registered 1080 x 1920 art into the
        // background renderer and started its music clip looping.
        Assert.Equal(new Vector2(1080, 1920), level.bg.sprite.rect.size);

        Spine.AnimationState state = role.GetComponent<SkeletonAnimation>().state;
        // The role idles in stand_by as soon as it starts.
        Assert.Equal("stand_by", state.current);
        // Started by the scene (an animation event).
        role.StartCoroutine(role.Sad());
        // Sad is expected to show "sad" by 0.9 s and return to stand_by by 1.1 s; Happy shows
        // "happy" by 1.9 s and returns by 2.1 s.
        Host.Run(0.9f);
        Assert.Equal("sad", state.current);
        Host.Run(0.2f);
        Assert.Equal("stand_by", state.current);
        role.StartCoroutine(role.Happy());
        Host.Run(1.9f);
        Assert.Equal("happy", state.current);
        Host.Run(0.2f);
        Assert.Equal("stand_by", state.current);
        Assert.Empty(Host.exceptions);
    }

    private static T Place<T>(string name, Vector3 at, Action<T> wire) where T : UIEffect
    {
        return Host.Build(() =>
        {
            T e = Scenes.UI<T>(name, Scenes.canvas);
            // The world position set here is the effect's target; the tests read the effect's
            // start position only after the first Step.
            e.transform.position = at;
            wire(e);
            return e;
        });
    }

    /// <summary>
    /// The level 6 painter's 900 x 1200 sticker area holding the sticker template, a 400 x 300 sticker
    /// placed by the painter, and a StickerScale model.
    /// </summary>
    private StickerItem Sticker()
    {
        // Registers 400 x 300 art under the stream path for sticker 1, so the sticker the painter
        // places takes that size.
        TestHost.Art(GameConfigs.GetStreamPath("BHUG4007/Level6/sticker/sticker_", 1), 400, 300);
        PaintWindow paint = TestHost.Inactive<PaintWindow>("PaintWindow");
        Host.Build(() =>
        {
            m_manager = Scenes.UI<StickerManager>("stickers", Scenes.canvas);
            ((RectTransform)m_manager.transform).sizeDelta = new Vector2(900, 1200);
            StickerItem item = Scenes.UI<StickerItem>("sticker", m_manager.transform);
            item.stickerImage = item.gameObject.AddComponent<Image>();
            item.stickManager = m_manager;
            paint.stickerItem = item.gameObject;
            m_model = new GameObject("model").AddComponent<StickerScale>();
        });
        Host.Step();
        // SetSticker adds the placed sticker as a second child of the manager; child 0 is the
        // template item built above, so the test returns child 1.
        paint.SetSticker(1);
        return m_manager.transform.GetChild(1).GetComponent<StickerItem>();
    }

    // The fingers as they are for one frame, then lifted.
    private static void Fingers(params Touch[] touches)
    {
        Host.SetTouches(touches);
        Host.Step();
        // With no arguments the touches are cleared, so the next Step sees no finger and a gesture
        // never carries over into the following frame.
        Host.SetTouches();
    }

    private static Touch T(float x, float y, float dx = 0, float dy = 0)
    {
        // deltaPosition is (dx,dy), so the finger's previous position is (x-dx, y-dy); the gesture
        // traces in the tests rely on this.
        return new Touch(new Vector2(x, y), TouchPhase.Moved, new Vector2(dx, dy));
    }

    private static int Sounds(string path)
    {
        // Counts the AudioSources under the AudioManager that are named after the clip path and
        // still playing, so one sound played twice at once counts as 2.
        int n = 0;
        foreach (AudioSource source in AudioManager.Instance.GetComponentsInChildren<AudioSource>())
        {
            n += source.name == path && source.isPlaying ? 1 : 0;
        }
        return n;
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // Compares by distance below 1e-3, because Assert.Equal on vectors would use the exact
        // Equals.
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
    }
}
