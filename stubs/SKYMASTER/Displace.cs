// Stand-in for Artngame SKYMASTER (outside library, water rendering): the base classes src/ derives from and requires.
using UnityEngine;

namespace Artngame.SKYMASTER
{
	/// <summary>Water surface; draws nothing here.</summary>
	public class WaterBaseSM : MonoBehaviour
	{
	}

	/// <summary>Base of the wave displacements; draws nothing here.</summary>
	public class Displace : MonoBehaviour
	{
	}
}
