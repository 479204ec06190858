/*
 * Runs the dance level screen: an opening Spine animation plays, then five tool buttons appear.
 * Each press hands its action number to the ActionManager and becomes the current tool. FinishTool
 * marks that tool done, and FinishAction plays the action animation. Finish records level 3
 * progress and goes through the Loading scene to the map.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DanceUI : UIController
{
    public UnityEngine.UI.Button tool1;
    public UnityEngine.UI.Button tool2;
    public UnityEngine.UI.Button tool3;
    public UnityEngine.UI.Button tool4;
    public UnityEngine.UI.Button tool5;
    public SpriteRenderer bg;

    public Transform doneGroup;

    public GameObject block;

    /// <summary>
    /// This is 0 until a tool button is pressed and 1 to 5 after that; FinishTool uses it to pick
    /// both the done marker and the tool name.
    /// </summary>
    private int curToolIndex;

    public ActionManager actionManager;

    public Spine.Unity.SkeletonAnimation openAnim;


    public Transform role;

    public bool isfinish = false;

    public AudioClip bgm;

    public Spine.Unity.SkeletonAnimation phone;

    public static DanceUI Instance;

    protected override void Start()
    {
        base.Start();
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/Bg/L3_bg.png", (sp) => { bg.sprite = sp; });
        AudioManager.Instance.PlayBgMusic(bgm);
        // Set after the background load and music start; other components reach this screen
        // through Instance.
        Instance = this;
        isfinish = false;

        SetButtonState(false);
        SetDialogState(false);
        curToolIndex = 0;
        // Each button listener follows the same pattern: a click sound, a voice line for that
        // tool, ActionManager.SetAction with the button's number, then curToolIndex set to that
        // number.
        tool1.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level3/go go go"); 
            actionManager.SetAction(1);
            
            curToolIndex =1;
        });
        tool2.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level3/woo hoo");
            actionManager.SetAction(2);
            
            curToolIndex = 2;
        });
        tool3.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level3/yes,it is");
            actionManager.SetAction(3);
            
            curToolIndex = 3;
        });
        tool4.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level3/you did great");
            actionManager.SetAction(4);
            
            curToolIndex = 4;
        });
        tool5.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level3/you have skills"); 
            actionManager.SetAction(5);
            
            curToolIndex = 5;
        });
    }
    void ShowButton() {
        // Buttons scale to 0.8 over 0.5 s in a stagger: tool1 at once, then tool2 to tool5 after
        // 0.3, 0.5, 0.8 and 1.1 s.
        tool1.gameObject.transform.DOScale(0.8f, 0.5f);
        tool2.gameObject.transform.DOScale(0.8f, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(0.8f, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(0.8f, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(0.8f, 0.5f).SetDelay(1.1f);
    }
    public override void StartAnim()
    {
        base.StartAnim();
        StartOpenAnim();
    }
    public void StartOpenAnim() {
        
        StartCoroutine(PlayOpenSound());
        SetDialogState(true);
        openAnim.AnimationState.SetAnimation(0, "lv3_opening", false);
    }
    System.Collections.IEnumerator PlayOpenSound()
    {
        // The opening voice starts 0.4 s after StartOpenAnim, and the rest of the setup waits a
        // further 10 s, so it runs 10.4 s in.
        yield return new WaitForSeconds(0.4f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level3/opening animation");
        yield return new WaitForSeconds(10);
        
        SetDialogState(false);
        toolsPlate.popTools();
        ShowButton();
        backMap.gameObject.SetActive(true);
        store.gameObject.SetActive(true);
        moreGame.gameObject.SetActive(true);
        taskBoard.gameObject.SetActive(false);
        
        role.gameObject.SetActive(true);
        role.transform.DOLocalMoveX(0.8f, 1);
        // The opening animation slides out to x = 12 over 1 s and is deactivated only once that
        // tween completes.
        openAnim.transform.DOLocalMoveX(12, 1).OnComplete(() => {
            openAnim.gameObject.SetActive(false);
        });
    }

    public void FinishTool() {
        if (curToolIndex > 0)
        {
            // Done markers are matched by child order: curToolIndex 3 shows doneGroup child 2 and
            // reports "tool3".
            doneGroup.GetChild(curToolIndex-1).gameObject.SetActive(true);
            onToolDone("tool"+ curToolIndex);
            showToolParticles(UIEffect.position);
        }
       
    }
    protected override void LevelFinish()
    {
        block.SetActive(true);
        isfinish = true;
    }
    public void FinishAction() {
        // The action animation starts only after the role has reached x = 0.06, one second later.
        role.DOLocalMoveX(0.06f, 1).OnComplete(() => {
            actionManager.PlayActionAnimation();
        });
        isfinish = false;
        toolsPlate.hideTools();
        SetButtonState(false);
        phone.AnimationState.SetAnimation(0, "animation", true);
        // The background music is swapped only when GameManager has a non-empty Level3BGMpath;
        // otherwise the current music keeps playing.
        if (!string.IsNullOrEmpty(GameManager.Instance.Level3BGMpath))
        {
            AudioManager.Instance.StopBgMusic();
            AudioManager.Instance.PlayBgMusic(GameManager.Instance.Level3BGMpath);
        }
    }
    public void Finish() {
        StartCoroutine(LoadScene());
    }
    System.Collections.IEnumerator LoadScene() {
        GameManager.Instance.SetMaxLevel(3);
        GameManager.Instance.FinishLevel3 = true;
        LoadingManager.SCENE_NAME = "Map";
        levelDone();
        // Progress is saved and levelDone runs before the 2 s wait; the Loading scene then opens
        // with LoadingManager.SCENE_NAME already set to Map.
        yield return new WaitForSeconds(2);
        actionManager.progress.SetActive(false);
        GameManager.Instance.HomeTOMap = false;
        SceneManager.LoadSceneAsync("Loading");
    }
}
