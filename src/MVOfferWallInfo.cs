/// <summary>
/// Offer wall settings: the alert dialog texts grouped separately, plus unit, user and category.
/// </summary>
public struct MVOfferWallAlertTips
{
    public string leftButtonTitle;
    public string rightButtonTitle;
    public string alertContent;
}

public struct MVOfferWallInfo
{
    public string adUnitId;
    public string userId;
    public MVOfferWallAlertTips alertTips; 
    public MVAdCategory adCategory;
}
