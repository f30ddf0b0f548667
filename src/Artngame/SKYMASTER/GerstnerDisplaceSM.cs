/*
 * Defines a Displace subclass with no members of its own that also runs in edit mode and requires
 * a WaterBaseSM on the same object.
 */
using UnityEngine;

namespace Artngame.SKYMASTER {


	[ExecuteInEditMode]
	[RequireComponent(typeof(WaterBaseSM))]

	public class GerstnerDisplaceSM : Displace { }
}
