using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Base of every level tool. A level controller finds its tools by toolName ("tool1".."tool6"),
/// listens to OnFinished, and may veto the use of a tool through toolEnableCheckHandler (no
/// handler means the tool may be used). A tap on the tool, when touch is enabled, reaches
/// OnClickTool; a tap that ends a drag of the tool does not.
/// </summary>
public class BaseTool : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// The tool's visible Image; when not set, the Image on the tool or its first child with one.
    /// </summary>
    [SerializeField]
    protected Image tool_default_Image;

    /// <summary>
    /// The "used" look of the tool, shown once it is finished.
    /// </summary>
    [SerializeField]
    protected Sprite tool_used_sprite;

    /// <summary>
    /// Raised once, when the tool is finished.
    /// </summary>
    public event Action<BaseTool> OnFinished;

    /// <summary>
    /// Asked before the tool is used; every handler registered must agree.
    /// </summary>
    public Func<BaseTool, bool> toolEnableCheckHandler;

    private bool m_dragEnable = true;
    private bool m_touchEnable = true;
    private bool m_isFinished;
    private Sprite m_defaultSprite;

    public string toolName
    {
        get { return gameObject.name; }
    }

    protected virtual void Awake()
    {
        if (tool_default_Image == null)
        {
            tool_default_Image = GetComponentInChildren<Image>(true);
        }
        if (tool_default_Image != null)
        {
            m_defaultSprite = tool_default_Image.sprite;
        }
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// The tool was tapped rather than dragged.
    /// </summary>
    protected virtual void OnClickTool()
    {
    }

    /// <summary>
    /// Called by the event system when the tool is clicked (pressed and released on it).
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // Unity sends the click of a drag's release before the end of the drag; such a click is
        // not a tap.
        UGUIDrag drag = GetComponent<UGUIDrag>();
        if (drag != null && drag.isDragging)
        {
            return;
        }
        if (!m_touchEnable || !isToolEnable())
        {
            return;
        }
        OnClickTool();
    }

    /// <summary>
    /// Puts the tool back in its starting state: usable again, not finished, default look.
    /// </summary>
    public virtual void ResetStatus()
    {
        m_isFinished = false;
        m_dragEnable = true;
        m_touchEnable = true;
        if (tool_default_Image != null && m_defaultSprite != null)
        {
            tool_default_Image.sprite = m_defaultSprite;
        }
    }

    /// <summary>
    /// Marks the tool done, shows its used look and raises OnFinished (only the first time).
    /// </summary>
    public void finishTool()
    {
        if (m_isFinished)
        {
            return;
        }
        m_isFinished = true;
        if (tool_default_Image != null && tool_used_sprite != null)
        {
            tool_default_Image.sprite = tool_used_sprite;
        }
        if (OnFinished != null)
        {
            OnFinished(this);
        }
    }

    /// <summary>
    /// The level has ended: the tool can no longer be dragged or tapped.
    /// </summary>
    public void OnLevelDone()
    {
        m_dragEnable = false;
        m_touchEnable = false;
    }

    protected void SetDragEnable(bool enable)
    {
        m_dragEnable = enable;
    }

    protected void SetTouchEnable(bool enable)
    {
        m_touchEnable = enable;
    }

    /// <summary>
    /// Whether a drag of the tool may begin (or go on) now.
    /// </summary>
    protected bool canDragTool
    {
        get { return m_dragEnable && isToolEnable(); }
    }

    private bool isToolEnable()
    {
        if (toolEnableCheckHandler == null)
        {
            return true;
        }
        foreach (Delegate handler in toolEnableCheckHandler.GetInvocationList())
        {
            if (!((Func<BaseTool, bool>)handler)(this))
            {
                return false;
            }
        }
        return true;
    }
}
