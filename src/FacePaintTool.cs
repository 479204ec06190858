/*
 * A drag tool for the eye, mouth and face steps. Dropped onto any collider, it locks dragging,
 * moves through four waypoints at 0.4 s each (1.6 s in all), then restores dragging, returns home
 * and opens the popup for its type. trans needs at least four entries.
 */
using DG.Tweening;
using UnityEngine;
public class FacePaintTool: CollisionTriggerTool
{
    public Transform[] trans;
    public FaceType type;
    public GameObject mask;
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            // Dragging and auto-return stay off so the user cannot interrupt the waypoint path.
            m_drag.releaseAutoBack = false;
            m_drag.enabled = false;
            m_drag.canDrag = false;
            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOMove(trans[0].position, 0.4f));
            seq.Append(transform.DOMove(trans[1].position, 0.4f));
            seq.Append(transform.DOMove(trans[2].position, 0.4f));
            seq.Append(transform.DOMove(trans[3].position, 0.4f)).OnComplete(()=>
            {
                m_drag.BackPosition();
                m_drag.releaseAutoBack = true;
                m_drag.enabled = true;
                m_drag.canDrag = true;
                PaintEvent();
                m_drag.BackPosition();
                removeIndicators();
            });
        }
    }
    /// <summary>
    /// 绘图事件
    /// </summary>
    private void PaintEvent()
    {
        // The case for each type opens its own window. Only the face case also turns on mask.
        switch (type)
        {
            case FaceType.Eye:
                PopWindowMgr.Instance.Open<EyeWindow>("EyeWindow", WindowAnimationType.ScaleFromCenter);
                break;
            case FaceType.Mouth:
                PopWindowMgr.Instance.Open<MouthWindow>("MouthWindow", WindowAnimationType.ScaleFromCenter);
                break;
            case FaceType.Face:
                PopWindowMgr.Instance.Open<FacePaintSelectWindow>("FacePaintingSelect", WindowAnimationType.ScaleFromCenter);
                mask.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Because this enum is nested, FaceType inside this class means Eye, Mouth or Face, not the
    /// Hair and Blusher type used by the other classes.
    /// </summary>
    public enum FaceType
    {
        Eye,Mouth,Face
    }
}
