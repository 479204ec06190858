/*
 * Base for a level's UI: it gathers the tools under toolsPlate, tracks which tools are finished
 * and drives the end-of-level sequence, while subclasses supply the level-specific reactions
 * through virtual hooks. Start wires each tool's enable check to checkToolsEnable, and wires the
 * back, task board and store buttons to popup windows. Each distinct tool name passed to
 * onToolDone is counted once. Reaching m_toolsTotalCount starts EndEvent, which calls EndParticle
 * and then LevelFinish; any earlier tool runs ToolFinishEvent instead. replay resets the finished
 * state so tools can be counted again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class UIController : MonoBehaviour
{
    public Transform UIEffect;

    public ToolsPlate toolsPlate;

    public SecondTools secondTool;

    public RectTransform taskBoard;

    /// <summary>
    /// Number of distinct finished tools that ends the level; it is not derived here from the tools
    /// collected in initTools, so it must be set in the Inspector or by a subclass.
    /// </summary>
    public int m_toolsTotalCount;

    private int m_toolsFinishedCount;

    public Button backMap;

    public Button store;

    public GameObject moreGame;

    public Text text;

    public Transform dialogBg;

    public int GetFinishTooCount
    {
        get { return m_toolsFinishedCount; }
    }
    protected float delay_time;
    protected string soundPath;

    protected string levelname;
    public string GetLevelName { get { return levelname; } }
    private List<BaseTool[]> m_toolsList = new List<BaseTool[]>();
    public int toolsTotalCount { get { return m_toolsTotalCount; } }

    /// <summary>
    /// Tool names marked finished; this is the lookup that keeps onToolDone from counting the same
    /// tool twice.
    /// </summary>
    private Dictionary<string, bool> m_toolsFinishedDic = new Dictionary<string, bool>();
    protected Canvas canvas;
    private bool m_isLevelDone = false;

    public bool isLevelDone { get { return m_isLevelDone; } }
    protected List<string> toolNames = new List<string>();

    protected List<bool> done = new List<bool>();

    public List<BaseTool[]> toolsList
    { get { return m_toolsList; } }

    protected void SetDialogState(bool state)
    {
        dialogBg.gameObject.SetActive(state);
        text.gameObject.SetActive(state);
    }

    protected void SetButtonState(bool state)
    {
        backMap.gameObject.SetActive(state);
        store.gameObject.SetActive(state);
        taskBoard.gameObject.SetActive(state);
        moreGame.gameObject.SetActive(state);
    }

    public virtual void StartAnim()
    {

    }

    protected virtual void Start()
    {
        toolNames.Clear();
        done.Clear();
        InitToolName();
        canvas = GetComponent<Canvas>();
        // Without a tools plate no tools are collected, so getTool returns null and
        // ToolsOnLevelDone does nothing.
        if (toolsPlate != null)
        {
            toolsPlate.OnPopTools += OnShowTools;

            initTools();
        }

        // These listeners read levelname, toolNames and done when clicked, so values a subclass
        // sets after Start are still used.
        backMap.onClick.AddListener (() => 
            {
                BackWindow window = Singleton<PopWindowMgr>.Instance.Open<BackWindow>("BackWindow", WindowAnimationType.ScaleFromCenter);
                window.SetBgAndClick(BackType.Map, levelname);
            });
        taskBoard.gameObject.GetComponent<Button>().onClick.AddListener (() => 
            {
                AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/UI/button36");
                TaskWindow taskWindow = Singleton<PopWindowMgr>.Instance.Open<TaskWindow>("TaskWindow", WindowAnimationType.ScaleFromCenter);
                taskWindow.SetIcon (toolNames, done);
            });
		store.onClick.AddListener (() => 
		{
			Singleton<PopWindowMgr>.Instance.Open<StoreManager>("Store", WindowAnimationType.ScaleFromCenter);
		});
    }

    /// <summary>
    /// The base version fills done with five false flags and adds no names; overrides supply
    /// toolNames and their matching flags for TaskWindow.SetIcon.
    /// </summary>
    protected virtual void InitToolName ()
    {
        done.Add (false);
        done.Add (false);
        done.Add (false);
        done.Add (false);
        done.Add (false);
    }
    private void initTools()
    {
        BaseTool[] tools = toolsPlate.GetComponentsInChildren<BaseTool>();
        AddTools(tools);
    }

    private void AddTools(BaseTool[] tools)
    {
        foreach (BaseTool tool in tools)
        {
            // Every tool asks checkToolsEnable whether it may be used; the base answers true for
            // all, and subclasses override it to gate tools.
            tool.toolEnableCheckHandler += checkToolsEnable;
        }
        m_toolsList.Add(tools);
    }

   
    public virtual bool checkToolsEnable(BaseTool tool)
    {
        return true;
    }

    public BaseTool getTool(string name)
    {
        // Walks the arrays in the order they were added and returns the first tool whose toolName
        // matches exactly, or null when none does.
        foreach (BaseTool[] toolArr in m_toolsList)
        {
            foreach (BaseTool tool in toolArr)
            {
                if (tool.toolName.Equals(name))
                {
                    return tool;
                }
            }
        }
        return null;
    }

    protected virtual void OnShowTools()
    {

    }

    protected void showToolParticles(Vector3 pos)
    {
        AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/UI/shiny");
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("BHUG4007/Particle/1toolstar"));
        // Parents the effect to the root object named Canvas without keeping its world pose, then
        // moves it to pos in world space.
        go.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        go.transform.position = pos;
    }

    protected void ShowTaskBoardParticle (Vector3 pos)
    {
        GameObject go = GameObject.Instantiate (Resources.Load<GameObject> ("BHUG4007/Particle/particles_taskboard"));
        go.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        go.transform.position = pos;
    }

    protected void ShowLittleToolParticle(Vector3 pos)
    {
        AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/UI/shiny");
        GameObject go = GameObject.Instantiate (Resources.Load<GameObject> ("BHUG4007/Particle/toolshine"));
        go.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        go.transform.position = pos;
    }

    public virtual void levelDone()
    {
        // The finish sounds and particles come once a level; replay clears the flag.
        if(!m_isLevelDone)
        {
            m_isLevelDone = true;
            AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/UI/magicfinish", 1f, 0.5f);
            AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/UI/heart", 1f, 0.5f);
            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("BHUG4007/Particle/particles_finishlevel"));
            go.transform.SetParent(GameObject.Find("/Canvas").transform, false);
            go.name = "particles_finishlevel";
        }

    }

    public void ToolsOnLevelDone()
    {
        foreach(BaseTool[] toolArray in m_toolsList)
        {
            foreach(BaseTool tool in toolArray)
            {
                tool.OnLevelDone();
            }
        }
    }

    protected virtual void onToolDone(string toolName)
    {
        // A repeat report for the same tool returns here, so the count stays at one per tool name.
        if( isToolFinished (toolName))
            return;
        Debug.Log("toolDone-------------------->" + toolName);
        m_toolsFinishedDic[toolName] = true;
        m_toolsFinishedCount++;
        // For example, with m_toolsTotalCount 3, the first two distinct tools call ToolFinishEvent
        // and the third starts EndEvent instead.
        if (m_toolsFinishedCount == m_toolsTotalCount)
        {
            Debug.Log ("Finish");
            StartCoroutine (EndEvent (toolName));
        }
        else
        {
            ToolFinishEvent (toolName);
        }
    }

    protected virtual void LevelFinish ()
    {

    }

    protected virtual void EndParticle (string name)
    {
        
    }
    private IEnumerator EndEvent(string name)
    {
        // EndParticle fires one second after the last tool and LevelFinish one second after that,
        // about two seconds in all.
        yield return new WaitForSeconds(1.0f);
        EndParticle (name);
        yield return new WaitForSeconds (1.0f);
        LevelFinish ();
    }

    protected virtual void ToolFinishEvent(string name)
    {
        
    }

    public bool isToolFinished(string toolName)
    {
        if( m_toolsFinishedDic.ContainsKey (toolName) && m_toolsFinishedDic[toolName])
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public virtual void replay()
    {
        // Clears the finish state so onToolDone counts from zero again and levelDone can replay
        // its effects; the tool lists and done flags are kept.
        m_isLevelDone = false;
        m_toolsFinishedDic.Clear();
        m_toolsFinishedCount = 0;
    }
}
