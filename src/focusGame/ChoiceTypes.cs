namespace focusGame
{
	/// <summary>
	/// The choices the player is asked to find, in the order they are asked; the scene holds one
	/// ChoiceGroups entry for each.
	/// </summary>
	public enum ChoiceTypes
	{
		First,
		Second,
		Third
	}
}
