/*
 * Converts one parsed JSON object into a TaleData, copying each known key into its field and
 * deriving the tag list and kingdom from their strings.
 */
using System.Collections.Generic;

namespace king
{
    public class JsonToTaleData
    {
		/// <summary>
		/// Missing or null keys keep the TaleData defaults; a present value of the wrong type
		/// throws InvalidCastException.
		/// </summary>
		public static TaleData Convert(Dictionary<string, object> it)
		{
					
			var d = new TaleData();
		
			GetItemString("_id", ref d._id, it);
			GetItemString("title", ref d.title, it);
			GetItemString("desc", ref d.desc, it);
			GetItemString("sys_name", ref d.sys_name, it);
			GetItemString("ruTitle", ref d.ruTitle, it);
			GetItemString("ruDesc", ref d.ruDesc, it);
			GetItemString("chiTitle", ref d.chiTitle, it);
			GetItemString("chiDesc", ref d.chiDesc, it);
			GetItemString("urlItunes", ref d.urlItunes, it);
			GetItemString("urlGplay", ref d.urlGplay, it);
			GetItemString("urlAmazon", ref d.urlAmazon, it);
			GetItemString("urlFacebook", ref d.urlFacebook, it);
			GetItemString("tags", ref d.tags, it);
			GetItemInt ("imgVer", ref d.imgVer, it);

			if (!string.IsNullOrEmpty(d.tags))
			{
				// Splits on commas with no trimming: "love,hope" gives two tags, while "love,
				// hope" gives "love" and " hope".
				d.tagList = new List<string>(d.tags.Split(",".ToCharArray()));	
			}

			GetItemString ("kingdom", ref d.sKingdom, it);

			if (!string.IsNullOrEmpty (d.sKingdom)) {
				// Enum.Parse here is case-sensitive and throws ArgumentException for a name that
				// is not a Kingdom member.
				d.kingdom = (TaleData.Kingdom)System.Enum.Parse(typeof(TaleData.Kingdom), (string)d.sKingdom);
			}

			GetItemBool("use", ref d.use, it);
			return d;
		}

		static void GetItemString(string s, ref string rej, Dictionary<string,object> dataConv)
		{
			object o = null;
			dataConv.TryGetValue (s, out o);
			if (o != null) {
				rej = (string)o;	
			}
		}

		/// <summary>
		/// The value must be a boxed long; a boxed int or double throws on this unboxing cast.
		/// </summary>
		static void GetItemInt(string s, ref long rej, Dictionary<string,object> dataConv)
		{
			object o = null;
			dataConv.TryGetValue (s, out o);
			if (o != null) {
				rej = (long)o;	
			}
		}

		static void GetItemBool(string s, ref bool rej, Dictionary<string,object> dataConv)
		{
			object o = null;
			dataConv.TryGetValue (s, out o);
			if (o != null) {
				rej = (bool)o;	
			}
		}

    }

}
