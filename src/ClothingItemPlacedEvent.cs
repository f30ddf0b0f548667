/// <summary>
/// Carries the placed item's clothing slot and ScrollItem to every listening ClothingItem.
/// </summary>
public class ClothingItemPlacedEvent : GameEvent
{
    public ClothingType clothingType;
    public GameBasics.ScrollItem scrollItem;
}
