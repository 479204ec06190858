// Stand-in for the vendor in-app purchase SDK's product kinds (global namespace).
public enum SkuType
{
    Inapp
}
