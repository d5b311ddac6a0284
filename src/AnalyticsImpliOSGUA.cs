/*
 * Analytics backend chosen on iPhone players. Like the desktop one, every override has an empty
 * body, so all calls are accepted and dropped without reaching native code, and the tracking id is
 * only handed to the base constructor.
 */
using UnityEngine;

public class AnalyticsImpliOSGUA : AnalyticsBase
{
    public AnalyticsImpliOSGUA(string trackingId) : 
        base(trackingId) 
    { }

    public override void LogScreen(string screenName)
    {
    }

    public override void StartScreen(string screenName)
    {
    }

    public override void LogEvent(string category, string action, string label, long val)
    {
    }

    public override void LogTimedEvent(string category, string name, string label, float time)
    {
    }

    public override void LogSocial(string socialNetwork, string socialAction, string socialTarget)
    {
    }

    public override void StartSession()
    {
    }

    public override void EndSession()
    {
    }
}
