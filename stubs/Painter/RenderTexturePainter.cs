// Stand-in for the RenderTexturePainter asset (global namespace): finger painting into a render
// texture shown by the canvas material. Nothing is rasterised; the painter keeps what was painted
// since the last ClearCanvas: the strokes (screen points, pen colour). A ClickDraw stamp
// drawn with another painter's canvas material copies that painter's strokes onto this canvas, as
// stamping its render texture would.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class RenderTexturePainter : MonoBehaviour
{
    /// <summary>
    /// One continuous stroke: the screen points passed to Drawing between two EndDraw calls.
    /// </summary>
    [Serializable]
    public partial class Stroke
    {
        public List<Vector3> points = new List<Vector3>();
        public Color color;

        internal Stroke Copy()
        {
            Stroke copy = new Stroke();
            copy.points.AddRange(points);
            copy.color = color;
            return copy;
        }
    }

    /// <summary>
    /// Size of the render texture made for the canvas.
    /// </summary>
    private const int CanvasWidth = 512;
    private const int CanvasHeight = 512;

    /// <summary>
    /// Host/test-facing: the strokes drawn since the last ClearCanvas (stamped ones included).
    /// </summary>
    public List<Stroke> strokes = new List<Stroke>();

    private static readonly List<RenderTexturePainter> s_Painters = new List<RenderTexturePainter>();

    static RenderTexturePainter()
    {
        Host.OnReset += () => s_Painters.Clear();
    }

    private RenderTexture m_RenderTexture;
    private Material m_CanvasMat;
    private Material m_PenMat;
    private Texture m_SourceTexture;
    private Color m_PenColor = Color.white;
    private bool m_IsErase;
    private float m_CanvasAlpha = 1f;
    private Stroke m_Current;

    private void Awake()
    {
        EnsureCanvas();
    }

    /// <summary>
    /// Makes the render texture and the materials on first need. A copy made by Instantiate keeps
    /// the original's (shared, as Unity shares object references) and so shows the same painting.
    /// </summary>
    private void EnsureCanvas()
    {
        if (m_RenderTexture == null)
        {
            m_RenderTexture = new RenderTexture(CanvasWidth, CanvasHeight, 0);
            m_RenderTexture.name = name + " canvas";
        }
        if (m_CanvasMat == null)
        {
            m_CanvasMat = new Material("RenderTexturePainter Canvas");
            m_CanvasMat.mainTexture = m_RenderTexture;
            m_CanvasMat.SetFloat("_Alpha", m_CanvasAlpha);
        }
        if (m_PenMat == null)
        {
            m_PenMat = new Material("RenderTexturePainter Pen");
            m_PenMat.color = m_PenColor;
        }
        if (!s_Painters.Contains(this))
        {
            s_Painters.Add(this);
        }
    }

    /// <summary>
    /// The texture painted into; it is the canvas material's main texture.
    /// </summary>
    public RenderTexture renderTexture
    {
        get
        {
            EnsureCanvas();
            return m_RenderTexture;
        }
    }

    /// <summary>
    /// The material that shows the canvas.
    /// </summary>
    public Material canvasMat
    {
        get
        {
            EnsureCanvas();
            return m_CanvasMat;
        }
    }

    /// <summary>
    /// The material of the pen.
    /// </summary>
    public Material penMat
    {
        get
        {
            EnsureCanvas();
            return m_PenMat;
        }
    }

    /// <summary>
    /// Opacity of the canvas (the canvas material's "_Alpha").
    /// </summary>
    public float canvasAlpha
    {
        get { return m_CanvasAlpha; }
        set
        {
            m_CanvasAlpha = value;
            canvasMat.SetFloat("_Alpha", value);
        }
    }

    /// <summary>
    /// The picture the pen takes its colours from (the canvas material's "_SourceTex").
    /// </summary>
    public Texture sourceTexture
    {
        get { return m_SourceTexture; }
        set
        {
            m_SourceTexture = value;
            canvasMat.SetTexture("_SourceTex", value);
        }
    }

    /// <summary>
    /// Colour of the strokes drawn from now on (the pen material's colour).
    /// </summary>
    public Color penColor
    {
        get { return m_PenColor; }
        set
        {
            m_PenColor = value;
            penMat.color = value;
        }
    }

    /// <summary>
    /// Whether the strokes drawn from now on erase.
    /// </summary>
    public bool isErase
    {
        get { return m_IsErase; }
        set { m_IsErase = value; }
    }

    /// <summary>
    /// Continues the stroke at a screen position (starting one if none is open). The canvas is
    /// not laid out on screen here, so every point is kept whatever drawOutside says.
    /// </summary>
    public void Drawing(Vector3 screenPos, Camera camera = null, bool drawOutside = false)
    {
        EnsureCanvas();
        if (m_Current == null)
        {
            m_Current = new Stroke();
            m_Current.color = m_PenColor;
            strokes.Add(m_Current);
        }
        List<Vector3> points = m_Current.points;
        if (points.Count > 0 && points[points.Count - 1] == screenPos)
        {
            return;
        }
        points.Add(screenPos);
    }

    /// <summary>
    /// Ends the open stroke; the next Drawing starts a new one.
    /// </summary>
    public void EndDraw()
    {
        m_Current = null;
    }

    /// <summary>
    /// Stamps pen (or the texture drawMat shows) once at a screen position. When drawMat is another
    /// painter's canvas material, that painter's strokes are copied onto this canvas.
    /// </summary>
    public void ClickDraw(Vector3 screenPos, Camera camera = null, Texture pen = null, float penScale = 1f,
        Material drawMat = null)
    {
        EnsureCanvas();
        m_Current = null;
        RenderTexturePainter source = drawMat != null ? FindPainterShowing(drawMat.mainTexture) : null;
        if (source != null && source != this)
        {
            for (int i = 0; i < source.strokes.Count; i++)
            {
                strokes.Add(source.strokes[i].Copy());
            }
        }
    }

    /// <summary>
    /// Wipes the canvas: no strokes.
    /// </summary>
    public void ClearCanvas()
    {
        m_Current = null;
        strokes.Clear();
    }

    private static RenderTexturePainter FindPainterShowing(Texture texture)
    {
        if (texture == null)
        {
            return null;
        }
        for (int i = 0; i < s_Painters.Count; i++)
        {
            RenderTexturePainter p = s_Painters[i];
            if (p != null && p.m_RenderTexture == texture)
            {
                return p;
            }
        }
        return null;
    }

    private void OnDestroy()
    {
        s_Painters.Remove(this);
    }
}
