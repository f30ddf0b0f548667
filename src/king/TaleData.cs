using System;
using System.Collections.Generic;

namespace king
{
	/// <summary>
	/// One title of the studio's catalogue, as the promo server describes it (see JsonToTaleData).
	/// </summary>
	[Serializable]
	public class TaleData
	{
		public enum Kingdom { GreatFeats, Heart, Commitment }

		public string _id = string.Empty;
		public string title = string.Empty;
		public string desc = string.Empty;
		public string sys_name = string.Empty;
		public string ruTitle = string.Empty;
		public string ruDesc = string.Empty;
		public string chiTitle = string.Empty;
		public string chiDesc = string.Empty;

		public string urlItunes = string.Empty;
		public string urlGplay = string.Empty;
		public string urlAmazon = string.Empty;
		public string urlFacebook = string.Empty;

		// The comma separated tags as sent, and the same split into a list.
		public string tags = string.Empty;
		public List<string> tagList;

		// The kingdom's name as sent, and the same parsed.
		public string sKingdom = string.Empty;
		public Kingdom kingdom;

		public long imgVer;
		public bool use;
	}

	/// <summary>
	/// A cover image kept for a title, by its sys_name.
	/// </summary>
	[Serializable]
	public class PersistedImage
	{
		public string sys_name;
		public UnityEngine.Sprite image;
	}

	/// <summary>
	/// One label in the three languages.
	/// </summary>
	[Serializable]
	public class TransValues
	{
		public string engValue;
		public string rusValue;
		public string chiValue;
	}
}
