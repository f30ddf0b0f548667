// Stand-in for TextMesh Pro (outside library): only the members src/ calls. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
	/// <summary>Base of both text components. Kept a plain MonoBehaviour: src/ never uses them as UI Graphics.</summary>
	public abstract class TMP_Text : MonoBehaviour
	{
		public string text = string.Empty;
		Material sharedMaterial;

		/// <summary>The font's material; made on first use when none was given.</summary>
		public Material fontSharedMaterial
		{
			get
			{
				if (sharedMaterial == null)
					sharedMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"));
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	/// <summary>Text in the world (on a mesh).</summary>
	public class TextMeshPro : TMP_Text
	{
	}

	/// <summary>Text on a UI canvas.</summary>
	public class TextMeshProUGUI : TMP_Text
	{
	}

	/// <summary>A font asset; src/ only holds a reference to it.</summary>
	public class TextMeshProFont : ScriptableObject
	{
	}

	/// <summary>The layout box of a TextMeshPro; src/ only holds a reference to it.</summary>
	public class TextContainer : MonoBehaviour
	{
	}
}
