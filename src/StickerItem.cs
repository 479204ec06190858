/*
 * A sticker that reports pointer presses to its StickerManager for selection and accepts resizes
 * only above a floor. SetStickerImage must run first, because it records the native size that
 * SetSize's limits are measured against.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StickerItem : BaseTool,IPointerDownHandler
{
    public Image stickerImage;

    private RectTransform rectTrans;
    private float maxWidth;
    private float maxHeight;
    public StickerManager stickManager;

    protected override void Start()
    {
        base.Start();
    }

    public void SetStickerImage(Sprite sp)
    {
        stickerImage.enabled = true;
        stickerImage.sprite = sp;
        stickerImage.SetNativeSize();
        rectTrans = GetComponent<RectTransform>();
        maxWidth = rectTrans.rect.width;
        maxHeight = rectTrans.rect.height;
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        stickManager.SetSelect(transform);
    }

    /// <summary>
    /// Both sides must stay at or above 40% of the native size; e.g. with a native 200 by 100, 90
    /// by 50 is applied and 70 by 50 is ignored.
    /// </summary>
    public void SetSize(float width, float height)
    {
        if (width< maxWidth *0.4||height<maxHeight*0.4)
        {
            return;
        }
        rectTrans.sizeDelta = new Vector2(width, height);
    }
}
