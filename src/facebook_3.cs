/*
 * The third Audience Network interstitial slot; see facebook_1.
 */
public class facebook_3 : facebook_1
{
    private static facebook_3 _instance;
    public static new facebook_3 Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new facebook_3();
            }
            return _instance;
        }
    }
    private facebook_3() : base("facebook_3", "Fb3")
    {
    }
}
