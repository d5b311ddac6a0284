/*
 * Shows and plays a target's movie while its marker is seen. Start takes DownloadVideoAndPlay from
 * the same object and the movie texture from m_MovieObject, so both must be present by then. Each
 * status change either starts a download with VideoDownloaded as the callback, or stops and hides
 * the movie.
 */
using UnityEngine;

/// <summary>
/// Shows and plays the target's movie when its marker is found, downloading it first through
/// DownloadVideoAndPlay; stops and hides it when the marker is lost.
/// </summary>
public class TrackableEventHandlerForVideo : MonoBehaviour, ITrackableEventHandler
{
    [SerializeField]
    protected GameObject m_MovieObject;
    [SerializeField]
    protected string m_MovieVersion;

    private TrackableBehaviour mTrackableBehaviour;
    private DownloadVideoAndPlay m_DownloadVideo;
    private MobileMovieTexture m_Movie;

    void Start()
    {
        m_DownloadVideo = GetComponent<DownloadVideoAndPlay>();
        m_Movie = m_MovieObject.GetComponent<MobileMovieTexture>();
        // Hidden before registering, so the movie stays off until the first detection.
        m_MovieObject.SetActive(false);

        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour != null)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(
        TrackableBehaviour.Status previousStatus,
        TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED)
        {
            m_MovieObject.SetActive(true);
            // The version must be set before Go, which starts the download.
            m_DownloadVideo.MovieVersion = m_MovieVersion;
            m_DownloadVideo.Go(VideoDownloaded);
        }
        else
        {
            // Any status other than DETECTED or TRACKED counts as lost.
            m_Movie.Stop();
            m_MovieObject.SetActive(false);
        }
    }

    private void VideoDownloaded(bool success)
    {
        // On failure the movie object stays shown but nothing plays.
        if (success)
        {
            m_Movie.Play();
            m_DownloadVideo.StartTimer();
        }
    }

    public string getMovieName()
    {
        return m_DownloadVideo.MovieName;
    }
}
