/*
 * Concrete QCAR webcam component that needs a Camera on the same object.
 */
using UnityEngine;

[AddComponentMenu("QCAR/Webcam Behaviour")]
[RequireComponent(typeof(Camera))]
public class WebCamBehaviour : WebCamAbstractBehaviour {
}
