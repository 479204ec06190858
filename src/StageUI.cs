/*
 * Controls the level's stage: it plays the opening, scales the five tools in one after another,
 * and unlocks the gated ones as others finish. Tools 2 and 5 start grey and undraggable;
 * FinishTool1 unlocks tool 2, and ShowRole finishes tool 4 and unlocks tool 5. Each tool's
 * OnFinished handler marks its slot in done, spins the task board and reports to onToolDone.
 * LevelFinish saves progress and loads the map through the loading scene, keeping the painted
 * object alive across the load. Other scripts reach the stage through the static Instance set in
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageUI : UIController
{
    public Button ok;
    public SkeletonAnimation musicSke;
    public SpriteRenderer music;
    public Image tool2Image;
    public Image tool5Image;
    public Animator role1;
    public Animator role2;
    public GameObject flower1_1;
    public GameObject flower1_2;
    public GameObject flower2_1;
    public GameObject flower2_2;
    public Animator open;
    /// <summary>
    /// Looked up by name in initTools; tool1 to tool5 set done[0] to done[4] when finished.
    /// </summary>
    private BaseTool tool1;
    private BaseTool tool2;
    private BaseTool tool3;
    private BaseTool tool4;
    private BaseTool tool5;



    public static StageUI Instance;
    /// <summary>
    /// The painted object shown on the stage; FinishTool3 hides the previous one, so only the
    /// latest stays active.
    /// </summary>
    private GameObject pre_clone;
    public SpriteRenderer bg;
    public SpriteRenderer border;
    public GameObject canvasBg;
    public RoleMakeUpManager role;
    /// <summary>
    /// Path of the last track chosen in ChangeMusic; the empty string means nothing has been
    /// chosen, and ChangeMusic then skips stopping it.
    /// </summary>
    private string cur_musicPath;
    protected override void Start()
    {
        base.Start();
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/Bg/border.png", (sprite) =>
        {
            border.sprite = sprite;
        },new Vector2(0.5f,0.5f));
        pre_clone = null;
        role.SetBowknot();
        role.Level5OpeningMakeUp();
        Instance = this;
        initTools();
        cur_musicPath = string.Empty;
        musicSke.gameObject.SetActive(false);
        SetButtonState(false);
        SetDialogState(false);
        // Confirms the chosen music: the button disables itself so it acts once, swaps the panels
        // back and finishes tool 2. PlaySelectedMusic replays cur_musicPath, which ChangeMusic
        // sets when it shows this button.
        ok.onClick.AddListener(delegate
        {
            ok.enabled = false;
            secondTool.hideTools(0,false);
            toolsPlate.popTools();
            tool2.finishTool();
            PlaySelectedMusic();

        });
        tool2Image.color = Color.gray;
        tool5Image.color = Color.gray;
    }

    public override void StartAnim()
    {
        base.StartAnim();
        ShowOpenAnim();
    }

    private void ShowOpenAnim()
    {
        SetDialogState(true);
        StartCoroutine(PlayOpenSound());
        open.Play("lv6_opening");
    }

    /// <summary>
    /// Stops the opening animator before tweening its transform away, then pops the tool plate and
    /// scales the tools in.
    /// </summary>
    public void OpenEnd()
    {
        open.enabled = false;
        toolsPlate.popTools();
        SetDialogState(false);
        SetButtonState(true);
        ShowButton();
        open.transform.DOLocalMoveX(12, 1);
        Debug.Log("MoveOver");
    }


    /// <summary>
    /// Starts the opening sound half a second after the opening animation begins.
    /// </summary>
    IEnumerator PlayOpenSound()
    {
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level6/opening animation");
    }

    protected override void InitToolName()
    {
        base.InitToolName();
        toolNames.Add("soundicon");
        toolNames.Add("musicicon");
        toolNames.Add("brushicon");
        toolNames.Add("girlsicon");
        toolNames.Add("hand_flowericon");
    }

    private void initTools()
    {
        tool1 = getTool("tool1");
        // done needs at least five entries; each handler sets its own slot before CheckFinish
        // reports the tool.
        tool1.OnFinished += delegate(BaseTool tool)
        {
            BoardEffect();
            done[0] = true;
            CheckFinish("tool1");
        };
        
        tool2 = getTool("tool2");
        tool2.OnFinished += delegate(BaseTool tool)
        {
            BoardEffect();
            done[1] = true;
            CheckFinish("tool2");
        };
        tool2.gameObject.GetComponent<UGUIDrag>().enabled = false;
        
        tool3 = getTool("tool3");
        tool3.OnFinished += delegate(BaseTool tool)
        {
            BoardEffect();
            done[2] = true;
            CheckFinish("tool3");
        };

        tool4 = getTool("tool4");
        tool4.OnFinished += delegate(BaseTool tool)
        {
            BoardEffect();
            done[3] = true;
            CheckFinish("tool4");
        };
        
        tool5 = getTool("tool5");
        tool5.OnFinished += delegate(BaseTool tool)
        {
            BoardEffect();
            done[4] = true;
            CheckFinish("tool5");
        };
        tool5.gameObject.GetComponent<UGUIDrag>().enabled = false;


    }

    /// <summary>
    /// Staggered scale-in: tool 5 starts 1.1 s after tool 1 and each tween lasts half a second, so
    /// the last one ends at 1.6 s.
    /// </summary>
    private void ShowButton()
    {
        tool1.gameObject.transform.DOScale(1, .5f);
        tool2.gameObject.transform.DOScale(1, .5f).SetDelay(.3f);
        tool3.gameObject.transform.DOScale(1, .5f).SetDelay(.5f);
        tool4.gameObject.transform.DOScale(1, .5f).SetDelay(.8f);
        tool5.gameObject.transform.DOScale(1, .5f).SetDelay(1.1f);
    }
    

    /// <summary>
    /// FastBeyond360 makes the board spin a full turn; a 360-degree target in the default mode is
    /// treated as its start rotation and would not move.
    /// </summary>
    private void BoardEffect()
    {
        taskBoard.transform.DOLocalRotate(new Vector3(0,0,360),1,RotateMode.FastBeyond360);
        ShowTaskBoardParticle(taskBoard.transform.position);
    }

    /// <summary>
    /// Tool 4 finishes only when role2's one-second slide completes, and only then does tool 5
    /// become draggable and lose its grey tint.
    /// </summary>
    public void ShowRole()
    {
        role1.gameObject.SetActive(true);
        role2.gameObject.SetActive(true);
        role1.transform.DOLocalMoveX(.25f, 1);
        role2.transform.DOLocalMoveX(.25f, 1).OnComplete(delegate
        {
            tool4.finishTool();
            tool5.gameObject.GetComponent<UGUIDrag>().enabled = true;
            tool5Image.color = Color.white;
        });
    }

    /// <summary>
    /// Shows the four flowers and plays the happy animations; EndAnim finishes tool 5 and returns
    /// the roles to standby five seconds later.
    /// </summary>
    public void SetHandFlower()
    {
        flower1_1.SetActive(true);
        flower1_2.SetActive(true);
        flower2_1.SetActive(true);
        flower2_2.SetActive(true);
        role1.Play("lv6_girls1_happy");
        role2.Play("lv6_girls2_happy");
        StartCoroutine(EndAnim());
    }

    IEnumerator EndAnim()
    {
        yield return new WaitForSeconds(5);
        tool5.finishTool();
        role1.Play("lv6_girls1_standby");
        role2.Play("lv6_girls2_standby");
    }

    /// <summary>
    /// Stops the general background music and the previously chosen track before playing the new
    /// one. E.g. index 2 plays the path ending in music2 and loops the Spine animation Music2.
    /// </summary>
    public void ChangeMusic(int index)
    {
        AudioManager.Instance.StopBgMusic();
        ok.gameObject.SetActive(true);
        ok.transform.DOScale(1, 1);
        if (cur_musicPath != string.Empty)
        {
            AudioManager.Instance.StopMusicByPath(cur_musicPath);
        }
        string path = "BHUG4007/Sound/Level6/music/music" + index;
        cur_musicPath = path;
        AudioManager.Instance.PlayBgMusic(path);
        musicSke.AnimationState.SetAnimation(0, "Music"+index, true);
    }

    /// <summary>
    /// Restarts the chosen track from the beginning and stores its path in GameManager's
    /// Level5BGMpath field.
    /// </summary>
    private void PlaySelectedMusic()
    {
        AudioManager.Instance.StopMusicByPath(cur_musicPath);
        AudioManager.Instance.PlayBgMusic(cur_musicPath);
        Singleton<GameManager>.Instance.Level5BGMpath = cur_musicPath;
    }

    /// <summary>
    /// Replaces the static music sprite with the animated skeleton and unlocks tool 2.
    /// </summary>
    public void FinishTool1()
    {
        tool1.finishTool();
        music.gameObject.SetActive(false);
        musicSke.gameObject.SetActive(true);
        tool2Image.color = Color.white;
        tool2.gameObject.GetComponent<UGUIDrag>().enabled = true;
    }
    
    /// <summary>
    /// Hides the current painted object before opening PaintWindow; one callback lowers this canvas
    /// to sorting order 1 and hides the roles, the other restores order 6 and shows them again.
    /// </summary>
    public void DragPaint()
    {
        if (pre_clone)
        {
            pre_clone.SetActive(false);   
        }
        Singleton<PopWindowMgr>.Instance.Open<PaintWindow>("PaintWindow", WindowAnimationType.ScaleFromCenter,null,delegate
        {
            GetComponent<Canvas>().sortingOrder = 1;
            role1.gameObject.SetActive(false);
            role2.gameObject.SetActive(false);
        },delegate
        {
            GetComponent<Canvas>().sortingOrder = 6;
            role1.gameObject.SetActive(true);
            role2.gameObject.SetActive(true);
        });
        
    }

    /// <summary>
    /// Clone comes from PaintWindow.OnClosed inactive and is shown here; the earlier clone is
    /// hidden but not destroyed.
    /// </summary>
    public void FinishTool3(GameObject Clone)
    {
        tool3.finishTool();
        Clone.SetActive(true);
        if (pre_clone != null)
        {
            pre_clone.SetActive(false);
        }

        pre_clone = Clone;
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
    /// Tools 1 and 2 get the small particle one unit above the music skeleton; every other name
    /// uses the UIEffect position.
    /// </summary>
    private void Show(string name)
    {
        if (name=="tool1"||name=="tool2")
        {
            ShowLittleToolParticle(musicSke.transform.position + new Vector3(0,1,0));   
        }
        else
        {
            showToolParticles(UIEffect.transform.position);
        }
    }

    protected override void LevelFinish()
    {
        levelDone();
        StartCoroutine(LoadScene());

    }

    /// <summary>
    /// Waits two seconds before loading. The painted object is detached from the canvas because
    /// DontDestroyOnLoad acts only on root objects, and Level6PaintObj must already exist from
    /// PaintWindow.
    /// </summary>
    IEnumerator LoadScene()
    {
        Singleton<GameManager>.Instance.SetMaxLevel(6);
        LoadingManager.SCENE_NAME = "Map";
        levelDone();
        yield return new WaitForSeconds(2);
        Singleton<GameManager>.Instance.HomeTOMap = false;
        AudioManager.Instance.StopBgMusic();
        SceneManager.LoadSceneAsync("Loading");
        Singleton<GameManager>.Instance.Level6PaintObj.transform.parent = null;
        DontDestroyOnLoad(Singleton<GameManager>.Instance.Level6PaintObj);
    }
}
