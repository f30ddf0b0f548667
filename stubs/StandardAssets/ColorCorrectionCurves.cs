// Stand-in for Unity Standard Assets' image effects (outside library): ColorCorrectionCurves, a filter that is only switched on and off.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ColorCorrectionCurves : MonoBehaviour
	{
	}
}
