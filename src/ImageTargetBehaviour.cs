using UnityEngine;

/// <summary>
/// Concrete subclass so the abstract image target behaviour gets a menu entry.
/// </summary>
[AddComponentMenu("QCAR/Image Target Behaviour")]
public class ImageTargetBehaviour : ImageTargetAbstractBehaviour {
}
