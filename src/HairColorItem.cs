/*
 * A toggle in the hair-colour or blusher list. When its value changes, it shows the OK button and
 * scales it up over one second, then applies its index to the hair or blush on makeUpRole.
 * GameManager is updated only for an index above 0, so picking 0 changes the look but keeps the
 * last saved index.
 */
using DG.Tweening;
using UnityEngine;
public class HairColorItem : ToggleItem
{
    public FaceType type;
    protected override void ValueChangeEvent()
    {
        base.ValueChangeEvent();
        FaceDecoration.Instance.hairColorOkBtn.gameObject.SetActive(true);
        FaceDecoration.Instance.hairColorOkBtn.transform.DOScale(1, 1);
        if (type == FaceType.Hair)
        {
            FaceDecoration.Instance.makeUpRole.SetHairColor(index);
            if (index > 0)
            {
                GameManager.Instance.hairColorIndex = index;
            }
        }
        else
        {
            FaceDecoration.Instance.makeUpRole.SetBlusher(index);
            if (index > 0)
            {
                GameManager.Instance.blusherIndex = index;
            }
        }
    }
}
