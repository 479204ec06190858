/*
 * A drag tool that stamps face-painting slots. When it hovers over a collider, the first one in
 * the list is checked for an Image; if found, the image is swapped to the used sprite, counted in
 * FacePaintingWindow, given a shine particle, and the tool hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
public class FacePaintDragTool:CollisionTriggerTool
{
    /// <summary>
    /// Set just before ShowParticle, which parents the particle to this slot.
    /// </summary>
    private Transform paintTrans;
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        if (hoverObjs.Length > 0)
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Common/SceduleClick");
            Image img = hoverObjs[0].gameObject.GetComponent<Image>();
            if (img)
            {
                AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Common/SceduleClick");
                paintTrans = img.transform;
                FacePaintingWindow._instance.SetNum();
                img.sprite = tool_used_sprite;
                // Disabling the slot's collider keeps the same slot from counting twice toward the
                // five stamps.
                img.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                ShowParticle();
                // The tool deactivates itself after a single stamp.
                gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Overridden with an empty body, so this tool shows no indicators.
    /// </summary>
    public override void showIndicators()
    {
    }
    /// <summary>
    /// 显示粒子特效
    /// </summary>
    private void ShowParticle()
    {
        GameObject obj = Instantiate(Resources.Load<GameObject>("BHUG4007/Particle/toolshine"));
        // worldPositionStays false keeps the prefab's local offsets, so the shine is placed
        // relative to the slot.
        obj.transform.SetParent(paintTrans, false);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/shiny");
    }
}
