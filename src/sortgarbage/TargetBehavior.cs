using UnityEngine;

namespace sortgarbage{
/// <summary>
/// Holds the Element that OnDistanceBehavior plays when an item leaves its spot's range.
/// </summary>
public class TargetBehavior : MonoBehaviour {


		public Element action;

}
}
