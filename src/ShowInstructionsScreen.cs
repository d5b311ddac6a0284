using UnityEngine;

/// <summary>
/// The help screen; Show brings it up.
/// </summary>
public class ShowInstructionsScreen : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
