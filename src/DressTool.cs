/*
 * Dressing tool that acts when dropped onto at least one collider: it snaps back, removes its
 * indicators and applies its type. Hair and Phone open a popup that finishes their tool when
 * closed. Clothes, Flower and Shoes change the role at once and finish tools 2, 4 and 3.
 */
using DG.Tweening;
using UnityEngine;

public class DressTool : CollisionTriggerTool
{
    /// <summary>
    /// Set per tool object; picks the branch taken in OnToolHover.
    /// </summary>
    public DressType type;
    public enum DressType
    {
        Hair,
        Clothes,
        Shoes,
        Flower,
        Phone
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        // An empty hover array does nothing beyond the base handling.
        if(hoverObjs.Length>0)
        {
            m_drag.BackPosition();
            removeIndicators();
            switch (type)
            {
                case DressType.Hair:
                    Singleton<PopWindowMgr>.Instance.Open<HairWindow>("HairWindow", WindowAnimationType.ScaleFromCenter);
                    break;
                case DressType.Clothes:
                    DressUp.Instance.role.ShowClothes();
                    DressUp.Instance.FinihsTool2();
                    break;
                case DressType.Flower:
                    DressUp.Instance.role.ShowFlower();
                    DressUp.Instance.FinihsTool4();
                    break;
                case DressType.Phone:
                    Singleton<PopWindowMgr>.Instance.Open<PhoneWindow>("PhoneWindow", WindowAnimationType.ScaleFromCenter);
                    break;
                case DressType.Shoes:
                    DressUp.Instance.role.ShowShoes();
                    DressUp.Instance.FinihsTool3();
                    break;
            }
        }
    }

}
