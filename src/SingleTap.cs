/*
 * Sends OnSingleTap to its own object when a press on its collider is released within
 * m_MaxTimeForTap seconds and m_MaxPixelsMovementAllowed pixels of where it began. The press can
 * come from the mouse or the first touch, and presses made with more than one touch are ignored.
 */
using UnityEngine;

public class SingleTap : MonoBehaviour {
	[SerializeField] private float m_MaxTimeForTap = 1f;
	[SerializeField] private float m_MaxPixelsMovementAllowed = 20f;
	
	protected float m_TapDownTime;
	protected bool m_TapDown;
	protected Vector2 m_TapDownPos;
	
	protected void OnMouseDown() {
		if (Input.touchCount > 1) {
			return;
		}
		// A second down before an up keeps the first press's time and position.
		if (m_TapDown == false) {
			m_TapDown = true;
			m_TapDownTime = Time.time;
			m_TapDownPos = Input.mousePosition;
			if (Input.touchCount > 0) {
				m_TapDownPos = Input.touches[0].position;
			}
		}
	}
	
	protected void OnMouseUp() {
		if (m_TapDown) {
			m_TapDown = false;
			
			if (Time.time - m_TapDownTime < m_MaxTimeForTap) {
				Vector2 tapUpPos = Input.mousePosition;
				if (Input.touchCount > 0) {
					tapUpPos = Input.touches[0].position;
				}
				if (Vector2.Distance(m_TapDownPos, tapUpPos) < m_MaxPixelsMovementAllowed) {
					Debug.Log("SingleTapped " + name);
					gameObject.SendMessage("OnSingleTap", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
