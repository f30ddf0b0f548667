/*
 * Stores asset bundle hashes in PlayerPrefs under the key "assetCont" followed by the page name.
 * GetHash returns the hash from a manifest when one is given and saves it at the same time.
 * Without a manifest, it parses the previously saved string.
 */
using assetControl;
using UnityEngine;


namespace assetControl
{


    public class CachedHashes
    {
        const string pre = "assetCont";
        public static void SaveHash ( string page, Hash128 hash )
        {
            PlayerPrefs.SetString ( pre + page , hash.ToString() );
            // Saving immediately writes the hash to disk instead of waiting for application exit.
            PlayerPrefs.Save();
            Debug.Log ( hash.ToString() );
        }


       public static Hash128 GetHash ( string page, AssetBundleManifest manifest = null)
        {
            if ( manifest != null )
            {
                // Each call with a manifest overwrites the stored hash, so the saved value follows
                // the latest manifest seen.
                SaveHash ( page, manifest.GetAssetBundleHash ( page ) );
                return manifest.GetAssetBundleHash ( page );
            }

            var hash = PlayerPrefs.GetString ( pre + page );
            return Hash128.Parse ( hash );
        }
    }
    
}
