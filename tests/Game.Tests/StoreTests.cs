/*
 * Tests the store, the mini store, lock icons, reward and interstitial ads and the app's resume,
 * all driven through PluginManager.Instance and the Host frame loop. Each test builds its objects
 * with Scene or Blocker and clicks buttons. It then completes or closes purchases and ads on the
 * SDK object and steps or runs the host for simulated seconds. Finally it checks PlayerPrefs,
 * button states and what the SDK was asked for. The constructor swaps in a three-scene build list
 * and Dispose puts the old one back. Every test ends by requiring Host.exceptions to be empty, so
 * an error thrown in any frame fails it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Store, mini store, locks, ads and the app's resume, through the SDK stand-in.
/// </summary>
public class StoreTests : System.IDisposable
{
    /// <summary>
    /// Read after TestHost.Reset, so it refers to the instance present once the reset has run.
    /// </summary>
    private readonly PluginManager sdk;
    /// <summary>
    /// Field initialisers run before the constructor body replaces Host.sceneNames, so this holds
    /// the list that was in use before the test.
    /// </summary>
    private readonly List<string> scenes = Host.sceneNames;

    public StoreTests()
    {
        TestHost.Reset();
        sdk = PluginManager.Instance;
        // The build settings: the launch scene first, then the home page.
        Host.sceneNames = new List<string> { "Launch", GameConfigs.HOME_SCENE, GameConfigs.MAP_SCENE };
    }

    /// <summary>
    /// xUnit builds a new instance for every test and disposes it afterwards, so each test restores
    /// the scene list on its own.
    /// </summary>
    public void Dispose()
    {
        Host.sceneNames = scenes;
    }

    [Fact]
    public void StoreAsksForEachProductAndGreysOnlyWhatIsPaid()
    {
        Scene();
        StoreManager store = OpenStore();
        Button[] packs = { store.fullPack, store.levels, store.decorations, store.noAds };
        // OpenStore has already run two seconds, so any open animation is over and the buttons sit
        // at full scale.
        Assert.Equal(Vector2.one, (Vector2)store.restore.transform.localScale);
        foreach (Button b in packs)
        {
            Assert.Equal(Vector2.one, (Vector2)b.transform.localScale);
            TestHost.Click(b);
        }
        TestHost.Click(store.restore);
        // Each pack click asks for exactly one product id, in click order. Restore is counted on
        // its own and never lands in purchasesAsked.
        Assert.Equal(new[] { Id("ALL"), Id("LEVELS"), Id("DECORATION"), Id("NOADS") }, sdk.purchasesAsked);
        Assert.Equal(1, sdk.restoresAsked);
        // Unpaid: nothing saved, nothing grey, ads stay on.
        Assert.All(packs, b => Assert.True(b.enabled));
        Assert.False(PlayerPrefs.HasKey(Id("ALL")));
        Assert.False(sdk.IsAdRemovedByIAP);

        // Decoration alone is saved as 1 and greyed. The other packs stay enabled and ads stay on,
        // because here only ALL or NOADS turns ads off.
        sdk.CompletePurchase(Id("DECORATION"));
        Assert.Equal(1, PlayerPrefs.GetInt(Id("DECORATION")));
        Assert.False(store.decorations.enabled);
        Assert.Equal(Color.gray, store.decorations.GetComponent<Image>().color);
        Assert.True(store.fullPack.enabled && store.levels.enabled);
        Assert.False(sdk.IsAdRemovedByIAP);

        // ALL greys every pack, noAds included, and removes ads on its own.
        sdk.CompletePurchase(Id("ALL"));
        Assert.All(packs, b => Assert.False(b.enabled));
        Assert.True(sdk.IsAdRemovedByIAP);
        // The full pack, bought, stops shaking.
        Vector3 scale = store.fullPack.transform.localScale;
        Host.Run(3f);
        Assert.Equal(scale, store.fullPack.transform.localScale);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void RestoreSavesEachProductAndTheThreePacksGreyTheFullPack()
    {
        Scene();
        StoreManager store = OpenStore();
        TestHost.Click(store.restore);
        // Each restored id is saved as 1. NOADS among them is enough to remove ads.
        sdk.CompleteRestore(Id("LEVELS"), Id("NOADS"));
        Assert.Equal(1, PlayerPrefs.GetInt(Id("LEVELS")));
        Assert.Equal(1, PlayerPrefs.GetInt(Id("NOADS")));
        Assert.True(sdk.IsAdRemovedByIAP);
        TestHost.Click(store.closeBtn);
        // The close animation must finish before reopening, so the new store reads the saved
        // products when it opens.
        Host.Run(1f);

        store = OpenStore();
        Assert.False(store.levels.enabled || store.noAds.enabled);
        Assert.True(store.fullPack.enabled && store.decorations.enabled);
        sdk.CompletePurchase(Id("DECORATION"));
        // The full pack greys without ALL ever being bought: LEVELS and NOADS from the restore
        // plus DECORATION cover all three packs.
        Assert.False(store.fullPack.enabled || store.decorations.enabled);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void MiniStoreBuysOpensTheStoreAndACompletedRewardUnlocksTheClickedTool()
    {
        Scene();
        LockIcon tool = Lock(LockType.Tools, "tool3");
        Button lockButton = tool.lockImage.GetComponent<Button>();
        // A locked tool opens the mini store when its scene starts.
        MiniStoreManager mini = Mini(null);
        // The tool counts as the clicked item even though nothing was clicked, because the mini
        // store opened by itself for it.
        Assert.Same(tool, LockIcon.CurrentClickItem);
        TestHost.Click(mini.given.GetComponent<Button>());
        TestHost.Click(Mini(lockButton).full);
        // The given image's button asks for LEVELS and the full button for ALL.
        Assert.Equal(new[] { Id("LEVELS"), Id("ALL") }, sdk.purchasesAsked);
        // Unity's overloaded equality makes a destroyed object equal null, so this shows the
        // purchase click closed the mini store.
        Assert.True(mini == null);

        mini = Mini(lockButton);
        TestHost.Click(mini.store);
        StoreManager store = Object.FindObjectOfType<StoreManager>();
        Host.Run(2f);
        Assert.True(mini == null);
        Assert.Equal(Vector2.one, (Vector2)store.noAds.transform.localScale);
        TestHost.Click(store.closeBtn);
        Host.Run(1f);
        Assert.True(store == null);

        // No reward video fills: nothing unlocks.
        TestHost.Click(Mini(lockButton).getFree);
        sdk.CompleteRewardAd();
        Host.Step();
        Assert.Equal(1, sdk.rewardAdsAsked);
        Assert.True(tool.lockImage.activeSelf);

        sdk.FillAd(AdType.Reward);
        TestHost.Click(Mini(lockButton).getFree);
        Host.Run(1f);
        // With a filled ad, the mini store is gone within a second of asking, before the video
        // completes.
        Assert.Null(Object.FindObjectOfType<MiniStoreManager>());
        sdk.CompleteRewardAd();
        Host.Step();
        Assert.False(tool.lockImage.activeSelf);
        // The unlock is saved under the lock's id, here "tool3".
        Assert.True(PlayerPrefs.HasKey("tool3"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LocksHoldUntilAPurchaseOrRewardThenStartTheLevelOnceAndCloseAfterADay()
    {
        Scene();
        // Starts inactive; starts counts StartAnim calls, so the level start can be counted
        // without running it.
        Intro level = TestHost.Inactive<Intro>("level");
        // The decoration lock gets an item image, button and UGUIDrag, which the later checks
        // expect switched off while locked and back on once bought.
        LockIcon deco = Host.Build(() =>
        {
            LockIcon icon = Lock(LockType.Decorations, "bow");
            icon.image = Scenes.UI<Image>("item", Scenes.canvas);
            icon.imagebutton = icon.image.gameObject.AddComponent<Button>();
            icon.drag = icon.image.gameObject.AddComponent<UGUIDrag>();
            return icon;
        });
        LockIcon lv = Lock(LockType.Levels, "level2", level);
        Host.Step(3);
        Assert.False(deco.image.raycastTarget || deco.imagebutton.enabled || deco.drag.enabled);
        Assert.True(lv.lockImage.activeSelf);
        // Three steps leave both locks shut and the level unstarted.
        Assert.Equal(0, level.starts);

        // Unpaid: the reward video does not fill.
        TestHost.Click(lv.lockImage.GetComponent<Button>());
        Host.Step();
        Assert.Equal(1, sdk.rewardAdsAsked);
        Assert.True(lv.lockImage.activeSelf);
        Assert.Null(Scenes.canvas.Find("toolshine(Clone)"));

        // The video is watched to its end in the step it was asked for.
        lv.lockImage.GetComponent<Button>().OnPointerClick(new PointerEventData(Vector2.zero));
        sdk.CompleteRewardAd();
        // The shine appears as soon as the reward completes, before any further step.
        Assert.NotNull(Scenes.canvas.Find("toolshine(Clone)"));
        Host.Step(3);
        Assert.False(lv.lockImage.activeSelf);
        Assert.Equal(1, level.starts);
        // A reward on the level lock leaves the decoration lock shut.
        Assert.True(deco.lockImage.activeSelf);

        sdk.CompletePurchase(Id("DECORATION"));
        Host.Step();
        Assert.False(deco.lockImage.activeSelf);
        Assert.True(deco.image.raycastTarget && deco.imagebutton.enabled && deco.drag.enabled);

        // Stores the unlock time as ticks 25 hours ago: 25 × 3600 × 10,000,000 = 900,000,000,000
        // ticks before now. After one step the lock shows again, while starts stays 1, so the
        // level does not restart.
        PlayerPrefs.SetString("level2", (System.DateTime.Now.Ticks - System.TimeSpan.FromHours(25).Ticks).ToString());
        Host.Step();
        Assert.True(lv.lockImage.activeSelf);
        Assert.Equal(1, level.starts);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AnInterstitialHoldsTheGameTillItClosesAndResumeAsksForOne()
    {
        // The blocker prefab must be registered before Launch, which puts it up while the
        // interstitial shows.
        Blocker();
        Scenes.WireSceneLoads();
        sdk.FillAd(AdType.Interstitial);
        Scenes.Launch();
        Host.Run(2f);
        Assert.Equal(new[] { AdType.Interstitial }, sdk.adsPlugin.adsAsked);
        Assert.NotNull(AdBlocker.Instance);
        // Closing a reward ad does not release the game: it still holds off the home scene a
        // second later.
        sdk.CloseAd(AdType.Reward);
        Host.Run(1f);
        Assert.NotEqual(GameConfigs.HOME_SCENE, SceneManager.GetActiveScene().name);
        // Closing the interstitial clears the mask at once. The home scene becomes active two
        // steps later.
        sdk.CloseAd(AdType.Interstitial);
        SpriteRenderer mask = GlobalLoading.Instance.mask;
        Assert.False(mask.enabled);
        Host.Step(2);
        Assert.Equal(GameConfigs.HOME_SCENE, SceneManager.GetActiveScene().name);

        // The app comes back: the mask covers it, no ad fills, the blocker goes at once.
        int resumed = 0;
        MyGlobalManager.Instance.onAppResume.AddListener(() => resumed++);
        // Pausing turns the mask on. Resuming asks for a second interstitial even though none is
        // filled.
        Host.ApplicationPause(true);
        Assert.True(mask.enabled);
        Resume();
        Assert.Equal(2, sdk.adsPlugin.adsAsked.Count);
        Assert.False(mask.enabled);
        Assert.Equal(1, resumed);
        Host.Step();
        // With no ad shown, the blocker is gone after a single step.
        Assert.Null(AdBlocker.Instance);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ResumeShowsNoAdBeforeTheBannerSceneOrOnceBoughtAndWaitsForAShownOne()
    {
        Blocker();
        int resumed = 0;
        Host.Build(() =>
        {
            new GameObject("MyGlobalManager").AddComponent<MyGlobalManager>().onAppResume.AddListener(() => resumed++);
            new GameObject("IapManager").AddComponent<IapManager>();
        });
        Host.LoadScene(GameConfigs.MAP_SCENE);
        // A second manager from a reloaded scene removes itself: a purchase is handled once.
        Host.Build(() => new GameObject("IapManager").AddComponent<IapManager>());
        Host.Step();
        // After one step only one IapManager remains, so the duplicate built after the scene load
        // has removed itself.
        Assert.Single(Object.FindObjectsOfType<IapManager>());

        // The build list puts the map scene at index 2. With the index at 3 a resume asks for
        // nothing; at 1 it asks for one.
        sdk.showBannerSceneIdx = 3;
        Resume();
        Assert.Empty(sdk.adsPlugin.adsAsked);
        sdk.showBannerSceneIdx = 1;
        sdk.FillAd(AdType.Interstitial);
        Resume();
        Assert.Single(sdk.adsPlugin.adsAsked);
        Host.Step();
        Assert.NotNull(AdBlocker.Instance);
        // The ad still shows: coming back again asks no second one.
        Resume();
        Assert.Single(sdk.adsPlugin.adsAsked);
        sdk.CloseAd(AdType.Interstitial);
        Host.Step();
        Assert.Null(AdBlocker.Instance);
        // A blocker with a picture fades out, then goes.
        Blocker(TestHost.NewSprite());
        // This resume asks the second ad. The resume after the NOADS purchase asks none, so the
        // count stays at 2.
        Resume();
        Host.Run(0.7f);
        Assert.Null(AdBlocker.Instance);

        sdk.CompletePurchase(Id("NOADS"));
        // Exactly one success log line shows the purchase was handled by a single manager.
        Assert.Single(Host.log.FindAll(l => l.StartsWith("Buy Successful")));
        Resume();
        Assert.Equal(2, sdk.adsPlugin.adsAsked.Count);
        // Five Resume calls were made, and onAppResume fired for each, including those that asked
        // no ad.
        Assert.Equal(5, resumed);
        Assert.Empty(Host.exceptions);
    }

    private class Intro : UIController
    {
        public int starts;

        public override void StartAnim()
        {
            starts++;
        }
    }

    /// <summary>
    /// Prefixes the key before mapping it, so "ALL" is looked up as "IAPID_ALL".
    /// </summary>
    private static string Id(string key)
    {
        return GameConfigs.GetIAPID("IAPID_" + key);
    }

    /// <summary>
    /// An application pause of false is what the game treats as coming back to the app.
    /// </summary>
    private static void Resume()
    {
        Host.ApplicationPause(false);
    }

    private static StoreManager OpenStore()
    {
        // Runs two seconds after opening so the window's scale animation is over before the caller
        // checks scales or clicks.
        StoreManager store = Singleton<PopWindowMgr>.Instance.Open<StoreManager>("Store", WindowAnimationType.ScaleFromCenter);
        Host.Run(2f);
        return store;
    }

    /// <summary>
    /// The mini store, opened by a click on the lock (after the last one has closed) or by itself.
    /// </summary>
    private static MiniStoreManager Mini(Button lockButton)
    {
        // Waits a second before clicking so an earlier mini store or store has finished closing.
        if (lockButton != null)
        {
            Host.Run(1f);
            TestHost.Click(lockButton);
        }
        Host.Step();
        // Found right after it appears and before the 0.6 seconds run, so callers can later check
        // whether this same object was destroyed.
        MiniStoreManager mini = Object.FindObjectOfType<MiniStoreManager>();
        Host.Run(0.6f);
        return mini;
    }

    // A lock as the scenes hold it: its own Image, and the lock picture with its button.
    private static LockIcon Lock(LockType type, string id, UIController controller = null)
    {
        return Host.Build(() =>
        {
            LockIcon icon = Scenes.UI<LockIcon>(id + "Lock", Scenes.canvas);
            icon.gameObject.AddComponent<Image>();
            icon.type = type;
            icon.id = id;
            icon.controller = controller;
            // The lock picture is a child button, so tests can click it or check activeSelf for
            // the locked state.
            icon.lockImage = TestHost.Btn("lock", icon.transform).gameObject;
            return icon;
        });
    }

    private static void Blocker(Sprite picture = null)
    {
        // Registered under the path the game loads the blocker from. Without a picture the panel
        // has no sprite; with one, the blocker fades before it goes.
        Host.RegisterPrefab("BHUG4007/Prefab/AdBlocker", () =>
        {
            GameObject blocker = Host.NewUI("AdBlocker");
            blocker.AddComponent<AdBlocker>();
            Scenes.UI<Image>("panel", blocker.transform).sprite = picture;
            return blocker;
        });
    }

    private static void Scene()
    {
        Host.Build(() =>
        {
            Scenes.CameraAndCanvas();
            new GameObject("IapManager").AddComponent<IapManager>();
        });
        // The popup windows and the mini store prefab are set up after the camera, canvas and
        // IapManager exist. The mini store's buttons are children of the window.
        TestHost.Windows();
        TestHost.Prefab<MiniStoreManager>("MiniStore", (m, c) =>
        {
            m.given = TestHost.Btn("given", c).GetComponent<Image>();
            m.getFree = TestHost.Btn("getFree", c);
            m.store = TestHost.Btn("store", c);
            m.close = TestHost.Btn("close2", c);
            m.full = TestHost.Btn("full", c);
            m.bg = Scenes.UI<Image>("miniBg", c);
        });
    }
}
