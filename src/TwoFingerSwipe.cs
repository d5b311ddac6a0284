/*
 * Detects two fingers moving the same way and reports the first finger's movement as the swipe
 * size, with its direction. ProcessSwipe runs at most once a frame, from Update or the first
 * SwipeVal read, using deltas from the TouchDelta singleton. SwipeDirection keeps the last swipe's
 * direction after SwipeVal drops to 0.
 */
using UnityEngine;

public class TwoFingerSwipe : Singleton<TwoFingerSwipe> {
	[SerializeField] private float m_MinMovementThresholdNorm = 0.005f;
	[SerializeField] private float m_MaxAllowedAngleBetweenFingerMovement = 20f;
	protected float m_MinMovementThresholdSqrPixels;
	protected float m_MinAllowedDotProd;
	protected float m_SwipeVal;
	protected Vector2 m_SwipeDir;
	protected float m_MovementDotProd;
	
	protected int m_ProcessedFrameCounter = 0;
	protected float m_MinSwipeVal;
	protected float m_MaxSwipeVal;
	
	#region Public Properties
	public float SwipeVal {
		get { 
			if (m_ProcessedFrameCounter != Time.frameCount) {
				ProcessSwipe();
			}
			return m_SwipeVal; 
		}	
	}
	
	public float NormalizedSwipeVal {
		get {
			// Divides by half the longer screen side set in Start. For example, 20 px on a 1920 px
			// wide screen gives 20 / 960 ≈ 0.021.
			return SwipeVal / (m_MaxSwipeVal - m_MinSwipeVal);
		}
	}
	
	public Vector2 SwipeDirection {
		get {
			return m_SwipeDir;
		}
	}
	#endregion

	// Use this for initialization
	void Start () {
		m_MinSwipeVal = 0f;
		m_MaxSwipeVal = Mathf.Max(Screen.width, Screen.height) * 0.5f;
		
		// For example, a 1080 px short side × 0.005 = 5.4 px, squared 29.16, to compare with
		// sqrMagnitude.
		m_MinMovementThresholdSqrPixels = Mathf.Pow(Mathf.Min(Screen.width, Screen.height) * m_MinMovementThresholdNorm, 2);
		// The angle limit becomes a dot-product floor: cos 20° ≈ 0.94, so the two unit movements
		// must have a dot above that.
		m_MinAllowedDotProd = Mathf.Cos(m_MaxAllowedAngleBetweenFingerMovement * Mathf.Deg2Rad);
	}

	// Update is called once per frame
	void Update () {
		if (m_ProcessedFrameCounter != Time.frameCount) {
			ProcessSwipe();
		}
	}
	
	void ProcessSwipe() {
		m_ProcessedFrameCounter = Time.frameCount;
		if (Input.touchCount == 2) {
			Vector2 touch1Delta = Singleton<TouchDelta>.Instance.GetTouchDelta(0);
			Vector2 touch2Delta = Singleton<TouchDelta>.Instance.GetTouchDelta(1);
			
			// if both touches have travelled, find the dot prod of the movements
			if (touch1Delta.sqrMagnitude > m_MinMovementThresholdSqrPixels &&
				touch2Delta.sqrMagnitude > m_MinMovementThresholdSqrPixels) {
				Vector2 movementDir = touch1Delta.normalized;
				m_MovementDotProd = Vector2.Dot(movementDir, touch2Delta.normalized);
				
				// if dot prod is greater than threshold, they are moving in the same direction enough
				if (m_MovementDotProd > m_MinAllowedDotProd) {
					// Only touch 0's length is used, not the sum of both fingers.
					m_SwipeVal = touch1Delta.magnitude;
					m_SwipeDir = movementDir;
					return;
				}
			}
		}
		// Failing any check, including a touch count other than two, yields 0.
		m_SwipeVal = 0f;
	}
}
