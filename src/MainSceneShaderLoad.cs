/*
 * When asset bundles are in use, each material under every entry of gos gets its shader looked up
 * again by name with Shader.Find.
 */
using UnityEngine;

public class MainSceneShaderLoad : MonoBehaviour {
	// include items.
	public Renderer[] renderers;
	public GameObject[] gos;

	void Start(){
		if (PlatformMetaData.Instance.isUseAssetBundle) {
			ResetShaderImpl();
		}
	}

	void ResetShaderImpl(){
		foreach (GameObject go in gos) {
			// Empty slots in the array are skipped.
			if(go == null)
				continue;	
					
			Renderer[] rends = go.GetComponentsInChildren<Renderer>();
			
			foreach (Renderer rend in rends) {						
				// Reading Renderer.materials gives per-renderer material instances, so the shared
				// materials stay unchanged.
				foreach (Material mat in rend.materials) {
					string shShader = mat.shader.name;
					mat.shader = Shader.Find(shShader);
				}
			}
		}
	}
}
