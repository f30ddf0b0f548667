// Stand-in for the Unity engine (UnityEngine): 3D physics, only the Collision type that OnCollisionEnter handlers take.
namespace UnityEngine
{
	/// <summary>A 3D contact. The stand-in has no 3D physics, so no OnCollisionEnter is ever sent.</summary>
	public class Collision
	{
	}
}
