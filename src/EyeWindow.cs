/*
 * Popup for eye makeup with three modes chosen by SetType: eye figure, eye light and eyeshadow.
 * Paint(index) applies an option in the current mode. For figure and light it loads a sprite and
 * records its index in GameManager. For eyeshadow it loads a texture as the source for both paint
 * canvases. Update draws strokes on the temporary canvas and stamps each onto the main canvas on
 * release. Closing stores the canvas texture once an eyeshadow was chosen and tells FaceDecoration
 * the second tool is done.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EyeWindow : PopWindow
{
    EyeToolType type;

    public GameObject openEye;

    public Button delete;
    public Button ok;

    public SpriteRenderer eyeShadow;
    public SpriteRenderer eyelight;
    public SpriteRenderer eyeFigure;

    public SpriteRenderer facedown;
    public SpriteRenderer faceup;
    public SpriteRenderer eyelash;

    public GameObject eyeshadowContent;
    public GameObject eyelightContent;

    public GameObject scrollView1;


    public GameObject scrollView2;
    public static EyeWindow Instance;

    public RectTransform scrollContent;
    public RenderTexturePainter paintCanvas;
    public RenderTexturePainter tempPaintCanvas;

    /// <summary>
    /// Set by an eyeshadow Paint; OnClosed saves the canvas texture to GameManager only when it is
    /// true.
    /// </summary>
    bool ChangePaintTex;

    /// <summary>
    /// True only after an eyeshadow option is painted; every SetType call clears it, so changing
    /// mode stops drawing until an eyeshadow is picked again.
    /// </summary>
    public bool isCanDraw;
    public override void Start()
    {
        Instance = this;
        
        isCanDraw = false;
        ChangePaintTex = false;
        paintCanvas.canvasAlpha = 0.8f;
        tempPaintCanvas.canvasAlpha = 0.8f;
        delete.onClick.AddListener(() => {
            BackWindow backWindow=Singleton<PopWindowMgr>.Instance.Open<BackWindow>("BackWindow", WindowAnimationType.ScaleFromCenter);
            backWindow.SetBgAndClick(BackType.ClearEye);
            backWindow.SetEyeWindow(this);
        });
        ok.onClick.AddListener(() => {
            ClickCloseEvent();
        });
        // The window opens in eyeshadow mode with option 1 already applied, so drawing is enabled
        // and ChangePaintTex is true from the start.
        SetType(EyeToolType.Eyeshadow);
        Paint(1);
        StartCoroutine(Back());
        LoadSprite();
    }
    void LoadSprite() {
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/face/bigfaceDown.png", (sp) => { facedown.sprite = sp; });
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/face/bigfaceUp.png", (sp) => { faceup.sprite = sp; });
        ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/face/eyelashB_00.png", (sp) => { eyelash.sprite = sp; });
    }

    void Enable() {
        ChangePaintTex = false;
        
    }
    protected override void ClickCloseEvent()
    {
        base.ClickCloseEvent();
        showToolParticles();
        Close();
    }
    IEnumerator Back()
    {
        yield return new WaitForSeconds(0.5f);
        scrollContent.gameObject.SetActive(true);
        // Slides the list horizontally to x = 0 over 1 s while keeping its current y.
        scrollContent.DOAnchorPos(new Vector2(0, scrollContent.anchoredPosition.y), 1);
    }
    protected override void OnClosed()
    {
        base.OnClosed();
        if (ChangePaintTex)
        {

            GameManager.Instance.eyeshadowTexture = paintCanvas.canvasMat.mainTexture;
        }
        FaceDecoration.Instance.FinishTool2();
    }


    
    public void Paint(int index) {
        string url = "";
        switch (type)
        {
            case EyeToolType.EyeFigure:
                // Index 0 clears the eye figure and records 0; the break leaves the switch without
                // loading anything.
                if (index == 0) {
                    eyeFigure.sprite = null;
                    GameManager.Instance.eyeFigureIndex = 0;
                     break;
                }
                url = "BHUG4007/Level4/eyefigure/eyefigure_" + index + ".png";
                // The sprite arrives later in the callback, but the index is recorded in
                // GameManager at once.
                ResManager.Instance.LoadSpriteFromStreamingAsset(url,(sp)=> { eyeFigure.sprite = sp; }); 
                GameManager.Instance.eyeFigureIndex = index;

                break;
            case EyeToolType.Eyelight:
                // Eye light and eyeshadow ignore indexes below 1 and leave the sprite, texture and
                // drawing state as they were.
                if (index < 1)
                {
                    return;
                }
                url = "BHUG4007/Level4/eyelight/eyelight_" + index + ".png";
                ResManager.Instance.LoadSpriteFromStreamingAsset(url, (sp) => { eyelight.sprite = sp; });
                GameManager.Instance.eyelightIndex = index;

                break;
            case EyeToolType.Eyeshadow:
                if (index < 1)
                {
                    return;
                }
                isCanDraw = true;
                ChangePaintTex = true;
                url = "BHUG4007/Level4/eyeshadow/eyeshadow_" + index + ".png";
                ResManager.Instance.LoadTexture2DFromStreamingAsset(url, (tex) => { SetTexture(tex); });
                break;
        }
    }
    public void SetType(EyeToolType type) {
        isCanDraw = false;
        this.type = type;
        switch (type)
        {

            case EyeToolType.EyeFigure:
                scrollView1.SetActive(false);
                scrollView2.SetActive(true);

                openEye.SetActive(true);
                eyeshadowContent.SetActive(false);
                eyelightContent.SetActive(false);
                break;
            case EyeToolType.Eyelight:
                scrollView1.SetActive(true);
                scrollView2.SetActive(false);

                openEye.SetActive(false);
                eyeshadowContent.SetActive(false);
                eyelightContent.SetActive(true);
                break;
            case EyeToolType.Eyeshadow:
                scrollView1.SetActive(true);

                scrollView2.SetActive(false);
                openEye.SetActive(false);
                eyeshadowContent.SetActive(true);
                eyelightContent.SetActive(false);
                break;
        }
    }

    void Update()
    {
        if (isCanDraw)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Pressing sets the temporary canvas's pen cutoff and blend values for the stroke;
                // releasing restores the blend to 1 and 0 before the stamp.
                tempPaintCanvas.penMat.SetFloat("_Cutoff", 0.99f);
                tempPaintCanvas.canvasMat.SetFloat("_BlendSrc", 5);
                tempPaintCanvas.canvasMat.SetFloat("_BlendDst", 10);
            }
            if (Input.GetMouseButton(0))
            {
                tempPaintCanvas.Drawing(Input.mousePosition,null,false);
            }
            if (Input.GetMouseButtonUp(0))
            {
                paintCanvas.EndDraw();
                tempPaintCanvas.EndDraw();
                tempPaintCanvas.canvasMat.SetFloat("_BlendSrc", 1);
                tempPaintCanvas.canvasMat.SetFloat("_BlendDst", 0);
                // After both canvases end drawing, isErase is cleared. The temporary canvas is
                // then stamped onto the main render texture at its own screen position, using its
                // material. Clearing it afterwards leaves it empty for the next stroke.
                paintCanvas.isErase = false;

                paintCanvas.ClickDraw(Camera.main.WorldToScreenPoint(tempPaintCanvas.transform.position),Camera.main,paintCanvas.renderTexture, 1,tempPaintCanvas.canvasMat);
                tempPaintCanvas.ClearCanvas();
            } 
        }
    }
    public void SetTexture(Texture tex)
    {
        paintCanvas.sourceTexture = tex;
        tempPaintCanvas.sourceTexture = tex;
    }
    /// <summary>
    /// Clears both canvases and both sprites and sets both GameManager indexes to 0. ChangePaintTex
    /// is left as it is, so closing afterwards still stores the canvas texture if an eyeshadow was
    /// chosen.
    /// </summary>
    public void Reset() {
        paintCanvas.ClearCanvas();
        tempPaintCanvas.ClearCanvas();
        eyelight.sprite = null;
        eyeFigure.sprite = null;
        GameManager.Instance.eyelightIndex = 0;
        GameManager.Instance.eyeFigureIndex = 0;
    }
}
