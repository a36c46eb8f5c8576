// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): Init, IsInitialized and
// ActivateApp, with no server behind them; each call is written to the log.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Debug.Log("FB: SDK initialised");
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB: app activated");
        }
    }
}
