/*
 * Runs the first makeover level. Start sets up music, background and tools, then StartOpenAnim
 * chains the opening Spine animation, the girl sliding in, and GirlAction, which pops the tool
 * plate. Each tool's OnFinished handler marks its slot in done and reports through CheckFinish to
 * onToolDone. LevelFinish records progress, hides the tools and starts the ending coroutine, which
 * loads the Loading scene about twelve seconds later. The static Instance lets other level
 * objects, such as PotionManager, reach FinishTool1 and FinishTool5.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MakeUp : UIController
{
    private BaseTool tool1;
    private BaseTool tool2;
    private BaseTool tool3;
    private BaseTool tool4;
    private BaseTool tool5;

    public GameObject tooth;
    public GameObject eyeBrow;

    public Animator girl;
    public SkeletonAnimation drinkAnim;
    public SkeletonAnimation openAnim;

    public AudioClip bgMusic;
    public SpriteRenderer bg;
    public string path;

    public static MakeUp Instance;
    protected override void Start()
    {
        base.Start();
        AudioManager.Instance.PlayBgMusic(bgMusic, true);
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, (sprite) =>
        {
            bg.sprite = sprite;
        });
        // Instance is assigned before initTools and the opening animation run, so any later
        // callback that goes through MakeUp.Instance finds this object.
        Instance = this;
        eyeBrow.SetActive(false);
        SetButtonState(false);
        SetDialogState(false);
        initTools();
        StartOpenAnim();
    }
    public void StartOpenAnim()
    {
        StartCoroutine(PlayOpenSound());
        SetDialogState(true);
        // The chained callbacks fix the order. The opening clip completes, then it slides away
        // while the girl's parent slides to x 0 over one second. Only after that slide does the
        // dialog line appear and GirlAction start.
        openAnim.AnimationState.SetAnimation(0, "lv.1_opening", false).Complete += delegate
        {
            openAnim.transform.DOLocalMoveX(-10f, 1f);
            SetDialogState(false);
            girl.gameObject.SetActive(true);
            girl.transform.parent.DOLocalMoveX(0, 1f).OnComplete
            (
                () =>
                {
                    StartCoroutine(GirlAction());
                    text.text = "Oh no! My vampire features are showing up again, cover it, cover it!";
                    SetDialogState(true);
                }
            );
        };
    }
    /// <summary>
    /// Timeline from the start: girl animation at 0 s, voice line at 0.4 s, tools popped and
    /// buttons enabled at 5.4 s, eyebrow shown at 7.4 s.
    /// </summary>
    IEnumerator GirlAction()
    {
        girl.Play("lv1_o2");
        yield return new WaitForSeconds(0.4f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level1/vampire features", 1, 0);

        yield return new WaitForSeconds(5f);
        // ShowButton is subscribed before popTools so the staggered scale-in runs when the plate
        // reports its pop.
        toolsPlate.OnPopTools += ShowButton;
        toolsPlate.popTools();
        SetButtonState(true);
        SetDialogState(false);
        yield return new WaitForSeconds(2f);
        eyeBrow.SetActive(true);
    }
    public void EndingAnim()
    {
        StartCoroutine(PlayEndSound());
    }
    IEnumerator PlayOpenSound()
    {
        yield return new WaitForSeconds(0.4f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level1/opening animation", 1, 0);
    }
    /// <summary>
    /// Timeline after the call: a 1 s wait, then the girl slides out to x 12 while the opening
    /// object slides back to x 0 and shows the dialog on arrival. The ending sound plays at 1.2 s,
    /// the clip's completion calls levelDone, and the Loading scene starts at 12.2 s.
    /// </summary>
    IEnumerator PlayEndSound()
    {
        yield return new WaitForSeconds(1);
        girl.transform.DOLocalMoveX(12, 1f);
        openAnim.transform.DOLocalMoveX(0, 1f).OnComplete
        (
        () =>
        {
            SetDialogState(true);
        }
        );
        text.text = "Oh wow! My skin is so soft. I feel so good about myself and I’ll look great with Mike.";
        SetButtonState(false);
        openAnim.AnimationState.SetAnimation(0, "lv.1_ending", false).Complete += delegate
        {
            levelDone();
            SetDialogState(false);
        };
        yield return new WaitForSeconds(0.2f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level1/ending animation", 1, 0);

        yield return new WaitForSeconds(11f);
        Singleton<GameManager>.Instance.HomeTOMap = false;
        // LevelFinish has already set LoadingManager.SCENE_NAME to "Map" before this load.
        SceneManager.LoadSceneAsync("Loading");
    }
    protected override void InitToolName()
    {
        base.InitToolName();
        toolNames.Add("bottle_icon");
        toolNames.Add("glove_icon");
        toolNames.Add("tweezers_icon");
        toolNames.Add("facecream_icon");
        toolNames.Add("facial_mask_icon");
    }
    /// <summary>
    /// Tool n writes done[n-1] and passes a name to CheckFinish, which forwards it unchanged to
    /// onToolDone.
    /// </summary>
    void initTools()
    {
        tool1 = getTool("tool1");
        tool1.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[0] = true;
            CheckFinish("too1");
        };
        tool2 = getTool("tool2");
        tool2.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[1] = true;
            CheckFinish("tool2");
        };
        tool3 = getTool("tool3");
        tool3.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[2] = true;
            CheckFinish("too3");
        };
        tool4 = getTool("tool4");
        tool4.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[3] = true;
            CheckFinish("too4");
        };
        tool5 = getTool("tool5");
        tool5.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[4] = true;
            CheckFinish("too5");
        };
    }
    /// <summary>
    /// The delays are 0, 0.3, 0.5, 0.8 and 1.1 s, each with a 0.5 s tween, so the five tools finish
    /// growing at 0.5, 0.8, 1.0, 1.3 and 1.6 s.
    /// </summary>
    void ShowButton()
    {
        tool1.gameObject.transform.DOScale(1, 0.5f);
        tool2.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(1, 0.5f).SetDelay(1.1f);
    }
    void BoardEffect()
    {
        // FastBeyond360 makes the rotation to 360 degrees a full spin. Without it the target
        // matches the start angle and the board would not turn.
        taskBoard.transform.DOLocalRotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360);
        ShowTaskBoardParticle(taskBoard.transform.position);
    }
    /// <summary>
    /// Called by PotionManager after the third pour. It plays the drink animations, and when the
    /// water clip completes it hides that clip, calls finishTool on tool1 and hides the tooth
    /// object.
    /// </summary>
    public void FinishTool1()
    {
        girl.Play("lv1_drink");
        drinkAnim.gameObject.SetActive(true);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Common/Drink", 1, 1.3f);
        drinkAnim.AnimationState.SetAnimation(0, "water_9", false).Complete += delegate
        {
            girl.Play("lv1_lv4_happy");
            drinkAnim.gameObject.SetActive(false);
            tool1.finishTool();
            tooth.SetActive(false);
        };
    }
    /// <summary>
    /// There is no animation wait here: the tool is finished first, then the happy state plays.
    /// </summary>
    public void FinishTool5()
    {
        tool5.finishTool();
        Instance.girl.Play("lv1_lv4_happy");
    }
    public void CheckFinish(string name)
    {
        onToolDone(name);
    }
    /// <summary>
    /// This override and EndParticle both ignore name and show the same particles at UIEffect's
    /// position.
    /// </summary>
    protected override void ToolFinishEvent(string name)
    {
        showToolParticles(UIEffect.transform.position);
    }
    protected override void EndParticle(string name)
    {
        showToolParticles(UIEffect.transform.position);
    }
    /// <summary>
    /// The max level and map flag are stored before EndingAnim starts the coroutine that later
    /// loads the next scene.
    /// </summary>
    protected override void LevelFinish()
    {
        Singleton<GameManager>.Instance.SetMaxLevel(1);
        Singleton<GameManager>.Instance.HomeTOMap = false;
        LoadingManager.SCENE_NAME = "Map";
        toolsPlate.hideTools(0);
        EndingAnim();
    }
    /// <summary>
    /// Affects tools 1 to 4. It whitens or greys each tool's first child image and toggles its
    /// UGUIDrag, so the look and the draggability change together.
    /// </summary>
    public void SetToolState(bool isEnable)
    {
        if (isEnable)
        {
            tool1.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            tool1.GetComponent<UGUIDrag>().enabled = true;
            tool2.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            tool2.GetComponent<UGUIDrag>().enabled = true;
            tool3.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            tool3.GetComponent<UGUIDrag>().enabled = true;
            tool4.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            tool4.GetComponent<UGUIDrag>().enabled = true;
        }
        else
        {
            tool1.transform.GetChild(0).GetComponent<Image>().color = Color.gray;
            tool1.GetComponent<UGUIDrag>().enabled = false;
            tool2.transform.GetChild(0).GetComponent<Image>().color = Color.gray;
            tool2.GetComponent<UGUIDrag>().enabled = false;
            tool3.transform.GetChild(0).GetComponent<Image>().color = Color.gray;
            tool3.GetComponent<UGUIDrag>().enabled = false;
            tool4.transform.GetChild(0).GetComponent<Image>().color = Color.gray;
            tool4.GetComponent<UGUIDrag>().enabled = false;
        }
    }
}
