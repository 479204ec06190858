// Stand-in for the vendor SDK's native helper (PluginManager.internalSDk, global namespace): a
// native alert dialog, logged instead of shown.
using UnityEngine;

public partial class InternalSdk
{
    public void popAlertDialog(string message)
    {
        Debug.Log("[SDK alert] " + message);
    }
}
