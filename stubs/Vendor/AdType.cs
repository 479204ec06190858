// Stand-in for the vendor ads SDK's ad kinds (global namespace): what ShowAd is asked for and what
// the ad events report.
public enum AdType
{
    Interstitial,
    Loading,
    AppOpen,
    Reward
}
