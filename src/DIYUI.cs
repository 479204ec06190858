/*
 * Runs the level-5 dress-up screen. After an opening animation it reveals the tool buttons. When a
 * tool completes, the role is updated, a slot in done is marked, the task board spins and
 * onToolDone is told through CheckFinish. Pop-up windows call back through the static Instance,
 * FluorescentWindow into FinishTool4 and HandFlowerWindow into FinishTool5, so Start must have run
 * first. tool4 stays gray and undraggable until FinishTool2, and tool6 takes the place of tool5
 * once FinishTool5 runs. LevelFinish saves progress and loads the Loading scene.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// DIY界面逻辑
/// </summary>
public class DIYUI : UIController
{

    /// <summary>
    /// tool1 to tool5 are looked up by name in initTools. tool6 is public and never looked up, so
    /// it has to be assigned on the component.
    /// </summary>
    BaseTool tool1;
    BaseTool tool2;
    BaseTool tool3;
    BaseTool tool4;
    BaseTool tool5;
    public BaseTool tool6;
    /// <summary>
    /// 裙子动画
    /// </summary>
    public Animator girl;
    /// <summary>
    /// 女孩
    /// </summary>
    public Level5RoleDress role;
    /// <summary>
    /// Set in Start; the pop-up windows reach this screen through it.
    /// </summary>
    public static DIYUI Instance;

    protected override void Start()
    {
        base.Start();
        girl.GetComponent<RoleMakeUpManager>().Level5OpeningMakeUp();
        Instance = this;
        // Buttons and dialog start hidden; PlayOpenSound turns the dialog on and off again and
        // enables the buttons when it ends.
        SetButtonState(false);
        SetDialogState(false);
        initTools();
    }

    public override void StartAnim()
    {
        base.StartAnim();
        StartOpenAnim();
    }

    /// <summary>
    /// 开头动画
    /// </summary>
    public void StartOpenAnim()
    {
        StartCoroutine(PlayOpenSound());
        SetDialogState(true);
        girl.Play("lv5_opening");
    }

    IEnumerator PlayOpenSound()
    {
        // Timeline: the sound plays at 0.4 s, and 7.5 s later (7.9 s from the start) the girl
        // slides out while the role slides in.
        yield return new WaitForSeconds(.4f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level5/opening animation");
        yield return new WaitForSeconds(7.5f);
        girl.transform.DOLocalMoveX(-10, 1).OnComplete(() =>
        {
            // The girl is deactivated only once her one-second slide has finished.
            girl.gameObject.SetActive(false);
        });
        role.transform.DOLocalMoveX(1, 1);
        SetDialogState(false);
        SetButtonState(true);
        // ShowButton is subscribed before popTools is called, so it is already in place when
        // OnPopTools fires.
        toolsPlate.OnPopTools += ShowButton;
        toolsPlate.popTools();
    }


    /// <summary>
    /// 初始化工具提示池
    /// </summary>
    protected override void InitToolName()
    {
        base.InitToolName();
        //蝴蝶结          0
        toolNames.Add("bowknot_icon");
        //衣服          1
        toolNames.Add("clothing_icon");
        //鞋子          2
        toolNames.Add("shoes_icon");
        //闪光笔          3
        toolNames.Add("flicker_icon");
        //小球          4
        toolNames.Add("handball_icon");
    }

    void initTools()
    {
        // Each handler marks its own slot in done: tool1→0, tool2→1, tool3→2, tool4→3, tool6→4.
        // tool5 gets no handler and is reported from FinishTool5 instead.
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
            CheckFinish("too3");
        };
        tool4 = getTool("tool4");
        tool4.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[3] = true;
            CheckFinish("too4");
        };
        // tool4 starts gray and undraggable; FinishTool2 turns it white and enables dragging, so
        // tool4 can only be used after tool2.
        tool4.transform.GetChild(0).GetComponent<Image>().color = Color.gray;
        tool4.GetComponent<UGUIDrag>().enabled = false;
        tool5 = getTool("tool5");
        // FinishTool5 is what activates tool6; this handler only fires after that.
        tool6.OnFinished += delegate (BaseTool tool)
        {
            BoardEffect();
            done[4] = true;
            CheckFinish("tool6");
        };
    }

    /// <summary>
    /// Both this override and EndParticle route through Show, so the choice of effect is made in
    /// one place.
    /// </summary>
    protected override void ToolFinishEvent(string name)
    {
        Show(name);
    }



    protected override void EndParticle(string name)
    {
        Show(name);
    }

    /// <summary>
    /// Picks the effect by tool name. tool1 and tool6 get particles on the role, tool5 gets none,
    /// and every other name shows the generic particles at UIEffect.
    /// </summary>
    void Show(string name)
    {
        if (name == "tool1")
            role.ShowBowknotParticle();
        else if (name == "tool6")
            role.ShowHandParticle();
        else if (name == "tool5")
            return;
        else
            showToolParticles(UIEffect.transform.position);
    }

    public void CheckFinish(string name)
    {
        onToolDone(name);
    }

    protected override void LevelFinish()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        // Progress is saved and levelDone runs before the 2-second wait; the scene load only
        // starts after it.
        Singleton<GameManager>.Instance.SetMaxLevel(5);
        Singleton<GameManager>.Instance.FinishLevel3 = false;
        LoadingManager.SCENE_NAME = "Map";
        levelDone();
        yield return new WaitForSeconds(2f);
        Singleton<GameManager>.Instance.HomeTOMap = false;
        SceneManager.LoadSceneAsync("Loading");
    }

    void ShowButton()
    {
        Debug.Log("Show Button5");
        // Buttons scale in one after another with delays of 0, 0.3, 0.5, 0.8 and 1.1 s, each
        // taking 0.5 s, so tool5 settles at 1.6 s. tool6 is not part of this.
        tool1.gameObject.transform.DOScale(1f, 0.5f);
        tool2.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.3f);
        tool3.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.5f);
        tool4.gameObject.transform.DOScale(1f, 0.5f).SetDelay(0.8f);
        tool5.gameObject.transform.DOScale(1f, 0.5f).SetDelay(1.1f);
    }


    void BoardEffect()
    {
        // FastBeyond360 turns the 0→360 target into a full spin instead of no movement.
        taskBoard.transform.DOLocalRotate(new Vector3(0, 0, 360f), 1, RotateMode.FastBeyond360);
        ShowTaskBoardParticle(taskBoard.transform.position);
    }

    #region 6个任务

    /// <summary>
    /// index is passed straight to SetBowknot to choose the bow.
    /// </summary>
    public void FinishTool1(int index)
    {
        tool1.finishTool();
        role.SetBowknot(index);
    }

    public void FinishTool2()
    {
        tool2.finishTool();
        role.ChangeClothes();
        // Unlocks tool4, which initTools left gray and undraggable.
        tool4.transform.GetChild(0).GetComponent<Image>().color = Color.white;
        tool4.GetComponent<UGUIDrag>().enabled = true;
    }

    public void FinishTool3()
    {
        tool3.finishTool();
        role.ChangeShoes();
    }

    /// <summary>
    /// Takes the box cloned by FluorescentWindow, places it and shrinks it to 0.4, then drops it to
    /// local y -62 over 2 s. Only after the drop are tool4 finished, the spray sound stopped and
    /// the box destroyed.
    /// </summary>
    public void FinishTool4(GameObject box)
    {
        box.GetComponent<BoxManager>().ShowTopAnim();
        box.transform.localPosition = new Vector3(204, 141, 1);
        box.transform.localScale = new Vector3(0.4f, 0.4f, 1);
        box.transform.DOLocalMoveY(-62, 2f).OnComplete(() =>
        {
            tool4.finishTool();
            //完成闪光笔
            role.flicker.gameObject.SetActive(true);
            AudioManager.Instance.StopMusicByPath("BHUG4007/Sound/Level5/Spray");
            GameObject.Destroy(box);
        });
    }

    public void FinishTool5()
    {
        // Reported before tool6 appears. Show returns early for tool5, so the small particle at
        // tool6 is the only visible effect.
        CheckFinish("tool5");
        tool6.gameObject.SetActive(true);
        tool5.gameObject.SetActive(false);
        //出现粒子
        ShowLittleToolParticle(tool6.transform.position);
    }

    public void FinishTool6()
    {
        role.SetFlower();
        // tool6 is not finished here; that waits for Tool6End.
        role.GetComponent<Animator>().Play("LV5_twirl");
    }

    public void Tool6End()
    {
        tool6.finishTool();
    }

    #endregion
}
