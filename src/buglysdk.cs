using UnityEngine;

public class buglysdk : MonoBehaviour {

	// Use this for initialization
	void Start () {
        BuglyAgent.ConfigDebugMode(false);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        BuglyAgent.EnableExceptionHandler();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
