/// <summary>
/// Attribute whose constructor takes a type and keeps nothing; it only tags its target.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {
    }
}
