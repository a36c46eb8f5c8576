/// <summary>
/// Template kinds valued 2 and 3, plus a serializable pair of a kind and an ad count.
/// </summary>
public enum MVAdTemplateType
{
    MVAD_TEMPLATE_BIG_IMAGE = 2,
    MVAD_TEMPLATE_ONLY_ICON = 3,
}

[System.Serializable]
public struct MVTemplate
{
    public MVAdTemplateType templateType;
    public int adsNum;
}
