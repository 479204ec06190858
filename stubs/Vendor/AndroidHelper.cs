// Stand-in for the vendor SDK's AndroidHelper (global namespace): reaches the SDK's Java purchase
// manager. The stand-in phone uses Google Play, so its platformCode is Google Play's code (32, the
// value GameConfigs.GetIAPID treats as Google Play).
using UnityEngine;

public static partial class AndroidHelper
{
    /// <summary>
    /// The store platform code the purchase manager reports for Google Play.
    /// </summary>
    public const int GooglePlayPlatformCode = 32;

    /// <summary>
    /// The Java purchase manager object, whose static field platformCode names the store.
    /// </summary>
    public static AndroidJavaObject getIapManagerAndroidObject()
    {
        AndroidJavaObject manager = new AndroidJavaObject("com.vendor.iap.IapManager");
        manager.SetStatic("platformCode", GooglePlayPlatformCode);
        return manager;
    }
}
