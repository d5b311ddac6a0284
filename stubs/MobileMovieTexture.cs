// Stand-in for the MobileMovieTexture plug-in, a native movie decoder: it only keeps whether it plays.
using System.IO;
using UnityEngine;

public class MobileMovieTexture : MonoBehaviour
{
    public delegate void OnFinished(MobileMovieTexture sender);

    public event OnFinished onFinished;

    public string AbsolutePath { get; set; }
    public bool IsPlaying { get; private set; }

    public virtual void Play()
    {
        if (!File.Exists(AbsolutePath))
        {
            Debug.LogError("MobileMovieTexture: can't open " + AbsolutePath);
            return;
        }
        IsPlaying = true;
        Debug.Log("Movie playing " + AbsolutePath);
    }

    public virtual void Stop()
    {
        IsPlaying = false;
    }

    /// <summary>
    /// The host's side: the stream reaches its end, which raises onFinished.
    /// </summary>
    public void End()
    {
        if (!IsPlaying)
        {
            Debug.Log(name + " is not playing");
            return;
        }
        IsPlaying = false;
        if (onFinished != null)
        {
            onFinished(this);
        }
    }
}
