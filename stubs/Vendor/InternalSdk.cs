// Stand-in for the vendor SDK's native helper (PluginManager.internalSDk, global namespace): a
// native alert dialog, logged and recorded instead of shown.
using System.Collections.Generic;
using UnityEngine;

public partial class InternalSdk
{
    /// <summary>
    /// Host/test-facing: the messages of the alert dialogs asked for.
    /// </summary>
    public readonly List<string> alerts = new List<string>();

    public void popAlertDialog(string message)
    {
        alerts.Add(message);
        Debug.Log("[SDK alert] " + message);
    }
}
