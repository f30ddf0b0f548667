// Stand-in for UnityEngine.Assertions: src/ only imports the namespace (boots/PageLoader.cs) and calls nothing in it.
namespace UnityEngine.Assertions
{
	/// <summary>Unity's assertion class; no member of it is called by src/.</summary>
	public static class Assert
	{
	}
}
