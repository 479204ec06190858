/*
 * Logs a screen name and passes it, with the flag, to ModuleManager.EnterModule. The constants
 * below are names meant for that call.
 */
using UnityEngine;

public class EventHelper  {
    public const string ScreenName_Studio = "comb1.0_studio";
    public const string ScreenName_Home = "comb1.0_home";
    public const string ScreenName_Story = "comb1.0_story";
    public const string ScreenName_Map = "comb1.0_map";

    /// <summary>
    /// Seven per-level screen names, addressed by array position.
    /// </summary>
    public static string[] LevelScreenNames = {"comb1.0_core_spa","comb1.0_core_dressup","comb1.0_core_training"
        ,"comb1.0_core_makeup","comb1.0_noncore_diy","comb1.0_core_stagedecor","comb1.0_noncore_perform"};
    
    public static void sendScreenEvent(string _eventName,bool isShowCBCP = false)
    {
        Debug.Log("ScreenEvent-------->"+_eventName);
        ModuleManager.Instance.EnterModule( _eventName,isShowCBCP);
    }
}
