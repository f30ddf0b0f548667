using UnityEngine;

/// <summary>
/// Narration settings asset, loaded once on first access and shared through Instance.
/// </summary>
public class NarrationList : ScriptableObject
{
    private const string settingsPath = "ElveTra";
    private const string settingsAssetName = "NarrationList";
    private const string settingsAssetExtension = ".asset";
    private static NarrationList instance;
    public static NarrationList Instance
    {

        get
        {
            if (instance == null)
            {
                // The asset must be named NarrationList and sit in a Resources folder; a missing
                // asset or one of another type gives null here.
                instance = Resources.Load(settingsAssetName) as NarrationList;
                if(instance == null)
                {
                    // this allows us to build an app that doesnt have a bunch of settings
                    // bound to objects that need to be set in the inspector first.
                    instance = ScriptableObject.CreateInstance<NarrationList>();
                }
            }
            return instance;
        }
    }
}
