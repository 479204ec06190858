/*
 * Turns two-finger gestures into rotation and resizing of the selected sticker. Update reads the
 * first two touches while a sticker is selected and either touch moves.
 * DoublePositionToRotateAndZoom rebuilds the previous positions from deltaPosition and passes the
 * scaled changes in distance and angle to the static OnZoom and OnRotate delegates set in Start.
 * SetSelect chooses the target, and zooming keeps it within this object's rect size and above a
 * lower bound.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StickerManager : MonoBehaviour
{
    private Touch oldTouch1;
    private Touch oldTouch2;

    private float maxWidth;
    private float maxHeight;

    public Transform cur_select;

    /// <summary>
    /// Static, so the delegates of the last instance to run Start serve every instance.
    /// </summary>
    public static Action<float> OnRotate;
    public static Action<float> OnZoom;

    public static float turnAngleDelta;
    public static float turnAngle;

    public static float pinchDistanceDelta;
    public static float pinchDistance;

    private const float pinchTurnRatio = Mathf.PI / 2;
    private const float minTurnAngle = 0;
    private const float pinchRatio = 0.01f;
    private const float minPinchDistance = 0;

    void Start()
    {
        cur_select = null;

        // This object's rect size caps sticker growth in OnZoom.
        maxHeight = GetComponent<RectTransform>().rect.height;
        maxWidth = GetComponent<RectTransform>().rect.width;
        
        OnRotate = delegate (float angleStep)
        {
            if (cur_select)
            {
                cur_select.transform.Rotate(Vector3.back, -angleStep, Space.Self);
            }
        };

        OnZoom = delegate (float sizeStep)
        {
            if (cur_select)
            {
                Vector2 originalSize = new Vector2(cur_select.GetComponent<RectTransform>().rect.width, cur_select.GetComponent<RectTransform>().rect.height);
                // sizeStep is a fraction, so 0.05 makes a 200x100 sticker 210x105, keeping its
                // aspect ratio.
                Vector2 nowSize = originalSize * (1 + sizeStep);
                // Rejects the step instead of clamping. The lower bound uses integer division of
                // the width: a 1200 wide rect gives 396 / 6 = 66, applied to both width and
                // height.
                if (nowSize.x > maxWidth || nowSize.y > maxHeight || nowSize.x < (int)(maxWidth * 0.33f) / 6 || nowSize.y < (int)(maxWidth * 0.33f) / 6)
                {
                    return;
                }
                cur_select.GetComponent<StickerItem>().SetSize(nowSize.x, nowSize.y);
            }
        };
    }

    void Update()
    {
        if (Input.touchCount > 1)
        {
            if (cur_select == null)
            {
                return;
            }
            Touch touch1 = Input.touches[0];
            Touch touch2 = Input.touches[1];
            
            if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)
            {
                DoublePositionToRotateAndZoom(touch1.position, touch2.position, touch1.deltaPosition, touch2.deltaPosition);
            }
        }
    }
    
    public void SetSelect(Transform selectObj)
    {
        cur_select = selectObj;
    }

    static void DoublePositionToRotateAndZoom(Vector2 pos1, Vector2 pos2, Vector2 deltaPos1, Vector2 deltaPos2)
    {
        //缩放
        pinchDistance = Vector2.Distance(pos1, pos2);
        // The previous positions come from subtracting this frame's deltas.
        var preDistance = Vector2.Distance(pos1 - deltaPos1, pos2 - deltaPos2);
        pinchDistanceDelta = pinchDistance - preDistance;
        if (Mathf.Abs(pinchDistanceDelta) > 0)
        {
            // Each pixel of pinch change becomes 1% of growth, so a 10 px spread gives a size step
            // of 0.1.
            pinchDistanceDelta *= pinchRatio;
            OnZoom(pinchDistanceDelta);
        }
        else
        {
            pinchDistanceDelta = 0;
            pinchDistance = 0f;
        }

        //旋转
        turnAngle = Angle(pos1, pos2);
        var preTurn = Angle(pos1 - deltaPos1, pos2 - deltaPos2);
        // DeltaAngle gives the signed shortest difference, so crossing 0/360 yields a small step.
        turnAngleDelta = Mathf.DeltaAngle(preTurn, turnAngle);
        if (Mathf.Abs(turnAngleDelta) > 0)
        {
            // Rotation is amplified by pi/2, so a 10 degree finger turn rotates the sticker about
            // 15.7 degrees.
            turnAngleDelta *= pinchTurnRatio;
            OnRotate(turnAngleDelta);
        }
        else
        {
            turnAngle = 0;
            turnAngleDelta = 0;
        }
    }

    static float Angle(Vector2 pos1, Vector2 pos2)
    {
        // Returns the direction from pos1 to pos2 as 0 to 360 degrees from +x. Vector2.Angle gives
        // 0 to 180, and a negative y makes cross.z positive, so (0, -1) becomes 270.
        Vector2 from = pos2 - pos1;
        Vector2 to = new Vector2(1, 0);
        float angle = Vector2.Angle(from, to);
        Vector3 cross = Vector3.Cross(from, to);
        if (cross.z > 0)
        {
            angle = 360f - Vector2.Angle(from, to);
        }
        return angle;
    }
}
