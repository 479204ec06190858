/*
 * Applies the look saved in GameManager to a Bones2D armature character. Plain sprites are loaded
 * from streaming assets into SpriteRenderers. Lip meshes and frames get textures with either the
 * default material or the shared hsv material, which is tinted from a colour table. Start loads
 * the level-5 dress when isLevel5 is set, fills both colour tables, caches the Armature and
 * applies hair colour. Level5OpeningMakeUp reapplies the eyes, blusher, face paint and lips in one
 * pass.
 */
using System.Collections.Generic;
using Bones2D;
using UnityEngine;

public class RoleMakeUpManager : MonoBehaviour
{
    public Material spriteDefault;
    /// <summary>
    /// A single material shared by every tinted lip part, so the last SetMouthColor call sets the
    /// tint for both halves.
    /// </summary>
    public Material hsv;
    /// <summary>
    /// Base lip textures used when only a lip colour is chosen, with no style or figure image.
    /// </summary>
    public Texture upTex;
    public Texture downTex;

    public SpriteRenderer dress;
    public SpriteRenderer blusherSp;
    public SpriteFrame eyeShadowLeft;
    public SpriteFrame eyeShadowRight;
    public SpriteRenderer eyeFigureLeft;
    public SpriteRenderer eyeFigureRight;
    public SpriteRenderer eyeLight;
    public SpriteRenderer hairA;
    public SpriteRenderer hairB;
    public SpriteRenderer facePaint;
    public SpriteMesh lipUp;
    public SpriteMesh lipDown;
    public SpriteFrame lipFrameUp;
    public SpriteFrame lipFrameDown;
    public MeshRenderer bowknotMesh;
    public SpriteRenderer bowknot;
    public bool isLevel5;
    #region hair
    private Armature girlArm;
    /// <summary>
    /// Each entry holds hue, saturation and value for SetHairHSV. There are 17 entries, so valid
    /// indices are 0 to 16.
    /// </summary>
    List<Vector3> hairColor = new List<Vector3>();
    /// <summary>
    /// Same layout and size as hairColor, read by SetMouthColor.
    /// </summary>
    List<Vector3> MouthColor = new List<Vector3>();
    #endregion

    void Start()
    {
        if (isLevel5)
        {
            ResManager.Instance.LoadSpriteFromStreamingAsset("BHUG4007/Level5/clothes2.png", (Sprite sprite) =>
            {
                dress.sprite = sprite;
            });
        }
        InitMouthColor();
        InitHairColor();
        girlArm = GetComponent<Armature>();
        // InitHairColor must run before this line, or the index lookup in SetHairHSV would hit an
        // empty list.
        SetHairColor(Singleton<GameManager>.Instance.hairColorIndex);
    }

    public void Level5OpeningMakeUp()
    {
        // The Armature is fetched here too, so the lip calls below work even if this runs before
        // Start.
        if (girlArm == null)
        {
            girlArm = GetComponent<Armature>();
        }
        // Fills MouthColor, which SetLip and SetLipColor need, without depending on Start.
        InitMouthColor();
        SetEyeFigure(Singleton<GameManager>.Instance.eyeFigureIndex);
        SetEyeLight(Singleton<GameManager>.Instance.eyelightIndex);
        SetEyeShadow(Singleton<GameManager>.Instance.eyeshadowTexture);
        SetBlusher(Singleton<GameManager>.Instance.blusherIndex);
        SetFacePaint(Singleton<GameManager>.Instance.facePaintIndex);
        // Lip choices are checked in priority order: style, then figure, then plain colour.
        // Example: style 0, figure 3 and colour 5 take the figure branch with isMouthStyle false,
        // so both halves are tinted with MouthColor[5]. A style is always drawn with the default
        // material.
        if (Singleton<GameManager>.Instance.lipStyleIndex != 0)
            SetLip(Singleton<GameManager>.Instance.lipStyleIndex, GameConfigs.GetStreamPath("BHUG4007/Level4/smallmouthstyle/smallmouthstyleup_", Singleton<GameManager>.Instance.lipStyleIndex), GameConfigs.GetStreamPath("BHUG4007/Level4/smallmouthstyle/smallmouthstyledown_", Singleton<GameManager>.Instance.lipStyleIndex), true);
        else if (Singleton<GameManager>.Instance.lipFigureIndex != 0)
            SetLip(Singleton<GameManager>.Instance.lipFigureIndex, GameConfigs.GetStreamPath("BHUG4007/Level4/smallmouthfigure/smallmouthfigureup_", Singleton<GameManager>.Instance.lipFigureIndex), GameConfigs.GetStreamPath("BHUG4007/Level4/smallmouthfigure/smallmouthfiguredown_", Singleton<GameManager>.Instance.lipFigureIndex));
        else
            SetLipColor(Singleton<GameManager>.Instance.lipColorIndex);
        Debug.Log("DressOver");
    }

