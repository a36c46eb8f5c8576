// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), with the members the game calls. A
// load of a non-empty placement id makes it ready on a later frame and tells the listeners; an
// empty one reports an error; a shown placement finishes on a later frame.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
        static readonly HashSet<string> ready = new HashSet<string>();

        public static void Initialize(string gameId)
        {
        }

        public static void AddListener(IUnityAdsListener listener)
        {
            listeners.Add(listener);
        }

        public static void Load(string placementId)
        {
            SdkCallbacks.Load(placementId, () =>
            {
                ready.Add(placementId);
                foreach (IUnityAdsListener listener in listeners.ToArray()) listener.OnUnityAdsReady(placementId);
            }, error =>
            {
                foreach (IUnityAdsListener listener in listeners.ToArray()) listener.OnUnityAdsDidError(error);
            });
        }

        public static bool IsReady(string placementId)
        {
            return ready.Contains(placementId);
        }

        public static void Show(string placementId)
        {
            if (!ready.Remove(placementId)) return;
            SdkCallbacks.Later(() =>
            {
                foreach (IUnityAdsListener listener in listeners.ToArray())
                {
                    listener.OnUnityAdsDidFinish(placementId, ShowResult.Finished);
                }
            });
        }
    }
}
