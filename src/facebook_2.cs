/*
 * The second Audience Network interstitial slot; see facebook_1.
 */
public class facebook_2 : facebook_1
{
    private static facebook_2 _instance;
    /// <summary>
    /// The new modifier hides the base Instance, so facebook_2.Instance is its own object, with
    /// isLoading and isLoaded kept apart from facebook_1's.
    /// </summary>
    public static new facebook_2 Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new facebook_2();
            }
            return _instance;
        }
    }
    private facebook_2() : base("facebook_2", "Fb2")
    {
    }
}
