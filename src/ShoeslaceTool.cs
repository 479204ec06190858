/*
 * On hover over any collider, tells ShoesWindow the colour tool reached the lace, then hides
 * itself.
 */
using UnityEngine;

public class ShoeslaceTool : CollisionTriggerTool
{
    protected override void OnToolHover (Collider2D[] hoverObjs)
    {
        base.OnToolHover (hoverObjs);
        if (hoverObjs.Length > 0) {
            ShoesWindow._instance.OnHoverShoeslace ();
            gameObject.SetActive (false);
        }
    }

    public override void showIndicators ()
    {

    }
}
