using UnityEngine;

public class AnalyticsManager : Singleton<AnalyticsManager> 
{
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
		}
		else
		{
			// Resuming restarts the session clock; Time.time counts seconds since startup.
			m_SessionStartTime = Time.time;
		}
	}

	void OnDestroy()
	{
		// Destruction is treated as a pause, so both go through the same path.
		OnApplicationPause(true);
	}


	public void LogMarkerFound(string markerID)
	{
	}

	public void LogVideoDownloaded(string videoID, long time)
	{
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
	}

	public void LogAnimViewedTime(string animID, long time)
	{
	}

	public void LogVideoViewedFull(string videoID)
	{
	}

	public void LogURLTapped(string url)
	{
	}

	public void LogDoubleTap(string videoID)
	{
	}
}
