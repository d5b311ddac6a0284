/*
 * Concrete QCAR word component, listed in the component menu with no members.
 */
using UnityEngine;

[AddComponentMenu("QCAR/Word Behaviour")]
public class WordBehaviour : WordAbstractBehaviour{
	
}
