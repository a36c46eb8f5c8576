// Stand-in for the Bugly crash-report SDK (BuglyAgent): the calls that start it are written to the
// log; there is no report server behind it.
using UnityEngine;

public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable)
    {
        Debug.Log("Bugly: debug mode " + enable);
    }

    public static void InitWithAppId(string appId)
    {
        Debug.Log("Bugly: started for " + appId);
    }

    public static void EnableExceptionHandler()
    {
        Debug.Log("Bugly: exception handler enabled");
    }
}
