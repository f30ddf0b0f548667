using UnityEngine;

public class TMProUV : MonoBehaviour {

	public TMPro.TextMeshPro m_textMeshPro;
	public float ammount;
	Vector2 v = new Vector2();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		 // Offset grows by ammount every frame, so its speed depends on frame rate.
		 v = new Vector2(v.x+ammount,v.y);
        // Writes to the shared material, which affects all text using it.
        m_textMeshPro.fontSharedMaterial.SetTextureOffset("_FaceTex", v);
        print(v);
	}
}
