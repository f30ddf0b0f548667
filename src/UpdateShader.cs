/*
 * On each enable, looks up the shared material's shader again by its own name with Shader.Find and
 * assigns it back. Because the material is shared, this affects every renderer that uses it.
 */
using UnityEngine;

public class UpdateShader : MonoBehaviour {

	
	void OnEnable () 
	{
        var mat = GetComponent<Renderer>().sharedMaterial;
        mat.shader = Shader.Find(mat.shader.name);
    }
	
}
