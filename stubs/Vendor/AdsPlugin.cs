// Stand-in for the vendor SDK's ads plugin (PluginManager.adsPlugin, global namespace): no ad
// fills unless a test filled one (PluginManager.FillAd), so ShowAd is false; each request is
// recorded and reported as failed.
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
    /// Asks for an ad: unless a test filled one of this kind (then it shows: true), OnAdsFailedHandler
    /// is raised and the answer is false.
    /// </summary>
    public bool ShowAd(AdType adType)
    {
        adsAsked.Add(adType);
        if (m_Manager.TakeFill(adType))
        {
            return true;
        }
        m_Manager.RaiseAdsFailed(adType);
        return false;
    }
}
