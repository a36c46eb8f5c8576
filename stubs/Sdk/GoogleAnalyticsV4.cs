// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV4, EventHitBuilder): a logged event
// hit is sent by writing its category, action and label to the log.
using UnityEngine;

public class EventHitBuilder
{
    internal string category, action, label;

    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        category = eventCategory;
        return this;
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        action = eventAction;
        return this;
    }

    public EventHitBuilder SetEventLabel(string eventLabel)
    {
        label = eventLabel;
        return this;
    }
}

public class GoogleAnalyticsV4
{
    static GoogleAnalyticsV4 tracker;

    public static GoogleAnalyticsV4 instance
    {
        get
        {
            if (tracker == null) tracker = new GoogleAnalyticsV4();
            return tracker;
        }
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("GA hit: category=" + builder.category + " action=" + builder.action + " label=" + builder.label);
    }
}
