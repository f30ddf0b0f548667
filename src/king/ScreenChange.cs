using System;
using UniRx;
using UnityEngine;

namespace king
{
	/// <summary>
	/// Moves the promo browser into a kingdom: the title tiles of a chosen value (tag) or kingdom.
	/// </summary>
	public class ScreenChange : MonoBehaviour
	{
		public class Evts
		{
			// The value now chosen; its value tile is highlighted, the others dimmed.
			public Subject<string> animateValue = new Subject<string>();
			// Asks every value tile to render its text again.
			public Subject<Unit> updateText = new Subject<Unit>();
		}

		[NonSerialized]
		public Evts evt = new Evts();

		public SpawnTaleTiles taleTiles;
		public InfoKingdom kingdomInfo;

		public void TransToInKing(string value)
		{
			evt.animateValue.OnNext(value);
			ShowTiles();
			taleTiles.DoSpawn(value);
		}

		public void TransToInKing(TaleData.Kingdom kingdom)
		{
			if (kingdomInfo != null)
			{
				kingdomInfo.s = kingdom;
				kingdomInfo.SetText(kingdom);
			}
			ShowTiles();
			taleTiles.DoSpawn(kingdom);
		}

		void ShowTiles()
		{
			taleTiles.gameObject.SetActive(true);
			taleTiles.Animate(0, 1);
			evt.updateText.OnNext(Unit.Default);
		}
	}
}
