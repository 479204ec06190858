/*
 * Runs the home screen. Start sends a screen event, and after 1 second ShowLogo plays the logo
 * sound and animation. After 2 more seconds ShowBtn scales in the play button, shows the logo
 * button and wires the other buttons. Play disables itself, spawns particles, sets the target
 * scene name and loads the Loading scene 2 seconds later. The rate and store popups hide the
 * more-games button while open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class HomePage : MonoBehaviour
{
    public Animator logo;
    public Animator play;
    public Button playBtn;
    public Button logoBtn;
    public Button privacyBtn;
    public Button rateUs;
    public Button store;
    public Button reset;
    public MoreGameButton moreGame;
    void Start()
    {
        EventHelper.sendScreenEvent(EventHelper.ScreenName_Home, false);

        StartCoroutine(ShowLogo());
        // Stopping before playing makes repeated taps restart the logo sound instead of layering
        // it.
        logoBtn.onClick.AddListener(() => {
            AudioManager.Instance.StopSoundEffect("ELVOTEC4007/Sound/Home/logo");
            AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/Home/logo", 1, 0);
        });
    }

    IEnumerator ShowLogo()
    {
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/Home/logo", 1, 0);
        logo.gameObject.transform.DOScale(0.9f, 1f);
        logo.Play("start");
        StartCoroutine(ShowBtn());
    }

    IEnumerator ShowBtn()
    {
        yield return new WaitForSeconds(2f);
        logo.Play("Standby");
        play.transform.DOScale(1, 1).OnComplete(() => {
            play.Play("newAnimation");
            // The play button becomes active only when its scale tween completes.
            playBtn.gameObject.SetActive(true);
        });
        logoBtn.gameObject.SetActive(true);
        // InitBtn runs once, about 3 seconds after Start, so each listener is added a single time.
        InitBtn();
    }

    void InitBtn()
    {
        //开始按钮
        playBtn.onClick.AddListener(() => {
            // Disabling the Button blocks further clicks, so the scene load is started only once.
            playBtn.enabled = false;
            ClickPlay();
        });

        //隐私按钮
        privacyBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/UI/button");
            // Opens the privacy page outside the app.
            Application.OpenURL("https://www.studio.example/privacy/");
        });

        //打分按钮
        rateUs.onClick.AddListener(() => {
            AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/UI/button");
            // The first callback hides moreGame and the third shows it again; the final flag is
            // false here and true for the store popup.
            Singleton<PopWindowMgr>.Instance.Open<RateUS>("RateUs", WindowAnimationType.ScaleFromCenter, () => {
                MoreGameState(false);
            }, null,()=> {
                MoreGameState(true);
            }, false);
        });

        //store按钮
        store.onClick.AddListener(() => {
            Singleton<PopWindowMgr>.Instance.Open<StoreManager>("Store", WindowAnimationType.ScaleFromCenter, () => {
                MoreGameState(false);
            }, null,()=> {
                MoreGameState(true);
            },true);
        });

        //reset按钮
        reset.onClick.AddListener(() => {
            BackWindow backWindow = Singleton<PopWindowMgr>.Instance.Open<BackWindow>("BackWindow", WindowAnimationType.ScaleFromCenter, null, null, null, false);
            // The reset window is configured with BackType.Reset and an empty string.
            backWindow.SetBgAndClick(BackType.Reset, string.Empty);
        });
    }

    void ClickPlay()
    {
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/UI/button");
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/Home/play", 1,0.1f);
        GameObject obj = Instantiate(Resources.Load<GameObject>("ELVOTEC4007/Particle/particles_play_button"));
        obj.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        obj.transform.position = playBtn.transform.position;
        // The target scene name is stored before the Loading scene is opened.
        LoadingManager.SCENE_NAME = "StoryPage";
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(2f);
        // HomeTOMap is set just before the Loading scene is requested, 2 seconds after the click.
        Singleton<GameManager>.Instance.HomeTOMap = true;
        SceneManager.LoadSceneAsync("Loading");
    }


    public void MoreGameState(bool isShow)
    {
        moreGame.gameObject.SetActive(isShow);
    }
}
