// Stand-in for the vendor SDK's ads plugin (PluginManager.adsPlugin, global namespace): no ad
// ever fills, so ShowAd is always false; each request is recorded and reported as failed.
using System.Collections.Generic;

public partial class AdsPlugin
{
    private readonly PluginManager m_Manager;

    /// <summary>
    /// Host/test-facing: every ad asked for, in order.
    /// </summary>
    public readonly List<AdType> adsAsked = new List<AdType>();

    internal AdsPlugin(PluginManager manager)
    {
        m_Manager = manager;
    }

    /// <summary>
    /// Asks for an ad of kind adType (as an int): never filled, so false.
    /// </summary>
    public bool ShowAd(int adType)
    {
        return ShowAd((AdType)adType);
    }

    /// <summary>
    /// Asks for an ad: never filled, so OnAdsFailedHandler is raised and the answer is false.
    /// </summary>
    public bool ShowAd(AdType adType)
    {
        adsAsked.Add(adType);
        m_Manager.RaiseAdsFailed(adType);
        return false;
    }
}
