/*
 * Plays the shared button sound and a 0.5 s shake of this transform's scale, followed by a 0.5 s
 * idle interval.
 */
using DG.Tweening;
using UnityEngine;


public class ButtonScale : MonoBehaviour
{

    public void Click()
    {
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36",
                                             1f, 0.0f);
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOShakeScale(0.5f, 0.3f, 10, 90, true)).AppendInterval(0.5f);
    }
}
