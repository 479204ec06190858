/*
 * Counts face-paint stamps for the chosen design. ShowPaint records the design on GameManager and
 * reveals its child in paintGroup. Each SetNum raises the shown count; from the fifth stamp the
 * window is marked finished and, one second later, closes and calls FaceDecoration.FinishTool5.
 * Closing it before that hides the level mask and clears the design choice.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class FacePaintingWindow : PopWindow
{
    public Text num;
    private int numCount;
    public Transform paintGroup;
    private bool isFinish;
    /// <summary>
    /// Assigned in Start; FacePaintDragTool calls SetNum through it.
    /// </summary>
    public static FacePaintingWindow _instance;
    public override void Start()
    {
        base.Start();
        _instance = this;
        numCount = 0;
        isFinish = false;
        num.text = numCount.ToString();
    }
    /// <summary>
    /// 设置数量
    /// </summary>
    public void SetNum()
    {
        numCount++;
        num.text = numCount.ToString();
        // The fifth stamp marks the window finished and starts the delayed close.
        if(numCount>= 5)
        {
            isFinish = true;
            StartCoroutine(CloseWindow());
        }
    }
    protected override void ClickCloseEvent()
    {
        base.ClickCloseEvent();
        FaceDecoration.Instance.mask.SetActive(false);
        if (!isFinish)
        {
            // Leaving early resets the index to 0, so no design is stored.
            GameManager.Instance.facePaintIndex = 0;
        }
    }
    /// <summary>
    /// 关闭窗口
    /// </summary>
    private IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(1);
        Close();
        FaceDecoration.Instance.FinishTool5();
    }
    public void ShowPaint(int index)
    {
        // Example: index 2 stores facePaintIndex 3 and shows child 2. Because of the +1, 0 means
        // no design.
        GameManager.Instance.facePaintIndex = index + 1;
        paintGroup.GetChild(index).gameObject.SetActive(true);
    }
}
