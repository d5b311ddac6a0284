/*
 * Concrete QCAR multi-target component, listed in the component menu with no extra members.
 */
using UnityEngine;

[AddComponentMenu("QCAR/Multi Target Behaviour")]
public class MultiTargetBehaviour : MultiTargetAbstractBehaviour {
}
