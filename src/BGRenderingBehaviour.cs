/*
 * Concrete QCAR background rendering component, listed in the component menu.
 */
using UnityEngine;

[AddComponentMenu("QCAR/BG Rendering Behaviour")]
public class BGRenderingBehaviour : BGRenderingAbstractBehaviour {
}
