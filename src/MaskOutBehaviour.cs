using UnityEngine;

[AddComponentMenu("QCAR/Mask Out Behaviour")]
public class MaskOutBehaviour : MaskOutAbstractBehaviour {
    private void Start() {
        if (QCARRuntimeUtilities.IsQCAREnabled()) {
            // Replaces the assigned material with the special enabled-masking
            // material.
            // This approach is necessary since we cannot tell beforehand
            // whether or not the renderer will be visible when the behaviour
            // starts.
            var materialCount = renderer.materials.Length;

            // One slot goes straight to sharedMaterial; otherwise every slot gets maskMaterial,
            // keeping the slot count.
            if (materialCount == 1) 
                renderer.sharedMaterial = maskMaterial;
            else {
                // Length matches the existing slot count, so no submesh is left unmasked.
                var materials = new Material[materialCount];

                for (var i = 0; i < materialCount; i++)
                    materials[i] = maskMaterial;

                renderer.sharedMaterials = materials;
            }
        }
    }
}
