/*
 * Guides a drag-to-connect gesture for one action. SetAction places one or two marker pairs from a
 * fixed layout, stretches a light bar between each pair and shows a finger hint. OnBeginDrag arms
 * the end marker that belongs to the pressed start marker. OnPointerEnter on that end marker marks
 * the pair done and advances the slider. Actions 4 and 5 have a second stage, which
 * ShowSecondAction lays out on the same markers. When every pair is done, PlayAction plays the
 * animator state named for the action, and PlayActionAnimAll plays all five in a timed run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActionManager : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerEnterHandler
{
    /// <summary>
    /// point1 is dragged to point2 and point3 to point4; the start markers are recognized by their
    /// GameObject names "point1" and "point3".
    /// </summary>
    public Transform point1;
    public Transform point2;
    public Transform point3;
    public Transform point4;

    public Sprite downSp;
    public Sprite defaultSp;

    public RectTransform lightRect1;
    public RectTransform lightRect2;
    public Animator girl;

    public Image slider;
    public GameObject progress;

    /// <summary>
    /// Pair lengths from CalculateLightPos, which CheckDragRegion reuses as the press radius around
    /// each start marker; cur_distance keeps the one chosen.
    /// </summary>
    private float distance1_2;
    private float distance3_4;
    private float cur_distance;
    /// <summary>
    /// Local marker positions per action, read in pairs (start, end): four entries for one stage,
    /// eight for two.
    /// </summary>
    List<Vector3> action1_point = new List<Vector3>();
    List<Vector3> action2_point = new List<Vector3>();
    List<Vector3> action3_point = new List<Vector3>();
    List<Vector3> action4_point = new List<Vector3>();
    List<Vector3> action5_point = new List<Vector3>();

    private string actionName;
    private GameObject cur_obj;
    private Transform nextTrans;
    /// <summary>
    /// done1/done2 cover the first stage's pairs and done3/done4 the second stage's; single-stage
    /// actions start with done3 and done4 already true.
    /// </summary>
    private bool done1;
    private bool done2;
    private bool done3;
    private bool done4;

    /// <summary>
    /// totalStep is the number of pairs in the layout and cur_step the pairs connected so far.
    /// </summary>
    private int totalStep;
    private int cur_step;

    /// <summary>
    /// Once set by ShowSecondAction, connecting from point1 or point3 fills done3/done4 instead of
    /// done1/done2.
    /// </summary>
    private bool doneAction1;

    private bool secondAction;


    private int actionIndex;
    private FingerTool finger;
    // Use this for initialization
    void Start()
    {
        distance1_2 = 0;
        distance3_4 = 0;
        actionIndex = 0;
        totalStep = 0;
        cur_step = 0;
        DoneClear();
        InitPos();
        actionName = string.Empty;
    }

    private void DoneClear()
    {
        done1 = false;
        done2 = false;
        done3 = false;
        done4 = false;

        secondAction = false;
        doneAction1 = false;
        progress.SetActive(false);
        totalStep = 0;
        cur_step = 0;
    }

    /// <summary>
    /// Starts one action by clearing the last one, placing markers from its layout and showing
    /// progress at zero. Actions 1 to 3 finish when done1 and done2 are set, while 4 and 5 need all
    /// four flags. Any other index leaves the markers hidden and actionName unchanged.
    /// </summary>
    public void SetAction(int index)
    {
        slider.fillAmount = 0;
        HideButton();
        DoneClear();
        progress.SetActive(true);
        actionIndex = index;
        switch (index)
        {
            case 1:
                InitPointPos(action1_point);
                actionName = "action1";
                done3 = true;
                done4 = true;
                break;
            case 2:
                InitPointPos(action2_point);
                actionName = "action2";
                done3 = true;
                done4 = true;
                break;
            case 3:
                InitPointPos(action3_point);
                actionName = "action3";
                done3 = true;
                done4 = true;
                break;
            case 4:
                InitPointPos(action4_point);
                actionName = "action4";
                break;
            case 5:
                InitPointPos(action5_point);
                actionName = "action5";
                break;
        }
    }

    /// <summary>
    /// Shows the finger hint (created on first use, reactivated after), places the first four
    /// layout points and sizes both light bars. totalStep is half the point count: four points give
    /// 2 steps and eight give 4.
    /// </summary>
    private void InitPointPos(List<Vector3> action_point)
    {
        if (finger == null)
        {
            finger = FingerTool.Create();
        }
        else
        {
            finger.gameObject.SetActive(true);
        }

        point1.localPosition = action_point[0];
        point1.gameObject.SetActive(true);
        point2.localPosition = action_point[1];
        point2.gameObject.SetActive(true);
        point3.localPosition = action_point[2];
        point3.gameObject.SetActive(true);
        point4.localPosition = action_point[3];
        point4.gameObject.SetActive(true);

        distance1_2 = CalculateLightPos(point1, point2, lightRect1);
        distance3_4 = CalculateLightPos(point3, point4, lightRect2);

        if(action_point.Count>4)
        {
            secondAction = true;
        }
        finger.ShowTips(point1.position, point2.position, 2, -1);

        totalStep = action_point.Count/2;
    }

    /// <summary>
    /// Rotates, sizes and centers a light bar between two markers and returns their distance;
    /// rotation is reset to identity first so repeated calls don't add up. Example with (-110,
    /// 87.1) and (-50, 259): x = -60, y = -171.9, angle ≈ -109.2°, length ≈ 182.1, center (-80,
    /// 173.05).
    /// </summary>
    private float CalculateLightPos(Transform trans1,Transform trans2, RectTransform lightRect)
    {
        float x = trans1.localPosition.x - trans2.localPosition.x;
        float y = trans1.localPosition.y - trans2.localPosition.y;
        float angle = Mathf.Atan2(y, x) * 180 / Mathf.PI;
        lightRect.transform.localRotation = Quaternion.identity;
        lightRect.transform.Rotate(new Vector3(0, 0, angle));

        float lengend = Vector2.Distance(trans1.localPosition, trans2.localPosition);
        lightRect.sizeDelta = new Vector2(lengend, lightRect.sizeDelta.y);

        lightRect.anchoredPosition = new Vector2(trans1.localPosition.x - x / 2, trans1.localPosition.y - y / 2);

        return lengend;
    }

    /// <summary>
    /// For actions 4 and 5, entries 4–5 and 6–7 are the second-stage pairs placed by
    /// ShowSecondAction.
    /// </summary>
    void InitPos()
    {
        action1_point.Add(new Vector3(-110f, 87.1f, 1));
        action1_point.Add(new Vector3(-50f, 259f, 1));
        action1_point.Add(new Vector3(223f, 91.1f, 1));
        action1_point.Add(new Vector3(169f, 255f, 1));

        action2_point.Add(new Vector3(-55f, 87, 1));
        action2_point.Add(new Vector3(-90f, 259, 1));
        action2_point.Add(new Vector3(186, 87, 1));
        action2_point.Add(new Vector3(219, 259, 1));

        action3_point.Add(new Vector3(-55, 87, 1));
        action3_point.Add(new Vector3(-55, 327, 1));
        action3_point.Add(new Vector3(226, 91, 1));
        action3_point.Add(new Vector3(153, 327, 1));

        action4_point.Add(new Vector3(-55, 87, 1));
        action4_point.Add(new Vector3(24.6f, -10, 1));
        action4_point.Add(new Vector3(212.5f, 87, 1));
        action4_point.Add(new Vector3(134, -10, 1));
        action4_point.Add(new Vector3(134, -10, 1));
        action4_point.Add(new Vector3(199, 351, 1));
        action4_point.Add(new Vector3(24.6f, -10, 1));
        action4_point.Add(new Vector3(-64, 351, 1));

        action5_point.Add(new Vector3(-32, -10, 1));
        action5_point.Add(new Vector3(-76, 169, 1));
        action5_point.Add(new Vector3(194, -10, 1));
        action5_point.Add(new Vector3(203, 351, 1));
        action5_point.Add(new Vector3(-76, 169, 1));
        action5_point.Add(new Vector3(-93, 351, 1));
        action5_point.Add(new Vector3(203, 351, 1));
        action5_point.Add(new Vector3(254, 129, 1));
    }

    /// <summary>
    /// Counts a pair when the pointer enters the end marker armed in OnBeginDrag. Which flag is set
    /// depends on the start marker's name and on doneAction1. cur_step rises only when a flag first
    /// turns true, so entering a finished pair again does not advance the slider.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (nextTrans != null)
        {
            if (eventData.pointerCurrentRaycast.gameObject == nextTrans.gameObject)
            {
                cur_obj.GetComponent <Image>().sprite = downSp;
                nextTrans.GetComponent<Image>().sprite = downSp;
                if (cur_obj.name == "point1")
                {
                    if (doneAction1)
                    {
                        if (!done3)
                        {
                            cur_step++;
                        }
                        done3 = true;
                    }
                    else
                    {
                        if (!done1)
                        {
                            cur_step++;
                        }
                        done1 = true;
                    }
                    AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level3/tap success");
                    lightRect1.gameObject.SetActive(true);
                }
                if (cur_obj.name == "point3")
                {
                    if (doneAction1)
                    {
                        if (!done4)
                        {
                            cur_step++;
                        }
                        done4 = true;
                    }
                    else
                    {
                        if (!done2)
                        {
                            cur_step++;
                        }
                        done2 = true;
                    }
                    
                    AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level3/tap success");
                    lightRect2.gameObject.SetActive(true);
                }

                // After the first stage of a two-stage action, each connection goes through
                // ShowSecondAction, which ends by calling ChangeFinger itself.
                if (secondAction && done1 && done2)
                {
                    StartCoroutine(ShowSecondAction());
                }
                else
                {
                    ChangeFinger();
                }

                if (done1 && done2 && done3 && done4)
                {
                    finger.gameObject.SetActive(false);
                    DanceUI.Instance.block.SetActive(true);
                    StartCoroutine(PlayAction());
                }

                // Example: action 4 (totalStep 4) reads 0.25, 0.5, 0.75 and then 1; actions 1 to 3
                // read 0.5 and then 1.
                slider.fillAmount = (float)cur_step / totalStep ;
            }
        }
    }

    /// <summary>
    /// Enters the second stage after 0.5 s. While neither second-stage pair is done, all markers
    /// are hidden and point1/point2 move to entries 4 and 5. Once done3 is set, point3/point4 move
    /// to entries 6 and 7. Only actions 4 and 5 move markers.
    /// </summary>
    IEnumerator ShowSecondAction()
    {
        yield return new WaitForSeconds(0.5f);
        doneAction1 = true;
        if (!done3 && !done4)
        {

            HideButton();
            if (actionIndex == 4)
            {
                ChangePointPostion(action4_point, point1, point2, 4, ref distance1_2, lightRect1);
            }
            else if (actionIndex == 5)
            {
                ChangePointPostion(action5_point, point1, point2, 4, ref distance1_2, lightRect1);
            }
        }
        if(done3 && !done4)
        {
            if (actionIndex == 4)
            {
                ChangePointPostion(action4_point, point3, point4, 6, ref distance3_4, lightRect2);
            }
            else if (actionIndex == 5)
            {
                ChangePointPostion(action5_point, point3, point4, 6, ref distance3_4, lightRect2);
            }
        }
        
        ChangeFinger();
    }

    /// <summary>
    /// Points the hint at the next unfinished pair: point3→point4 when only done1 holds,
    /// point1→point2 when only done2 holds or done3 is next, and point3→point4 when only done4 is
    /// missing. In every other case it hides the hint.
    /// </summary>
    private void ChangeFinger()
    {
        finger.gameObject.SetActive(true);
        if (done1 && !done2)
        {
            finger.ShowTips(point3.position, point4.position, 2, -1);
        }
        else if(!done1 && done2 || done1 && done2 && !done3)      
        {
            finger.ShowTips(point1.position, point2.position, 2, -1);

        }
        else if (done1 && done2 && done3 && !done4)
        {
            finger.ShowTips(point3.position, point4.position, 2, -1);

        }
        else
        {
            finger.gameObject.SetActive(false);
        }
    }

    private void ChangePointPostion(List<Vector3> points,Transform pos1,Transform pos2,int index, ref float dis,RectTransform rect)
    {
        pos1.localPosition = points[index];
        pos1.gameObject.SetActive(true);
        pos2.localPosition = points[index+1];
        pos2.gameObject.SetActive(true);

        dis = CalculateLightPos(pos1,pos2, rect);
    }
    


    private void HideButton()
    {
        lightRect1.gameObject.SetActive(false);
        lightRect2.gameObject.SetActive(false);
        point1.gameObject.SetActive(false);
        point2.gameObject.SetActive(false);
        point3.gameObject.SetActive(false);
        point4.gameObject.SetActive(false);
        point1.GetComponent<Image>().sprite = defaultSp;
        point2.GetComponent<Image>().sprite = defaultSp;
        point3.GetComponent<Image>().sprite = defaultSp;
        point4.GetComponent<Image>().sprite = defaultSp;
    }

    /// <summary>
    /// After a 1 s pause, reports the finished tool to DanceUI, plays the animator state named by
    /// actionName and clears drag and pair state for the next SetAction.
    /// </summary>
    IEnumerator PlayAction()
    {
        yield return new WaitForSeconds(1);
        DanceUI.Instance.FinishTool();
        girl.Play(actionName);
        cur_obj = null;
        nextTrans = null;
        HideButton();
        DoneClear();
    }


    /// <summary>
    /// Takes the object under the pointer as the start marker, keeping the old one when nothing is
    /// hit. It then projects the press onto this RectTransform's plane with the main camera and
    /// arms the end marker if CheckDragRegion accepts it.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (eventData.pointerCurrentRaycast.gameObject)
        {
             cur_obj =  eventData.pointerCurrentRaycast.gameObject;
        }
        Vector3 mousePos;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, eventData.position,Camera.main,out mousePos);
        
        var nextObj = CheckDragRegion(mousePos);

        if (nextObj == null)
        {
            return;
        }
        else
        {
            nextTrans = nextObj;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Disarms the end marker so entering it after release does not count.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        nextTrans = null;
    }

    /// <summary>
    /// True when the squared x/y distance between the points is below distance; z is ignored.
    /// </summary>
    private bool CheckPointInDis(Vector3 point1, Vector3 point2, float distance)
    {
        Vector3 sub = point1 - point2;
        float sqrDistance = sub.x * sub.x + sub.y * sub.y;
        if (sqrDistance < distance)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// "point1" maps to point2 and "point3" maps to point4 when the press is within that pair's
    /// distance of the marker; anything else gives null.
    /// </summary>
    private Transform  CheckDragRegion(Vector3 touchDownMousePos)
    {
        if (cur_obj)
        {
            if (cur_obj.name == "point1" && CheckPointInDis(touchDownMousePos, cur_obj.transform.position, distance1_2))
            {
                cur_distance = distance1_2;
                return point2;
            }
                
            if (cur_obj.name == "point3" && CheckPointInDis(touchDownMousePos, cur_obj.transform.position, distance3_4))
            {
                cur_distance = distance3_4;
                return point4;
            }
        }
        return null;
    }

    private bool CheckDragTarget(Vector3 touchDownMousePos)
    {
        if (nextTrans == null)
        {
            return false;
        }

        if (CheckPointInDis(touchDownMousePos, nextTrans.position, cur_distance))
        {
            return true;
        }
        return false;
    }

    public void PlayActionAnimation()
    {
        StartCoroutine(PlayActionAnimAll());
    }
    
    /// <summary>
    /// Plays action1 to action5 after a 0.5 s lead-in, with waits of 7.5, 4.2, 3.8, 6.1 and 6 s
    /// (28.1 s in all). Each state after the first raises the slider by 0.2, and it reaches 1 just
    /// before DanceUI.Finish.
    /// </summary>
    IEnumerator PlayActionAnimAll()
    {
        slider.fillAmount = 0;
        progress.GetComponent<RectTransform>().anchoredPosition = new Vector2(-322, -59);
        progress.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/bravo");
        girl.Play("action1");


        yield return new WaitForSeconds(7.5f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/cool");
        slider.fillAmount = 0.2f;
        girl.Play("action2");

        yield return new WaitForSeconds(4.2f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/great");
        slider.fillAmount = 0.4f;
        girl.Play("action3");

        yield return new WaitForSeconds(3.8f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/perfect");
        slider.fillAmount = 0.6f;
        girl.Play("action4");

        yield return new WaitForSeconds(6.1f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/that's it");
        slider.fillAmount = 0.8f;
        girl.Play("action5");

        yield return new WaitForSeconds(6f);
        slider.fillAmount = 1f;
        DanceUI.Instance.Finish();
    }
}
