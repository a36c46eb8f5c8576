/*
 * Builds an analytics event hit from a category, an action and an optional label (left unset when
 * null or empty), logs it, then sends it through GoogleAnalyticsV4.instance.
 */
using UnityEngine;
public static class AnalyticsCtrl
{

    public static void PostEvent(string category, string action, string label)
    {
        EventHitBuilder builder = new EventHitBuilder();
        builder.SetEventCategory(category).SetEventAction(action);
        if (!string.IsNullOrEmpty(label))
        {
            builder.SetEventLabel(label);
        }
        Debug.Log("New GA Event:" + category + "-" + action);
        GoogleAnalyticsV4.instance.LogEvent(builder);
    }
}
