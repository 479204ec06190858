/*
 * On hover, tells BowknotWindow to set small ribbons; indicators are overridden to show nothing.
 */
using UnityEngine;

public class Ribbons : CollisionTriggerTool
{
    protected override void OnToolHover (Collider2D[] hoverObjs)
    {
        base.OnToolHover (hoverObjs);
        BowknotWindow._instance.SetSmallRibbons ();
    }

    public override void showIndicators ()
    {

    }
}
