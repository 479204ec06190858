using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Drag of a sprite in the world, read from the mouse: a press over the object's own Collider2D
/// begins the drag, the object then follows the pointer (keeping its z), and the release ends it;
/// released, it tweens back to its start position unless releaseAutoBack is off.
/// </summary>
public class SpriteDrag : MonoBehaviour
{
    private const float BACK_DURATION = 0.3f;

    [SerializeField]
    private bool m_releaseAutoBack = true;

    /// <summary>
    /// Asked when a drag begins and on each move; false refuses or ends the drag.
    /// </summary>
    public Func<SpriteDrag, bool> dragCheck;

    public event Action<SpriteDrag> OnBeginDragAction;
    public event Action<SpriteDrag> OnDragAction;
    public event Action<SpriteDrag> OnEndDragAction;

    /// <summary>
    /// Raised when the tween back to the start position has ended.
    /// </summary>
    public event Action<SpriteDrag> OnTweenBackAction;

    private bool m_isDragging;
    private bool m_hasStartPos;
    private Vector3 m_startLocalPos;
    private Vector3 m_lastMousePos;
    private Tween m_backTween;

    public bool releaseAutoBack
    {
        get { return m_releaseAutoBack; }
        set { m_releaseAutoBack = value; }
    }

    public bool isDragging
    {
        get { return m_isDragging; }
    }

    void Start()
    {
        RecordStartPosition();
    }

    void Update()
    {
        Vector3 mousePos = Input.mousePosition;
        if (!m_isDragging)
        {
            if (Input.GetMouseButtonDown(0) && isPressedOn(mousePos) && isDragAllowed())
            {
                BeginDrag(mousePos);
            }
            return;
        }
        if (!isDragAllowed())
        {
            m_isDragging = false;
            return;
        }
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
        {
            EndDrag(mousePos);
        }
        else if (mousePos != m_lastMousePos)
        {
            m_lastMousePos = mousePos;
            FollowPointer(mousePos);
            if (OnDragAction != null)
            {
                OnDragAction(this);
            }
        }
    }

    /// <summary>
    /// Tweens the object back to its start position, then raises OnTweenBackAction.
    /// </summary>
    public void BackPosition()
    {
        m_isDragging = false;
        RecordStartPosition();
        KillBackTween();
        m_backTween = transform.DOLocalMove(m_startLocalPos, BACK_DURATION).OnComplete(() =>
        {
            m_backTween = null;
            if (OnTweenBackAction != null)
            {
                OnTweenBackAction(this);
            }
        });
    }

    private void BeginDrag(Vector3 mousePos)
    {
        RecordStartPosition();
        KillBackTween();
        m_isDragging = true;
        m_lastMousePos = mousePos;
        FollowPointer(mousePos);
        if (OnBeginDragAction != null)
        {
            OnBeginDragAction(this);
        }
    }

    private void EndDrag(Vector3 mousePos)
    {
        m_isDragging = false;
        FollowPointer(mousePos);
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this);
        }
        // A handler may already have sent the object back, or turned the auto back off.
        if (m_releaseAutoBack && m_backTween == null && isActiveAndEnabled)
        {
            BackPosition();
        }
    }

    private bool isPressedOn(Vector3 mousePos)
    {
        Collider2D col = GetComponent<Collider2D>();
        Camera cam = Camera.main;
        if (col == null || !col.enabled || cam == null)
        {
            return false;
        }
        return col.OverlapPoint(cam.ScreenToWorldPoint(mousePos));
    }

    private bool isDragAllowed()
    {
        return isActiveAndEnabled && (dragCheck == null || dragCheck(this));
    }

    private void RecordStartPosition()
    {
        if (!m_hasStartPos)
        {
            m_startLocalPos = transform.localPosition;
            m_hasStartPos = true;
        }
    }

    private void FollowPointer(Vector3 mousePos)
    {
        Camera cam = Camera.main;
        Vector3 world = cam != null ? cam.ScreenToWorldPoint(mousePos) : mousePos;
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
