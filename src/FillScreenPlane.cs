/*
 * Moves a mesh plane in front of a camera until it fills the view, then puts it back. Fill
 * detaches the camera from its parent and saves the plane's parent, local pose and layer. It then
 * parents the plane to the camera, switches its layer and starts iTween moves in
 * CalculateFromVertFOV. Reset restores the saved parent, rotation and layer, and returns the
 * camera to its old parent's origin. It then moves the plane back to its saved local position,
 * with or without a tween. A tween ends in OnAnimDone, which runs the stored callback and clears
 * Animating.
 */
using UnityEngine;

public class FillScreenPlane : MonoBehaviour {
	[SerializeField] protected Camera m_CameraToFill;
	[SerializeField] protected string m_LayerMask = "FillScreen";
	[SerializeField] protected float m_AnimTime = 1;
	[SerializeField] protected bool m_FillOnStart = false;
	[SerializeField] protected bool m_UseLargerSide = true;
	protected Transform m_OrigParentTransform;
	protected Vector3 m_OrigLocalPos;
	protected Quaternion m_OrigLocalRot;
	protected int m_OrigLayer;
	protected Transform m_OrigCameraParentTransform;
	
	protected FillScreenAnimDone m_AnimDoneDel;
	
	protected bool m_Filled;
	protected bool m_Animating;

	public float AnimTime {
		get { return m_AnimTime; }
		set { m_AnimTime = value; }
	}
	
	public bool Filled {
		get { return m_Filled; }
	}
	
	public bool Animating {
		get { return m_Animating; }
	}
	
	public delegate void FillScreenAnimDone();

	// Use this for initialization
	void Start () {
		if (m_FillOnStart) {
			Fill();
		}
	}
	
	/// <summary>
	/// Nothing here checks m_Filled, so a second Fill before Reset records the camera-parented
	/// state as the one Reset restores.
	/// </summary>
	public void Fill(FillScreenAnimDone del = null) {
		m_Filled = true;
		m_AnimDoneDel = del;
		m_OrigCameraParentTransform = m_CameraToFill.transform.parent;
		m_CameraToFill.transform.parent = null;
		m_OrigParentTransform = transform.parent;
		m_OrigLocalPos = transform.localPosition;
		m_OrigLocalRot = transform.localRotation;
		m_OrigLayer = gameObject.layer;
		transform.parent = m_CameraToFill.transform;
		gameObject.layer = LayerMask.NameToLayer(m_LayerMask);
		CalculateFromVertFOV();
	}
	
	public void Reset(bool withAnim, FillScreenAnimDone del = null) {
		if (m_Filled == false) {
			// When not filled, Reset returns before storing del, so that callback never runs.
			return;
		}
		m_Filled = false;
		m_AnimDoneDel = del;
		
		
		transform.parent = m_OrigParentTransform;
		transform.localRotation = m_OrigLocalRot;
		gameObject.layer = m_OrigLayer;
		m_CameraToFill.transform.parent = m_OrigCameraParentTransform;
		m_CameraToFill.transform.localPosition = Vector3.zero;
		m_CameraToFill.transform.localRotation = Quaternion.identity;
		if (withAnim) {
			iTween.MoveTo(gameObject, iTween.Hash("position", m_OrigLocalPos, "time", m_AnimTime, "islocal", true, "oncomplete", "OnAnimDone"));
			m_Animating = true;
		} else {
			// Without animation the move is immediate, Animating stays as it was and the stored
			// callback is not called.
			transform.localPosition = m_OrigLocalPos;
		}
	}
	
	protected void OnAnimDone() {
		Debug.Log("On Anim Done");
		if (m_AnimDoneDel != null) {
			m_AnimDoneDel();
		}
		m_Animating = false;
	}
	
