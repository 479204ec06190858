/*
 * Runs the potion-mixing window. On Start it picks three distinct random potions, shows them in
 * the selection slots and, after 0.8 s, a finger hint from the first one to the pot. PotionDrag
 * asks DragPotion whether a dropped potion was chosen, then calls SetColor, which stirs the spoon
 * and steps the water tint once per pour. After the third pour's colour tween finishes, the window
 * closes and MakeUp.Instance.FinishTool1 continues the level.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PotionManager : PopWindow
{
    public int potionCount;//倒药
    private FingerTool fingerTool;
    public List<Sprite> potionSprite;
    public List<Image> selectImage;
    public Transform potionGroup;
    public Transform pot;
    public Transform spoon;
    public Image water_front;
    public Image water_back;
    /// <summary>
    /// Holds indices into potionSprite in the order they were picked; slot i of selectImage shows
    /// potionIndex[i].
    /// </summary>
    private List<int> potionIndex = new List<int>();
    public static PotionManager _instance;

    public override void Start()
    {
        base.Start();
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/Bg/bottle_bg.png", (sprite) =>
        {
            m_FullScreenBg.sprite = sprite;
        });
        RandomIndex();
        _instance = this;
        potionCount = 0;
        transform.localScale =new Vector3(1.2f, 1.2f, 1);
        water_front.color = new Color(238f / 255, 62f / 255, 84 / 255f);
        water_back.color = new Color(238f / 255, 62f / 255, 84 / 255f);
        // Lead, started earlier in this same call through RandomIndex, had already set the scale
        // to 0.8 before its first yield, so this line leaves the scale at 0.9.
        transform.localScale = new Vector3(0.9f, 0.9f, 1f);
    }
    protected override void ClickCloseEvent()
    {
        if (fingerTool)
        {
            fingerTool.gameObject.SetActive(false);
        }
    }
    void RandomIndex()
    {
        // potionSprite needs at least three sprites or this loop never ends. Duplicates are simply
        // redrawn: draws of 4, 4, 1, 6 give [4, 1, 6].
        while (potionIndex.Count < 3)
        {
            int index = Random.Range(0, potionSprite.Count);
            if (!potionIndex.Contains(index))
            {
                potionIndex.Add(index);
            }
        }
        SetImage();
    }
    void SetImage()
    {
        for (int i = 0; i < potionIndex.Count; i++)
        {
            selectImage[i].sprite = potionSprite[potionIndex[i]];
            selectImage[i].SetNativeSize();
        }
        StartCoroutine(Lead());
    }
    IEnumerator Lead()
    {
        transform.localScale = new Vector3(0.8f, 0.8f, 0f);
        yield return new WaitForSeconds(0.8f);
        int firstIndex = potionIndex[0];
        CreateFinger();
        fingerTool.ShowTips(potionGroup.GetChild(firstIndex).position+new Vector3(0.2f,-0.2f,0), pot.position+new Vector3(0.2f,-1.5f,0), 2.5f, 100);
    }
    /// <summary>
    /// Greys the slot that holds index and hides the hint. An index that is not among the three
    /// returns false and changes nothing.
    /// </summary>
    public bool DragPotion(int index)
    {
        for (int i = 0; i < potionIndex.Count; i++)
        {
            if (index == potionIndex[i])
            {
                if (fingerTool)
                {
                    fingerTool.gameObject.SetActive(false);
                }
                selectImage[i].color = Color.gray;
                return true;
            }
        }
        return false;
    }
    public void SetColor()
    {
        AudioManager.Instance.PlaySoundEffect("BHUG4007/Sound/Common/spoon", 1, 0);
        spoon.DOKill();//关闭正在播放的
        spoon.transform.localPosition = new Vector3(-58f,-173.8f, 1f);
        spoon.DOLocalMoveX(-37f, 0.5f).SetLoops(5, LoopType.Yoyo);
        // The first call moves the count from 0 to 1 and the second from 1 to 2. The third raises
        // it to 3 only when its two-second tween completes, and only then closes the window.
        if (potionCount==0)
        {
            potionCount++;
            water_front.DOColor(new Color(99f / 255, 76 / 255f, 224f / 255), 2);
            water_back.DOColor(new Color(99f / 255, 76f / 255, 224f / 255), 2);
        } 
        else if (potionCount == 1)
        {
            potionCount++;
            water_front.DOColor(new Color(59f / 255, 151f / 255, 95f / 255), 2);
            water_back.DOColor(new Color(59f / 255, 151f / 255, 95f / 255), 2);
        }
        else
        {
            water_front.DOColor(new Color(102f / 255, 35f / 255, 131f / 255), 2);
            water_back.DOColor(new Color(102f / 255, 35f / 255, 131f / 255), 2).OnComplete(() =>
            {
                potionCount++;
                if (potionCount == 3)
                {
                    showToolParticles();
                    Close();
                    MakeUp.Instance.FinishTool1();
                }
            });
        }
    }
    /// <summary>
    /// Keeps a single finger hint, reactivating it instead of creating another.
    /// </summary>
    void CreateFinger()
    {
        if (fingerTool == null)
        {
            fingerTool = FingerTool.Create();
        }
        else
        {
            fingerTool.gameObject.SetActive(true);
        }
    }
}
