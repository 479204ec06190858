/*
 * Shared string constants for scene names, popup window names, purchase keys and resource path
 * prefixes. GetIAPID turns a platform-independent purchase key into a store product id.
 * GetStreamPath appends an index and .png to a prefix, which is why most prefixes end in an
 * underscore.
 */
using UnityEngine;

public class GameConfigs  {
    /// <summary>
    /// 场景名称
    /// </summary>
    public const string LOADING_SCENE = "Loading";
    public const string HOME_SCENE = "HomePage";
    public const string MAP_SCENE = "Map";
    public const string LEVEL_STORY = "LevelStory";
    public const string STORY_SCENE = "StoryPage";

    /// <summary>
    /// Seven level scenes. LEVEL3_SCENE and LEVEL7_SCENE both end in Dance but name different
    /// scenes.
    /// </summary>
    public const string LEVEL1_SCENE = "Level1_MakeUp";
    public const string LEVEL2_SCENE = "Level2_DressUp";
    public const string LEVEL3_SCENE = "Level3_Dance";
    public const string LEVEL4_SCENE = "Level4_FaceDecoration";
    public const string LEVEL5_SCENE = "Level5_DIY";
    public const string LEVEL6_SCENE = "Level6_Stage";
    public const string LEVEL7_SCENE = "Level7_Dance";
    
    public const string Privacy_Url = "https://www.pelmeren.com/privacy/";

    /// <summary>
    /// Window names for the popup manager. Back_Window is the one the Escape handler passes to
    /// PopWindowMgr.Open.
    /// </summary>
    public const string RATE_US = "RateUs";
    public const string RATE_US2 = "RateUs2";
    public const string STORE = "Store";
    public const string MINI_STORE = "MiniStore";
    public const string Back_Window = "BackWindow";
    public const string Photo_Window = "PhotoWindow";
    public const string Alter_Window = "AlertPanel";
    public const string Potion_Window = "MagicPotion";
    public const string Necklace_Window = "NecklaceDecorationUI";
    public const string Task_Window = "TaskWindow";
    public const string Hair_Window = "HairWindow";
    public const string Sound_window = "SoundWindow";
    public const string Phone_Window = "PhoneWindow";
    public const string Eye_Window = "EyeWindow";
    public const string Mouth_Window = "MouthWindow";
    public const string FacePaint_Window = "FacePaintingWindow";
    public const string FaceSelect_Window = "FacePaintingSelect";
    public const string Bownknot_Window = "BowknotWindow";
    public const string Shoes_Window = "ShoesWindow";
    public const string Fluorescent_Window = "FluorescentWindow";
    public const string Flower_Window = "HandFlowerWindow";
    public const string Paint_Window = "PaintWindow";
    
    /// <summary>
    /// Platform-independent purchase keys accepted by GetIAPID. Any other key yields an empty
    /// string.
    /// </summary>
    public const string IAP_ITEM_ALL_KEY = "IAPID_ALL";
    public const string IAP_ITEM_LEVELS_KEY = "IAPID_LEVELS";
    public const string IAP_ITEM_DECORATION_KEY = "IAPID_DECORATION";
    public const string IAP_ITEM_NOADS_KEY = "IAPID_NOADS";
    /// <summary>
    /// Prefixes for numbered image resources, completed by GetStreamPath. EyeShadow with index 4
    /// gives a path ending in eyeshadow_4.png.
    /// </summary>
    public const string EyeShadow = "ELVOTEC4007/Level4/eyeshadow/eyeshadow_";
    public const string EyeLight = "ELVOTEC4007/Level4/eyelight/eyelight_";
    public const string SmallEyeLight = "ELVOTEC4007/Level4/smalleyelight/smalleyelight_";


    public const string EyeFigure = "ELVOTEC4007/Level4/eyefigure/eyefigure_";
    public const string SmallEyeFigure = "ELVOTEC4007/Level4/smalleyefigure/smalleyefigure_";

    public const string MouthFigure_Up = "ELVOTEC4007/Level4/mouthfigure/mouthfigureup_";
    public const string MouthFigure_Down = "ELVOTEC4007/Level4/mouthfigure/mouthfiguredown_";
    public const string Small_MouthFigure_Up = "ELVOTEC4007/Level4/smallmouthfigure/smallmouthfigureup_";
    public const string Small_MouthFigure_Down = "ELVOTEC4007/Level4/smallmouthfigure/smallmouthfiguredown_";
    public const string Blusher = "ELVOTEC4007/Level4/blusher/blusher_";

    /// <summary>
    /// Up and down prefixes, each with a small variant; the same index can be appended to any of
    /// the four.
    /// </summary>
    public const string MouthStyle_Up = "ELVOTEC4007/Level4/mouthstyle/mouthstyleup_";
    public const string MouthStyle_Down = "ELVOTEC4007/Level4/mouthstyle/mouthstyledown_";
    public const string SmallMouthStyle_Up = "ELVOTEC4007/Level4/smallmouthstyle/smallmouthstyleup_";
    public const string SmallMouthStyle_Down = "ELVOTEC4007/Level4/smallmouthstyle/smallmouthstyledown_";

    public const string facePaint = "ELVOTEC4007/Level4/facepaint/facepaint_";

    public const string Sticker = "ELVOTEC4007/Level6/sticker/sticker_";
    /// <summary>
    /// Unlike the prefixes above, Eye_Paint is a bare name with no folder and no trailing
    /// underscore.
    /// </summary>
    public const string Eye_Paint = "Eye";

    /// <summary>
    /// Returns a product id only on Android, and only when the Android-side platformCode equals 32.
    /// Every other platform, platform code or key gives an empty string, so callers must handle an
    /// empty id.
    /// </summary>
    public static string GetIAPID(string key)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Reads a static int field from the Android purchase manager object on every call; the
            // value is not cached.
            int platformCode = AndroidHelper.getIapManagerAndroidObject().GetStatic<int>("platformCode");
            if (platformCode == 32)
            {
                switch (key)
                {
                    case IAP_ITEM_ALL_KEY:
                        return IAPID_ALL_GP;
                    case IAP_ITEM_LEVELS_KEY:
                        return IAPID_PACK_LEVEL_GP;
                    case IAP_ITEM_DECORATION_KEY:
                        return IAPID_PACK_DECORATION_GP;
                    case IAP_ITEM_NOADS_KEY:
                        return IAPID_PACK_NOADS_GP;
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Product ids returned by GetIAPID, one per key. They are private, so they can only be reached
    /// through that mapping.
    /// </summary>
    private const string IAPID_ALL_GP = "com.pelmeren.vampire.princess.cheerleader.unlockall";
    private const string IAPID_PACK_LEVEL_GP = "com.pelmeren.vampire.princess.cheerleader.levels";
    private const string IAPID_PACK_DECORATION_GP = "com.pelmeren.vampire.princess.cheerleader.decorations";
    private const string IAPID_PACK_NOADS_GP = "com.pelmeren.vampire.princess.cheerleader.noads";
    

    /// <summary>
    /// Example: GetStreamPath(Sticker, 2) gives "ELVOTEC4007/Level6/sticker/sticker_2.png".
    /// </summary>
    public static string GetStreamPath(string path,int index)
    {
        return path + index + ".png";
    }
}
