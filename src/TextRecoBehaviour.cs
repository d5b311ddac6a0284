/*
 * Concrete QCAR text recognition component, listed in the component menu with no members.
 */
using UnityEngine;


[AddComponentMenu("QCAR/Text Reco Behaviour")]
public class TextRecoBehaviour : TextRecoAbstractBehaviour{
	
}
