/*
 * Drives the level-select map scene. Start loads the background, opens a rating prompt on every
 * third visit, wires the home button to a BackWindow, sets up the level buttons from GameManager
 * flags and places the arrow at curArrowIndex. Tapping a level disables all level buttons and
 * fills m_pathNodes with waypoints, and Move tweens the arrow through them one at a time. When no
 * waypoints are left, the new position is saved to GameManager and ChangScene zooms the map and
 * loads the level through the Loading scene.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapManager : MonoBehaviour
{
    public Button homeBtn;

    /// <summary>
    /// Static, so it survives scene reloads and counts map visits across the session.
    /// </summary>
    private static int Count = 0;
    public List<Sprite> levelBtnBg = new List<Sprite>();
    public List<Button> levelBtns = new List<Button>();
    public MoreGameButton moreGame;

    public RectTransform arrow;
    public Sprite before;
    public Sprite after;

    //show the arrows position
    private List<Vector2> arrowPos = new List<Vector2>();


    /// <summary>
    /// 1-based level the arrow stands on (1 to 7); arrowPos[cur_level - 1] is its point.
    /// </summary>
    private int cur_level;

    public Animator map;

    public GameObject levelGroup;
    public GameObject buildingGroup;
    public Transform castle;
    public SpriteRenderer bg;

    //walk on the arrows_list
    private List<Vector2> movePos = new List<Vector2>();

    private List<Vector2> m_pathNodes = new List<Vector2>();

    public AudioClip bgMusic;

    private void Awake()
    {
        AudioManager.Instance.PlayBgMusic(bgMusic, true);
    }

    // Use this for initialization
    private void Start()
    {
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/Bg/map.png",
        (sprite) =>
        {
            bg.sprite = sprite;
        });
        EventHelper.sendScreenEvent(EventHelper.ScreenName_Map);
        Count++;
        if (Count >= 3)
        {
            // Example: on the third visit Count reaches 3, the prompt opens and Count returns to
            // 0, so visits 6, 9 and so on open it again. The callbacks hide the more-games button
            // around the prompt and then show it again.
            Singleton<PopWindowMgr>.Instance.Open<RateUS>
            ("RateUs", WindowAnimationType.ScaleFromCenter, () =>
            {
                moreGame.gameObject.SetActive(false);
            }, null, () =>
            {
                moreGame.gameObject.SetActive(true);
            }, false);

            Count = 0;
        }

        homeBtn.onClick.AddListener(() =>
        {
            BackWindow window = Singleton<PopWindowMgr>.Instance.Open<BackWindow>
            ("BackWindow", WindowAnimationType.ScaleFromCenter);
            window.SetBgAndClick(BackType.Home);
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
        });

        InitLevelBtn();
        // The arrow sprite switches once MaxAvailableId reaches 2.
        if (GameData.Instance.MaxAvailableId >= 2)
        {
            arrow.gameObject.GetComponent<Image>().sprite = after;
        }
        else
        {
            arrow.gameObject.GetComponent<Image>().sprite = before;
        }
        InitPos();
        cur_level = Singleton<GameManager>.Instance.curArrowIndex;
        // curArrowIndex must be in 1..7, because the seven-entry arrowPos is indexed with
        // curArrowIndex - 1, and InitPos must already have filled it.
        arrow.anchoredPosition = arrowPos[Singleton<GameManager>.Instance.curArrowIndex - 1];
        // The flag is cleared after use, so the ending sound and map animation play on one visit
        // only.
        if (Singleton<GameManager>.Instance.FinishLevel3)
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level3/ending map");
            map.gameObject.SetActive(true);
            buildingGroup.SetActive(false);
            Singleton<GameManager>.Instance.FinishLevel3 = false;
        }
    }

    private void InitPos()
    {
        // One anchored position per level, index = level - 1.
        arrowPos.Add(new Vector2(-127f, -226f));
        arrowPos.Add(new Vector2(73.4f, -97.4f));
        arrowPos.Add(new Vector2(-40.5f, -34.1f));
        arrowPos.Add(new Vector2(-157f, 50f));
        arrowPos.Add(new Vector2(39f, 154f));
        arrowPos.Add(new Vector2(-31f, 265f));
        arrowPos.Add(new Vector2(-152f, 339f));

        // movePos repeats arrowPos with an extra waypoint at index 5, between levels 5 and 6, so
        // there level 6 is index 6 and level 7 is index 7.
        movePos.Add(new Vector2(-127f, -226f));
        movePos.Add(new Vector2(73.4f, -97.4f));
        movePos.Add(new Vector2(-40.5f, -34.1f));
        movePos.Add(new Vector2(-157f, 50f));
        movePos.Add(new Vector2(39f, 154f));
        movePos.Add(new Vector2(88.5f, 165f));
        movePos.Add(new Vector2(-31f, 265f));
        movePos.Add(new Vector2(-152f, 339f));
    }

    private void MoveArrow(int toLevel, string scenename)
    {
        // One walk at a time: once a level is chosen, no level button takes another tap.
        foreach (Button btn in levelBtns)
        {
            btn.enabled = false;
        }
        // Tapping the level the arrow already stands on skips the walk and goes straight to the 2
        // second scene change.
        if (toLevel == cur_level)
        {
            StartCoroutine(ChangScene(scenename, 2f));
        }
        else
        {
            int start = Mathf.Min(cur_level, toLevel);
            int end = Mathf.Max(cur_level, toLevel);

            m_pathNodes.Clear();
            if ((cur_level <= 5 && toLevel >= 6) || (cur_level >= 6 && toLevel <= 5))
            {
                // Example, 4 to 7: start 4, end 7, indices 3..7 of movePos, five nodes ending
                // on level 7's point.
                for (int i = start - 1; i <= end; i++)
                {
                    m_pathNodes.Add(movePos[i]);
                }
            }
            else
            {
                // Same-side example, 2 to 4: indices 1..3 of arrowPos, the points of levels 2, 3
                // and 4. The first node is where the arrow already is, so the first tween covers
                // no distance.
                for (int i = start - 1; i < end; i++)
                {
                    m_pathNodes.Add(arrowPos[i]);
                }
            }

            // Nodes are always gathered from low to high level. Example, 7 to 4: reversing makes
            // the walk start at level 7's point and end at level 4's.
            if (toLevel < cur_level)
            {
                m_pathNodes.Reverse();
            }
            StartCoroutine(Move(toLevel, scenename));
        }
    }

    private IEnumerator Move(int toLevel, string sceneName)
    {
        // Each call takes one node, tweens there for 0.5 s at constant speed, then starts a new
        // coroutine for the rest, so n nodes take n × 0.5 s.
        if (m_pathNodes.Count > 0)
        {
            Vector2 node = m_pathNodes[0];
            m_pathNodes.RemoveAt(0);
            // Stops any running arrow tween without completing it, so two tweens never compete for
            // its position.
            arrow.DOKill(false);
            yield return arrow.DOAnchorPos(node, 0.5f).SetEase(Ease.Linear).WaitForCompletion();
            StartCoroutine(Move(toLevel, sceneName));
        }
        else
        {
            // Saving the index lets the next map visit place the arrow on this level in Start.
            cur_level = toLevel;
            Singleton<GameManager>.Instance.curArrowIndex = toLevel;
            StartCoroutine(ChangScene(sceneName, 2f));
        }
    }

    private void InitLevelBtn()
    {
        SetBtnEnable();

        // Each handler shows the pressed sprite, and MoveArrow disables every level button at once,
        // so a second tap cannot start another walk and scene load.
        levelBtns[0].onClick.AddListener(delegate
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            MoveArrow(1, "Level1_MakeUp");
            levelBtns[0].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
            levelBtns[0].enabled = false;
            EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[0]);
        });

        levelBtns[1].onClick.AddListener(delegate
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            MoveArrow(2, "Level2_DressUp");
            levelBtns[1].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
            levelBtns[1].enabled = false;
            EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[1]);
        });

        levelBtns[2].onClick.AddListener(delegate
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            MoveArrow(3, "Level3_Dance");
            levelBtns[2].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
            levelBtns[2].enabled = false;
            EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[2]);
        });

        levelBtns[3].onClick.AddListener(delegate
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            MoveArrow(4, "Level4_FaceDecoration");
            levelBtns[3].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
            levelBtns[3].enabled = false;
            EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[3]);
        });

        levelBtns[4].onClick.AddListener(delegate
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            MoveArrow(5, "Level5_DIY");
            levelBtns[4].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
            levelBtns[4].enabled = false;
            EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[4]);
        });

        levelBtns[5].onClick.AddListener(delegate
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            MoveArrow(6, "Level6_Stage");
            levelBtns[5].enabled = false;
            levelBtns[5].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
            EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[5]);
        });

        levelBtns[6].onClick.AddListener(delegate
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
            MoveArrow(7, "Level7_Dance");
            levelBtns[6].enabled = false;
            levelBtns[6].gameObject.GetComponent<Image>().sprite = levelBtnBg[2];
            EventHelper.sendScreenEvent(EventHelper.LevelScreenNames[6]);
        });
    }

    private IEnumerator ChangScene(string sceneName, float delay)
    {
        // The zoom and the castle slide take 1 s, and both callers pass a delay of 2 s, so the
        // zoom ends before HomeTOMap is set and the load starts.
        levelGroup.transform.DOScale(1.2f, 1f);
        buildingGroup.transform.DOScale(1.2f, 1f);
        castle.DOScale(1.2f, 1f);
        castle.DOLocalMove(new Vector3(-4.37f, -5.68f, 1), 1f);
        map.transform.DOScale(1.2f, 1f);
        yield return new WaitForSeconds(delay);
        Singleton<GameManager>.Instance.HomeTOMap = true;
        LoadingManager.SCENE_NAME = sceneName;
        SceneManager.LoadSceneAsync("Loading");
    }

    private void SetBtnEnable()
    {
        // Starts at 1, so the first button keeps its scene state. For the others, a true
        // levelClick[i] shows sprite 1 and enables the button; false shows sprite 0 and disables
        // it.
        for (int i = 1; i < levelBtns.Count; i++)
        {
            if (Singleton<GameManager>.Instance.levelClick[i])
            {
                levelBtns[i].gameObject.GetComponent<Image>().sprite = levelBtnBg[1];
                levelBtns[i].enabled = true;
            }
            else
            {
                levelBtns[i].gameObject.GetComponent<Image>().sprite = levelBtnBg[0];
                levelBtns[i].enabled = false;
            }
        }

        // newLevelIndex 1..6 shows sprite 3 and turns on the button's second child, which must
        // exist; levelBtnBg therefore needs at least four sprites.
        if (Singleton<GameManager>.Instance.newLevelIndex > 0 && Singleton<GameManager>.Instance.newLevelIndex < 7)
        {
            levelBtns[Singleton<GameManager>.Instance.newLevelIndex].transform.GetChild(1).gameObject.SetActive(true);
            levelBtns[Singleton<GameManager>.Instance.newLevelIndex].gameObject.GetComponent<Image>().sprite = levelBtnBg[3];
        }
    }
}
