/// <summary>
/// Ad source ids numbered from 1, each later member counting up by one, so APPLOVIN is 9.
/// </summary>
public enum MVAdSourceType
{
    MVAD_SOURCE_API_OFFER = 1,
    MVAD_SOURCE_MY_OFFER,
    MVAD_SOURCE_FACEBOOK,
    MVAD_SOURCE_MOBVISTA,
    MVAD_SOURCE_PUBNATIVE,
    MVAD_SOURCE_ADMOB,
    MVAD_SOURCE_MYTARGET,
    MVAD_SOURCE_NATIVEX,
    MVAD_SOURCE_APPLOVIN
}
