using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag of a UI object: while dragged it follows the pointer (world position from Camera.main,
/// keeping its z); released, it tweens back to its start position unless releaseAutoBack is off.
/// BackPosition or BackImmediate during a drag, or disabling the component or canDrag, ends the
/// drag at once: the object stops following and no end of drag is reported.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private const float BACK_DURATION = 0.3f;

    [SerializeField]
    [Tooltip("Point tested against the targets; the object itself when empty")]
    private Transform m_triggerPos;

    [SerializeField]
    private bool m_releaseAutoBack = true;

    [SerializeField]
    private bool m_canDrag = true;

    /// <summary>
    /// Asked when a drag begins and on each move; false refuses or ends the drag.
    /// </summary>
    public Func<UGUIDrag, bool> dragCheck;

    public event Action<UGUIDrag, PointerEventData> OnBeginDragAction;
    public event Action<UGUIDrag, PointerEventData> OnDragAction;
    public event Action<UGUIDrag, PointerEventData> OnEndDragAction;

    /// <summary>
    /// Raised when the tween started by BackPosition has brought the object back.
    /// </summary>
    public event Action<UGUIDrag> OnTweenOverAction;

    private bool m_isDragging;
    private bool m_hasStartPos;
    private Vector3 m_startLocalPos;
    private Tween m_backTween;

    public Transform triggerPos
    {
        get { return m_triggerPos; }
        set { m_triggerPos = value; }
    }

    public bool releaseAutoBack
    {
        get { return m_releaseAutoBack; }
        set { m_releaseAutoBack = value; }
    }

    public bool canDrag
    {
        get { return m_canDrag; }
        set { m_canDrag = value; }
    }

    public bool isDragging
    {
        get { return m_isDragging; }
    }

    void Start()
    {
        RecordStartPosition();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isDragAllowed())
        {
            return;
        }
        RecordStartPosition();
        KillBackTween();
        m_isDragging = true;
        FollowPointer(eventData);
        if (OnBeginDragAction != null)
        {
            OnBeginDragAction(this, eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_isDragging)
        {
            return;
        }
        if (!isDragAllowed())
        {
            m_isDragging = false;
            return;
        }
        FollowPointer(eventData);
        if (OnDragAction != null)
        {
            OnDragAction(this, eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!m_isDragging)
        {
            return;
        }
        m_isDragging = false;
        if (!isDragAllowed())
        {
            return;
        }
        FollowPointer(eventData);
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this, eventData);
        }
        // A handler may already have sent the object back, or turned the auto back off.
        if (m_releaseAutoBack && m_backTween == null && isActiveAndEnabled)
        {
            BackPosition();
        }
    }

    /// <summary>
    /// Tweens the object back to its start position, then raises OnTweenOverAction.
    /// </summary>
    public void BackPosition()
    {
        m_isDragging = false;
        RecordStartPosition();
        KillBackTween();
        m_backTween = transform.DOLocalMove(m_startLocalPos, BACK_DURATION).OnComplete(() =>
        {
            m_backTween = null;
            if (OnTweenOverAction != null)
            {
                OnTweenOverAction(this);
            }
        });
    }

    /// <summary>
    /// Puts the object back at its start position at once.
    /// </summary>
    public void BackImmediate()
    {
        m_isDragging = false;
        RecordStartPosition();
        KillBackTween();
        transform.localPosition = m_startLocalPos;
    }

    private bool isDragAllowed()
    {
        return isActiveAndEnabled && m_canDrag && (dragCheck == null || dragCheck(this));
    }

    /// <summary>
    /// The start (home) position is the local position the object had when first asked for it,
    /// so it does not move with the parent's own tweens.
    /// </summary>
    private void RecordStartPosition()
    {
        if (!m_hasStartPos)
        {
            m_startLocalPos = transform.localPosition;
            m_hasStartPos = true;
        }
    }

    private void FollowPointer(PointerEventData eventData)
    {
        Vector3 screenPos = eventData.position;
        Camera cam = Camera.main;
        Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPos) : screenPos;
        world.z = transform.position.z;
        transform.position = world;
    }

    private void KillBackTween()
    {
        if (m_backTween != null)
        {
            m_backTween.Kill();
            m_backTween = null;
        }
    }
}
