using UnityEngine;

/// <summary>
/// Move sample.
/// </summary>
public class MoveSample : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Moves two units along x and back forever, starting after a tenth of a second.
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", 0.1));
	}
}
