using UnityEngine;

public class TenJinsdk : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Tenjin.getInstance("YOUR_TENJIN_API_KEY").Connect();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
