using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ScriptableObject that exposes a list of strings through a read-only property. The list itself
/// can still be changed through that property.
/// </summary>
public class StringAssetList : ScriptableObject {

	List<string> _list = new List<string>();

	public List<string> assetList
	{
        get 
        {
			return _list;
		}
	}	
}
