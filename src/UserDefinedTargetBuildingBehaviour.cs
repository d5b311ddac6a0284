/*
 * Concrete user-defined target building component, listed in the QCAR component menu.
 */
using UnityEngine;

[AddComponentMenu("QCAR/User Defined Target Building Behaviour")]
public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
{
	
}
