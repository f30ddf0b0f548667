using UnityEngine;
using MadLevelManager;

[System.Serializable]
public class ProjectSettings : ScriptableObject 
{
	public bool gameIsFull = false;
	public bool forIos = false;
	public bool forAndroid = false;
	public bool forAmazon  = false;
	public string iosStoreID = string.Empty;
	public string iosStoreIDPackage = string.Empty;
	public string gPackageID = string.Empty;
	public bool sndOverrideLowerDuringNarForMusic = false;
	public bool disableDlForDev = false;
	/// <summary>
	/// Overwritten at runtime once the price download succeeds.
	/// </summary>
	public float purchasePrice = 1.99f;
	private const string settingsPath = "BuildScripts";
	private const string settingsAssetName = "ProjectSettings";
	private const string settingsAssetExtension = ".asset";
	
	
	
	private static ProjectSettings instance;
	
	// Give external access to the settings, which are loaded automatically
	public static ProjectSettings Instance {
		get {
			// Loads the asset named "ProjectSettings" from a Resources folder. If it is absent, an
			// in-memory instance with the field defaults is used, such as purchasePrice 1.99, and
			// it is never saved as an asset.
			if(instance == null) {
				// First try to load the settings asset
				instance = Resources.Load(settingsAssetName) as ProjectSettings;
				if (instance == null) {
					// If not found, autocreate the asset object.
					instance = ProjectSettings.CreateInstance<ProjectSettings>();
					
				}
			}
			return instance;
		}
	}
	
	
	
	

}
