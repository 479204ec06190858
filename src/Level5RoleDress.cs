/*
 * Dresses a rigged character from choices stored on the GameManager singleton and from later
 * setter calls. Start caches the Bones2D armature and fills the hair and mouth HSV tables. It then
 * applies the saved eye, blusher, face paint, hair and lip settings, in that order. Most visuals
 * load a sprite from streaming assets through ResManager and assign it inside the load callback,
 * not on return. Hair colour is written into each hair renderer's own material. Mouth colour is
 * written into the shared hsv material, which SetLipFrameColor hands to the lip frames.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Level5RoleDress : MonoBehaviour
{
    /// <summary>
    /// Material given to ChangeSpriteFrame when the eye shadow frames are retextured.
    /// </summary>
    public Material spriteDefault;
    /// <summary>
    /// Shared HSV material whose _Hue, _Saturation and _Value are set by SetMouthColor;
    /// SetLipFrameColor passes it to both lip frames.
    /// </summary>
    public Material hsv;

    /// <summary>
    /// Mesh renderers for the separate top and bottom; ChangeClothes enables them and hides the
    /// dress sprite.
    /// </summary>
    public MeshRenderer top;
    public MeshRenderer down;
    public MeshRenderer shoesL;
    public MeshRenderer shoesR;

    public SpriteRenderer dress;
    public SpriteRenderer hairA;
    public SpriteRenderer hairB;

    /// <summary>
    /// Sprite shoes shown until ChangeShoes hides them and enables the shoesL and shoesR meshes.
    /// </summary>
    public SpriteRenderer shoesLSp;
    public SpriteRenderer shoesRSp;


    public Bones2D.SpriteFrame eyeShadowLeft;
    public Bones2D.SpriteFrame eyeShadowRight;

    public SpriteRenderer eyeFigureLeft;
    public SpriteRenderer eyeFigureRight;
    public SpriteRenderer eyeLight;

    public SpriteRenderer blusherSp;

    public SpriteRenderer bowknot;
    public SpriteRenderer flicker;

    /// <summary>
    /// Armature frames used only by the colour path, while lipUp and lipDown take the style or
    /// pattern sprites.
    /// </summary>
    public Bones2D.SpriteFrame lipFrameUp;
    public Bones2D.SpriteFrame lipFrameDown;
    public SpriteRenderer lipUp;
    public SpriteRenderer lipDown;

    /// <summary>
    /// Slots switched by displayIndex: facePaint by SetFacePaint, bowknotSlot by SetBowknot, and
    /// both hand flowers by SetFlower.
    /// </summary>
    public Bones2D.Slot facePaint;
    public Bones2D.Slot bowknotSlot;
    public Bones2D.Slot handFlower1;
    public Bones2D.Slot handFlower2;

    /// <summary>
    /// HSV triples indexed by the colour index; each table holds 17 entries, 0 to 16, filled only
    /// in Start, so lookups need Start to have run and an index in that range.
    /// </summary>
    List<Vector3> hairColor = new List<Vector3>();
    List<Vector3> MouthColor = new List<Vector3>();
    
    /// <summary>
    /// Textures put on the lip frames when only a lip colour is chosen.
    /// </summary>
    public Texture upTex;
    public Texture downTex;
    
    /// <summary>
    /// Armature on this object, cached in Start and used to retexture sprite frames.
    /// </summary>
    Bones2D.Armature girlArm;
    /// <summary>
    /// The colour tables must be filled before SetHairColor and the lip setters index them, so the
    /// Init calls come first.
    /// </summary>
    private void Start ()
    {
        girlArm = GetComponent<Bones2D.Armature> ();

        InitHairColor ();
        InitMouthColor ();
        
        SetEyeFigure (Singleton<GameManager>.Instance.eyeFigureIndex);
        SetEyeLight (Singleton<GameManager>.Instance.eyelightIndex);
        SetEyeShadow (Singleton<GameManager>.Instance.eyeshadowTexture);
        SetBlusher (Singleton<GameManager>.Instance.blusherIndex);
        SetFacePaint (Singleton<GameManager>.Instance.facePaintIndex);
        
        SetHairColor (Singleton<GameManager>.Instance.hairColorIndex);
        // A nonzero style index wins, then a nonzero pattern index, else the colour index. For
        // example style 0 and pattern 3 load the pattern sprites numbered 3 with isMouthStyle
        // false, so a nonzero lip colour is also applied.
        if (Singleton<GameManager>.Instance.lipStyleIndex != 0) {//款式
            SetLipFrame (Singleton<GameManager>.Instance.lipStyleIndex, GameConfigs.GetStreamPath ("BHUG4007/Level4/smallmouthstyle/smallmouthstyleup_", Singleton<GameManager>.Instance.lipStyleIndex), GameConfigs.GetStreamPath ("BHUG4007/Level4/smallmouthstyle/smallmouthstyledown_", Singleton<GameManager>.Instance.lipStyleIndex), true);
        } else if (Singleton<GameManager>.Instance.lipFigureIndex != 0) {//图案
            SetLipFrame (Singleton<GameManager>.Instance.lipFigureIndex, GameConfigs.GetStreamPath ("BHUG4007/Level4/smallmouthfigure/smallmouthfigureup_", Singleton<GameManager>.Instance.lipFigureIndex), GameConfigs.GetStreamPath ("BHUG4007/Level4/smallmouthfigure/smallmouthfiguredown_", Singleton<GameManager>.Instance.lipFigureIndex), false);
        } else {//染色
            SetLipFrameColor (Singleton<GameManager>.Instance.lipColorIndex);
        }

        ResManager.Instance.LoadSpriteFromStreamingAsset ("BHUG4007/Level5/flicker.png", (sp) => {
            flicker.sprite = sp;
        });
    }

    /// <summary>
    /// Applies hair entry index to both hair renderers; Renderer.material gives each renderer its
    /// own material instance, so the shared asset is not changed.
    /// </summary>
    public void SetHairColor (int index)
    {
        SetHairHSV (hairA.material, index);
        SetHairHSV (hairB.material, index);
    }

    /// <summary>
    /// An index of -1 leaves everything as it is. Otherwise the index is stored on GameManager and
    /// one of three bowknot sprites is loaded for 0, 1 or 2. The slot switches to display 2 without
    /// waiting for the sprite callback.
    /// </summary>
    public void SetBowknot (int index)
    {
        if (index != -1) {
            string path = string.Empty;
            Singleton<GameManager>.Instance.bowknotIndex = index;
            if (index == 0) { path = "BHUG4007/Level5/yellowbowknot5.png"; }
            if (index == 1) { path = "BHUG4007/Level5/orangebowknot5.png"; }
            if (index == 2) { path = "BHUG4007/Level5/purplebowknot5.png"; }
            ResManager.Instance.LoadSpriteFromStreamingAsset (path, (sp) => {
                bowknot.sprite = sp;
            });
            bowknotSlot.displayIndex = 2;
        }
    }

    public void ShowBowknotParticle ()
    {
        ShowParticle (bowknot.transform);
    }

    public void SetFlower ()
    {
        handFlower1.displayIndex = 0;
        handFlower2.displayIndex = 0;
    }

    public void ShowHandParticle ()
    {
        ShowParticle (handFlower1.transform);
        ShowParticle (handFlower2.transform);
    }

    /// <summary>
    /// Unlike SetEyeFigure, index 0 is not skipped: it loads smalleyelight_0.png like any other
    /// index.
    /// </summary>
    public void SetEyeLight (int index)
    {
        string path = "BHUG4007/Level4/smalleyelight/smalleyelight_" + index + ".png";
        ResManager.Instance.LoadSpriteFromStreamingAsset (path, (sp)=>{
            eyeLight.sprite = sp;
        });
    }

    /// <summary>
    /// Index 0 leaves both eye sprites unchanged; any other index loads one sprite and gives it to
    /// both eyes.
    /// </summary>
    public void SetEyeFigure (int index)
    {
        if (index != 0) {
            string path = "BHUG4007/Level4/smalleyefigure/smalleyefigure_" + index + ".png";
            ResManager.Instance.LoadSpriteFromStreamingAsset (path, (sp)=>{
                eyeFigureLeft.sprite = sp;
                eyeFigureRight.sprite = sp;
            });
        }
    }

    /// <summary>
    /// A null texture leaves the eye shadow unchanged. After retexturing, both frames get a fixed
    /// scale and position, and the right frame's negative x scale mirrors the shared texture.
    /// </summary>
    public void SetEyeShadow (Texture tex)
    {     
        if(tex != null){    
            girlArm.ChangeSpriteFrame (eyeShadowLeft, tex, spriteDefault);
            girlArm.ChangeSpriteFrame (eyeShadowRight, tex, spriteDefault);
            eyeShadowLeft.transform.localScale = new Vector3 (0.1f, 0.1f, 1f);
            eyeShadowLeft.transform.localPosition = new Vector3(-0.226f,0.28f,0.0f);
            
            eyeShadowRight.transform.localScale = new Vector3 (-0.1f, 0.1f, 1f);
            eyeShadowRight.transform.localPosition = new Vector3(-0.193f,-0.276f,0.0f);
        }
    }

    public void ChangeClothes ()
    {
        top.enabled = true;
        down.enabled = true;
        dress.gameObject.SetActive (false);
    }

    public void ChangeShoes ()
    {
        shoesL.enabled = true;
        shoesR.enabled = true;
        shoesLSp.gameObject.SetActive (false);
        shoesRSp.gameObject.SetActive (false);
    }

    /// <summary>
    /// The index order differs from the slot's display order: 1 shows display 1, 2 shows 0, 3 shows
    /// 3, 4 shows 2. Index 0 and any other value leave the slot as it is.
    /// </summary>
    public void SetFacePaint (int index)
    {
        if (index == 0) { //none
        } else if (index == 1) { //小心心
            facePaint.displayIndex = 1;
        } else if (index == 2) { //五角星
            facePaint.displayIndex = 0;
        } else if (index == 3) { //彩虹
            facePaint.displayIndex = 3;
        } else if (index == 4) { //圆点
            facePaint.displayIndex = 2;
        }
    }

    /// <summary>
    /// Applies hair colour entry index to both hair materials, as SetHairColor does.
    /// </summary>
    public void SetHairFrame (int index)
    {
        SetHairHSV (hairA.material, index);
        SetHairHSV (hairB.material, index);
    }

    /// <summary>
    /// Each callback sets its lip sprite at half scale, and the lower lip also gets a fixed local
    /// offset. When isMouthStyle is false and GameManager holds a nonzero lip colour, the callback
    /// first writes that mouth entry into the hsv material.
    /// </summary>
    public void SetLipFrame (int index, string lipUpUrl, string lipDownUrl, bool isMouthStyle = false)
    {
        ResManager.Instance.LoadSpriteFromStreamingAsset (lipUpUrl, (sp) => {
            if (Singleton<GameManager>.Instance.lipColorIndex != 0 && !isMouthStyle) {
                SetMouthColor(Singleton<GameManager>.Instance.lipColorIndex);
                lipUp.sprite = sp;
                lipUp.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
            } else {
                lipUp.sprite = sp;
                lipUp.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
            }
        },new Vector2(0.5f,0.5f),false,null);

        ResManager.Instance.LoadSpriteFromStreamingAsset (lipDownUrl, (sp) => {
            if (Singleton<GameManager>.Instance.lipColorIndex != 0 && !isMouthStyle) {
                SetMouthColor(Singleton<GameManager>.Instance.lipColorIndex);
                lipDown.sprite = sp;
                lipDown.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
                lipDown.transform.localPosition = new Vector3(-0.008f,0.011f,0f);
            } else {
                lipDown.sprite = sp;
                lipDown.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
                lipDown.transform.localPosition = new Vector3(-0.008f,0.011f,0f);
            }
        },new Vector2(0.5f,0.5f),false,null);
    }

    /// <summary>
    /// Index 0 does nothing. Otherwise the mouth entry is written to hsv before both lip frames are
    /// retextured with upTex and downTex and given that material.
    /// </summary>
    public void SetLipFrameColor (int index)
    {
        if (index != 0) {
            SetMouthColor(index);
            girlArm.ChangeSpriteFrame (lipFrameUp, upTex, hsv);
            girlArm.ChangeSpriteFrame (lipFrameDown, downTex, hsv);
        }
    }

    /// <summary>
    /// Like SetEyeLight, index 0 still loads a sprite, blusher_0.png.
    /// </summary>
    public void SetBlusher (int index)
    {
        string path = "BHUG4007/Level4/blusher/blusher_" + index + ".png";
        ResManager.Instance.LoadSpriteFromStreamingAsset (path, (sp)=>{
            blusherSp.sprite = sp;
        });
    }

    /// <summary>
    /// Copies mouth entry index into the shared hsv material: x goes to _Hue, y to _Saturation and
    /// z to _Value. For index 1 that writes 359, 1 and 1.40.
    /// </summary>
    public void SetMouthColor (int index)
    {
        hsv.SetFloat ("_Hue", MouthColor [index].x);
        hsv.SetFloat ("_Saturation", MouthColor [index].y);
        hsv.SetFloat ("_Value", MouthColor [index].z);
    }

    /// <summary>
    /// Seventeen triples, indices 0 to 16, that SetHairHSV writes to _Hue, _Saturation and _Value.
    /// A second call would append another 17 after index 16 without changing the first ones.
    /// </summary>
    void InitHairColor ()
    {
        hairColor.Add (new Vector3 (0, 1, 1));
        hairColor.Add (new Vector3 (270, 0.8f, 1.36f));
        hairColor.Add (new Vector3 (317, 0.75f, 1.36f));
        hairColor.Add (new Vector3 (335, 0.8f, 1.1f));
        hairColor.Add (new Vector3 (359, 0.9f, 1.0f));
        hairColor.Add (new Vector3 (30, 1f, 1f));
        hairColor.Add (new Vector3 (54, 1f, 1f));
        hairColor.Add (new Vector3 (80, 1f, 1f));
        hairColor.Add (new Vector3 (145, 1f, 1.05f));
        hairColor.Add (new Vector3 (169, 0.8f, 1.15f));
        hairColor.Add (new Vector3 (178, 0.71f, 1.13f));
        hairColor.Add (new Vector3 (194, 0.54f, 1.1f));
        hairColor.Add (new Vector3 (212, 0.64f, 1.1f));
        hairColor.Add (new Vector3 (230, 0.7f, 1.1f));
        hairColor.Add (new Vector3 (254, 0.8f, 1.1f));
        hairColor.Add (new Vector3 (313, 1.04f, 1.25f));
        hairColor.Add (new Vector3 (338, 1.07f, 0.85f));
    }

    /// <summary>
    /// Same layout as the hair table: 17 triples read by SetMouthColor, with entry 0 equal to hair
    /// entry 0.
    /// </summary>
    void InitMouthColor ()
    {
        MouthColor.Add (new Vector3 (0, 1, 1));
        MouthColor.Add (new Vector3 (359, 1, 1.40f));
        MouthColor.Add (new Vector3 (346, 1,1.40f));
        MouthColor.Add (new Vector3 (324, 1,1.24f));
        MouthColor.Add (new Vector3 (305, 1,1.24f));
        MouthColor.Add (new Vector3 (255, 1,1.30f));
        MouthColor.Add (new Vector3 (233, 1,1.27f));                                                
        MouthColor.Add (new Vector3 (186, 1.56f,1f));
        MouthColor.Add (new Vector3 (104, 1.72f,0.98f));
        MouthColor.Add (new Vector3 (82, 1.24f, 1.1f));
        MouthColor.Add (new Vector3 (63, 0.9f,1.2f));
        MouthColor.Add (new Vector3 (48, 0.9f,1.21f));
        MouthColor.Add (new Vector3 (12, 1.27f,0.95f));
        MouthColor.Add (new Vector3 (312, 0.8f, 0.95f));
        MouthColor.Add (new Vector3 (80, 3f, 0.6f));
        MouthColor.Add (new Vector3 (172, 3f, 0.8f));
        MouthColor.Add (new Vector3 (222, 3f, 0.8f));
    }

    /// <summary>
    /// Only the material passed in is changed, not the hsv field.
    /// </summary>
    void SetHairHSV (Material hairMaterial, int index)
    {
        hairMaterial.SetFloat ("_Hue", hairColor [index].x);
        hairMaterial.SetFloat ("_Saturation", hairColor [index].y);
        hairMaterial.SetFloat ("_Value", hairColor [index].z);
    }

    /// <summary>
    /// Plays the shine sound and spawns a new toolshine instance from Resources under ts. Parenting
    /// keeps its local values, then it is snapped to the world position of ts. Each call adds
    /// another instance.
    /// </summary>
    public void ShowParticle (Transform ts)
    {
        AudioManager.Instance.PlaySoundEffect ("BHUG4007/Sound/UI/shiny");
        GameObject particle = GameObject.Instantiate<GameObject> (Resources.Load<GameObject> ("BHUG4007/Particle/toolshine"));
        particle.transform.SetParent (ts.transform, false);
        particle.transform.position = ts.transform.position;
    }
}
