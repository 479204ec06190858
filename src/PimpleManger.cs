/*
 * Pops a pimple once. The first Boom call plays a sound and crossfades the default sprite out and
 * the burst sprite in over one second, then fades the burst out over the next second.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class PimpleManger : MonoBehaviour
{
    public enum PimpleType
    {
        None,
        Boom,
    }
    private PimpleType type;
    public SpriteRenderer pimpleDefault;
    public SpriteRenderer pimpleboom;
    public void Boom()
    {
        // type stays Boom afterwards, so repeat calls do nothing.
        if (type==PimpleType.None)
        {
            AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Level1/Pimple Pop", 1, 0);
            type = PimpleType.Boom;
            pimpleDefault.DOFade(0, 1);
            pimpleboom.DOFade(1, 1);
            StartCoroutine(Disapper());
        }
    }
    IEnumerator Disapper()
    {
        yield return new WaitForSeconds(1);
        pimpleboom.DOFade(0, 1);
    }
}
