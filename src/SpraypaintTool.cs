/*
 * Spray tool: hovering over anything starts the spray music and animation with dragging switched
 * off. AnimEnd undoes this, hides the particle and passes index to BowknotWindow.SetRibbons.
 */
using UnityEngine;

public class SprayPaintTool : CollisionTriggerTool
{
    Animator anim;
    public GameObject particle;
    public int index;
    protected override void Start ()
    {
        base.Start ();
        anim = GetComponent<Animator> ();
    }

    /// <summary>
    /// Skips the base hover handling and only starts the spray.
    /// </summary>
    protected override void OnToolHover (Collider2D[] hoverObjs)
    {
        if (hoverObjs.Length > 0) {
            AudioManager.Instance.PlayMusic ("BHUG4007/Sound/Level5/Spray");
            m_drag.enabled = false;
            m_drag.releaseAutoBack = false;
            anim.enabled = true;
        }
    }

    public override void showIndicators ()
    {
        
    }

    /// <summary>
    /// Stops the music started on hover, restores dragging before BackPosition sends the tool home,
    /// then applies ribbon index.
    /// </summary>
    public void AnimEnd ()
    {
        AudioManager.Instance.StopMusicByPath ("BHUG4007/Sound/Level5/Spray");
        m_drag.enabled = true;
        anim.enabled = false;
        m_drag.releaseAutoBack = true;
        m_drag.BackPosition ();
        particle.SetActive (false);
        BowknotWindow._instance.SetRibbons (index);
    }
}
