/*
 * Android analytics backend that wraps a Java object built from the current Unity player activity
 * and the tracking id. Each override forwards to the Java method of the same name through
 * AndroidJavaObject.Call. Every method dereferences the wrapped object, so the constructor must
 * have finished before any of them run.
 */
using UnityEngine;

public class AnalyticsImplAndroidGUA : AnalyticsBase
{
    protected AndroidJavaObject m_AjoGUA;

    public AnalyticsImplAndroidGUA(string trackingId) :
        base(trackingId)
    {
        if(m_AjoGUA != null)
        {
            return;
        }

        AndroidJavaObject activity = null;

        // The activity is read from the static currentActivity field of the UnityPlayer class and
        // is passed as the first argument of the Java constructor.
        using(var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            if(actClass != null)
            {
                activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
                Debug.Log("Player Activity Context: " + activity);
            }
            else
            {
                Debug.Log("Can't instantiate Unity activity class");
            }
        }

        m_AjoGUA = new AndroidJavaObject("com.norvanor.googleuanalytics.GUA", activity, trackingId);
        // Only this C# wrapper of the activity is released here, after the Java object has already
        // been constructed with it.
        activity.Dispose();

        if(m_AjoGUA == null)
        {
            Debug.LogError("Can't instantiate GUA obj");
        }
    }

    public override void StartSession()
    {
        m_AjoGUA.Call("StartSession");
    }

    public override void LogScreen(string screenName)
    {
        Debug.Log("logging screen " + screenName);
        m_AjoGUA.Call("LogScreen", screenName);
    }

    public override void StartScreen(string screenName)
    {
        m_AjoGUA.Call("StartScreen", screenName);
    }

    public override void LogEvent(string category, string action, string label, long val = 0)
    {
        // Arguments travel as an object array in the order category, action, label, value.
        m_AjoGUA.Call("LogEvent", new object[] { category, action, label, val });
    }

    public override void LogTimedEvent(string category, string name, string label, float timeInSecs)
    {
        // The duration is converted from seconds to milliseconds and sent second, ahead of name
        // and label, unlike the parameter order. Example: 1.5 seconds becomes 1500f.
        m_AjoGUA.Call("LogTimedEvent", new object[] { category, timeInSecs * 1000f, name, label });
    }

    public override void LogSocial(string socialNetwork, string socialAction, string socialTarget)
    {
        m_AjoGUA.Call("LogSocial", new object[] { socialNetwork, socialAction, socialTarget });
    }

    public override void EndSession()
    {
        m_AjoGUA.Call("EndSession");
    }
}
