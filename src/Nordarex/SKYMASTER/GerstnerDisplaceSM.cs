using UnityEngine;

namespace Nordarex.SKYMASTER {


	[ExecuteInEditMode]
	[RequireComponent(typeof(WaterBaseSM))]

	public class GerstnerDisplaceSM : Displace { }
}
