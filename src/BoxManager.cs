/*
 * Starts a looping sound, shows the particle and tweens top up and down endlessly with a yoyo
 * loop.
 */
using DG.Tweening;
using UnityEngine;

public class BoxManager : MonoBehaviour
{
    public Transform top;
    public GameObject particle;

    public void ShowTopAnim()
    {
        AudioManager.Instance.PlayMusic("BHUG4007/Sound/Level5/Spray", 1, true);
        particle.SetActive(true);
        top.DOLocalMoveY(117, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }
}
