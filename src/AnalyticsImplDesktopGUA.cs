/*
 * Analytics backend for every platform other than Android and iPhone. Each override has an empty
 * body, so screens, events, timings, social actions and session calls are accepted and dropped,
 * and the tracking id goes only to the base constructor.
 */
using UnityEngine;

public class AnalyticsImplDesktopGUA : AnalyticsBase
{
    public AnalyticsImplDesktopGUA(string trackingId) : 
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