	/// <summary>
	/// Measures the plane's world half-widths along its local X and Z, from the mesh bounds through
	/// the transform. It then finds the distance at which the chosen half extent fills half the
	/// vertical view: dist = extent / tan(fov/2). For example, extent 5 at fov 60° gives 5 / 0.577
	/// ≈ 8.66.
	/// </summary>
	protected void CalculateFromVertFOV() {
		Bounds localBounds = GetComponent<MeshFilter>().mesh.bounds;
			
		Vector3 worldExtentPointZ = localBounds.center - (Vector3.forward * localBounds.extents.z);
		Vector3 worldExtentPointZToWorld = transform.TransformPoint(worldExtentPointZ);
		float worldExtentZ = Vector3.Distance(worldExtentPointZToWorld, transform.position);

		Vector3 worldExtentPointX = localBounds.center - (Vector3.right * localBounds.extents.x);
		Vector3 worldExtentPointXToWorld = transform.TransformPoint(worldExtentPointX);
		float worldExtentX = Vector3.Distance(worldExtentPointXToWorld, transform.position);

		float worldExtent = 0;
		if (m_UseLargerSide) {
			// With m_UseLargerSide, a landscape camera fits the smaller half extent to the
			// vertical view and any other camera the larger. Otherwise the X half extent is
			// divided by aspect, e.g. 8 / 1.6 = 5.
			worldExtent = (m_CameraToFill.aspect > 1) ? Mathf.Min(worldExtentX, worldExtentZ) : Mathf.Max(worldExtentX, worldExtentZ);
		} else {
			worldExtent = worldExtentX / m_CameraToFill.aspect;
		}
		
		float vertFOV = m_CameraToFill.fieldOfView;
		float distForFill = worldExtent / Mathf.Tan(0.5f * vertFOV * Mathf.Deg2Rad);
		Vector3 planePos = m_CameraToFill.transform.position + (m_CameraToFill.transform.forward * distForFill);
		// The position tween is in world space and is the only one with oncomplete, so OnAnimDone
		// fires once per fill.
		iTween.MoveTo(gameObject, iTween.Hash("position", planePos, "time", m_AnimTime, "oncomplete", "OnAnimDone"));
		// The first rotation is used when m_UseLargerSide is off, when X is longer on a landscape
		// camera, or when Z is longer on a portrait camera. Equal sides or an aspect of exactly 1
		// take the second rotation.
		if (m_UseLargerSide == false ||
				(worldExtentX > worldExtentZ && m_CameraToFill.aspect > 1) ||
				(worldExtentX < worldExtentZ && m_CameraToFill.aspect < 1)) {
			iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(90f, 180f, 0f), "time", m_AnimTime, "islocal", true));
		} else {
			iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 270f, 90f), "time", m_AnimTime, "islocal", true));
		}
		m_Animating = true;		
	}
	
	/// <summary>
	/// Places the plane at once, without animation, using only the X extent and the horizontal
	/// field of view.
	/// </summary>
	protected void CalculateFromHorzFOV() {
		Bounds localBounds = GetComponent<MeshFilter>().mesh.bounds;
			
		Vector3 worldExtentPointX = localBounds.center - (Vector3.right * localBounds.extents.x);
		Vector3 worldExtentPointXToWorld = transform.TransformPoint(worldExtentPointX);
		float worldExtentX = Vector3.Distance(worldExtentPointXToWorld, transform.position);

		// Vertical-to-horizontal FOV: h = 2·atan(tan(v/2)·aspect). For example, 60° at aspect 16/9
		// gives about 91.5°.
		float horzFOV = 2f * Mathf.Atan(Mathf.Tan(0.5f * m_CameraToFill.fieldOfView * Mathf.Deg2Rad) * m_CameraToFill.aspect) * Mathf.Rad2Deg;
		float distForFill = worldExtentX / Mathf.Tan(0.5f * horzFOV * Mathf.Deg2Rad);
		Debug.Log(string.Format("horzFOV: {0}, worldExtent: {1}, distFromCam: {2}", 
			horzFOV, 
			worldExtentX, 
			distForFill));
			
		transform.position = m_CameraToFill.transform.position + (m_CameraToFill.transform.forward * distForFill);
	}
}
