/*
 * Waits for a tracked target to be detected or tracked, then after a set delay fills the screen
 * plane, starts the video background and stops marker tracking. State changes arrive because this
 * object is registered as the trackable's event handler. Losing the target cancels a pending fill.
 * Enabling the component re-runs the check with the trackable's current status, so a target
 * already in view still triggers the fill.
 */
using UnityEngine;

public class AutoFullScreen : MonoBehaviour, ITrackableEventHandler
{
    [SerializeField]
    protected float m_Delay;
    [SerializeField]
    protected FillScreenPlane m_FillScreenPlane;
    [SerializeField]
    protected TrackableBehaviour m_TrackableBehaviour;

    private void Start()
    {
        // Without a trackable the handler is never registered.
        if(m_TrackableBehaviour)
        {
            m_TrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
    {
        // Events are ignored while the object or this component is inactive, so a disabled
        // component never schedules a fill.
        if(!(gameObject.activeSelf && gameObject.activeInHierarchy && enabled))
        {
            return;
        }
        
        if(newStatus == TrackableBehaviour.Status.DETECTED
           || newStatus == TrackableBehaviour.Status.TRACKED)
        {
            Go();
        }
        else
        {
            // CancelInvoke by method name drops every pending GoFullScreen call at once, however
            // many Go has queued.
            CancelInvoke("GoFullScreen");
        }
    }

    private void OnEnable()
    {
        if(m_TrackableBehaviour)
        {
            OnTrackableStateChanged(m_TrackableBehaviour.CurrentStatus, m_TrackableBehaviour.CurrentStatus);
        }
    }

    public void Go()
    {
        // Each call queues a separate delayed invoke, so two detections within the delay leave two
        // pending calls.
        Invoke("GoFullScreen", m_Delay);
    }

    protected void GoFullScreen()
    {
        // The object may have been deactivated during the delay, so activity is checked again when
        // the invoke fires.
        if(!(gameObject.activeSelf && gameObject.activeInHierarchy))
        {
            return;
        }

        if(m_FillScreenPlane.Animating)
        {
            return;
        }

        if(!m_FillScreenPlane.Filled)
        {
            m_FillScreenPlane.Fill();

            Singleton<GUI_InteractionManager>.Instance.PlayVideoBackground(true);

            // we want no tracking of markers to happen while the
            // movie is going on.
            Singleton<NorvanorTrackingManager>.Instance.StopTracking();
        }
    }
}
