/*
 * Gives a type a static Instance, found by scene search on first use and then cached. A warning is
 * logged on each access while none exists.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Object {
	protected static T m_Instance;
	
	public static T Instance {
		get {
			if (m_Instance == null) {
				m_Instance = FindObjectOfType(typeof(T)) as T;
			}
			
			if (m_Instance == null) {
				Debug.LogWarning(string.Format("No Singleton of type {0} found in scene", typeof(T).Name));
			}
			return m_Instance; 
		}
	}
}
