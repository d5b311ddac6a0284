using UnityEngine;

/// <summary>
/// Contract for a platform analytics backend; Analytics holds one of these.
/// </summary>
public abstract class AnalyticsBase
{
	/// <summary>
	/// Log the screen view to Google Analytics
	/// </summary>
	public abstract void LogScreen(string screenName);

    /// <summary>
    /// Set the name of the current view/screen without sending a screenview hit.
    /// </summary>
	/// 
	/// <param name="screenName">the screen/view name</param>
	public abstract void StartScreen(string screenName);

	/// <summary>
	/// Log an event to Google Analytics
	/// </summary>
	public abstract void LogEvent(string category, string action, string label, long val = 0);

	/// <summary>
	/// Time is given in seconds; backends convert it to the unit they send.
	/// </summary>
	public abstract void LogTimedEvent(string category, string name, string label, float time);

	public abstract void LogSocial(string socialNetwork, string socialAction, string socialTarget);

	/// <summary>
	/// Starts a new session.
	/// </summary>
	public abstract void StartSession();

	/// <summary>
	/// Ends the session.
	/// </summary>
	public abstract void EndSession();

	/// <summary>
	/// The tracking id is not stored here; each subclass decides what to do with it.
	/// </summary>
	public AnalyticsBase(string trackingId)
	{
	}
}
