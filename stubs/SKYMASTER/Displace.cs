// Stand-in for Nordarex SKYMASTER (outside library, water rendering): the base classes src/ derives from and requires.
using UnityEngine;

namespace Nordarex.SKYMASTER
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
