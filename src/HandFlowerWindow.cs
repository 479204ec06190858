/*
 * Runs the flower pop-up as a chain of steps, where each step hides the tool just used, unlocks
 * the next one and moves the finger hint. The order is SetCutBg, then SetPullFlower, then
 * FastenFlower, then SetFasetenFlower with 1 and 2 as the twist alternates between colGroup
 * children. SetFasetenFlower(3) enables the flower collider, and after that Update counts swipes
 * on the flower. The third swipe closes the window and calls DIYUI.FinishTool5.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拧花拧开窗口逻辑
/// </summary>
public class HandFlowerWindow : PopWindow
{
    public Sprite cutBg;
    public Image bg;
    public Image pullFlower;
    public Sprite[] flowerSp;
    public GameObject tool1;
    public GameObject tool2;
    public GameObject tool3;
    public GameObject tool4;
    public GameObject colGroup;
    public GameObject dottedLine;
    public Transform cutbgTrans;
    public BoxCollider2D flower;

    /// <summary>
    /// Screen position of the press, compared with the release position in GetTouchDir.
    /// </summary>
    Vector3 downPos;
    //是否按下拧
    bool isDown;
    //完成限制
    int step;
    /// <summary>
    /// Created once in Start and reused as the hint for every step.
    /// </summary>
    FingerTool finger;
    TouchDir dir;

    /// <summary>
    /// Static reference set in Start.
    /// </summary>
    public static HandFlowerWindow _instance;

    public override void Start()
    {
        base.Start();
        _instance = this;
        // step starts at 3, the stage that enables swiping. Each swipe raises it to 4, 5 and then
        // 6 and uses it as the flowerSp index, so flowerSp needs at least 7 sprites.
        step = 3;

        tool1.GetComponent<Image>().color = Color.gray;
        tool1.GetComponent<UGUIDrag>().enabled = false;
        tool3.GetComponent<Image>().color = Color.gray;
        tool3.GetComponent<UGUIDrag>().enabled = false;
        if (finger == null) finger = FingerTool.Create();
        finger.ShowTips(tool2.transform.position, cutbgTrans.position, 3);
    }

    #region 窗口逻辑
    public void SetCutBg()
    {
        bg.sprite = cutBg;
        bg.GetComponent<BoxCollider2D>().enabled = false;
        ShowParticle(bg.transform);

        tool1.GetComponent<Image>().color = Color.white;
        tool1.GetComponent<UGUIDrag>().enabled = true;
        tool4.SetActive(true);
        tool2.SetActive(false);
        pullFlower.GetComponent<BoxCollider2D>().enabled = true;
        dottedLine.SetActive(false);

        finger.gameObject.SetActive(true);
        finger.ShowTips(tool1.transform.position, bg.transform.position, 2);
    }

    public void SetPullFlower()
    {
        HideFinger();

        ShowParticle(pullFlower.transform);
        tool1.SetActive(false);
        tool3.GetComponent<Image>().color = Color.white;
        tool3.GetComponent<UGUIDrag>().enabled = true;
        pullFlower.enabled = true;

        finger.gameObject.SetActive(true);
        finger.ShowTips(tool3.transform.position, bg.transform.position, 2);
    }

    /// <summary>
    /// 拧半朵花
    /// </summary>
    public void FastenFlower()
    {
        HideFinger();

        pullFlower.sprite = flowerSp[0];
        tool3.SetActive(false);
        colGroup.SetActive(true);
        finger.gameObject.SetActive(true);
        finger.ShowTips(tool4.transform.position, colGroup.transform.GetChild(1).position, 2);
    }

    /// <summary>
    /// 拧花的不同显示
    /// </summary>
    /// <param name="index"></param>
    public void SetFasetenFlower(int index)
    {
        pullFlower.sprite = flowerSp[index];
        finger.gameObject.SetActive(true);

        // Indexes 1 and 2 point the hint at alternating colGroup children (2, then 1), so the
        // twist goes back and forth.
        if (index == 1)
            finger.ShowTips(tool4.transform.position, colGroup.transform.GetChild(2).position, 2);
        else if (index == 2)
            finger.ShowTips(tool4.transform.position, colGroup.transform.GetChild(1).position, 2);
        //摇动花实现完成拧花
        if (index == 3)
        {
            // At index 3 the background and tool4 are removed and the flower collider is enabled,
            // which is what Update checks before counting presses.
            bg.gameObject.SetActive(false);
            pullFlower.raycastTarget = true;
            flower.enabled = true;
            tool4.SetActive(false);
            finger.ShowTips(pullFlower.transform.position, pullFlower.transform.position + new Vector3(1, -1), 2);
        }
    }
    #endregion

    public void HideFinger()
    {
        if (finger)
            finger.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A press counts only while the collider is enabled and the click's world point lies
            // inside it.
            if (flower.enabled && flower.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
            {
                HideFinger();
                downPos = Input.mousePosition;
                isDown = true;
            }
        }
        // Each release ends the press, so a later release that began off the flower counts nothing.
        if (Input.GetMouseButtonUp(0) && isDown)
        {
            isDown = false;
            dir = GetTouchDir(Input.mousePosition);
            if (dir == TouchDir.Slide)
            {
                ShowParticle(pullFlower.transform);
                step++;
                SetFasetenFlower(step);
                // Because step starts at 3, this is the third swipe. Disabling the collider stops
                // any further presses from counting while the close is pending.
                if (step == 6)
                {
                    flower.enabled = false;
                    isDown = false;
                    finger.gameObject.SetActive(false);
                    StartCoroutine(CloseWindow());
                }
            }
        }
    }

    IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(1);
        // Close runs before FinishTool5, which then swaps tool5 for tool6 on the main screen.
        Close();
        DIYUI.Instance.FinishTool5();
    }

    /// <summary>
    /// 鼠标起点终点判断是点击还是拖拽
    /// </summary>
    /// <param name="mouseUp"></param>
    /// <returns></returns>
    TouchDir GetTouchDir(Vector3 mouseUp)
    {
        // Example: a press at (100,100) and release at (101,103) gives y = 3 > 2, so it is a
        // Slide; a release at (101,101) stays within 2 px on both axes and returns None.
        float x = mouseUp.x - downPos.x;
        float y = mouseUp.y - downPos.y;
        if (Mathf.Abs(x) > 2 || Mathf.Abs(y) > 2)
        {
            return TouchDir.Slide;
        }
        else
        {
            return TouchDir.None;
        }
    }
}
