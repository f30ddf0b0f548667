/*
 * In Awake, calls GenerateTextMesh, which additively loads a fixed scene by name through the
 * legacy Application.LoadLevelAdditive. That scene is loaded on top of the current one.
 */
using UnityEngine;

public class TextMeshBuild : MonoBehaviour {

	public TMPro.TextMeshPro tmeshPro;
	public TMPro.TextMeshProUGUI tmeshProUgui;
	public TMPro.TextMeshProFont font;
	public TMPro.TextContainer textContainer;
	public Material material;
	public string text;

	public bool ugui;

	void Awake()
	{
		GenerateTextMesh();
	}
	
    public void GenerateTextMesh()
	{
		Application.LoadLevelAdditive("HumptyTitle");
	}

	public void RemoveTextMesh()
	{
	}
}
