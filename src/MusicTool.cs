/*
 * When dragged over any collider, hides the tool plate, opens the second panel with its music set,
 * and returns the tool.
 */
using UnityEngine;

public class MusicTool : CollisionTriggerTool
{
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            StageUI.Instance.toolsPlate.hideTools(0);
            StageUI.Instance.secondTool.ShowSecondTool("music");
            StageUI.Instance.secondTool.popTools();
            m_drag.BackPosition();
            removeIndicators();
        }
    }

    
}
