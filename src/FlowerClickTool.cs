/*
 * On hover, calls StageUI's hand-flower setter, clears indicators and sends the dragged tool back.
 */
using UnityEngine;

public class FlowerClickTool : CollisionTriggerTool
{
	protected override void OnToolHover (Collider2D[] hoverObjs)
	{
		base.OnToolHover (hoverObjs);
		StageUI.Instance.SetHandFlower ();
		removeIndicators ();
		m_drag.BackPosition ();
	}
}
