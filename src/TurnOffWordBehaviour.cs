/*
 * On Awake, when QCAR is enabled, removes the MeshRenderer and any child named "Text", so neither
 * is shown.
 */
using UnityEngine;

public class TurnOffWordBehaviour : MonoBehaviour{
	void Awake() {
        if (QCARRuntimeUtilities.IsQCAREnabled())
		{
			MeshRenderer meshRenderer= GetComponent<MeshRenderer>();
            Destroy(meshRenderer);
			
			Transform textGO=this.transform.FindChild("Text");
			if(textGO!=null)
				Destroy(textGO.gameObject);
		}
	}
}
