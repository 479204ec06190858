/*
 * Keeps cross-level state in one singleton: which map levels can be clicked, the makeup, hair and
 * outfit choices for levels 1 to 3, the level 5 arrow index, background music paths, and the level
 * 6 colour and paint object. The choices are plain indexes, and ResetDress clears them together.
 * SetMaxLevel records progress in GameData and opens the levels up to it, while Reset clears both
 * choices and progress back to level 0. AdAreaHeight gives the height to keep free for ads, which
 * drops to zero once ads are removed by purchase.
 */
using System.Collections.Generic;
using UnityEngine;
public class GameManager : Singleton<GameManager>
{
    #region level
    /// <summary>
    /// One flag per level, seven in all; SetLevelClickState rewrites every entry, so the list
    /// length fixes how many levels the map tracks.
    /// </summary>
    [HideInInspector]
    public List<bool> levelClick = new List<bool>()
    {
        true,true,true,true,true,true,true
    };
    #endregion

    #region Level1
    /// <summary>
    /// 当前选中眼妆颜色
    /// </summary>
    [HideInInspector]
    public int eyeFigureIndex;
    /// <summary>
    /// 当前选中眼妆眼影
    /// </summary>
    [HideInInspector]
    public int eyelightIndex;

    /// <summary>
    /// 当前选中口红颜色
    /// </summary>
    [HideInInspector]
    public int lipColorIndex;

    /// <summary>
    /// 当前选中口红造型
    /// </summary>
    [HideInInspector]
    public int lipFigureIndex;

    /// <summary>
    /// 当前选中口红样式
    /// </summary>
    [HideInInspector]
    public int lipStyleIndex;

    /// <summary>
    /// 当前选中腮红
    /// </summary>
    [HideInInspector]
    public int blusherIndex;
    /// <summary>
    /// 当前选中Face Paint
    /// </summary>
    [HideInInspector]
    public int facePaintIndex;
    /// <summary>
    /// 眼影贴图
    /// </summary>
    [HideInInspector]
    public Texture eyeshadowTexture;
    #endregion

    #region Level2
    [HideInInspector]
    public int bowknotIndex;//蝴蝶结
    [HideInInspector]
    public int hairColorIndex;//发色
    #endregion

    #region Level3
    [HideInInspector]
    public int dressUpIndex;//上装
    [HideInInspector]
    public int dressDownIndex;//下装
    [HideInInspector]
    public int dressIndex;//裙装
    [HideInInspector]
    public int shoesIndex;//鞋子
    [HideInInspector]
    public int bagIndex;//包包
    #endregion

    #region Level5
    [HideInInspector]
    public int curArrowIndex;
    #endregion

    #region play gift
    [HideInInspector]
    public int newLevelIndex;
    [HideInInspector]
    public bool FinishLevel3;
    [HideInInspector]
    public string Level3BGMpath;
    [HideInInspector]
    public string Level5BGMpath;
    #endregion

    #region Level6
    [HideInInspector]
    public Color Level6BGColor;
    [HideInInspector]
    public GameObject Level6PaintObj;
    #endregion

    [HideInInspector]
    public bool gameFinish;
    public bool HomeTOMap;
    /// <summary>
    /// Puts every per-level choice back to its first option; curArrowIndex starts at 1 rather than
    /// 0, and Level6BGColor goes back to a fixed dark colour.
    /// </summary>
    void ResetDress()
    {
        eyelightIndex = 0;
        eyeFigureIndex = 0;
        lipColorIndex = 0;
        lipFigureIndex = 0;
        lipStyleIndex = 0;
        blusherIndex = 0;
        hairColorIndex = 0;
        facePaintIndex = 0;
        bowknotIndex = 0;

        dressUpIndex = 0;
        dressDownIndex = 0;
        dressIndex = 0;
        shoesIndex = 0;
        bagIndex = 0;
        eyeshadowTexture = null;

        curArrowIndex = 1;

        Level3BGMpath = string.Empty;
        Level5BGMpath = string.Empty;
        Level6BGColor = new Color(0.19215687f, 0.03137255f, 0.050980393f);
        Level6PaintObj = null;

    }
    /// <summary>
    /// Full restart: clears the choices, sets the stored max level to 0 so only level 0 stays
    /// clickable, and clears the finish flags; HomeTOMap is left unchanged.
    /// </summary>
    public void Reset()
    {
        ResetDress();
        GameData.Instance.setMaxAvailableId(0);
        SetLevelClickState(0);

        gameFinish = false;
        curArrowIndex = 1;
        newLevelIndex = 0;

        FinishLevel3 = false;
    }
  
    /// <summary>
    /// Private so that Singleton&lt;GameManager&gt; controls creation; unlike Reset it does not
    /// touch GameData, and levelClick keeps its all-true default until SetLevelClickState runs.
    /// </summary>
    private GameManager()
    {
        ResetDress();
        gameFinish = false;
        HomeTOMap = true;
        newLevelIndex = 0;

        FinishLevel3 = false;
    }

    /// <summary>
    /// Makes levels 0 through level clickable and locks the rest; e.g. level 2 gives
    /// true,true,true,false,false,false,false. A negative level locks all of them, and a level of 6
    /// or more opens all of them.
    /// </summary>
    public void SetLevelClickState(int level)
    {
        for (int i = 0; i < levelClick.Count; i++)
        {
            if (i <= level)
            {
                levelClick[i] = true;
            }
            else
            {
                levelClick[i] = false;
            }
        }

    }

    /// <summary>
    /// Progress only moves forward: a levelId at or above the stored maximum becomes the new
    /// maximum and is reported in newLevelIndex, while a lower, replayed level sets newLevelIndex
    /// to 0. E.g. with max 3, levelId 4 gives newLevelIndex 4 with levels 0 to 4 clickable, and
    /// levelId 2 gives 0. Reaching 6 marks the game finished.
    /// </summary>
    public void SetMaxLevel(int levelId)
    {
        if (levelId >= GameData.Instance.MaxAvailableId)
        {
            newLevelIndex = levelId;
            GameData.Instance.setMaxAvailableId(levelId);
            SetLevelClickState(levelId);
            if(levelId==6)
            {
                gameFinish = true;
            }
        }
        else
        {
            newLevelIndex = 0;
        }
    }
    /// <summary>
    /// 100 while ads can show, 0 once PluginManager reports them removed by purchase.
    /// </summary>
    public static float AdAreaHeight
    {
        get
        {
            if (PluginManager.Instance.IsAdRemovedByIAP)
            {
                return 0;
            }
            else
            {
                return 100;
            }
        }
    }
}
