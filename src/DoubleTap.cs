/*
 * Turns two OnSingleTap messages from SingleTap into one OnDoubleTap message. The second tap must
 * come within m_MaxTimeBetweenTaps seconds of the first and within m_MaxPixelsMovementAllowed
 * pixels of it.
 */
using UnityEngine;

[RequireComponent(typeof(SingleTap))]
public class DoubleTap : MonoBehaviour {
	[SerializeField] protected float m_MaxTimeBetweenTaps = 1f;
	[SerializeField] private float m_MaxPixelsMovementAllowed = 20f;
	
	private float m_FirstTapTime;
	private Vector2 m_FirstTapPos;

	void OnSingleTap() {
		// m_FirstTapTime starts at 0, so a tap in the first second of play is compared with
		// position (0,0). A second tap too far away leaves the first tap's time and position in
		// place.
		if (Time.time - m_FirstTapTime > m_MaxTimeBetweenTaps) {
			m_FirstTapTime = Time.time;
			m_FirstTapPos = Input.mousePosition;
			if (Input.touchCount > 0) {
				m_FirstTapPos = Input.touches[0].position;
			}
		} else {
			Vector2 secondTapPos = Input.mousePosition;
			if (Input.touchCount > 0) {
				secondTapPos = Input.touches[0].position;
			}
			if (Vector2.Distance(m_FirstTapPos, secondTapPos) < m_MaxPixelsMovementAllowed) {
				Debug.Log("Double tapped " + name);
				gameObject.SendMessage("OnDoubleTap", SendMessageOptions.DontRequireReceiver);
				// The pair is used up, so the next tap starts a new one.
				m_FirstTapTime = float.MinValue;
			}
		}
	}
}
