using UnityEngine;

/// <summary>
/// A spawned promo tile: remembers its entry and, when tapped, makes it the loader's active one.
/// </summary>
public class CenterItem : MonoBehaviour
{
	public PromoData data;
	PromoPageLoader loader;

	public void CurrentData(PromoData d, PromoPageLoader l)
	{
		data = d;
		loader = l;
	}

	void OnMouseUpAsButton()
	{
		if (loader != null)
			loader.currentActive.OnNext(data);
	}
}
