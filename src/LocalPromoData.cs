using UnityEngine;

/// <summary>
/// A promoted app's entry kept as a local asset, for use without the promo server (see PromoData).
/// </summary>
public class LocalPromoData : ScriptableObject
{
	public string title = string.Empty;
	public string ruTitle = string.Empty;
	public string desc = string.Empty;
	public string ruDesc = string.Empty;
	public string sys_name = string.Empty;
	public Sprite img;

	public string urlItunes = string.Empty;
	public string urlGplay = string.Empty;
	public string urlAmazon = string.Empty;
	public string urlFacebook = string.Empty;
}
