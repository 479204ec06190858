using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A tool dragged through the UGUIDrag on its object onto targets: the Collider2Ds under
/// collidersContainer. Each move of the drag over targets reports the targets that the drag's
/// trigger point overlaps to OnToolHover; on release, OnToolHover is told what lies under the
/// release point (an empty array when nothing) unless the last move already reported it. A drag
/// only begins while drag is enabled and the level lets the tool be used. While dragged, the
/// targets show indicators. A release over a target also raises OnDropEvent, which the scene wires
/// to what the drop does (opening the paint window, pouring the glitter...).
/// </summary>
public class CollisionTriggerTool : BaseTool
{
    private const string INDICATOR_PATH = "BHUG4007/Prefab/Indicator";

    [SerializeField]
    [Tooltip("Parent of the target colliders")]
    private Transform m_collidersContainer;

    [SerializeField]
    private UnityEvent m_OnDropEvent = new UnityEvent();

    protected UGUIDrag m_drag;

    private readonly List<Collider2D> m_targets = new List<Collider2D>();

    // Colliders taken out with removeCollider; updateContainer does not bring them back.
    private readonly List<Collider2D> m_removedTargets = new List<Collider2D>();

    private readonly List<KeyValuePair<string, GameObject>> m_indicators = new List<KeyValuePair<string, GameObject>>();

    private Collider2D[] m_lastHover = new Collider2D[0];

    /// <summary>
    /// Raised when the tool is released over a target.
    /// </summary>
    public UnityEvent OnDropEvent
    {
        get { return m_OnDropEvent; }
    }

    protected Transform collidersContainer
    {
        get { return m_collidersContainer; }
        set { m_collidersContainer = value; }
    }

    protected override void Awake()
    {
        base.Awake();
        m_drag = GetComponent<UGUIDrag>();
        if (m_drag == null)
        {
            m_drag = gameObject.AddComponent<UGUIDrag>();
        }
        m_drag.dragCheck = (drag) =>
        {
            return canDragTool;
        };
        m_drag.OnBeginDragAction += HandleBeginDrag;
        m_drag.OnDragAction += HandleDrag;
        m_drag.OnEndDragAction += HandleEndDrag;
        updateContainer();
    }

    protected override void Start()
    {
        base.Start();
        updateContainer();
    }

    /// <summary>
    /// Re-reads the target colliders under collidersContainer, none on the tool itself (inactive ones too: a target counts
    /// only while it is active and enabled, which is checked at each hover).
    /// </summary>
    protected void updateContainer()
    {
        m_targets.Clear();
        if (m_collidersContainer == null)
        {
            return;
        }
        foreach (Collider2D col in m_collidersContainer.GetComponentsInChildren<Collider2D>(true))
        {
            if (!m_removedTargets.Contains(col) && !col.transform.IsChildOf(transform))
            {
                m_targets.Add(col);
            }
        }
    }

    /// <summary>
    /// Called with the targets under the trigger point while the tool is dragged over them, and
    /// once on release.
    /// </summary>
    protected virtual void OnToolHover(Collider2D[] hoverObjs)
    {
    }

    protected virtual void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        showIndicators();
    }

    protected virtual void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        removeIndicators();
    }

    /// <summary>
    /// Shows an indicator on every target that can be hit now.
    /// </summary>
    public virtual void showIndicators()
    {
        foreach (Collider2D col in m_targets)
        {
            if (isHittable(col))
            {
                showIndicator(col);
            }
        }
    }

    /// <summary>
    /// Shows the indicator of one collider (one per collider), placed on it.
    /// </summary>
    protected void showIndicator(Collider2D col)
    {
        if (col == null)
        {
            return;
        }
        m_indicators.RemoveAll((pair) =>
        {
            return pair.Value == null;
        });
        foreach (KeyValuePair<string, GameObject> pair in m_indicators)
        {
            if (pair.Value.transform.parent == col.transform)
            {
                return;
            }
        }
        GameObject prefab = Resources.Load<GameObject>(INDICATOR_PATH);
        GameObject indicator = prefab != null ? Instantiate(prefab) : new GameObject();
        indicator.name = "indicator";
        indicator.transform.SetParent(col.transform, false);
        indicator.transform.localPosition = Vector3.zero;
        m_indicators.Add(new KeyValuePair<string, GameObject>(col.name, indicator));
    }

    protected void removeIndicators()
    {
        foreach (KeyValuePair<string, GameObject> pair in m_indicators)
        {
            if (pair.Value != null)
            {
                Destroy(pair.Value);
            }
        }
        m_indicators.Clear();
    }

    /// <summary>
    /// Removes the indicators of the colliders with that name.
    /// </summary>
    protected void removeIndicator(string colliderName)
    {
        m_indicators.RemoveAll((pair) =>
        {
            if (pair.Key != colliderName)
            {
                return false;
            }
            if (pair.Value != null)
            {
                Destroy(pair.Value);
            }
            return true;
        });
    }

    /// <summary>
    /// The collider is no longer a target of this tool.
    /// </summary>
    protected void removeCollider(Collider2D col)
    {
        if (col == null)
        {
            return;
        }
        m_targets.Remove(col);
        if (!m_removedTargets.Contains(col))
        {
            m_removedTargets.Add(col);
        }
    }

    public override void ResetStatus()
    {
        base.ResetStatus();
        removeIndicators();
        m_removedTargets.Clear();
        updateContainer();
        m_drag.BackImmediate();
    }

    /// <summary>
    /// The targets that the trigger point overlaps now.
    /// </summary>
    protected Collider2D[] getHoverColliders()
    {
        Transform trigger = m_drag.triggerPos != null ? m_drag.triggerPos : transform;
        Vector2 point = trigger.position;
        List<Collider2D> hits = new List<Collider2D>();
        foreach (Collider2D col in m_targets)
        {
            if (isHittable(col) && col.OverlapPoint(point))
            {
                hits.Add(col);
            }
        }
        return hits.ToArray();
    }

    private static bool isHittable(Collider2D col)
    {
        return col != null && col.enabled && col.gameObject.activeInHierarchy;
    }

    private void HandleBeginDrag(UGUIDrag drag, PointerEventData eventData)
    {
        m_lastHover = new Collider2D[0];
        OnDragToolBegin(drag, eventData);
    }

    private void HandleDrag(UGUIDrag drag, PointerEventData eventData)
    {
        Collider2D[] hits = getHoverColliders();
        m_lastHover = hits;
        if (hits.Length > 0)
        {
            OnToolHover(hits);
        }
    }

    private void HandleEndDrag(UGUIDrag drag, PointerEventData eventData)
    {
        Collider2D[] hits = getHoverColliders();
        if (hits.Length == 0 || !sameColliders(hits, m_lastHover))
        {
            OnToolHover(hits);
        }
        m_lastHover = new Collider2D[0];
        if (hits.Length > 0)
        {
            m_OnDropEvent.Invoke();
        }
        OnDragToolEnd(drag, eventData);
    }

    private static bool sameColliders(Collider2D[] a, Collider2D[] b)
    {
        if (a.Length != b.Length)
        {
            return false;
        }
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] != b[i])
            {
                return false;
            }
        }
        return true;
    }
}
