/*
 * Calls MathTools.MirrorFlipCamera once at start, and inverts backface culling only while this
 * camera renders.
 */
using UnityEngine;

public class MirrorFlipCamera : MonoBehaviour {
	
	
	void Start () {

		MathTools.MirrorFlipCamera(GetComponent<Camera>());
		
	}
	
	void OnPreRender(){
		GL.SetRevertBackfacing(true);
	}
	
	void  OnPostRender () {
		GL.SetRevertBackfacing(false);
	}
}
