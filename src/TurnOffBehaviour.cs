/*
 * On Awake, when QCAR is enabled, removes this object's MeshRenderer and MeshFilter, so the mesh
 * is not kept or drawn at run time.
 */
using UnityEngine;

[AddComponentMenu("QCAR/Turn Off Behaviour")]
public class TurnOffBehaviour : TurnOffAbstractBehaviour {
    private void Awake() {
        if (QCARRuntimeUtilities.IsQCAREnabled()) {
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            Destroy(meshRenderer);

            MeshFilter meshFilter = GetComponent<MeshFilter>();
            Destroy(meshFilter);
        }
    }
}
