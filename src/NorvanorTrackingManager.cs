using UnityEngine;

/// <summary>
/// Stops and starts the image tracker, for example while a download or a full-screen video runs.
/// </summary>
public class NorvanorTrackingManager : Singleton<NorvanorTrackingManager>
{
    public void StopTracking()
    {
        TrackerManager.Instance.GetTracker<ImageTracker>().Stop();
    }

    public void StartTracking()
    {
        TrackerManager.Instance.GetTracker<ImageTracker>().Start();
    }
}
