// Stand-in for the vendor cross-promotion SDK's ModuleManager (global namespace): screen changes
// reported to the SDK go nowhere. The instance is made on first use and dropped by Host.Reset.
using UnityEngine;

public partial class ModuleManager
{
    private static ModuleManager s_Instance;

    static ModuleManager()
    {
        Host.OnReset += () => s_Instance = null;
    }

    public static ModuleManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new ModuleManager();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Reports that the player entered a screen (module); isShowCBCP asks for a cross-promotion,
    /// which never shows here.
    /// </summary>
    public void EnterModule(string moduleName, bool isShowCBCP)
    {
    }
}
