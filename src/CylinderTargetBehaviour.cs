using UnityEngine;

/// <summary>
/// Concrete subclass so the abstract cylinder target behaviour gets a menu entry.
/// </summary>
[AddComponentMenu("QCAR/Cylinder Target Behaviour")]
public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour {
}
