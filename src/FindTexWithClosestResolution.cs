/*
 * Picks, from a serialized texture list, the one closest in aspect to a target resolution, and
 * computes the scale at which a texture covers that resolution. GetTex sorts the list by width, in
 * place. It returns at once any texture whose size equals the main camera's pixel size. Otherwise
 * it keeps the closest aspect and breaks ties by the width nearest the target.
 */
using UnityEngine;

public class FindTexWithClosestResolution : MonoBehaviour {
	[SerializeField] protected Texture2D[] m_TexList;
	
	public Texture2D GetTex(Vector2 resolution) {
		float targetAspect = resolution.x / resolution.y;
		Debug.Log(string.Format("Target res: {0}x{1}, aspect {2}", resolution.x, resolution.y, targetAspect));
		// leastDiff holds the best aspect so far, not a difference. Starting it at float.MaxValue
		// makes the first texture win, and an empty list returns null.
		float leastDiff = float.MaxValue;
		Texture2D leastTex = null;
		
		// This reorders the serialized array itself, and the comparer never returns 0.
		System.Array.Sort(m_TexList, delegate(Texture2D x, Texture2D y) {
			return x.width >= y.width ? 1 : -1;
		} 
		);
		
		foreach(Texture2D tex in m_TexList) {
			Debug.Log(string.Format("Tex: {0}, res: {1}x{2}, aspect {3}", tex.name, tex.width, tex.height, (float)tex.width / (float)tex.height));
			if (Camera.main.pixelWidth == tex.width && Camera.main.pixelHeight == tex.height) {
				return tex;
			}
			float testAspect = (float)tex.width / (float)tex.height;
			if (Mathf.Abs(testAspect - targetAspect)  < Mathf.Abs(leastDiff - targetAspect)) {
				leastDiff = testAspect;
				leastTex = tex;
			} else if (Mathf.Abs(testAspect - targetAspect) == Mathf.Abs(leastDiff - targetAspect)) {
				if (Mathf.Abs(leastTex.width - resolution.x) > Mathf.Abs(tex.width - resolution.x)) {
					leastDiff = testAspect;
					leastTex = tex;	
				}
			}
		}
		return leastTex;
	}
	
	public float ScaleToFillWithAspect(Vector2 resolution, Texture2D tex) {
		float aspect = resolution.x / resolution.y;
		float texAspect = (float)tex.width / (float)tex.height;
		// The larger of the two ratios fills both sides, e.g. 1920x1080 with a 1024x768 texture
		// gives 1920/1024 = 1.875. An aspect of exactly 1 falls through to the last line.
		if ((aspect > 1 && texAspect > 1) || (aspect < 1 && texAspect < 1)) {
			return Mathf.Max(resolution.x / tex.width, resolution.y / tex.height);
		} else if (aspect > 1 && texAspect < 1) {
			return (resolution.y / tex.width);
		}
		return (resolution.x / tex.height);
	}
}
