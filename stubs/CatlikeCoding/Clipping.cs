// Stand-in for Catlike Coding Clipping (asset-store clip boxes): only the members src/ calls. Nothing is clipped.
using UnityEngine;

namespace CatlikeCoding.Clipping
{
	/// <summary>A 2D box in the clip box's local space: its half-size ("extends").</summary>
	public struct ClipArea
	{
		public Vector2 extends;

		public ClipArea(Vector2 center, Vector2 extends)
		{
			this.extends = extends;
		}
	}

	/// <summary>
	/// A window over content. ClipBounds is the window, ContentBounds the window less its padding, and
	/// ViewportOffsetFactor how far the content is scrolled, in multiples of the window's half-size.
	/// </summary>
	public class ClipBox : MonoBehaviour
	{
		public Vector2 center;
		public Vector2 extends = new Vector2(5f, 5f);
		public Vector2 padding;
		public Vector2 ViewportOffsetFactor { get; set; }

		public ClipArea ClipBounds { get { return new ClipArea(center, extends); } }
		public ClipArea ContentBounds { get { return new ClipArea(center, extends - padding); } }
	}
}
