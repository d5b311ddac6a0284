/*
 * Sends session length and some video and URL events to Analytics.Instance. A session starts
 * timing when the app resumes and its length is logged when the app pauses or this object is
 * destroyed.
 */
using UnityEngine;

public class AnalyticsManager : Singleton<AnalyticsManager> 
{
	/// <summary>
	/// Time.time at the last resume. It stays 0 until the first unpause, so the first report counts
	/// from the start of the app.
	/// </summary>
	protected float m_SessionStartTime;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnApplicationPause(bool paused)
	{
		Debug.Log("Pause Status: " + paused);
		if( paused )
		{
			// Session length in seconds; for example, resumed at 20 and paused at 95 logs 75.
			Analytics.Instance.LogTimedEvent("Session", "Length", string.Empty, Time.time - m_SessionStartTime);
		}
		else
		{
			m_SessionStartTime = Time.time;
		}
	}

	void OnDestroy()
	{
		// Destroy is handled like a pause so the length of the open session is still logged.
		OnApplicationPause(true);
	}


	public void LogMarkerFound(string markerID)
	{
	}

	public void LogVideoDownloaded(string videoID, long time)
	{
		Analytics.Instance.LogTimedEvent("Video", "Downloaded", videoID, time);
	}

	public void LogAnimDownloaded(string animID, long time)
	{
	}

	public void LogVideoViewed(string videoID)
	{
	}

	public void LogAnimViewed(string animID)
	{
	}

	public void LogVideoViewedTime(string videoID, long time)
	{
		Analytics.Instance.LogTimedEvent("Video", "Viewed time", videoID, time);
	}

	public void LogAnimViewedTime(string animID, long time)
	{
	}

	public void LogVideoViewedFull(string videoID)
	{
		Analytics.Instance.LogEvent("Video", "Viewed full", videoID);
	}

	public void LogURLTapped(string url)
	{
		Analytics.Instance.LogEvent("URL", "Tapped", url);
	}

	public void LogDoubleTap(string videoID)
	{
	}
}
