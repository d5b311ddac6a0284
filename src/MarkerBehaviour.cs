/*
 * Concrete QCAR marker component, listed in the component menu with no extra members.
 */
using UnityEngine;

[AddComponentMenu("QCAR/Marker Behaviour")]
public class MarkerBehaviour : MarkerAbstractBehaviour {
}
