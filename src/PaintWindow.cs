/*
 * Runs a painting popup with three modes chosen through SetType: background color, pen drawing and
 * stickers. Toggle items call Paint with a 1-based index, which picks from the colors or
 * brushColors lists or spawns a sticker clone. Both lists are filled in Start, so selections work
 * only after it. Update feeds mouse positions to the RenderTexturePainter while a pen color is
 * active. OK locks the stickers, applies the chosen background to the stage and closes the window;
 * OnClosed then copies the painted object onto the stage canvas and hands it to
 * StageUI.FinishTool3.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PaintWindow : PopWindow
{
    public RectTransform scrollContent;
    public GameObject color;
    public GameObject pen;
    public GameObject sticker;
    public GameObject stickerParent;
    public GameObject stickerItem;
    public GameObject content1;
    public GameObject content2;
    public Image paintBg;
    /// <summary>
    /// True only after a pen color is picked in Pen mode; every SetType call clears it, so changing
    /// mode stops drawing until a new pen color is chosen.
    /// </summary>
    private bool isCanDraw;
    public Button ok;
    public Button delete;
    public GameObject paintObj;
    public RenderTexturePainter paint;
    private List<Color> colors = new List<Color>();
    private List<Color> brushColors = new List<Color>();
    /// <summary>
    /// 1-based index into colors of the chosen background, with 0 meaning none has been picked;
    /// Reset sets it back to 0.
    /// </summary>
    private int colorIndex;
    private PaintType type;
    /// <summary>
    /// Assigned in Start; PaintItem and PaintTool reach the window through it, so they work only
    /// after this window has started.
    /// </summary>
    public static PaintWindow Instance;

    public override void Start()
    {
        Instance = this;
        InitColor();
        InitBrushColor();
        colorIndex = 0;
        isCanDraw = false;
        type = PaintType.Color;
        // Delete does not clear the canvas itself; it opens a BackWindow that is given this window
        // and the ClearPaint type.
        delete.onClick.AddListener(delegate
        {
            BackWindow back =Singleton<PopWindowMgr>.Instance.Open<BackWindow>("BackWindow", WindowAnimationType.ScaleFromCenter);
            back.SetPaintWindow(this);
            back.SetBgAndClick(BackType.ClearPaint,string.Empty);
        });
        ok.onClick.AddListener(delegate
        {
            ok.enabled = false;
            paintObj.SetActive(false);
            // Walks every child of the sticker template's parent, the template included, so each
            // child needs both a UGUIDrag and a StickerItem.
            foreach (Transform t in stickerItem.transform.parent)
            {
                t.GetComponent<UGUIDrag>().enabled = false;
                t.GetComponent<StickerItem>().enabled = false;
            }

            // colorIndex 0 gives the stage a fixed default color and leaves GameManager's
            // Level6BGColor unchanged; e.g. colorIndex 3 applies colors[2] to both.
            if (colorIndex != 0)
            {
                StageUI.Instance.bg.color = colors[colorIndex - 1];
                Singleton<GameManager>.Instance.Level6BGColor = colors[colorIndex - 1];
            }
            else
            {
                StageUI.Instance.bg.color = new Color(49f/255f,8f/255f,13f/255f,1);
            }
            Close();
            showToolParticles();
        });
        // Slides the scroll content in half a second after start.
        StartCoroutine(Back());

    }

    /// <summary>
    /// Clones paintObj, which the OK handler has just deactivated, onto the scene's Canvas at half
    /// scale and stores the clone in GameManager; FinishTool3 then activates it.
    /// </summary>
    protected override void OnClosed()
    {
        base.OnClosed();
        Singleton<GameManager>.Instance.Level6PaintObj = Instantiate(paintObj,GameObject.Find("Canvas").transform);
        Singleton<GameManager>.Instance.Level6PaintObj.transform.localScale = new Vector3(0.5f,0.5f, 1);
        Singleton<GameManager>.Instance.Level6PaintObj.transform.localPosition = new Vector3(39, 125, 1);
        StageUI.Instance.FinishTool3(Singleton<GameManager>.Instance.Level6PaintObj);
    }

    /// <summary>
    /// Drawing continues on every frame the button is held; a release ends the stroke.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButton(0)&&isCanDraw)
        {
            paint.Drawing(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0)&&isCanDraw)
        {
            if (paint)
            {
                paint.EndDraw();   
            }
        }
    }

    /// <summary>
    /// Waits 0.5 s, shows the scroll content and tweens its x to 0 over one second while keeping
    /// its current y.
    /// </summary>
    IEnumerator Back()
    {
        yield return new WaitForSeconds(.5f);
        scrollContent.gameObject.SetActive(true);
        scrollContent.DOAnchorPos(new Vector2(0, scrollContent.anchoredPosition.y), 1);
    }

    /// <summary>
    /// Color and Pen share content1 and differ only in which palette object is shown; Sticker
    /// switches to content2.
    /// </summary>
    public void SetType(PaintType type)
    {
        this.isCanDraw = false;
        this.type = type;
        switch (type)
        {
            case PaintType.Color:
                content1.SetActive(true);
                content2.SetActive(false);
                color.SetActive(true);
                pen.SetActive(false);
                sticker.SetActive(false);
                break;
            case PaintType.Pen:
                content1.SetActive(true);
                content2.SetActive(false);
                color.SetActive(false);
                pen.SetActive(true);
                sticker.SetActive(false);
                break;
            case PaintType.Sticker:
                content1.SetActive(false);
                content2.SetActive(true);
                color.SetActive(false);
                pen.SetActive(false);
                sticker.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The index is 1-based for both palettes: index 1 reads element 0, and 0 or anything above the
    /// 16 entries throws ArgumentOutOfRangeException. In Sticker mode the index goes to SetSticker
    /// unchanged.
    /// </summary>
    public void Paint(int index)
    {
        switch (type)
        {
            case PaintType.Color:
                // Only the preview background changes here; the stage color is applied when OK is
                // pressed.
                colorIndex = index;
                paintBg.color = colors[index-1];
                break;
            case PaintType.Pen:
                isCanDraw = true;
                paint.penColor = brushColors[index - 1];
                break;
            case PaintType.Sticker:
                SetSticker(index);
                break;
        }
    }

    /// <summary>
    /// The clone is made at once under the template's parent; its sprite arrives later through the
    /// loader callback, which also enables the clone's image.
    /// </summary>
    public void SetSticker(int index)
    {
        GameObject clone = Instantiate(stickerItem, stickerItem.transform.parent);
        ResManager.Instance.LoadSpriteFromStreamingAsset(GameConfigs.GetStreamPath("BHUG4007/Level6/sticker/sticker_",index), (sp) =>
        {
            clone.GetComponent<StickerItem>().SetStickerImage(sp);
        },new Vector2(.5f,.5f));
    }

    /// <summary>
    /// Sixteen background colors, in the order Paint's 1-based index selects them.
    /// </summary>
    public void InitColor()
    {
        colors.Add(new Color(19f/255f, 6f/255f, 73f/255f, 1));
        colors.Add(new Color(255f/255f, 41f/255f, 69f/255f, 1));
        colors.Add(new Color(3f/255f, 136f/255f, 255f/255f, 1));
        colors.Add(new Color(201f/255f, 48f/255f, 255f/255f, 1));
        colors.Add(new Color(142f/255f, 245f/255f, 145f/255f, 1));
        colors.Add(new Color(255f/255f, 87f/255f, 119f/255f, 1));
        colors.Add(new Color(254f/255f, 133f/255f, 255f/255f, 1));
        colors.Add(new Color(0f/255f, 25f/255f, 130f/255f, 1));
        colors.Add(new Color(164f/255f, 11f/255f, 225f/255f, 1));
        colors.Add(new Color(11f/255f, 225f/255f, 212f/255f, 1));
        colors.Add(new Color(243f/255f, 200f/255f, 34f/255f, 1));
        colors.Add(new Color(243f/255f, 34f/255f, 202f/255f, 1));
        colors.Add(new Color(98f/255f, 192f/255f, 0f, 1));
        colors.Add(new Color(0f, 243f/255f, 253f/255f, 1));
        colors.Add(new Color(253f/255f, 135f/255f, 0f, 1));
        colors.Add(new Color(153f/255f, 11f/255f, 11f/255f, 1));
    }
    
    /// <summary>
    /// Sixteen pen colors, read the same way as the background colors.
    /// </summary>
    public void InitBrushColor()
    {
        brushColors.Add(new Color(238f/255f, 38f/255f, 52f/255f, 1));
        brushColors.Add(new Color(69f/255f, 99f/255f, 208f/255f, 1));
        brushColors.Add(new Color(98f/255f, 199f/255f, 78f/255f, 1));
        brushColors.Add(new Color(192f/255f, 78f/255f, 220f/255f, 1));
        brushColors.Add(new Color(113f/255f, 35f/255f, 240f/255f, 1));
        brushColors.Add(new Color(1f, 204f/255f, 22f/255f, 1));
        brushColors.Add(new Color(71f/255f, 218f/255f, 134f/255f, 1));
        brushColors.Add(new Color(1f, 43f/255f, 169f/255f, 1));
        brushColors.Add(new Color(244f/255f, 1f, 88f/255f, 1));
        brushColors.Add(new Color(58f/255f, 157f/255f, 253f/255f, 1));
        brushColors.Add(new Color(240f/255f, 92f/255f, 65f/255f, 1));
        brushColors.Add(new Color(249f/255f, 101f/255f, 248.0f/255f, 1));
        brushColors.Add(new Color(1f ,  115f/255f, 210f/255f, 1));
        brushColors.Add(new Color(1f, 133f/255f, 13f/255f, 1));
        brushColors.Add(new Color(50f/255f, 214f/255f, 238f/255f, 1));
        brushColors.Add(new Color(157f/255f, 220f/255f, 57f/255f, 1));
    }

    /// <summary>
    /// The loop starts at 1, so the first child of stickerParent stays. Destroy takes effect at the
    /// end of the frame, so childCount and the child indices do not shift during the loop.
    /// </summary>
    public void Reset()
    {
        colorIndex = 0;
        paint.ClearCanvas();
        paintBg.color = new Color(19f/255f, 6f/255f, 69f/255f, 1);
        for (int i = 1; i < stickerParent.transform.childCount; i++)
        {
            Destroy(stickerParent.transform.GetChild(i).gameObject);
        }
    }
}