    public void SetBowknot()
	{
		if (Singleton<GameManager>.Instance.bowknotIndex > -1)
		{
			// The mesh renderer is switched off and the bowknot SpriteRenderer is used instead. It
			// shows the same step-5 image that BowknotWindow shows in FinishWindow.
			bowknotMesh.enabled = false;            
			string url = string.Empty;
			if (Singleton<GameManager>.Instance.bowknotIndex == 0)
			{
				url = "BHUG4007/Level5/yellowbowknot5.png";
			}
			if (Singleton<GameManager>.Instance.bowknotIndex == 1)
			{
				url = "BHUG4007/Level5/orangebowknot5.png";
			}
			if (Singleton<GameManager>.Instance.bowknotIndex == 2)
			{
				url = "BHUG4007/Level5/purplebowknot5.png";
			}
			ResManager.Instance.LoadSpriteFromStreamingAsset(url, (Sprite sprite) =>
			{
                bowknot.sprite = sprite;
			});
		}
	}

    public void SetEyeFigure(int index)
    {
        // Index 0 leaves the current eye sprites unchanged, and one loaded sprite is used for both
        // eyes.
        if (index != 0)
        {
            string path = "BHUG4007/Level4/smalleyefigure/smalleyefigure_" + index + ".png";
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite sp) =>
            {
                eyeFigureLeft.sprite = sp;
                eyeFigureRight.sprite = sp;
            });
        }
    }

    public void SetEyeLight(int index)
    {
        // There is no zero check here, so index 0 loads the _0 image like any other index.
        string path = "BHUG4007/Level4/smalleyelight/smalleyelight_" + index + ".png";
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite sp) => 
        {
            eyeLight.sprite = sp;
        });
    }


    public void SetEyeShadow(Texture tex)
    {
        if (tex != null)
        {
            girlArm.ChangeSpriteFrame(eyeShadowLeft, tex, spriteDefault, true);
            girlArm.ChangeSpriteFrame(eyeShadowRight, tex, spriteDefault, true);
            eyeShadowLeft.transform.localScale = new Vector3(0.2f, 0.2f, 1);
            // Both sides use the same texture, and the negative X scale mirrors the right one.
            eyeShadowRight.transform.localScale = new Vector3(-0.2f, 0.2f, 1);
        }
    }

    public void SetBlusher(int index)
    {
        string path = "BHUG4007/Level4/blusher/blusher_" + index + ".png";
        ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite sp) =>
        {
            blusherSp.sprite = sp;
        });
    }

    public void SetFacePaint(int index)
    {
        // Index 0 keeps whatever face paint is already shown.
        if (index != 0)
        {
            string path = "BHUG4007/Level4/facepaint/facepaint_" + index + ".png";
            ResManager.Instance.LoadSpriteFromStreamingAsset(path, (Sprite sp) =>
            {
                facePaint.sprite = sp;
            });
        }
    }

    public void SetHairColor(int index)
    {
        SetHairHSV(hairA.material, index);
        SetHairHSV(hairB.material, index);
    }

    /// <summary>
    /// The two halves load on their own. Each callback reads lipColorIndex from GameManager when it
    /// runs, not when this method is called. Example: with colour 0 or isMouthStyle true, both
    /// halves get spriteDefault and are not tinted.
    /// </summary>
    public void SetLip(int index,string lipUpUrl, string lipDownUrl,bool isMouthStyle =false)
    {
        ResManager.Instance.LoadTexture2DFromStreamingAsset(lipUpUrl,(Texture2D tex) =>
        {
            if (Singleton<GameManager>.Instance.lipColorIndex != 0 && !isMouthStyle)
            {
                SetMouthColor(Singleton<GameManager>.Instance.lipColorIndex);
                girlArm.ChangeSpriteMesh(lipUp, tex, hsv, true);
            }
            else {                
                girlArm.ChangeSpriteMesh(lipUp, tex, spriteDefault, true);
            }
        });
        ResManager.Instance.LoadTexture2DFromStreamingAsset(lipDownUrl, (Texture2D tex) =>
        {
            if (Singleton<GameManager>.Instance.lipColorIndex != 0 && !isMouthStyle) {
                SetMouthColor(Singleton<GameManager>.Instance.lipColorIndex);
                girlArm.ChangeSpriteMesh(lipDown, tex, hsv, true);
            }
            else
            {
                girlArm.ChangeSpriteMesh(lipDown, tex, spriteDefault, true); 
            }
        });
    }

    public void SetLipColor(int index)
    {
        // Index 0 does nothing and leaves the current lips. Otherwise the tint is set first and
        // then the hsv material is applied to upTex and downTex.
        if (index != 0)
        {
            SetMouthColor(index);
            girlArm.ChangeSpriteMesh(lipUp, upTex, hsv, true);
            girlArm.ChangeSpriteMesh(lipDown, downTex, hsv, true);
        }
    }

    /// <summary>
    /// Works like SetLip but targets the SpriteFrame lip parts through ChangeSpriteFrame.
    /// </summary>
    public void SetLipFrame(int index, string lipUpUrl, string lipDownUrl,bool isMouthStyle = false)
    {
        ResManager.Instance.LoadTexture2DFromStreamingAsset(lipUpUrl, (Texture2D tex) =>
        {
            if (Singleton<GameManager>.Instance.lipColorIndex != 0 && !isMouthStyle)
            {
                SetMouthColor(Singleton<GameManager>.Instance.lipColorIndex);
                girlArm.ChangeSpriteFrame(lipFrameUp, tex, hsv, true);
            }
            else
            {
                girlArm.ChangeSpriteFrame(lipFrameUp, tex, spriteDefault, true);
            }
        });
        ResManager.Instance.LoadTexture2DFromStreamingAsset(lipDownUrl, (Texture2D tex) =>
        {
            if (Singleton<GameManager>.Instance.lipColorIndex != 0 && !isMouthStyle) {
                SetMouthColor(Singleton<GameManager>.Instance.lipColorIndex);
                girlArm.ChangeSpriteFrame(lipFrameDown, tex, hsv, true);
            }
            else
            {
                girlArm.ChangeSpriteFrame(lipFrameDown, tex, spriteDefault, true);
            }
        });
    }

    /// <summary>
    /// The frame version of SetLipColor, with the same rule that index 0 does nothing.
    /// </summary>
    public void SetLipFrameColor(int index)
    {
        if (index != 0)
        {
            SetMouthColor(index);
            girlArm.ChangeSpriteFrame(lipFrameUp, upTex, hsv, true);
            girlArm.ChangeSpriteFrame(lipFrameDown, downTex, hsv, true);
        }
    }

    public void SetMouthColor(int index)
    {
        // index must be 0 to 16. Example: index 2 writes _Hue 346, _Saturation 1 and _Value 1.4 to
        // the shared hsv material.
        hsv.SetFloat("_Hue", MouthColor[index].x);
        hsv.SetFloat("_Saturation", MouthColor[index].y);
        hsv.SetFloat("_Value", MouthColor[index].z);
    }

    #region private function
    void InitHairColor()
    {
        // The guard keeps the table at 17 entries even when it is called from more than one place.
        if (hairColor.Count > 0)
            return;
        hairColor.Add(new Vector3(0, 1, 1));
        hairColor.Add(new Vector3(270, 0.8f, 1.36f));
        hairColor.Add(new Vector3(317, 0.75f, 1.36f));
        hairColor.Add(new Vector3(335, 0.8f, 1.1f));
        hairColor.Add(new Vector3(359, 0.9f, 1f));
        hairColor.Add(new Vector3(30, 1, 1f));
        hairColor.Add(new Vector3(54, 1, 1f));
        hairColor.Add(new Vector3(80, 1, 1f));
        hairColor.Add(new Vector3(145, 1, 1.05f));
        hairColor.Add(new Vector3(169, 0.8f, 1.15f));
        hairColor.Add(new Vector3(178, 0.71f, 1.13f));
        hairColor.Add(new Vector3(194, 0.54f, 1.1f));
        hairColor.Add(new Vector3(212, 0.64f, 1.1f));
        hairColor.Add(new Vector3(230, 0.7f, 1.1f));
        hairColor.Add(new Vector3(254, 0.8f, 1.1f));
        hairColor.Add(new Vector3(313, 1.04f, 1.25f));
        hairColor.Add(new Vector3(338, 1.07f, 0.85f));
    }

    void InitMouthColor()
    {
        // Start and Level5OpeningMakeUp both call this, and the guard stops the second call from
        // adding duplicates.
        if (MouthColor.Count > 0)
            return;
        MouthColor.Add(new Vector3(0, 1, 1f));
        MouthColor.Add(new Vector3(359, 1, 1.4f));
        MouthColor.Add(new Vector3(346, 1f, 1.4f));
        MouthColor.Add(new Vector3(324, 1f, 1.24f));
        MouthColor.Add(new Vector3(305, 1, 1.24f));
        MouthColor.Add(new Vector3(255, 1f, 1.3f));
        MouthColor.Add(new Vector3(233, 1, 1.27f));
        MouthColor.Add(new Vector3(186, 1.56f, 1f));
        MouthColor.Add(new Vector3(104, 1.72f, 0.98f));
        MouthColor.Add(new Vector3(82, 1.24f, 1.1f));
        MouthColor.Add(new Vector3(63, 0.9f, 1.2f));
        MouthColor.Add(new Vector3(48, 0.9f, 1.21f));
        MouthColor.Add(new Vector3(12, 1.27f, 0.95f));
        MouthColor.Add(new Vector3(312, 0.8f, 0.95f));
        MouthColor.Add(new Vector3(80, 3, 0.6f));
        MouthColor.Add(new Vector3(172, 3, 0.8f));
        MouthColor.Add(new Vector3(222, 3f, 0.8f));
    }

    /// <summary>
    /// Writes to the hair renderer's own material passed in, not to the hsv field.
    /// </summary>
    void SetHairHSV(Material hairMaterial, int index)
    {
        // Example: index 1 sets _Hue 270, _Saturation 0.8 and _Value 1.36 on the material passed
        // in.
        hairMaterial.SetFloat("_Hue", hairColor[index].x);
        hairMaterial.SetFloat("_Saturation", hairColor[index].y);
        hairMaterial.SetFloat("_Value", hairColor[index].z);
    }
    #endregion
}
