// Part of the ad SDK stand-ins in stubs/Sdk. The real SDKs answer a request on a later frame, from
// their native side; the stand-ins hand their answers to this queue, which a hidden object runs at
// its next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class SdkCallbacks : MonoBehaviour
{
    static SdkCallbacks runner;
    readonly Queue<Action> queue = new Queue<Action>();

    public static void Later(Action answer)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("SdkCallbacks");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<SdkCallbacks>();
        }
        runner.queue.Enqueue(answer);
    }

    /// <summary>Answers a load on a later frame: a non-empty id loads, an empty one fails with a message.</summary>
    public static void Load(string id, Action loaded, Action<string> failed)
    {
        Later(() =>
        {
            if (string.IsNullOrEmpty(id)) failed("No ad id");
            else loaded();
        });
    }

    void Update()
    {
        for (int i = queue.Count; i > 0; i--)
        {
            queue.Dequeue()();
        }
    }
}
