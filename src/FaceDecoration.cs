/*
 * Runs a face-makeup level. An opening Spine animation plays first; when it completes, the
 * animation and character slide aside, the tool plate pops, and five tool buttons scale in one
 * after another. Each tool's finish handler spins the task board, sets its slot in done, reports
 * through CheckFinish and plays a happy animation on the character. Windows and drag tools reach
 * this object through Instance, and call FinishTool1, FinishTool2, FinishTool3 and FinishTool5 to
 * apply choices stored on GameManager to makeUpRole. LevelFinish records level 4 and loads the
 * Loading scene after two seconds.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class FaceDecoration : UIController
{
    /// <summary>
    /// tool1 to tool5 are looked up by name in initTools; tool6 is assigned in the inspector.
    /// </summary>
    private BaseTool tool1;
    private BaseTool tool2;
    private BaseTool tool3;
    private BaseTool tool4;
    private BaseTool tool5;
    /// <summary>
    /// Shown in place of tool1 by FinishTool1; its completion fills done[0].
    /// </summary>
    public BaseTool tool6;
    /// <summary>
    /// HairColorItem activates this button and scales it up; its click handler shrinks it back to
    /// zero.
    /// </summary>
    public Button hairColorOkBtn;
    public RoleMakeUpManager makeUpRole;
    /// <summary>
    /// Written by HairColorTool before the colour list opens, and read by the OK handler to decide
    /// which tool to finish.
    /// </summary>
    public FaceType type;
    public GameObject hairColorGroup;
    public GameObject blusherGroup;
    public GameObject mask;
    public SkeletonAnimation openAnim;
    /// <summary>
    /// Static handle used by the windows and tools; it is assigned in Start, so it is null until
    /// this object's Start has run.
    /// </summary>
    public static FaceDecoration Instance;
    //开始
    protected override void Start()
    {
        base.Start();
        Instance = this;
        // Buttons and dialog stay hidden until the opening animation completes.
        SetButtonState(false);
        SetDialogState(false);
        initTools();
        // Closes the second tool panel, brings back the tool plate and hides the button. A Hair
        // type finishes tool6, which fills done[0]; any other type finishes tool4, which fills
        // done[3].
        hairColorOkBtn.onClick.AddListener(() =>
        {
            secondTool.hideTools();
            toolsPlate.popTools();
            hairColorOkBtn.transform.localScale = Vector3.zero;
            if (type == FaceType.Hair)
            {
                tool6.finishTool();
            }
            else
            {
                tool4.finishTool();
            }
        });
    }
    public override void StartAnim()
    {
        base.StartAnim();
        StartOpenAnim();
    }
    public void StartOpenAnim()
    {
        // The sound coroutine runs alongside the animation and plays its effect 0.4 s after the
        // animation starts.
        StartCoroutine(PlayOpenSound());
        SetDialogState(true);
        // Complete fires when track 0 finishes the non-looping "lv4_opening". Only then do both
        // objects slide over one second, ShowButton is hooked to the plate's pop event and the
        // plate pops, so the buttons appear after the plate.
        openAnim.AnimationState.SetAnimation(0, "lv4_opening", false).Complete += delegate (Spine.TrackEntry obj)
        {
            openAnim.gameObject.transform.DOLocalMoveX(12, 1);
            makeUpRole.gameObject.transform.DOLocalMoveX(1, 1);
            toolsPlate.OnPopTools += ShowButton;
            toolsPlate.popTools();

            SetDialogState(false);
            SetButtonState(true);
        };
    }
    private IEnumerator PlayOpenSound()
    {
        yield return new WaitForSeconds(0.4f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level4/opening animation");
    }
    protected override void InitToolName()
    {
        // Appends five icon names to the list the base class builds.
        base.InitToolName();
        toolNames.Add("comb_icon");
        toolNames.Add("eyeshadow_icon");
        toolNames.Add("lipstick_icon");
        toolNames.Add("blusher_icon");
        toolNames.Add("facepainting_icon");
    }
    /// <summary>
    /// 初始化tools
    /// </summary>
    private void initTools()
    {
        tool1 = getTool("tool1");
        // Slot 0 of done is filled when tool6 finishes, not tool1, because FinishTool1 swaps tool1
        // out for tool6.
        tool6.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[0] = true;
            CheckFinish("too1");
            makeUpRole.gameObject.GetComponent<Animator>().Play("lv1_lv4_happy");
        };

        tool2 = getTool("tool2");
        tool2.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[1] = true;
            CheckFinish("tool2");
            makeUpRole.gameObject.GetComponent<Animator>().Play("lv1_lv4_happy");
        };

        tool3 = getTool("tool3");
        tool3.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[2] = true;
            CheckFinish("too3");
            makeUpRole.gameObject.GetComponent<Animator>().Play("lv1_lv4_happy");
        };

        tool4 = getTool("tool4");
        tool4.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[3] = true;
            CheckFinish("too4");
            makeUpRole.gameObject.GetComponent<Animator>().Play("lv1_lv4_happy");
        };

        tool5 = getTool("tool5");
        tool5.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[4] = true;
            CheckFinish("tool5");
            makeUpRole.gameObject.GetComponent<Animator>().Play("lv1_lv4_happy");
        };
    }
    /// <summary>
    /// The scale-ins start at 0, 0.3, 0.5, 0.8 and 1.1 s, and each lasts 0.5 s, so the last button
    /// is full size at 1.6 s.
    /// </summary>
    private void ShowButton()
    {
        tool1.gameObject.transform.DOScale(1, 0.5f);
        tool2.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(1, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(1, 0.5f).SetDelay(1.1f);
    }
    private void BoardEffect()
    {
        // LocalAxisAdd adds a full 360° turn to the current rotation, so the board ends at its
        // starting angle and spins again on every call.
        taskBoard.transform.DOLocalRotate(new Vector3(0, 0, 360), 1f, RotateMode.LocalAxisAdd);
        ShowTaskBoardParticle(taskBoard.transform.position);
    }
    /// <summary>
    /// Does not call finishTool; it only hides tool1 and shows tool6, which the OK button later
    /// finishes.
    /// </summary>
    public void FinishTool1()
    {
        tool1.gameObject.SetActive(false);
        tool6.gameObject.SetActive(true);
    }
    public void FinishTool2()
    {
        // Applies the eye choices stored on GameManager, then finishes tool2, which runs its
        // handler and sets done[1].
        makeUpRole.SetEyeShadow(GameManager.Instance.eyeshadowTexture);
        makeUpRole.SetEyeFigure(GameManager.Instance.eyeFigureIndex);
        makeUpRole.SetEyeLight(GameManager.Instance.eyelightIndex);
        tool2.finishTool();
    }
    public void FinishTool3()
    {
        tool3.finishTool();
        // A non-zero style index wins over figure, and figure wins over colour. For example, style
        // 0 with figure 3 loads figure sprites for index 3 with the last argument false;
        // lipColorIndex is used only when both are 0.
        if (GameManager.Instance.lipStyleIndex != 0)
        {
            makeUpRole.SetLip(GameManager.Instance.lipStyleIndex, GameConfigs.GetStreamPath("BHUG4007/Level4/smallmouthstyle/smallmouthstyleup_", GameManager.Instance.lipStyleIndex), GameConfigs.GetStreamPath("BHUG4007/Level4/smallmouthstyle/smallmouthstyledown_", GameManager.Instance.lipStyleIndex), true);
        }
        else if (GameManager.Instance.lipFigureIndex != 0)
        {
            makeUpRole.SetLip(GameManager.Instance.lipFigureIndex, GameConfigs.GetStreamPath("BHUG4007/Level4/smallmouthfigure/smallmouthfigureup_", GameManager.Instance.lipFigureIndex), GameConfigs.GetStreamPath("BHUG4007/Level4/smallmouthfigure/smallmouthfiguredown_", GameManager.Instance.lipFigureIndex), false);
        }
        else
        {
            makeUpRole.SetLipColor(GameManager.Instance.lipColorIndex);
        }
    }
    /// <summary>
    /// FacePaintingWindow calls this after the fifth stamp. It hides the mask, applies the painted
    /// design, and finishes tool5 one second later.
    /// </summary>
    public void FinishTool5()
    {
        mask.SetActive(false);
        makeUpRole.SetFacePaint(GameManager.Instance.facePaintIndex);
        StartCoroutine(Tool5Particle());
    }
    private IEnumerator Tool5Particle()
    {
        yield return new WaitForSeconds(1f);
        tool5.finishTool();
    }
    /// <summary>
    /// 当tool完成交互
    /// </summary>
    /// <param name="name"></param>
    public void CheckFinish(string name)
    {
        // Forwards the tool name to the base class's onToolDone.
        onToolDone(name);
    }
    protected override void ToolFinishEvent(string name)
    {
        // Both this hook and EndParticle show tool particles at UIEffect's position.
        showToolParticles(UIEffect.transform.position);
    }
    protected override void EndParticle(string name)
    {
        showToolParticles(UIEffect.transform.position);
    }
    /// <summary>
    /// 在工具完成后
    /// </summary>
    protected override void LevelFinish()
    {
        // Saves level 4 as reached and sets "Map" as the loading target before the scene change.
        GameManager.Instance.SetMaxLevel(4);
        LoadingManager.SCENE_NAME = "Map";
        toolsPlate.hideTools();
        levelDone();
        // The two-second wait leaves time for levelDone's effects to play before the Loading scene
        // starts.
        StartCoroutine(LoadScene());
    }
    private IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(2.0f);
        // HomeTOMap is cleared just before the Loading scene loads.
        GameManager.Instance.HomeTOMap = false;
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Loading");
    }
}
