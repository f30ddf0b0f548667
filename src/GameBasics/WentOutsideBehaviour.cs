namespace GameBasics
{
	/// <summary>
	/// A reaction that WhenOutside runs when its object leaves the play area.
	/// </summary>
	public interface WentOutsideBehaviour
	{
		void OnWentOutside ();
	}
}
