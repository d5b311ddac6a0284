/*
 * Concrete QCAR component that needs a Camera; its constructor supplies an AndroidUnityPlayer
 * instance.
 */
using UnityEngine;

[AddComponentMenu("QCAR/Qcar Behaviour")]
[RequireComponent(typeof(Camera))]
public class QCARBehaviour : QCARAbstractBehaviour {
    private QCARBehaviour() {
        mAndroidUnityPlayer = new AndroidUnityPlayer();
    }
}
