/*
 * Keeps one BaseTenjin per API key. The first request for a key builds it on a hidden GameObject
 * that survives scene loads, using an AndroidTenjin component initialised with that key. Later
 * requests return the cached instance.
 */
using System.Collections.Generic;
using UnityEngine;
public static class Tenjin
{
    public delegate void DeferredDeeplinkDelegate(Dictionary<string, string> deferredLinkData);

    private static Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

    public static BaseTenjin getInstance(string apiKey)
    {
        if (!_instances.ContainsKey(apiKey))
        {
            // A null key throws from the dictionary lookup.
            _instances.Add(apiKey, createTenjin(apiKey));
        }

        return _instances[apiKey];
    }

    private static BaseTenjin createTenjin(string apiKey)
    {
        GameObject tenjinGameObject = new GameObject("Tenjin");
        tenjinGameObject.hideFlags = HideFlags.HideAndDontSave;
        GameObject.DontDestroyOnLoad(tenjinGameObject);

        BaseTenjin tInstance = tenjinGameObject.AddComponent<AndroidTenjin>();
        tInstance.Init(apiKey);
        return tInstance;
    }
}
