/*
 * Runs a swipe sequence on a mask. Dragging the tool marks facialMaskCol with an indicator, and
 * the first hover with any hits swaps the sprite, sends the tool back and starts a hint finger.
 * Update pairs a mouse press inside facialMaskCol with the next release and turns the movement
 * into a direction. Operation advances step from 1 to 5 only for left, right, up and down in that
 * order, loading a new sprite and moving the finger each time. At step 5 the mask fades,
 * facialMask appears, and an alarm clock animation plays with timed sounds; when it completes, the
 * finger points again and facialMask's collider is enabled.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;

public class FacialMaskTool : CollisionTriggerTool
{

    public BoxCollider2D facialMaskCol;//保鲜膜拖拽组件
    public GameObject facialMask;//保鲜膜碎片
    /// <summary>
    /// Set on the first hover with hits and never cleared here, so every later hover takes the else
    /// branch and just sends the tool back.
    /// </summary>
    private bool isStartOperation; //是否开始操作
    private Vector3 downPos; //触摸下降的点
    private bool isDown; //是否按下拖拽
    /// <summary>
    /// True from the first hover until the final swipe; it gates Update's input handling and keeps
    /// drag begin and end from toggling facialMaskCol.
    /// </summary>
    private bool isDrag; //是否开始拖拽
    private TouchDir dir;
    /// <summary>
    /// Runs from 1 to 5; each value from 1 to 4 accepts one fixed swipe direction.
    /// </summary>
    private int step;
    private FingerTool finger;
    /// <summary>
    /// Set at drag begin, 0.6 units below facialMaskCol, but only before swiping starts; all hint
    /// positions, including TimeOver's, are based on it.
    /// </summary>
    private Vector3 fingerPos;
	public SkeletonGraphic alarm_clock;
	
    protected override void Start()
    {
        base.Start();
        isDown = false;
        isDrag = false;
        // The initial value is never read, because mouse-up handling requires isDown, which only a
        // press sets together with downPos.
        downPos = Vector3.one;
        step = 1;
        isStartOperation = false;
    }

    protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        //设置手指显示
        if (!isDrag)
        {
            fingerPos = facialMaskCol.transform.position + new Vector3(0,-0.6f,0f);
            facialMaskCol.enabled = true;
            showIndicator(facialMaskCol);
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        // Once swiping has begun, the collider stays enabled because Update's OverlapPoint test
        // needs it.
        if (!isDrag)
            facialMaskCol.enabled = false;
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        // The else branch covers both hovers with no hits and any hover after the operation has
        // started.
        if (hoverObjs.Length > 0 && !isStartOperation)
        {
            isStartOperation = true;
            //更换图片为可滑动状态
            LoadSprite("ELVOTEC4007/Level1/facial_mask_1.png");
            facialMaskCol.gameObject.GetComponent<SpriteRenderer>().enabled = true;
            isDrag = true;
            // The tool returns instantly instead of tweening back.
            m_drag.BackImmediate();
            removeIndicators();
            if (finger == null)
                finger = FingerTool.Create();
            finger.gameObject.SetActive(true);
            // The first hint moves one unit left, matching the direction step 1 expects.
            finger.ShowTips(fingerPos, fingerPos + new Vector3(-1f, 0f, 0f), 2f);
        }
        else
        {
            m_drag.BackPosition();
            removeIndicators();
        }
    }

    void Update()
    {
        if (isDrag)
        {
            // OverlapPoint takes a Vector2, so the z from ScreenToWorldPoint is dropped and only x
            // and y matter.
            if (Input.GetMouseButtonDown(0) && facialMaskCol.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
            {
                downPos = Input.mousePosition;
                isDown = true;
            }
            // A release counts only if its press began inside the mask; the release itself can be
            // anywhere.
            if (Input.GetMouseButtonUp(0) && isDown)
            {
                dir = GetTouchDir(Input.mousePosition);
                isDown = false;
                Operation();
            }
        }
    }

    void LoadSprite(string path)
    {
        // Loading finishes in a callback, so the sprite changes when the load completes, with a
        // centred pivot.
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, (sprite) => {
            facialMaskCol.gameObject.GetComponent<SpriteRenderer>().sprite = sprite;
        }, new Vector2(0.5f, 0.5f));
    }

    void Operation()
    {
        // A wrong direction leaves step unchanged so the swipe can be retried; each accepted swipe
        // shows the hint for the next direction.
        switch (step)
        {
            case 1:
                if (dir == TouchDir.LeftDir)
                {
                    LoadSprite("ELVOTEC4007/Level1/facial_mask_2.png");
                    step++;
                    finger.ShowTips(fingerPos, fingerPos + new Vector3(1f, 0f, 0f), 2f);
                }
                break;
            case 2:
                if (dir == TouchDir.RightDir)
                {
                    LoadSprite("ELVOTEC4007/Level1/facial_mask_3.png");
                    step++;
                    finger.ShowTips(fingerPos, fingerPos + new Vector3(0f, 1f, 0f), 2f);
                }
                break;
            case 3:
                if (dir == TouchDir.UpDir)
                {
                    LoadSprite("ELVOTEC4007/Level1/facial_mask_4.png");
                    step++;
                    finger.ShowTips(fingerPos, fingerPos + new Vector3(0f, -1f, 0f), 2f);
                }
                break;
            case 4:
                if (dir == TouchDir.DownDir)
                {
                    LoadSprite("ELVOTEC4007/Level1/facial_mask_5.png");
                    step++;
                    finger.gameObject.SetActive(false);
                }
                break;
        }
        // Only case 4 can raise step to 5, and the check follows the switch so the finish runs on
        // that same swipe; clearing isDrag stops any further calls.
        if (step >= 5)
        {
            isDrag = false;
            facialMaskCol.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 1.5f).OnComplete(delegate()
            {
                // Tool state is off while the clock runs and turned back on when its animation
                // completes.
                MakeUp.Instance.SetToolState(false);
				alarm_clock.gameObject.SetActive(true);
				// The clock slides in to x -98 over 1 second and slides out to 1165 when the
				// animation completes.
				alarm_clock.GetComponent<RectTransform>().DOAnchorPosX(-98,1);
				StartCoroutine(PlaySound());
				// Plays the animation once without looping; the Complete handler on its track
				// entry runs the wrap-up.
				alarm_clock.AnimationState.SetAnimation(0, "animation", false).Complete += delegate(Spine.TrackEntry obj)
				{
					TimeOver();
					facialMask.GetComponent<BoxCollider2D>().enabled = true;
					alarm_clock.GetComponent<RectTransform>().DOAnchorPosX(1165,1);
                    MakeUp.Instance.SetToolState(true);
                };
            });
            facialMask.SetActive(true);
            facialMaskCol.enabled = false;
        }
    }

	/// <summary>
	/// Ticking starts 1 second in and runs for 14 seconds, so the alarm sounds about 15 seconds
	/// after the fade ends, independent of when the Spine animation completes.
	/// </summary>
	IEnumerator PlaySound()
	{
		yield return new WaitForSeconds(1);
		AudioManager.Instance.PlayMusic("ELVOTEC4007/Sound/Level1/Clock Ticking");
		yield return new WaitForSeconds(14.0f);
		AudioManager.Instance.StopMusicByPath("ELVOTEC4007/Sound/Level1/Clock Ticking");
		AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/Level1/Alarm Clock");
	}

    /// <summary>
    /// Reuses the finger or creates it, then points it diagonally down-right from fingerPos.
    /// </summary>
    void TimeOver()
    {
        if (finger == null)
            finger = FingerTool.Create();
        finger.gameObject.SetActive(true);
        finger.ShowTips(fingerPos, fingerPos + new Vector3(1f, -1f, 0f), 2f);
    }

    /// <summary>
    /// Unity object truthiness treats a destroyed finger as absent; FacialMaskDrag calls this when
    /// its drag begins.
    /// </summary>
    public void HideFinger()
    {
        if (finger)
            finger.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Example: a press at (100,100) and release at (40,120) give x -60 and y 20; since |x| &gt;
    /// |y| and x &lt; 0, the result is LeftDir. Equal magnitudes, including no movement at all,
    /// give None, which no step accepts.
    /// </summary>
    private TouchDir GetTouchDir(Vector3 mouseUp)
    {
        float x = mouseUp.x - downPos.x;
        float y = mouseUp.y - downPos.y;
        if (Mathf.Abs(x) > Mathf.Abs(y))
        {
            if (x < 0)
                return TouchDir.LeftDir;
            else
                return TouchDir.RightDir;
        }
        else if (Mathf.Abs(x) < Mathf.Abs(y))
        {
            if (y > 0)
                return TouchDir.UpDir;
            else
                return TouchDir.DownDir;
        }
        else
        {
            return TouchDir.None;
        }
    }
}
