/*
 * Runs the dress-up level. Start publishes the static Instance, hides buttons and dialog and
 * subscribes to the five tools. StartAnim plays the opening Spine animation, and its completion
 * pops the tool plate and brings in the role. Each tool's OnFinished marks its slot in done, spins
 * the task board and reports to onToolDone; ToolFinishEvent and EndParticle then spawn particles
 * at the matching body part. LevelFinish records progress and loads the Loading scene after a
 * delay.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DressUp : UIController
{
    private BaseTool tool1;
    private BaseTool tool2;
    private BaseTool tool3;
    private BaseTool tool4;
    private BaseTool tool5;

    public RoleDressManager role;
    public SkeletonAnimation openAnim;
    public GameObject phoneCol;
    public SkeletonAnimation phoneAnim;
    /// <summary>
    /// Set in Start; DressTool, HairWindow and PhoneWindow reach this level through it.
    /// </summary>
    public static DressUp Instance;

    protected override void Start()
    {
        base.Start();
        Instance = this;
        SetButtonState(false);
        SetDialogState(false);
        initTools();
    }
    public override void StartAnim()
    {
        base.StartAnim();

        StartOpenAnim();
    }

    public void StartOpenAnim()
    {

        StartCoroutine(PlayOpenSound());
        SetDialogState(true);
        // The Complete callback runs when the non-looping opening ends. ShowButton is subscribed
        // just before popTools, so the tools scale in when the plate reports them popped.
        openAnim.AnimationState.SetAnimation(0, "lv2_opening", false).Complete += delegate (TrackEntry x)
        {
            openAnim.transform.DOLocalMoveX(-10, 1);

            toolsPlate.OnPopTools += ShowButton;
            toolsPlate.popTools();
            SetButtonState(true);
            SetDialogState(false);
            role.gameObject.SetActive(true);
            role.transform.DOLocalMoveX(0.18f, 1);
        };

    }

    /// <summary>
    /// Plays the opening sound 0.4 s after StartOpenAnim starts the animation.
    /// </summary>
    IEnumerator PlayOpenSound()
    {
        yield return new WaitForSeconds(0.4F);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level2/opening animation");
    }


    protected override void InitToolName()
    {
        base.InitToolName();
        toolNames.Add("hair_band");
        toolNames.Add("clothes");
        toolNames.Add("shoes");
        toolNames.Add("hand_flower");
        toolNames.Add("handphone");
    }

    /// <summary>
    /// 初始化工具
    /// </summary>
    private void initTools()
    {
        // getTool looks tools up by these names; done indices 0–4 follow tool1–tool5.
        tool1 = getTool("tool1");
        tool1.OnFinished += delegate (BaseTool tool)
         {
             BoardEffect();
             done[0] = true;
             CheckFinish("tool1");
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
            CheckFinish("tool3");
        };

        tool4 = getTool("tool4");
        tool4.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[3] = true;
            CheckFinish("tool4");
        };

        tool5 = getTool("tool5");
        tool5.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[4] = true;
            CheckFinish("tool5");
        };

    }

    /// <summary>
    /// Scales each tool to full size over 0.5 s, starting at 0, 0.3, 0.5, 0.8 and 1.1 s so they
    /// appear in turn.
    /// </summary>
    private void ShowButton()
    {
        tool1.gameObject.transform.DOScale(1,0.5f);
        tool2.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(1, 0.5f).SetDelay(1.1f);
    }
    
    /// <summary>
    /// One full turn of the task board plus a particle burst at its position.
    /// </summary>
    private void BoardEffect()
    {
        taskBoard.transform.DOLocalRotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360);
        ShowTaskBoardParticle(taskBoard.transform.position);
    }

    /// <summary>
    /// Called when the hair popup closes; finishes tool1 and switches the role's hair slots.
    /// </summary>
    public void FinishTool1()
    {
        tool1.finishTool();
        role.ChangeHair();
    }

    public void FinihsTool2()
    {
        tool2.finishTool();
    }

    public void FinihsTool3()
    {
        tool3.finishTool();
    }

    public void FinihsTool4()
    {
        tool4.finishTool();
    }

    /// <summary>
    /// Finishes the phone tool with the track chosen in PhoneWindow. The path is stored on
    /// GameManager so LoadScene can stop it later, the background music is replaced by that track
    /// looping, and the phone collider gives way to the phone animation.
    /// </summary>
    public void FinihsTool5(string path)
    {
        tool5.finishTool();
        Singleton<GameManager>.Instance.Level3BGMpath = path;
        AudioManager.Instance.StopBgMusic();
        phoneCol.SetActive(false);
        phoneAnim.gameObject.SetActive(true);
        AudioManager.Instance.PlayBgMusic(path, true);
    }


    public void CheckFinish(string name)
    {
        onToolDone(name);
    }

    protected override void ToolFinishEvent(string name)
    {
        Show(name);
    }
    protected override void EndParticle(string name)
    {
        Show(name);
    }
    /// <summary>
    /// tool3 gets a small effect slightly left of the shoes, tool1 gets one at the hair, and every
    /// other tool gets the general effect at UIEffect.
    /// </summary>
    private void Show(string name)
    {
        if (name == "tool3")
        {
            ShowLittleToolParticle(role.shoes.transform.position - new Vector3(0.5f, 0, 0));
        }
        else if (name == "tool1")
        {
            ShowLittleToolParticle(role.hair.transform.position);
        }
        else
        {
            showToolParticles(UIEffect.transform.position);
        }
    }
    /// <summary>
    /// 关卡完成
    /// </summary>
    protected override void LevelFinish()
    {
        // Records level 2 as reached and sets Map as LoadingManager's scene name, then hides the
        // tools and runs the shared completion.
        Singleton<GameManager>.Instance.SetMaxLevel(2);
        LoadingManager.SCENE_NAME = "Map";

        toolsPlate.hideTools(0f);
        levelDone();

        StartCoroutine(LoadScene());
    }

    /// <summary>
    /// After 2 s, stops the stored phone track if there is one, clears HomeTOMap and loads the
    /// Loading scene.
    /// </summary>
    private IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(2f);
        if (!string.IsNullOrEmpty(Singleton<GameManager>.Instance.Level3BGMpath))
        {
            AudioManager.Instance.StopMusicByPath(Singleton<GameManager>.Instance.Level3BGMpath);
        }
        Singleton<GameManager>.Instance.HomeTOMap = false;
        SceneManager.LoadSceneAsync("Loading");
    }
}
