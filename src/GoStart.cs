/*
 * Plays the countdown before the tapping game. The image grows in, and after 2 s each sprite shows
 * for 0.7 s with a pop. When all sprites have shown, the image is cleared and
 * EndingUI.Instance.StartDrop begins the drops.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GoStart : MonoBehaviour
{
    public Sprite[] sprites;
    public Image image;
    public GameObject mask;
    public event Action AnimationEnd;
    private void Start()
    {
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/opening characters", 1f, 0f);
        image.transform.DOScale(1f, 1f);
        StartCoroutine(ChangeSprite());
    }

    IEnumerator ChangeSprite()
    {
        yield return new WaitForSeconds(2f);
        // Kills leftover tweens and resets scale so the countdown starts from scale 1.
        image.DOKill();
        image.transform.localScale = Vector3.one;
        mask.SetActive(true);
        image.color = new Color(1, 1, 1, 1f);
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level7/ShortCountdown", 1f, 0f);
        for (int i = 0;i < sprites.Length; i++)
        {
            image.sprite = sprites[i];
            image.SetNativeSize();
            transform.localScale = Vector3.one;
            PlayAnim();
            // Each step lasts 0.7 s, longer than the 0.6 s pop, so three sprites take 2.1 s.
            yield return new WaitForSeconds(0.7f);
        }
        mask.SetActive(false);
        // Hidden by zero alpha and a null sprite rather than by disabling the object.
        image.color = new Color(1, 1, 1, 0f);
        image.sprite = null;
        EndingUI.Instance.StartDrop();
    }

    private void PlayAnim()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(image.transform.DOScale(1.4f, 0.3f));
        sequence.Append(image.transform.DOScale(1f,0.3f));
        sequence.Play();
    }
}
