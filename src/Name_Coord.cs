/*
 * Renames its object to its position, as x, y, z with two decimals, whenever that position
 * changes. ExecuteInEditMode makes this also happen while editing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Name_Coord : MonoBehaviour {
	[SerializeField] protected bool m_Local;
	protected Vector3 m_LastPos;
	
	// Use this for initialization
	void Start () {
		// Only the position is recorded here, so the name changes after the first move.
		m_LastPos = m_Local ? transform.localPosition : transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 currentPos = m_Local ? transform.localPosition : transform.position;
		if (m_LastPos != currentPos) {
			name = string.Format("{0:0.00}, {1:0.00}, {2:0.00}", currentPos.x, currentPos.y, currentPos.z);
			m_LastPos = currentPos;
		}
	}
}
