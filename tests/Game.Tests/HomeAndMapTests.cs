/*
 * Checks the home page, loading screen, story, the home's confirm and store windows, and the task
 * window. The tests click buttons, press keys and run the Host clock, then assert on active flags,
 * animation states, the scene reached, opened URLs, plugin calls and saved data. Each test starts
 * in a fresh world that has the pop-up prefabs and the scene loads wired. A sceneLoaded handler
 * builds the story's objects whenever the story scene loads, so every route that reaches it finds
 * a StoryManager.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Home page, story, the home's confirm windows and the task window.
/// </summary>
public class HomeAndMapTests
{
    /// <summary>
    /// A fresh world with the pop-up prefabs and the scenes the game loads.
    /// </summary>
    public HomeAndMapTests()
    {
        TestHost.Reset();
        Scenes.WireSceneLoads();
        TestHost.Windows();
        TestHost.WireLoadingAndMap();
        // Registered per test instance. It builds the story scene's objects on every load of that
        // scene, whether the load comes from the home page or from StoryFromLoading.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == GameConfigs.STORY_SCENE)
            {
                Story();
            }
        };
    }

    [Fact]
    public void HomeIntroThenPlayGoesThroughLoadingToTheStoryWithoutAnAd()
    {
        HomePage home = Scenes.HomePage();
        Host.Run(1.1f);
        Assert.True(TestHost.BgMusic().isPlaying);
        Assert.Equal("start", home.logo.currentState);
        Host.Run(2f);
        // At 3.1 s the intro is still on and the play button hidden; by 4.2 s the button shows and
        // the logo has moved to its Standby state.
        Assert.False(home.playBtn.gameObject.activeSelf);
        Host.Run(1.1f);
        Assert.True(home.playBtn.gameObject.activeSelf);
        Assert.Equal("Standby", home.logo.currentState);

        TestHost.Click(home.playBtn);
        // The click spawns the play-button particles under the canvas before the Loading scene is
        // reached.
        Assert.NotNull(Scenes.canvas.Find("particles_play_button(Clone)"));
        Assert.True(Host.RunUntil(() => TestHost.At("Loading"), 2.1f));
        Host.Step();
        // One frame into Loading the home music has stopped.
        Assert.False(TestHost.BgMusic().isPlaying);
        Assert.True(Host.RunUntil(() => TestHost.At(GameConfigs.STORY_SCENE), LoadingManager.delay + 0.1f));
        // This route from the home page to the story must not request any ad.
        Assert.Empty(PluginManager.Instance.adsPlugin.adsAsked);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void HomeWindowsPrivacyRateUsAndStore()
    {
        HomePage home = HomeShown();
        TestHost.Click(home.privacyBtn);
        // Exactly one URL is opened, and it mentions privacy.
        Assert.Contains("privacy", Assert.Single(Host.openedUrls));

        TestHost.Click(home.rateUs);
        // Opening the rate-us window hides the more-games button until the window chain ends.
        Assert.False(home.moreGame.gameObject.activeSelf);
        Host.Run(0.5f);
        TestHost.Click(TestHost.Window<RateUS>("RateUs").why);
        Host.Run(0.6f);
        // "why" closes the first window within 0.6 s and leads to RateUs2, whose rate button calls
        // the plugin once and closes it too.
        Assert.Null(GameObject.Find("RateUs"));
        TestHost.Click(TestHost.Window<RateUS>("RateUs2").rateUs);
        Assert.Equal(1, PluginManager.Instance.rateUsCalls);
        Host.Run(0.6f);
        Assert.Null(GameObject.Find("RateUs2"));
        // Closing by name passes over the window already gone.
        TestHost.Click(home.rateUs);
        Host.Run(0.5f);
        TestHost.Click(TestHost.Window<RateUS>("RateUs").why);
        Host.Run(0.6f);
        Singleton<PopWindowMgr>.Instance.Close("RateUs2");
        Host.Run(0.6f);
        Assert.Null(GameObject.Find("RateUs2"));

        TestHost.Click(home.rateUs);
        Host.Run(0.5f);
        TestHost.Click(TestHost.Window<RateUS>("RateUs").no);
        // "no" closes the window and at once brings the more-games button back.
        Assert.True(home.moreGame.gameObject.activeSelf);
        Host.Run(0.6f);

        TestHost.Click(home.store);
        Assert.False(home.moreGame.gameObject.activeSelf);
        Host.Run(2f);
        StoreManager store = TestHost.Window<StoreManager>("Store");
        // After 2 s the store's no-ads item is at full scale.
        Assert.Equal(1f, store.noAds.transform.localScale.x);
        TestHost.Click(store.closeBtn);
        Assert.True(home.moreGame.gameObject.activeSelf);
        // Opened with no animation, a window closes at once.
        Host.Run(0.6f);
        store = Singleton<PopWindowMgr>.Instance.Open<StoreManager>("Store");
        Host.Step();
        TestHost.Click(store.closeBtn);
        // No time is run after the click, so the window must be gone in the same frame.
        Assert.Null(GameObject.Find("Store"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void StorySkipsAndTimersThenAFirstRunGoesToLevelOne()
    {
        StoryManager story = StoryFromLoading();
        Button skip = story.skip.GetComponent<Button>();
        // Page 1 starts with the girl shown, page 2 hidden and no skip button; by 5 s the skip
        // button can be clicked.
        Assert.True(story.story1_girl.gameObject.activeSelf);
        Assert.False(story.story2_anim.gameObject.activeSelf || story.skip.activeSelf);
        Host.Run(5f);
        TestHost.Click(skip);
        Assert.False(story.story1_girl.gameObject.activeSelf || story.skip.activeSelf);
        Assert.True(story.story2_anim.gameObject.activeSelf && story.text2.gameObject.activeSelf);

        // Page 2 moves on by its own 12 s timer.
        Host.Run(11.9f);
        Assert.True(story.story2_anim.gameObject.activeSelf);
        Host.Run(0.1f);
        Assert.True(story.story3_anim.gameObject.activeSelf);
        // The third page sets the story text, which must begin with this phrase.
        Assert.StartsWith("On that same day", story.text.text);
        Host.Run(5f);
        TestHost.Click(skip);
        // With no level saved, skipping from page 3 leads through Loading to the first level
        // within 1.1 s plus the loading delay.
        Assert.True(Host.RunUntil(() => TestHost.At("Level1_MakeUp"), 1.1f + LoadingManager.delay + 0.1f));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void StoryGoesToTheMapOnceALevelIsSaved()
    {
        GameData.Instance.setMaxAvailableId(1);
        StoryFromLoading();
        // Without any skip the story plays for at least 46.9 s; with level 1 saved it then goes to
        // the map, not to the first level.
        Assert.False(Host.RunUntil(() => !TestHost.At(GameConfigs.STORY_SCENE), 46.9f));
        Assert.True(Host.RunUntil(() => TestHost.At(GameConfigs.MAP_SCENE), 0.2f + LoadingManager.delay + 0.1f));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ResetAndExitConfirmWindows()
    {
        // Three levels saved, so the reset has something to clear.
        GameData.Instance.setMaxAvailableId(3);
        HomePage home = HomeShown();
        Host.Build(() => new GameObject("GameKey").AddComponent<GameKey>());
        TestHost.Click(home.reset);
        BackWindow reset = TestHost.Window<BackWindow>("BackWindow");
        // The same BackWindow serves both confirms; its background sprite name tells which one is
        // open.
        Assert.Equal("ResetTheGame", reset.bg.sprite.name);
        Host.Run(0.5f);
        TestHost.Click(reset.yes);
        // Reloading from storage checks that the reset was saved, not only changed in memory;
        // afterwards only the first level can be clicked.
        GameData.Instance.loadDatas();
        Assert.Equal(0, GameData.Instance.MaxAvailableId);
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Singleton<GameManager>.Instance.levelClick);
        Host.Run(0.6f);

        // The back key asks before leaving; "no" closes and brings the more-games button back.
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        BackWindow exit = TestHost.Window<BackWindow>("BackWindow");
        Assert.Equal("LeaveTheGame", exit.bg.sprite.name);
        Assert.False(home.moreGame.gameObject.activeSelf);
        Host.Run(0.5f);
        TestHost.Click(exit.no);
        Assert.True(home.moreGame.gameObject.activeSelf);
        Host.Run(0.6f);
        Assert.True(exit == null);
        Host.PressKey(KeyCode.Escape);
        Host.Run(0.6f);
        // The second Escape opens the exit confirm again, and the game quits only once "yes" is
        // clicked.
        Assert.False(Host.quitCalled);
        TestHost.Click(TestHost.Window<BackWindow>("BackWindow").yes);
        Assert.True(Host.quitCalled);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TaskWindowShowsTheLevelsToolsAndTheFinishedOnes()
    {
        MakeUp level = TestHost.LevelOne();
        // The board can take up to 10 s of the level's opening to appear.
        Assert.True(Host.RunUntil(() => level.taskBoard.gameObject.activeInHierarchy, 10f));
        // As the mask and the potion report their tools done.
        level.FinishTool5();
        level.FinishTool1();
        Host.Run(1.1f);
        TestHost.Click(level.taskBoard.GetComponent<Button>());
        TaskWindow task = TestHost.Window<TaskWindow>("TaskWindow");
        Image[] icons = { task.tool1, task.tool2, task.tool3, task.tool4, task.tool5 };
        Assert.Equal(new[] { "bottle_icon", "glove_icon", "tweezers_icon", "facecream_icon", "facial_mask_icon" }, icons.Select(i => i.sprite.name));
        GameObject[] done = { task.done1, task.done2, task.done3, task.done4, task.done5 };
        // Done marks follow the tool numbers, not the order of the Finish calls: tools 1 and 5 are
        // finished, so only done1 and done5 are shown.
        Assert.Equal(new[] { true, false, false, false, true }, done.Select(d => d.activeSelf));
        Assert.Empty(Host.exceptions);
    }

    private static HomePage HomeShown()
    {
        HomePage home = Scenes.HomePage();
        // Runs 4.1 s of the home intro before returning, so the tests click the home buttons after
        // it.
        Host.Run(4.1f);
        return home;
    }

    private static StoryManager StoryFromLoading()
    {
        Singleton<GameManager>.Instance.HomeTOMap = true;
        LoadingManager.SCENE_NAME = GameConfigs.STORY_SCENE;
        Host.LoadScene("Loading");
        // With HomeTOMap set and SCENE_NAME pointing at the story, loading the Loading scene must
        // reach the story within its delay plus 0.1 s; the extra Step lets the story's objects
        // start before the test reads them.
        Assert.True(Host.RunUntil(() => TestHost.At(GameConfigs.STORY_SCENE), LoadingManager.delay + 0.1f));
        Host.Step();
        return UnityEngine.Object.FindObjectOfType<StoryManager>();
    }

    private static void Story()
    {
        // The story's page 2 text starts hidden, and skip is wired to ClickSkip the way the scene
        // wires it.
        Host.Build(() =>
        {
            Scenes.CameraAndCanvas();
            StoryManager s = new GameObject("StoryManager").AddComponent<StoryManager>();
            s.story1_sky = TestHost.Spine("sky");
            s.story1_girl = TestHost.Spine("girl");
            s.story2_anim = TestHost.Spine("story2");
            s.story3_anim = TestHost.Spine("story3");
            s.story1_bg = TestHost.NewRenderer("bg1");
            s.story2_bg = TestHost.NewRenderer("bg2");
            s.text = Scenes.UI<Text>("text", Scenes.canvas);
            s.text2 = Scenes.UI<Text>("text2", Scenes.canvas);
            s.text2.gameObject.SetActive(false);
            Button skip = TestHost.Btn("skip", Scenes.canvas);
            skip.onClick.AddListener(s.ClickSkip);
            s.skip = skip.gameObject;
            s.bgm = Resources.Load<AudioClip>("BHUG4007/Sound/OpenStory/bg");
        });
    }
}
