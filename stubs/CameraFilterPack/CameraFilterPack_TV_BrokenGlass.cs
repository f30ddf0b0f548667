// Stand-in for Camera Filter Pack (outside library, image effect): the broken-glass filter only holds its amounts.
using UnityEngine;

public class CameraFilterPack_TV_BrokenGlass : MonoBehaviour
{
	public float Broken_Small;
	public float Broken_Medium;
	public float Broken_High;
	public float Broken_Big;
}
