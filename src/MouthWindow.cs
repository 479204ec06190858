/*
 * A lip editor with three tabs. The colour tab writes HSV parameters to both lip materials, the
 * figure tab loads lip sprites from streaming assets, and the style tab shows overlay sprites on
 * separate renderers. Start caches the materials and sprites, applies colour 0, opens the colour
 * tab and wires the delete and OK buttons. Paint stores the chosen index on GameManager, where
 * FaceDecoration.FinishTool3 reads it with style taking precedence over figure, and figure over
 * colour.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class MouthWindow : PopWindow
{
    public GameObject mouthColor;
    public GameObject mouthFigure;
    public GameObject mouthStyle;
    public GameObject scrollview;
    public RectTransform scrollContent;
    public SpriteRenderer mouthUp;
    public SpriteRenderer mouthDown;
    public SpriteRenderer mouthStyleUp;
    public SpriteRenderer mouthStyleDown;
    public SpriteRenderer face;
    public Button ok;
    public Button delete;
    /// <summary>
    /// True while a style overlay is chosen; it keeps the overlay visible when the user switches to
    /// the colour or figure tab.
    /// </summary>
    private bool isMouthStyle;
    private Material hsvUp;
    private Material hsvDown;
    private Sprite figureUp;
    private Sprite figureDown;
    public Sprite styleUp;
    public Sprite styleDown;
    private MouthToolType type;
    public static MouthWindow Instance;
    public override void Start()
    {
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/face/Bigmouth.png", (sprite) => {
            face.sprite = sprite;
        });
        Instance = this;
        isMouthStyle = false;
        // Renderer.material returns a per-renderer instance, so SetHSV changes only these two
        // lips.
        hsvUp = mouthUp.material;
        hsvDown = mouthDown.material;
        // The lips' own sprites, which Reset puts back.
        figureUp = mouthUp.sprite;
        figureDown = mouthDown.sprite;

        SetMouthColor(0);
        SetType(MouthToolType.MouthColor);
        delete.onClick.AddListener(delegate () {
            BackWindow w = PopWindowMgr.Instance.Open<BackWindow>("BackWindow", WindowAnimationType.ScaleFromCenter);
            // The confirmation window is given this window, so it can act on the lips if the user
            // confirms.
            w.SetBgAndClick(BackType.ClearMouth, string.Empty);
            w.SetMouthWindow(this);
        });
        ok.onClick.AddListener(delegate() {
            // FinishTool3 reads the GameManager indices that Paint has stored.
            showToolParticles();
            FaceDecoration.Instance.FinishTool3();
            Close();
        });
        StartCoroutine(Back());
    }
    private IEnumerator Back()
    {
        yield return new WaitForSeconds(0.5f);
        scrollContent.gameObject.SetActive(true);
        // Slides the content to x = 0 over one second and keeps its y.
        scrollContent.DOAnchorPos(new Vector2(0, scrollContent.anchoredPosition.y), 1);
    }
    /// <summary>
    /// 设置最下的tab，不更改右边上下显示状态
    /// </summary>
    /// <param name="type"></param>
    public void SetType(MouthToolType type)
    {
        this.type = type;
        switch (type)
        {
            case MouthToolType.MouthColor:
                // The overlay is hidden only when no style is chosen, so a chosen style stays
                // visible on this tab.
                if (!isMouthStyle)
                {
                    SetMouthStyleState(false);
                }
                scrollview.SetActive(true);
                mouthStyle.SetActive(false);
                mouthColor.SetActive(true);
                mouthFigure.SetActive(false);
                break;
            case MouthToolType.MouthFigure:
                if (!isMouthStyle)
                {
                    SetMouthStyleState(false);
                }
                scrollview.SetActive(true);
                mouthStyle.SetActive(false);
                mouthColor.SetActive(false);
                mouthFigure.SetActive(true);
                break;
            case MouthToolType.MouthStyle:
                scrollview.SetActive(false);
                mouthStyle.SetActive(true);
                mouthColor.SetActive(false);
                mouthFigure.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// 设置嘴上下，和是否取消样式
    /// </summary>
    /// <param name="state"></param>
    private void SetMouthStyleState(bool state)
    {
        mouthStyleUp.gameObject.SetActive(state);
        mouthStyleDown.gameObject.SetActive(state);
    }
    public void Paint(int index)
    {
       
        // The same url variable is reused for the upper and lower halves.
        string url = string.Empty;
        switch (type)
        {
            case MouthToolType.MouthColor:
                SetMouthColor(index);
                GameManager.Instance.lipColorIndex = index;
                break;
            case MouthToolType.MouthFigure:
                url = GameConfigs.GetStreamPath("BHUG4007/Level4/mouthfigure/mouthfigureup_", index);
                // Both halves load asynchronously and change when their callbacks return.
                ResManager.Instance.LoadSpriteFromStreamingAsset(url, ( sp) =>
                {
                    mouthUp.sprite = sp;
                });
                url = GameConfigs.GetStreamPath("BHUG4007/Level4/mouthfigure/mouthfiguredown_", index);
                ResManager.Instance.LoadSpriteFromStreamingAsset(url, (sp) =>
                {
                    mouthDown.sprite = sp;
                });
                GameManager.Instance.lipFigureIndex = index;
                break;
            case MouthToolType.MouthStyle:
                // Index 0 on the style tab removes the overlay and puts back the default overlay
                // sprites.
                if (index == 0)
                {
                    SetMouthStyleState(false);
                    isMouthStyle = false;
                    mouthStyleUp.sprite = styleUp;
                    mouthStyleDown.sprite = styleDown;
                }
                else
                {
                    SetMouthStyleState(true);
                    isMouthStyle = true;
                    url = GameConfigs.GetStreamPath("BHUG4007/Level4/mouthstyle/mouthstyleup_", index);
                    ResManager.Instance.LoadSpriteFromStreamingAsset(url, ( sp) =>
                    {
                        mouthStyleUp.sprite = sp;
                    });
                    url = GameConfigs.GetStreamPath("BHUG4007/Level4/mouthstyle/mouthstyledown_", index);
                    ResManager.Instance.LoadSpriteFromStreamingAsset(url, (sp) =>
                    {
                        mouthStyleDown.sprite = sp;
                    });
                }
                GameManager.Instance.lipStyleIndex = index;
                break;
        }
    }
    /// <summary>
    /// 设置口红颜色
    /// </summary>
    public void SetMouthColor(int index)
    {
        // Only indices 0 to 16 are handled; any other index leaves the materials unchanged.
        switch (index)
        {
            case 0:
                SetHSV(0, 1, 1);
                break;
            case 1:
                SetHSV(359, 1, 1.4f);
                break;
            case 2:
                SetHSV(346, 1, 1.4f);
                break;
            case 3:
                SetHSV(324, 1, 1.24f);
                break;
            case 4:
                SetHSV(305, 1, 1.24f);
                break;
            case 5:
                SetHSV(255, 1, 1.3f);
                break;
            case 6:
                SetHSV(233, 1, 1.27f);
                break;
            case 7:
                SetHSV(186, 1.56f, 1);
                break;
            case 8:
                SetHSV(104, 1.72f, 0.98f);
                break;
            case 9:
                SetHSV(82, 1.24f, 1.1f);
                break;
            case 10:
                SetHSV(63, 0.9f, 1.2f);
                break;
            case 11:
                SetHSV(48, 0.9f, 1.21f);
                break;
            case 12:
                SetHSV(12, 1.27f, 0.95f);
                break;
            case 13:
                SetHSV(312, 0.8f, 0.95f);
                break;
            case 14:
                SetHSV(80, 3, 0.6f);
                break;
            case 15:
                SetHSV(172, 3, 0.8f);
                break;
            case 16:
                SetHSV(222, 3, 0.8f);
                break;
        }
    }
    public void SetHSV(float hue, float saturation, float value)
    {
        // Both halves get the same three values, so the lips match.
        hsvUp.SetFloat("_Hue", hue);
        hsvUp.SetFloat("_Saturation", saturation);
        hsvUp.SetFloat("_Value", value);
        hsvDown.SetFloat("_Hue", hue);
        hsvDown.SetFloat("_Saturation", saturation);
        hsvDown.SetFloat("_Value", value);
    }
    /// <summary>
    /// 重置按钮
    /// </summary>
    public void Reset()
    {
        // Puts back the cached lip sprites, colour 0 and the hidden default overlays, then zeroes
        // all three indices, so FinishTool3 falls through to SetLipColor(0).
        mouthUp.sprite = figureUp;
        mouthDown.sprite = figureDown;
        SetMouthColor(0);
        mouthStyleUp.sprite = styleUp;
        mouthStyleDown.sprite = styleDown;
        mouthStyleUp.gameObject.SetActive(false);
        mouthStyleDown.gameObject.SetActive(false);
        GameManager.Instance.lipColorIndex = 0;
        GameManager.Instance.lipFigureIndex = 0;
        GameManager.Instance.lipStyleIndex = 0;
    }
}
