/*
 * Concrete component that sets the background camera layer; it needs a Camera.
 */
using UnityEngine;

[AddComponentMenu("QCAR/Set BG Camera Layer Behaviour")]
[RequireComponent(typeof(Camera))]
public class SetBGCameraLayerBehaviour : SetBGCameraLayerAbstractBehaviour {
}
