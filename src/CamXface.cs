/*
 * Picks a webcam, opens it at a requested size and frame rate, and shows it on this object's
 * material. Awake chooses the device, creates the texture and starts the StartCam coroutine. That
 * coroutine waits until the camera plays, sets the material texture and turns the object by the
 * reported video angle. Update separately raises CamStarted once the texture plays and is wider
 * than 16 pixels. OnEnable and OnDisable resume and stop the feed, and do nothing while no texture
 * exists.
 */
using UnityEngine;
using System.Collections;

public class CamXface : MonoBehaviour {
	[SerializeField] protected int m_TargetCamResX = 640;
	[SerializeField] protected int m_TargetCamResY = 480;
	[SerializeField] protected int m_TargetCamFPS = 24;
	[SerializeField] protected int m_CamNum;
	[SerializeField] protected bool m_UseFrontCam;
	protected WebCamTexture m_CamTex;
	protected bool m_CamStarted;
	
#region Public Props
	public bool CamStarted {
		get { return m_CamStarted; }
	}
	
	public WebCamTexture CamTex {
		get { return m_CamTex; }
	}
#endregion
	
	// Use this for initialization
	void Awake() {
		if (WebCamTexture.devices.Length <= 0) {
			Debug.LogWarning("No webcam found");
			return;
		}
		
		for(int i = 0; i < WebCamTexture.devices.Length; i++) {
			Debug.Log(string.Format("Cam # {0} is {1}", i, WebCamTexture.devices[i].name));
			// If several cameras are front facing, the last one found wins. If none is, the
			// serialized m_CamNum is kept.
			if (m_UseFrontCam == true && WebCamTexture.devices[i].isFrontFacing) {
				Debug.Log("Using front camera at cam index " + i);
				m_CamNum = i;
			}
		}
		
		Debug.Log("Using webcam # " + m_CamNum);
		Debug.Log(string.Format("Requested Webcam res: {0}x{1} @ {2} fps", m_TargetCamResX, m_TargetCamResY, m_TargetCamFPS));
		m_CamTex = new WebCamTexture(WebCamTexture.devices[m_CamNum].name, m_TargetCamResX, m_TargetCamResY, m_TargetCamFPS);
		StartCoroutine(StartCam());
	}
	
	protected void OnEnable() {
		if (m_CamTex != null) {
			m_CamTex.Play();
		}
	}
	
	protected IEnumerator StartCam() {
		m_CamTex.Play();
		// Playback is polled once a second, so the material can get the texture up to a second
		// after the camera starts.
		while (m_CamTex.isPlaying != true) {
			yield return new WaitForSeconds(1);
		}
		
		if (renderer != null && renderer.sharedMaterial != null) {
			renderer.sharedMaterial.mainTexture = m_CamTex;
			transform.localRotation *= Quaternion.AngleAxis(m_CamTex.videoRotationAngle, Vector3.down);
		}
		Debug.Log(string.Format("Received Webcam res: {0}x{1}", m_CamTex.width, m_CamTex.height));
	}

	// Update is called once per frame
	void Update () {
		// A width of 16 or less is treated as no real frame yet, so CamStarted waits for the
		// delivered size.
		if (m_CamTex != null && m_CamStarted == false && m_CamTex.isPlaying == true && m_CamTex.width > 16) {
			Debug.Log(string.Format("Received Webcam res: {0}x{1}", m_CamTex.width, m_CamTex.height));
			m_CamStarted = true;
		}
	}
	
	protected void OnDisable() {
		if (m_CamTex != null) {
			m_CamTex.Stop();
		}
	}
}
