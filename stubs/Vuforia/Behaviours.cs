// Stand-in for Vuforia's (QCAR's) abstract behaviours and its behaviour component factory.
using UnityEngine;

public interface IBehaviourComponentFactory
{
    MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject);
    VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject);
    TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject);
    ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject);
    MarkerAbstractBehaviour AddMarkerBehaviour(GameObject gameObject);
    MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject);
    CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject);
    WordAbstractBehaviour AddWordBehaviour(GameObject gameObject);
}

public static class BehaviourComponentFactory
{
    static BehaviourComponentFactory()
    {
        Host.SceneReset += () => Instance = null;
    }

    public static IBehaviourComponentFactory Instance { get; set; }
}

public enum ImageTargetType
{
    PREDEFINED,
    USER_DEFINED
}

public interface ImageTarget
{
    ImageTargetType ImageTargetType { get; }
}

public class ImageTargetAbstractBehaviour : TrackableBehaviour, ImageTarget
{
    internal ImageTargetType m_ImageTargetType;

    public ImageTarget ImageTarget { get { return this; } }
    public ImageTargetType ImageTargetType { get { return m_ImageTargetType; } }
}

public class MarkerAbstractBehaviour : TrackableBehaviour
{
}

public class MultiTargetAbstractBehaviour : TrackableBehaviour
{
}

public class CylinderTargetAbstractBehaviour : TrackableBehaviour
{
}

public class WordAbstractBehaviour : TrackableBehaviour
{
}

public class MaskOutAbstractBehaviour : MonoBehaviour
{
    public Material maskMaterial;
}

public class TurnOffAbstractBehaviour : MonoBehaviour
{
}

public class VirtualButtonAbstractBehaviour : MonoBehaviour
{
}

public class BGRenderingAbstractBehaviour : MonoBehaviour
{
}

public class KeepAliveAbstractBehaviour : MonoBehaviour
{
}

public class SetBGCameraLayerAbstractBehaviour : MonoBehaviour
{
}

public class TextRecoAbstractBehaviour : MonoBehaviour
{
}

public class WebCamAbstractBehaviour : MonoBehaviour
{
}

/// <summary>
/// Scans the camera picture and turns it into a new target's object.
/// </summary>
public class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour
{
    public bool Scanning { get; private set; }

    public void StartScanning()
    {
        Scanning = true;
        Debug.Log("Scanning started");
    }

    public void StopScanning()
    {
        Scanning = false;
        Debug.Log("Scanning stopped");
    }

    public GameObject BuildNewTarget(string targetName)
    {
        Debug.Log("Building target " + targetName);
        // Makes an empty GameObject named targetName at once and reads no camera picture. Vuforia
        // builds the new target from the current camera frame.
        return new GameObject(targetName);
    }
}
