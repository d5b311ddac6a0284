/*
 * Concrete QCAR virtual button component, listed in the component menu with no members.
 */
using UnityEngine;

[AddComponentMenu("QCAR/Virtual Button Behaviour")]
public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour {
}
