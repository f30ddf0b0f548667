using UniRx;
using UnityEngine;

/// <summary>
/// Hands out render textures through textureToUse; AssignRT puts each on its renderer.
/// </summary>
public class UpdateMobileCamera : MonoBehaviour
{
	public static Subject<RenderTexture> textureToUse = new Subject<RenderTexture>();
}
