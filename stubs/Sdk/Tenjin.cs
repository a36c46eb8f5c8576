// Stand-in for the Tenjin SDK (BaseTenjin, AndroidTenjin): Init keeps the API key and Connect
// writes the connection to the log; there is no attribution server behind it.
using UnityEngine;

public class BaseTenjin : MonoBehaviour
{
    string apiKey;

    public void Init(string apiKey)
    {
        this.apiKey = apiKey;
    }

    public void Connect()
    {
        Debug.Log("Tenjin: connected with key " + apiKey);
    }
}

public class AndroidTenjin : BaseTenjin
{
}
