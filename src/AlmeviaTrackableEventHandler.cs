/*
 * Shows and hides a scene object as an AR trackable is found or lost. Start finds the trackable on
 * this object or a parent, registers this component for its state changes, and records the scene's
 * starting local rotation. On DETECTED or TRACKED, OnTrackingFound activates the scene, restores
 * that rotation, sets the shadow distance and restarts child animations and enabled audio from the
 * beginning. Any other status goes to OnTrackingLost, which stops them and deactivates the scene.
 * The m_TrackableFound flag turns repeated found events into no-ops until a loss clears it.
 */
using UnityEngine;

/// <summary>
///   A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class AlmeviaTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{

    [SerializeField]
	protected GameObject m_Scene;
    [SerializeField]
    protected float m_ShadowDistance = 40;

	[SerializeField]
	private TrackableBehaviour mTrackableBehaviour;

    /// <summary>
    /// Captured once in Start and reapplied on every found event, so any rotation made while the
    /// scene was shown is reset.
    /// </summary>
    private Quaternion m_OrigChildRot;

    private bool m_TrackableRegistered;
    /// <summary>
    /// Set by OnTrackingFound and cleared only by OnTrackingLost, so repeated DETECTED/TRACKED
    /// updates do not restart the media.
    /// </summary>
    private bool m_TrackableFound;

    /// <summary>
    /// Holds Time.time when the trackable is found, then the elapsed seconds after a loss; for
    /// example, found at 10.0 and lost at 14.5 gives 4.5.
    /// </summary>
    private float timeSpent;


	void Start()
	{
		if (mTrackableBehaviour == null)
		{
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		}

		if( mTrackableBehaviour == null )
		{
			mTrackableBehaviour = NGUITools.FindInParents<TrackableBehaviour>( gameObject);
		}

		if (mTrackableBehaviour != null && !m_TrackableRegistered)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
			// The flag keeps a second call to Start, made from OnEnable, from registering the
			// handler twice.
			m_TrackableRegistered = true;
		}

		// m_Scene must be assigned, because this line has no null check.
		m_OrigChildRot = m_Scene.transform.localRotation;
	}

	void OnDestroy()
	{
        Debug.Log("Unregistered event handler");  
		// Start allows a missing trackable, so there may be nothing to unregister from.
		if (mTrackableBehaviour != null)
		{
			mTrackableBehaviour.UnregisterTrackableEventHandler(this);
		}
	}

	public void OnEnable() 
	{
        if (mTrackableBehaviour == null)
		{
			// Don't know why, but this gets called to early sometimes and we
			// need the state changed function to ensure the scene is setup 
			// correctly.
            Start();
		}

        if( mTrackableBehaviour != null )
        {
            // The same status goes in as both previous and new, because the handler reads only the
            // new one; this reapplies the shown or hidden state when the component is enabled.
            OnTrackableStateChanged(mTrackableBehaviour.CurrentStatus, mTrackableBehaviour.CurrentStatus);
        }
	}

	#region PUBLIC_MEMBER_FUNCTIONS

	/// <summary>
	/// Implementation of the ITrackableEventHandler function called when the
	/// tracking state changes.
	/// </summary>
	public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
        if (gameObject == null ||
            !enabled)
            return;

		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED)
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
	}

	#endregion // PUBLIC_MEMBER_FUNCTIONS
	
	#region PRIVATE_MEMBER_FUNCTIONS

	private void OnTrackingFound()
	{
        if (m_TrackableFound)
            return;

        m_TrackableFound = true;

        m_Scene.SetActive(true);

        m_Scene.transform.localRotation = m_OrigChildRot;

        // This sets the global QualitySettings value for all rendering, and OnTrackingLost does
        // not restore it.
        QualitySettings.shadowDistance = m_ShadowDistance;

        // By default GetComponentsInChildren skips inactive objects, so running it after the
        // SetActive(true) above lets it reach components under m_Scene when the scene is a child
        // of this object.
        Animation[] animations = GetComponentsInChildren<Animation>();
        foreach (Animation animation in animations)
        {
            // Stop, then Rewind, then Play restarts each animation from its first frame, even if
            // it was partway through.
            animation.Stop();
            animation.Rewind();
            animation.Play();
        }

        AudioSource[] audios = GetComponentsInChildren<AudioSource>();
        foreach (AudioSource audio in audios)
        {
            // Disabled sources are not restarted here, but OnTrackingLost stops every source it
            // finds.
            if (!audio.enabled)
                continue;

            audio.Stop();
            audio.time = 0;
            audio.Play();
        }

		// rotate and tilt on found.
		MouseRotateAndTilt mrat = GetComponentInChildren<MouseRotateAndTilt>();
		if(mrat != null)
            mrat.Reset();

        timeSpent = Time.time;
	}


	private void OnTrackingLost()
	{
        // Elapsed time is computed only after a found event; a loss without one leaves timeSpent
        // unchanged.
        if (m_TrackableFound)
        {
            timeSpent = Time.time - timeSpent;
        }

        AudioSource[] audios = GetComponentsInChildren<AudioSource>();
        foreach (AudioSource audio in audios)
        {
            audio.Stop();
        }

        Animation[] animations = GetComponentsInChildren<Animation>();
        foreach (Animation animation in animations)
        {
            animation.Stop();
        }

        // The scene is deactivated after its media is stopped, because components under an
        // inactive child would no longer be returned by GetComponentsInChildren.
        m_Scene.SetActive(false);
        m_TrackableFound = false;
	}

	#endregion // PRIVATE_MEMBER_FUNCTIONS

}
