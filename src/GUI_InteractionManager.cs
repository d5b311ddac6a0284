/*
 * Drives the screen-level UI around full-screen movie playback: the dark overlay, the URL button
 * shown after a movie, the video background fade and the download progress message. Awake wires
 * NGUI tween callbacks and button messages to this object by method name and registers for tracker
 * events. DarkScreenFadeDone, DarkScreenClicked, URLClicked and VideoBackgroundDisabled must keep
 * those names. When a movie ends, OnMovieFinished records it as current and either shows the URL
 * button over the overlay or closes out. Closing hides the button, reverses the background, resets
 * the movie plane and restarts tracking.
 */
using System;
using UnityEngine;

public class GUI_InteractionManager : Singleton<GUI_InteractionManager>, ITrackerEventHandler
{
    [SerializeField]
    protected UISprite m_DarkVideoOverlay;

    [SerializeField]
    protected GameObject m_URLButton;

    [SerializeField]
    protected GameObject m_VideoBackground;

	[SerializeField]
	protected UICamera m_DefaultGUICam;
    
    [SerializeField]
    protected ShowInstructionsScreen m_ShowInsctructions = null;

	[SerializeField]
	protected Message_UI m_DownloadMessage = null;
	
    [SerializeField]
    protected QCARBehaviour m_QCAR;
    
    [SerializeField]
    protected float m_FillScreenAnimTime = 1.0f;
    public float FillScreenAnimTime { get { return m_FillScreenAnimTime; } }

    protected UITweener m_DarkScreenTweener;
    protected UITweener m_VideoBackgroundTweener;

    /// <summary>
    /// Set by OnMovieFinished. URLClicked, DarkScreenClicked and ResetMovieObject all read it, so
    /// they need some movie to have finished first.
    /// </summary>
    protected GameObject m_CurrentMovieObject;

    private void Awake()
    {
        m_DarkScreenTweener = m_DarkVideoOverlay.GetComponent<UITweener>();
        m_DarkScreenTweener.eventReceiver = gameObject;
        m_DarkScreenTweener.callWhenFinished = "DarkScreenFadeDone";

        m_DarkVideoOverlay.GetComponent<UIButtonMessage>().target = gameObject;
        m_DarkVideoOverlay.GetComponent<UIButtonMessage>().functionName = "DarkScreenClicked";


        m_VideoBackgroundTweener = m_VideoBackground.GetComponent<UITweener>();
        // This starting duration is replaced on every PlayVideoBackground call.
        m_VideoBackgroundTweener.duration = m_FillScreenAnimTime;

        m_URLButton.GetComponent<UIButtonMessage>().target = gameObject;
        m_URLButton.GetComponent<UIButtonMessage>().functionName = "URLClicked";
		
        m_QCAR.RegisterTrackerEventHandler(this);
    }

    private void Start()
    {
        // screen shouldn't rotate itself when device is tilted, only
        // if in alwaysAutorotate mode.
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToLandscapeLeft = false;
    }

    #region ITrackerEventHandler

