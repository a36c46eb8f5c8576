/// <summary>
/// Serializable ad category filter with values 0, 1 and 2.
/// </summary>
[System.Serializable]
public enum MVAdCategory
{
    MVAD_CATEGORY_ALL = 0,
    MVAD_CATEGORY_GAME = 1,
    MVAD_CATEGORY_APP = 2,
}
