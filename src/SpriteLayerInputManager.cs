using UnityEngine;

/// <summary>
/// Pointer input for sprites: each frame it reads the first touch (or the mouse when nothing
/// touches the screen), finds the topmost sprite among its children whose Collider2D is under the
/// pointer, and tells the scripts on its own GameObject through the messages OnDown, OnMove, OnUp,
/// OnClick (released on the object it was pressed on) and OnClickNone (pressed and released on
/// no object), each with a TouchEvent.
/// </summary>
public class SpriteLayerInputManager : MonoBehaviour
{
    /// <summary>
    /// One pointer event: the object pressed (null when the press hit nothing).
    /// </summary>
    public class TouchEvent
    {
        public GameObject pressObject;
    }

    private bool m_isPressed;
    private GameObject m_pressObject;
    private Vector3 m_lastScreenPos;

    void Update()
    {
        Vector3 screenPos;
        bool down;
        bool held;
        bool up;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            screenPos = touch.position;
            down = touch.phase == TouchPhase.Began;
            up = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
            held = !up;
        }
        else
        {
            screenPos = Input.mousePosition;
            down = Input.GetMouseButtonDown(0);
            held = Input.GetMouseButton(0);
            up = Input.GetMouseButtonUp(0);
        }
        // A press whose release was never seen (the touch vanished) ends here.
        if (m_isPressed && !held && !up)
        {
            up = true;
        }

        if (down && !m_isPressed)
        {
            m_isPressed = true;
            m_pressObject = FindTopObject(screenPos);
            m_lastScreenPos = screenPos;
            if (m_pressObject != null)
            {
                Send("OnDown");
            }
        }
        else if (m_isPressed && held && !up)
        {
            if (screenPos != m_lastScreenPos)
            {
                m_lastScreenPos = screenPos;
                if (m_pressObject != null)
                {
                    Send("OnMove");
                }
            }
        }

        if (up && m_isPressed)
        {
            m_isPressed = false;
            if (m_pressObject != null)
            {
                Send("OnUp");
                if (FindTopObject(screenPos) == m_pressObject)
                {
                    Send("OnClick");
                }
            }
            else
            {
                Send("OnClickNone");
            }
            m_pressObject = null;
        }
    }

    private void Send(string message)
    {
        TouchEvent evt = new TouchEvent();
        evt.pressObject = m_pressObject;
        gameObject.SendMessage(message, evt);
    }

    /// <summary>
    /// The object of the topmost child collider under the pointer: highest sorting order of its
    /// sprite, then the one drawn last (later in the hierarchy).
    /// </summary>
    private GameObject FindTopObject(Vector3 screenPos)
    {
        Vector2 world = ToWorld(screenPos);
        GameObject top = null;
        int topOrder = int.MinValue;
        foreach (Collider2D col in GetComponentsInChildren<Collider2D>())
        {
            if (!col.enabled || !col.OverlapPoint(world))
            {
                continue;
            }
            SpriteRenderer sr = col.GetComponent<SpriteRenderer>();
            int order = sr != null ? sr.sortingOrder : 0;
            if (top == null || order >= topOrder)
            {
                top = col.gameObject;
                topOrder = order;
            }
        }
        return top;
    }

    private static Vector3 ToWorld(Vector3 screenPos)
    {
        Camera cam = Camera.main;
        return cam != null ? cam.ScreenToWorldPoint(screenPos) : screenPos;
    }
}
