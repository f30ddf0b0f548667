using UniRx;
using UnityEngine;

/// <summary>
/// Renders its camera into a texture the size of the screen, made anew when the screen size
/// changes (the phone turns), and hands each texture out through textureToUse (see AssignRT).
/// </summary>
public class UpdateMobileCamera : MonoBehaviour
{
	public static Subject<RenderTexture> textureToUse = new Subject<RenderTexture>();

	public Camera cam;
	int width;
	int height;

	void Start()
	{
		if (cam == null)
			cam = GetComponent<Camera>();
		MakeTexture();
	}

	void Update()
	{
		if (Screen.width != width || Screen.height != height)
			MakeTexture();
	}

	void MakeTexture()
	{
		width = Screen.width;
		height = Screen.height;
		var rt = new RenderTexture(width, height, 24);
		cam.targetTexture = rt;
		textureToUse.OnNext(rt);
	}
}
