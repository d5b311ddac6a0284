/*
 * Plays an audio object first and switches to a video object once the audio passes m_AudioTime
 * seconds. Start registers for trackable changes and shows the audio side. FixedUpdate watches
 * playback; when the time is crossed it hides the audio, shows the video and calls Go on any
 * AutoFullScreen found under it. When the trackable is detected again and the video is not filling
 * the screen, the audio side comes back.
 */
using UnityEngine;

/// <summary>
/// A custom handler that plays an audio clip until a set time, then
/// switches to a video clip.
/// </summary>
public class AudioToVideo : MonoBehaviour, ITrackableEventHandler
{
	[SerializeField]
	private TrackableBehaviour mTrackableBehaviour;
    [SerializeField]
	protected AudioSource m_Audio;
    [SerializeField]
	protected GameObject m_AudioGO;
    [SerializeField]
    protected GameObject m_VideoGO;
    /// <summary>
    /// Threshold compared with m_Audio.time, in seconds; the default is 59.
    /// </summary>
    [SerializeField]
    protected float m_AudioTime = 59;
    protected AutoFullScreen m_VideoAutoFullScreen;

	void Start()
	{
		if (mTrackableBehaviour == null)
		{
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		}

		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}

        // m_VideoGO and m_AudioGO must be present, because Start uses them without null checks.
        m_VideoAutoFullScreen = m_VideoGO.GetComponentInChildren<AutoFullScreen>();

        // The video is hidden only after the AutoFullScreen lookup, because GetComponentInChildren
        // finds components only on active objects.
        m_VideoGO.SetActive(false);
        m_AudioGO.SetActive(true);

        
        if (mTrackableBehaviour)
        {
            // Applies the current status right away, so a target that is already tracked goes back
            // to the audio side.
            OnTrackableStateChanged(mTrackableBehaviour.CurrentStatus, mTrackableBehaviour.CurrentStatus);
        }
	}

	void OnDestroy()
	{
		if (mTrackableBehaviour != null)
		{
			mTrackableBehaviour.UnregisterTrackableEventHandler(this);
		}
	}

    void FixedUpdate()
    {
        if (m_Audio.isPlaying && m_Audio.time >= m_AudioTime)
        {
            Debug.Log("Audio time: " + m_Audio.time);
            // The activeSelf check makes the switch run once, even though FixedUpdate keeps firing
            // while the time stays past the threshold.
            if (m_AudioGO.activeSelf) 
            {
                m_AudioGO.SetActive(false);
                m_VideoGO.SetActive(true);


                if (m_VideoAutoFullScreen)
                {
                    m_VideoAutoFullScreen.Go();
                }
            }
        }
    }

	/// <summary>
	/// Implementation of the ITrackableEventHandler function called when the
	/// tracking state changes.
	/// </summary>
	public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
        // Returns early when this object is inactive, on its own or through a parent, so status
        // changes are ignored while it is hidden.
        if (gameObject == null ||
            !enabled || 
            !gameObject.activeSelf ||
            !gameObject.activeInHierarchy) 
        {
            return;
        }

        if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED)
		{
            FillScreenPlane fillScreenPlane = m_VideoGO.GetComponentInChildren<FillScreenPlane>();
            // A missing FillScreenPlane counts as not filled, so the audio is restored; a video
            // that is filling the screen stays visible.
            if (fillScreenPlane == null || !fillScreenPlane.Filled )
            {
                m_VideoGO.SetActive(false);
                m_AudioGO.SetActive(true);
            }
		}
		else
		{
		}
	}
}
