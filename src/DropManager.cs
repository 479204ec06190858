/*
 * Animates tool icons dropping into a tool group. Half a second after Start, each child of this
 * object copies the sprite of the toolGroup child at the same index. The first five children then
 * fly to their matching toolGroup positions. On arrival the real tool is shown and the flying copy
 * is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DropManager : MonoBehaviour
{
    public Transform toolGroup;
    void Start()
    {
        StartCoroutine(StartDrop());
    }
    IEnumerator StartDrop() {
        yield return new WaitForSeconds(0.5f);
        // The loop runs over this object's children, so toolGroup needs at least as many children;
        // SetNativeSize resizes each copy to its new sprite.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite = toolGroup.GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite;
            transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().SetNativeSize();
        }
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Common/cracking");
        // The toolGroup child's localPosition is used as this child's localPosition, so the two
        // line up only when both parents share the same space.
        transform.GetChild(0).DOLocalMove(toolGroup.GetChild(0).localPosition, 1).OnComplete(() =>
        {
            toolGroup.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(false);
        });
        transform.GetChild(1).DOLocalMove(toolGroup.GetChild(1).localPosition, 1).OnComplete(() =>
        {
            toolGroup.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
        });
        transform.GetChild(2).DOLocalMove(toolGroup.GetChild(2).localPosition, 1).OnComplete(() =>
        {
            toolGroup.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(false);
        });
        transform.GetChild(3).DOLocalMove(toolGroup.GetChild(3).localPosition, 1).OnComplete(() =>
        {
            toolGroup.GetChild(3).gameObject.SetActive(true);
            transform.GetChild(3).gameObject.SetActive(false);
        });
        transform.GetChild(4).DOLocalMove(toolGroup.GetChild(4).localPosition, 1).OnComplete(() =>
        {
            toolGroup.GetChild(4).gameObject.SetActive(true);
            transform.GetChild(4).gameObject.SetActive(false);
        });
    
    }
}
