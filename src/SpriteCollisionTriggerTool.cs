using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprite-world counterpart of CollisionTriggerTool: a sprite dragged through the SpriteDrag
/// on its object onto the Collider2Ds under its colliders container. Each move of the drag over targets
/// reports the targets under the sprite's position to OnToolHover; on release, OnToolHover is told
/// what lies under the release point (an empty array when nothing) unless the last move already
/// reported it. A drag only begins while drag is enabled and the level lets the tool be used.
/// </summary>
public class SpriteCollisionTriggerTool : BaseTool
{
    [SerializeField]
    [Tooltip("Parent of the target colliders")]
    private Transform m_collidersContainer;

    protected SpriteDrag m_drag;

    private Collider2D[] m_lastHover = new Collider2D[0];

    protected override void Awake()
    {
        base.Awake();
        m_drag = GetComponent<SpriteDrag>();
        if (m_drag == null)
        {
            m_drag = gameObject.AddComponent<SpriteDrag>();
        }
        m_drag.dragCheck = (drag) =>
        {
            return canDragTool;
        };
        m_drag.OnBeginDragAction += HandleBeginDrag;
        m_drag.OnDragAction += HandleDrag;
        m_drag.OnEndDragAction += HandleEndDrag;
    }

    protected virtual void OnBeginDragAction(SpriteDrag drag)
    {
    }

    /// <summary>
    /// Called with the targets under the sprite while it is dragged over them, and once on
    /// release.
    /// </summary>
    protected virtual void OnToolHover(Collider2D[] hoverObjs)
    {
    }

    /// <summary>
    /// The active, enabled targets under the container that the sprite's position overlaps; the
    /// sprite's own colliders are never targets, and a sprite whose own collider is off touches
    /// nothing.
    /// </summary>
    private Collider2D[] getHoverColliders()
    {
        List<Collider2D> hits = new List<Collider2D>();
        Collider2D own = GetComponent<Collider2D>();
        if (m_collidersContainer == null || (own != null && !own.enabled))
        {
            return hits.ToArray();
        }
        Vector2 point = transform.position;
        foreach (Collider2D col in m_collidersContainer.GetComponentsInChildren<Collider2D>())
        {
            if (col.enabled && col.gameObject.activeInHierarchy && !col.transform.IsChildOf(transform) && col.OverlapPoint(point))
            {
                hits.Add(col);
            }
        }
        return hits.ToArray();
    }

    private void HandleBeginDrag(SpriteDrag drag)
    {
        m_lastHover = new Collider2D[0];
        OnBeginDragAction(drag);
    }

    private void HandleDrag(SpriteDrag drag)
    {
        Collider2D[] hits = getHoverColliders();
        m_lastHover = hits;
        if (hits.Length > 0)
        {
            OnToolHover(hits);
        }
    }

    private void HandleEndDrag(SpriteDrag drag)
    {
        Collider2D[] hits = getHoverColliders();
        bool reported = hits.Length == m_lastHover.Length && hits.Length > 0;
        for (int i = 0; reported && i < hits.Length; i++)
        {
            reported = hits[i] == m_lastHover[i];
        }
        m_lastHover = new Collider2D[0];
        if (!reported)
        {
            OnToolHover(hits);
        }
    }
}
