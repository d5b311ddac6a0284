/*
 * Checks that analytics calls reach the platform backend. On Android, one Java-backed backend is
 * built, and event, timed-event, session and end-of-session calls show up as logged
 * AndroidJavaObject calls. Off Android, a desktop backend is chosen and no Java call is logged.
 * Every check matches strings in Host.Log, so the expected text must match the logged call format
 * exactly.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class AnalyticsTest : AppTest
{
    /// <summary>
    /// Prefix of each logged method call on the Java object; the assertions append the method name
    /// and its argument list.
    /// </summary>
    private const string GUA = "AndroidJavaObject com.norvanor.googleuanalytics.GUA.";

    [Fact]
    public void OneAndroidBackend_AndTheAppsFiguresReachTheBridge()
    {
        StartServed("call Analytics Analytics.LogEvent Video Play intro 3");
        // A second Analytics component on App must not build a second Java object: Assert.Single
        // expects exactly one constructor line.
        Find("App").AddComponent<Analytics>();
        Assert.Single(Host.Log, line => line.Contains("new com.norvanor.googleuanalytics.GUA(com.unity3d.player.UnityPlayer.currentActivity, UA-00000000-1)"));
        Assert.True(Logged(GUA + "LogEvent(Video, Play, intro, 3)"));

        Run("track VideoTarget TRACKED", "frames 150", "end Movie", "call URLButton UIButtonMessage.OnClick");
        // The download time varies, so only the start and end of the line are matched.
        Assert.Contains(Host.Log, line => line.StartsWith(GUA + "LogTimedEvent(Video, ") && line.EndsWith(", Downloaded, intro)"));
        // No exact duration is pinned; the viewed-time milliseconds only have to end in three
        // zeros.
        Assert.Contains(Host.Log, line => line.StartsWith(GUA + "LogTimedEvent(Video, ") && line.EndsWith("000, Viewed time, intro)"));
        Assert.True(Logged(GUA + "LogEvent(Video, Viewed full, intro, 0)"));
        Assert.True(Logged(GUA + "LogEvent(URL, Tapped, www.example.com, 0)"));

        Run("pause false", "frames 15", "pause true");
        string session = Host.Log.Last(line => line.StartsWith(GUA + "LogTimedEvent(Session, "));
        // Fields split on ", " put the milliseconds second, since timed events go out category
        // first. Invariant culture keeps the parse independent of the machine's locale. 15 frames
        // come to 500 ms ± 1, about 33.3 ms a frame.
        Assert.Equal(500f, float.Parse(session.Split(", ")[1], CultureInfo.InvariantCulture), 1f);

        Object.Destroy(Find("App").GetComponent<Analytics>());
        // EndSession is the second-to-last line, so exactly one more line is logged after it.
        Assert.Equal(GUA + "EndSession()", Host.Log[Host.Log.Count - 2]);
    }

    [Fact]
    public void OffAndroidTheBackendMakesNoJavaCalls()
    {
        // The platform is set before Start so that the backend chosen at startup is the desktop
        // one.
        Application.platform = RuntimePlatform.WindowsEditor;
        Start("call Analytics Analytics.LogEvent Video Play intro 3", "pause true");
        Assert.IsType<AnalyticsImplDesktopGUA>(Analytics.Instance);
        Assert.DoesNotContain(Host.Log, line => line.Contains("AndroidJava"));
    }

    [Fact]
    public void TimedEventGoesOutCategoryFirstInMilliseconds()
    {
        Start();
        Analytics.Instance.LogTimedEvent("Category", "Name", "Label", 1.5f);
        // 1.5 seconds go out as 1500, and the category comes before the milliseconds, the name and
        // the label.
        Assert.Equal(GUA + "LogTimedEvent(Category, 1500, Name, Label)", Host.Log.Last());
    }
}
