using UnityEngine;

/// <summary>
/// A movie texture that plays its AudioSource along with the movie and reports the movie's end
/// to GUI_InteractionManager.
/// </summary>
public class AudioMobileMovieTexture : MobileMovieTexture
{
    void Awake()
    {
        onFinished += MovieFinished;
    }

    public override void Play()
    {
        base.Play();
        audio.Play();
    }

    public override void Stop()
    {
        base.Stop();
        audio.Stop();
    }

    private void MovieFinished(MobileMovieTexture sender)
    {
        Stop();
        Singleton<GUI_InteractionManager>.Instance.OnMovieFinished(gameObject);
    }

    public string getMovieName()
    {
        return NGUITools.FindInParents<TrackableEventHandlerForVideo>(gameObject).getMovieName();
    }

    public void StopTimer()
    {
        NGUITools.FindInParents<DownloadVideoAndPlay>(gameObject).StopTimer();
    }
}
