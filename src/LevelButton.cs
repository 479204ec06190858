/*
 * Gives a level button a click sound and a 0.5 s scale shake; the trailing 0.5 s interval only
 * lengthens the sequence.
 */
using DG.Tweening;
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public void Click()
    {

        AudioManager.Instance.PlaySoundEffect("Sound/Common/levelbutton");
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOShakeScale(0.5f, 0.3f, 10, 90, true));
        seq.AppendInterval(0.5f);
    }
}
