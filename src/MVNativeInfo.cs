/// <summary>
/// Native ad settings: ids, an image caching flag, a category and the accepted templates.
/// </summary>
public struct MVNativeInfo
{
    public string adUnitId;
    public string fb_placement_id;
    public bool autoCacheImage;
    public MVAdCategory adCategory;
    public MVTemplate[] supportedTemplate;
}
