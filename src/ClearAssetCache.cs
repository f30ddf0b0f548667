/*
 * In Awake, clears Unity's asset bundle cache when clearAtAwake is set.
 */
using UnityEngine;

public class ClearAssetCache : MonoBehaviour {

	public bool clearAtAwake = false;

	void Awake()
	{
		if ( clearAtAwake )
			Caching.CleanCache();
	}

}
