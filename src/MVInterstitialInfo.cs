/// <summary>
/// Plain settings for an interstitial: a unit id and an ad category.
/// </summary>
public struct MVInterstitialInfo
{
    public string adUnitId;
    public MVAdCategory adCategory;
}
