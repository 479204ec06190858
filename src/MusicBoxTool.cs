/*
 * When the dragged tool overlaps any collider, opens the SoundWindow popup, enables the music
 * sprite, clears indicators and returns the tool.
 */
using UnityEngine;

public class MusicBoxTool : CollisionTriggerTool
{
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            Singleton<PopWindowMgr>.Instance.Open<SoundWindow>("SoundWindow",WindowAnimationType.ScaleFromCenter);
            StageUI.Instance.music.enabled = true;
            removeIndicators();
            m_drag.BackPosition();
        }
    }
}
