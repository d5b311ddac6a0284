/*
 * Switches the camera torch on or off to match the activation flag it receives.
 */
using UnityEngine;

public class FlashManager : MonoBehaviour 
{			
	public void OnActivate(bool isActive)
	{
		Debug.Log("OnActivate: " + isActive);
		CameraDevice.Instance.SetFlashTorchMode(isActive);	
	}
}
