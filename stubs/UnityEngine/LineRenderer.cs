// Stand-in for the Unity engine (UnityEngine): LineRenderer, a renderer that keeps its points; nothing is drawn.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
		public void SetWidth(float start, float end) { }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}
}
