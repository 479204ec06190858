/*
 * Popup variant of UIEffect. Awake runs before the base Start and overrides inspector values, so
 * the popup starts 9 units above its position and waits for an explicit show. show fades a mask to
 * half alpha and eases in. disAppear fades the mask out, scales to zero, raises disAppearEnd and
 * destroys the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ViewEffect : UIEffect{
    public Image mask;

    private void Awake()
    {
        autoShow = false;
        disAppearAffterEffect = false;
        appearDirection = AppearDirection.Up;
        targetType = TargetType.CURRENT;
        appearOffset = 9;
        tweenTime = 0.8f;
    }

    protected override void Start()
    {
        base.Start();
        if (mask != null)
        {
            Color maskColor = mask.color;
            maskColor.a = 0;
            mask.color = maskColor;
        }
    }

    public override void show()
    {
        if (mask != null)
        {
            mask.DOFade(0.5f, 0.25f);
        }
        effectTarget.DOLocalMove(targetPos,tweenTime).SetEase(Ease.OutBack).OnComplete(()=> {
            showEnd();
        });
    }

    public override void disAppear()
    {
        if (mask != null)
        {
            mask.DOFade(0, 0.25f);
        }
        effectTarget.DOScale(Vector3.zero,0.3f).SetEase(Ease.InBack).OnComplete(()=>{
            disAppearEnd();
            Destroy(gameObject);
        });
    }
}
