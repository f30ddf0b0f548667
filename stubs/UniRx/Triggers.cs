// Stand-in for UniRx (outside library): the UniRx.Triggers namespace, which src/ only names in a using.
namespace UniRx.Triggers
{
	/// <summary>Home of UniRx's trigger extensions; src/ calls none of them.</summary>
	public static class ObservableTriggerExtensions { }
}
