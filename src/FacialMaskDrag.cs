/*
 * Handles a draggable sheet that is dropped onto a plate. Beginning a drag hides the hint finger,
 * plays a pick sound, shows the plate and raises the sorting order. Hovering a collider named
 * "plate" hides and disables this object, sets sp into the plate and calls FinishTool5. The
 * plate's callback then hides the plate and deactivates this object.
 */
using UnityEngine;

public class FacialMaskDrag : SpriteCollisionTriggerTool
{
    public Plate plate;//盘子组件
    public Sprite sp;
    private FingerTool finger;
    public FacialMaskTool tool;
    protected override void Start()
    {
        base.Start();
        // When the drag tweens back home, SortLayer puts the sorting order back to 1.
        m_drag.OnTweenBackAction += SortLayer;
    }

    void SortLayer(SpriteDrag drag)
    {
        GetComponent<SpriteRenderer>().sortingOrder = 1;
    }
    protected override void OnBeginDragAction(SpriteDrag drag)
    {
        base.OnBeginDragAction(drag);
        tool.HideFinger();
        AudioManager.Instance.PlaySoundEffect("ELVOTEC4007/Sound/Level1/woundplast_pick");
        plate.ShowPlate();
        // Order 9 while dragged, against 1 at rest, draws the sheet above other sprites.
        GetComponent<SpriteRenderer>().sortingOrder = 9;
    }
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            foreach (var hit in hoverObjs)
            {
                if (hit.name == "plate")
                {
                    // Turning off the collider and releaseAutoBack keeps the sheet from triggering
                    // again or tweening back once it reaches the plate.
                    GetComponent<Collider2D>().enabled = false;
                    m_drag.releaseAutoBack = false;
                    GetComponent<SpriteRenderer>().enabled = false;
                    plate.showSetSpriteEffect = true;
                    plate.setSpriteInPlate(sp, onToPlate);
                    MakeUp.Instance.FinishTool5();
                }
            }
        }
      
    }
    
    private void onToPlate()
    {
        plate.HidePlate();
        gameObject.SetActive(false);

    }
}
