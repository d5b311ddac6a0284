/*
 * Picks one analytics backend by runtime platform and forwards screen, event and session-end calls
 * to it. The backend lives in a static field. The first instance to run Awake creates it, and
 * every later instance shares it. LogScreen, LogEvent and EndSession therefore need some Awake to
 * have run first.
 */
using UnityEngine;

public class Analytics : MonoBehaviour
{
    [SerializeField]
    protected string m_TrackingId;

    /// <summary>
    /// Static, so it outlives this component, and the null check in Awake keeps it to one backend
    /// for the whole run.
    /// </summary>
    protected static AnalyticsBase m_AnalyticsImpl;

    public static AnalyticsBase Instance
    {
        get
        {
            return m_AnalyticsImpl;
        }
    }

    private void Awake()
    {
        if(m_AnalyticsImpl == null)
        {
            // The backend follows the running platform; only Android has the Java bridge.
            if(Application.platform == RuntimePlatform.Android)
            {
                m_AnalyticsImpl = new AnalyticsImplAndroidGUA(m_TrackingId);
            }
            else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                m_AnalyticsImpl = new AnalyticsImpliOSGUA(m_TrackingId);
            }
            else
            {
                m_AnalyticsImpl = new AnalyticsImplDesktopGUA(m_TrackingId);
            }
        }
    }

    public void LogScreen(string screenName)
    {
        m_AnalyticsImpl.LogScreen(screenName);
    }

    public void LogEvent(string category, string action, string label, long val = 0)
    {
        m_AnalyticsImpl.LogEvent(category, action, label, val);
    }

    public void EndSession()
    {
        m_AnalyticsImpl.EndSession();
    }

    /// <summary>
    /// Any instance being destroyed ends the shared backend's session, while the backend itself
    /// stays in the static field for later callers.
    /// </summary>
    private void OnDestroy()
    {
        m_AnalyticsImpl.EndSession();

        Debug.Log("Analytics session ended");
    }
}
