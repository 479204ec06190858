/*
 * A drag tool for the last bowknot step: picking it up hides the hint finger, and hovering over
 * any collider finishes the bowknot window and hides this tool.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClothTool : CollisionTriggerTool
{
    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        BowknotWindow._instance.HideFinger();
    }

	protected override void OnToolHover (Collider2D[] hoverObjs)
	{
		base.OnToolHover (hoverObjs);
        if (hoverObjs.Length > 0)
        {
            BowknotWindow._instance.FinishWindow();
            gameObject.SetActive(false);
        }
	}

    public override void showIndicators()
    {
    }
}
