/*
 * Tracks how far each of up to ten touches moved since the previous frame. It works at most once
 * per frame, from Update or the first GetTouchDelta call. Deltas are indexed by position in
 * Input.touches.
 */
using UnityEngine;

public class TouchDelta : Singleton<TouchDelta> {
	protected const int MAX_TOUCHES = 10;
	
	protected int m_ProcessedFrameCounter; 
	protected Vector2[] m_TouchDeltaList = new Vector2[MAX_TOUCHES];
	protected Vector2[] m_TouchLastPosList = new Vector2[MAX_TOUCHES];
	
	public Vector2 GetTouchDelta(int touchIndex) {
		if (m_ProcessedFrameCounter != Time.frameCount) {
			ProcessTouches();
		}
		return m_TouchDeltaList[touchIndex];
	}
	
	void Update() {
		if (m_ProcessedFrameCounter != Time.frameCount) {
			ProcessTouches();
		}
	}
	
	void ProcessTouches() {
		m_ProcessedFrameCounter = Time.frameCount;
		// With no touches, the deltas from the last processed touch frame are kept.
		if (Input.touchCount < 1) {
			return;
		}
		
		for(int i = 0; i < Input.touchCount; i++) {
			// set new position if just touched
			if (Input.touches[i].phase == TouchPhase.Began) {
				// A new touch records its start but keeps its old delta for this frame.
				m_TouchLastPosList[i] = Input.touches[i].position;
			} else if (Input.touches[i].phase == TouchPhase.Ended ||
						Input.touches[i].phase == TouchPhase.Canceled) {
				m_TouchDeltaList[i] = Vector2.zero;
			} else {
				m_TouchDeltaList[i] = Input.touches[i].position - m_TouchLastPosList[i];
				m_TouchLastPosList[i] = Input.touches[i].position;
			}
		}	
	}
}
