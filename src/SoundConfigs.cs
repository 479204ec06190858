/*
 * Resource paths for sound clips, grouped into UI, home and story folders, stored without file
 * extensions.
 */
using UnityEngine;

public class SoundConfigs  {

    public const string Sound_Pop_Up_Open = "ELVOTEC4007/Sound/UI/pop_up_open";
    public const string Sound_Pop_Up_Close = "ELVOTEC4007/Sound/UI/pop_up_close";
    public const string Sound_ClickBtn = "ELVOTEC4007/Sound/UI/button";
    public const string Sound_Camera = "ELVOTEC4007/Sound/UI/camera4";
    public const string Sound_ToolFinish = "ELVOTEC4007/Sound/UI/shiny";
    public const string Sound_LevelFinish = "ELVOTEC4007/Sound/UI/magicfinish";
    public const string Sound_LevelFailed = "ELVOTEC4007/Sound/UI/Menu_FailError09";
    public const string Sound_RopeSwing = "ELVOTEC4007/Sound/UI/RopeSwing";

    public const string Sound_ToolDoneIcon = "ELVOTEC4007/Sound/UI/pencil";
    public const string Sound_Heart = "ELVOTEC4007/Sound/UI/heart";
    public const string Sound_Button = "ELVOTEC4007/Sound/UI/button36";
    /// <summary>
    /// Sound_ToolPlate points into the Common folder, while Sound_RopeSwing above uses a clip of
    /// the same name under UI; the two are separate paths.
    /// </summary>
    public const string Sound_ToolPlate = "ELVOTEC4007/Sound/Common/RopeSwing";
    
    //home page
    public const string Sound_Logo = "ELVOTEC4007/Sound/Home/logo";
    public const string Sound_PlayVoice = "ELVOTEC4007/Sound/Home/play";

    //story page
    public const string Open_Story_1 = "ELVOTEC4007/Sound/OpenStory/story1";
    /// <summary>
    /// Story clips follow a numbered pattern, story1 to story3.
    /// </summary>
    public const string Open_Story_2 = "ELVOTEC4007/Sound/OpenStory/story2";
    public const string Open_Story_3 = "ELVOTEC4007/Sound/OpenStory/story3";
}
