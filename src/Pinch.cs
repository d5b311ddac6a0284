/*
 * Measures a two-finger pinch from the per-touch movement reported by the TouchDelta singleton.
 * PinchVal recomputes through ProcessPinch when m_ProcessedFrameCounter differs from the frame
 * count. NormalizedPinchVal divides the result by half the screen's longer side.
 */
using UnityEngine;

public class Pinch : Singleton<Pinch> {
	[SerializeField] private float m_MinMovementThresholdNorm = 0.01f;
	[SerializeField] private float m_MaxMovementThresholdAngle = 45f;
	protected float m_MinMovementThresholdSqrPixels;
	protected float m_PinchVal;
	protected float m_MovementDotProd;
	protected float m_Angle;
	
	protected int m_ProcessedFrameCounter = 0;
	protected float m_MinPinchVal;
	protected float m_MaxPinchVal;
	
	#region Public Properties
	public float PinchVal {
		get { 
			if (m_ProcessedFrameCounter != Time.frameCount) {
				ProcessPinch();
			}
			return m_PinchVal; 
		}	
	}
	
	public float NormalizedPinchVal {
		get {
			return PinchVal / (m_MaxPinchVal - m_MinPinchVal);
		}
	}
	#endregion

	// Use this for initialization
	void Start () {
		m_MinPinchVal = 0;
		m_MaxPinchVal = Mathf.Max(Screen.width, Screen.height) * 0.5f;
		
		// Squared so it compares directly with sqrMagnitude. For example, a 1080 px short side ×
		// 0.01 = 10.8 px, squared ≈ 116.6.
		m_MinMovementThresholdSqrPixels = Mathf.Pow(Mathf.Min(Screen.width, Screen.height) * m_MinMovementThresholdNorm, 2);
	}
	
	void Update() {
		if (m_ProcessedFrameCounter != Time.frameCount) {
			ProcessPinch();
		}
	}
	
	void ProcessPinch() {
		if (Input.touchCount == 2) {
			Vector2 touch1Delta = Singleton<TouchDelta>.Instance.GetTouchDelta(0);
			Vector2 touch2Delta = Singleton<TouchDelta>.Instance.GetTouchDelta(1);
			
			// if both touches have travelled, find the dot prod of the movements
			if (touch1Delta.sqrMagnitude > m_MinMovementThresholdSqrPixels &&
				touch2Delta.sqrMagnitude > m_MinMovementThresholdSqrPixels) {
				m_MovementDotProd = Vector2.Dot(touch1Delta.normalized, touch2Delta.normalized);
				
				// if dot prod is negative the movements are in opposite directions (ignore < 0)
				if (m_MovementDotProd <= 0) {
					// Opposite moves give a dot near -1, so acos(|dot|) is the angle from exactly
					// opposite. Under 45° requires |dot| above 0.707.
					m_Angle = Mathf.Acos(Mathf.Abs(m_MovementDotProd)) * Mathf.Rad2Deg;
					if (m_Angle < m_MaxMovementThresholdAngle) {
						Vector2 vectorBetweenTouches = Input.touches[1].position - Input.touches[0].position;
						// The separation vector points from touch 0 to touch 1. The sign is
						// positive when touch 0 moves toward touch 1 (closing) and negative when
						// the fingers spread.
						float pinchSign = Mathf.Sign(Vector2.Dot(vectorBetweenTouches, touch1Delta));
						// For example, moves of 12 and 8 px while closing give +20.
						m_PinchVal = (touch1Delta.magnitude + touch2Delta.magnitude) * pinchSign;
						return;
					}
				}
			}
		}
		// Failing any check, including a touch count other than two, yields 0.
		m_PinchVal = 0;
	}
}
