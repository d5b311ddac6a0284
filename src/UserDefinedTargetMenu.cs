using UnityEngine;

/// <summary>
/// The menu of the user-defined target mode.
/// </summary>
public class UserDefinedTargetMenu : MonoBehaviour
{
}
