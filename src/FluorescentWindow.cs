/*
 * Drives the highlighter pop-up in a fixed order. A color button sets index (1 red, 2 green, 3
 * blue) and a first liquid sprite. GoldDustEvent pours the dust, and after 4 s it swaps in the
 * second sprite for that index and unlocks the cap tool. ShowCup caps the pen, and after 1 s it
 * hands a box clone to DIYUI.FinishTool4 and closes the window.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 荧光笔弹窗逻辑
/// </summary>
public class FluorescentWindow : PopWindow
{
    public Image color;
    public GameObject cap;
    public GameObject captool;
    public Animator golddust;
    public GameObject colorGroup;
    public GameObject box;

    /// <summary>
    /// 0 means no color has been chosen; ShowLightLiguid then leaves the sprite as it is.
    /// </summary>
    int index;

    public override void Start()
    {
        base.Start();
        index = 0;
    }

    //红颜色
    public void ClickRedColor()
    {
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
        // Each color pairs a _1 sprite set here with the matching _2 sprite set in
        // ShowLightLiguid.
        color.sprite = SpriteManager.GetSprite("liquid3_1");
        color.gameObject.SetActive(true);
        index = 1;
        ShowLightTool();
    }
    //绿颜色
    public void ClickGreenColor()
    {
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
        color.sprite = SpriteManager.GetSprite("liquid1_1");
        color.gameObject.SetActive(true);
        index = 2;
        ShowLightTool();
    }
    //蓝颜色
    public void ClickBlueColor()
    {
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/UI/button36");
        color.sprite = SpriteManager.GetSprite("liquid2_1");
        color.gameObject.SetActive(true);
        index = 3;
        ShowLightTool();
    }

    /// <summary>
    /// 显示闪光笔工具
    /// </summary>
    void ShowLightTool()
    {
        base.ShowParticle(color.transform);
        colorGroup.SetActive(false);
        golddust.transform.parent.gameObject.SetActive(true);
        captool.SetActive(true);
        // The cap tool is shown but stays gray and locked until the dust has been poured.
        foreach (Transform item in captool.transform)
        {
            item.GetComponent<Image>().color = Color.gray;
        }
        captool.GetComponent<UGUIDrag>().enabled = false;
    }

    /// <summary>
    /// 倒闪光粉
    /// </summary>
    public void GoldDustEvent()
    {
        // Dragging stops and the dust is snapped to a fixed spot, so the pour animation always
        // starts from the same place.
        golddust.transform.parent.GetComponent<UGUIDrag>().enabled = false;
        golddust.transform.parent.localPosition = new Vector3(-160, 331, 1);
        golddust.transform.localRotation = Quaternion.identity;
        golddust.Play("newAnimation");
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Common/pouring", 1f, 1.5f);
        StartCoroutine(ShowLightLiguid());

    }

    //显示闪光液体
    IEnumerator ShowLightLiguid()
    {
        // After 4 s the dust is tilted 40° and moved away over 1 s, and the liquid changes to its
        // second sprite.
        yield return new WaitForSeconds(4);
        golddust.transform.Rotate(new Vector3(0, 0, 40));
        golddust.transform.parent.DOLocalMove(new Vector3(-211, -288, 1), 1);
        if (index == 1)
        {
            color.sprite = SpriteManager.GetSprite("liquid3_2");
        }
        if (index == 2)
        {
            color.sprite = SpriteManager.GetSprite("liquid1_2");
        }
        if (index == 3)
        {
            color.sprite = SpriteManager.GetSprite("liquid2_2");
        }
        ShowParticle(color.transform);
        foreach (Transform item in captool.transform)
        {
            item.GetComponent<Image>().color = Color.white;
        }
        captool.GetComponent<UGUIDrag>().enabled = true;
    }

    /// <summary>
    /// 扣上盖子
    /// </summary>
    public void ShowCup()
    {
        // The active check lets the capping run only once, so dropping the cap again does not
        // start a second close.
        if (!cap.activeInHierarchy)
        {
            captool.SetActive(false);
            cap.SetActive(true);
            ShowParticle(cap.transform);
            StartCoroutine(CloseWindow());
        }
    }

    IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(1);
        // The clone is parented under the scene's Canvas rather than under this window, and
        // DIYUI.Instance must already be set.
        GameObject clone = Instantiate(box, GameObject.Find("Canvas").transform);
        DIYUI.Instance.FinishTool4(clone);
        Close();
    }

}