    public void OnInitialized()
    {
        // Continuous autofocus is requested once the tracker reports it is initialized; a refusal
        // is only logged.
        if(CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO))
        {
            Debug.Log("Switched to continuous autofocus");
        }
        else
        {
            Debug.LogError("could not switch to continuous autofocus");
        }
    }

    public void OnTrackablesUpdated()
    {
    }

    #endregion // ITrackerEventHandler

    private void DarkScreenFadeDone()
    {
        // The same tween runs forward and back. Only when it ends nearly transparent, with alpha
        // under 0.01, is the overlay deactivated, so a finished fade-in leaves it active.
        if(m_DarkVideoOverlay.color.a < 0.01f)
        {
            m_DarkVideoOverlay.gameObject.SetActive(false);
        }
    }

    private void URLClicked(GameObject go)
    {
        // The URL comes from the current movie object, not from the clicked button. The tap is
        // logged as soon as UrlInfo exists, before the URL value is checked.
        UrlInfo urlInf = m_CurrentMovieObject.GetComponentInChildren<UrlInfo>();
		
        if(urlInf != null)
        {
            Singleton<AnalyticsManager>.Instance.LogURLTapped(urlInf.URL);

            string str = urlInf.URL;

            if(!string.IsNullOrEmpty(str))
            {
                if(!str.StartsWith("http://") && !str.StartsWith("https://"))
                {
                    str = str.Insert(0, "http://");
                }

                Debug.Log("Url: " + str);

                // Building a Uri normalizes the string before it is opened. A value that is still
                // not a valid absolute URI makes the constructor throw.
                Uri urlObj = new Uri(str);
                Application.OpenURL(urlObj.AbsoluteUri);
            }
        }

        // The overlay closes whether or not a URL was opened.
        DarkScreenClicked();
    }

    public void OnMovieFinished(GameObject sender)
    {
		// Analytics and the movie timer run before the active check, so a movie finishing on an
		// inactive object is still logged.
		Singleton<AnalyticsManager>.Instance.LogVideoViewedFull(sender.GetComponentInChildren<AudioMobileMovieTexture>().getMovieName());
		sender.GetComponentInChildren<AudioMobileMovieTexture>().StopTimer();
		
        m_CurrentMovieObject = sender;

        if(!m_CurrentMovieObject.activeInHierarchy)
        {
            return;
        }

        UrlInfo urlInfo = sender.GetComponentInChildren<UrlInfo>();

        Debug.Log("UrlInfo " + urlInfo, sender.gameObject);
        if(urlInfo != null && !string.IsNullOrEmpty(urlInfo.URL.Trim()))
        {
            // With BypassClick the URL opens at once and no button is shown.
            if(urlInfo.BypassClick)
            {
                URLClicked(urlInfo.gameObject);
                DarkScreenClicked();
            }
            else
            {
                // since the background is blurred, we need to disable
                // it first to show the clear video frame
                m_DarkVideoOverlay.gameObject.SetActive(true);

                // Calling Reset before Play(true) makes the fade start from its first frame every
                // time.
                m_DarkScreenTweener.Reset();
                m_DarkScreenTweener.Play(true);

                m_URLButton.SetActive(true);

                UILabel label = m_URLButton.GetComponentInChildren<UILabel>();

                Debug.Log("url Label: " + label, label);
                Debug.Log("url: " + urlInfo.URL);

                if(label != null)
                {
                    label.text = urlInfo.Text;
                }
            }
        }
        else
        {
            DarkScreenClicked();
        }
    }

    private void DarkScreenClicked()
    {
        // Closing order: hide the button, reverse the background, fade the overlay out, reset the
        // movie plane, then resume tracking.
        m_URLButton.SetActive(false);

        PlayVideoBackground(false);
        m_DarkVideoOverlay.GetComponent<UITweener>().Play(false);

        ResetMovieObject();

        Singleton<NorvanorTrackingManager>.Instance.StartTracking();
    }

    private void ResetMovieObject()
    {
        // Resets the fill plane, then gives the video's trackable handler a NOT_FOUND to NOT_FOUND
        // change, as if its target had been lost.
        m_CurrentMovieObject.GetComponentInChildren<FillScreenPlane>().Reset(false);

        TrackableEventHandlerForVideo videoEventHandler = NGUITools.FindInParents<TrackableEventHandlerForVideo>(m_CurrentMovieObject.gameObject);
        Debug.Log("Current Movie Object: " + m_CurrentMovieObject, m_CurrentMovieObject);
        videoEventHandler.OnTrackableStateChanged(
            TrackableBehaviour.Status.NOT_FOUND,
            TrackableBehaviour.Status.NOT_FOUND);
    }

    public void OnHelpClicked(GameObject sender)
    {
        // Instructions come from the user-defined target manager while it is active, and otherwise
        // from the default instructions screen.
        if(Singleton<UserDefinedTargetManager>.Instance.Active)
        {
            Singleton<UserDefinedTargetManager>.Instance.ShowInstructions();
        }
        else
        {
            m_ShowInsctructions.Show();
        }
    }

    public void EnableVideoBackground(bool enable)
    {
        // Same as PlayVideoBackground with immediate set, which makes the tween last 0.1 seconds.
        PlayVideoBackground(enable, true);
    }

    public void PlayVideoBackground(bool forward, bool immediate = false)
    {
        if(forward)
        {
            m_VideoBackground.SetActive(true);

            m_VideoBackgroundTweener.duration = immediate ? 0.1f : FillScreenAnimTime;
            // Playing forward clears the finish callback so a fade-in never calls
            // VideoBackgroundDisabled. Playing back sets it, so the object deactivates only when
            // the reverse fade ends.
            m_VideoBackgroundTweener.eventReceiver = null;
            m_VideoBackgroundTweener.callWhenFinished = String.Empty;
            m_VideoBackgroundTweener.Reset();
            m_VideoBackgroundTweener.Play(forward);

            // The default GUI camera is off while the video background shows, and back on once it
            // starts fading out.
            m_DefaultGUICam.gameObject.SetActive(false);
        }
        else
        {
            m_VideoBackgroundTweener.duration = immediate ? 0.1f : FillScreenAnimTime;
            m_VideoBackgroundTweener.Play(forward);

            m_VideoBackgroundTweener.eventReceiver = gameObject;
            m_VideoBackgroundTweener.callWhenFinished = "VideoBackgroundDisabled";

            m_DefaultGUICam.gameObject.SetActive(true);
        }
    }
	
	public void UpdateProgress(float progress)
	{
		m_DownloadMessage.UpdateProgress(progress);
	}
	
	public void ShowProgress(bool show)
	{
		// Showing passes an empty title; hiding goes through Message_UI.Hide, which also restarts
		// tracking.
		if(show)
		{
			m_DownloadMessage.Show("Downloading video", String.Empty);
		}
		else
		{
			m_DownloadMessage.Hide();
		}	
	}

    private void VideoBackgroundDisabled()
    {
        m_VideoBackground.SetActive(false);
    }
}
