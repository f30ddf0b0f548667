    /*
     * Holds the download settings as a ScriptableObject. These include the bundle server URL and
     * its suffix, the package names to fetch, the free cache space required and the address used
     * to test connectivity. Instance loads the asset named PackageSettings from a Resources folder
     * once and caches it. If no such asset exists, it creates an in-memory object with the default
     * values.
     */
    using UnityEngine;
    using System.Collections.Generic;

    [System.Serializable]
    public class PackageSettings : ScriptableObject 
    {
        /// <summary>
        /// Appended to bundleServerUrl, with a trailing slash, when Util builds the asset bundle
        /// source URL.
        /// </summary>
        public string urlExtention;
        public List<string> packagesToDownload = new List<string>();
        /// <summary>
        /// 512 * 1024 * 1000 = 524,288,000 bytes, compared with Caching.spaceFree by EnoughSpace.
        /// </summary>
        public int spaceNeeded = 512 * 1024 * 1000;
        /// <summary>
        /// The bundle server and the address whose answer means the device is online.
        /// </summary>
        public string bundleServerUrl = "https://bundles.example/";
        public string connectionCheckUrl = "http://www.google.com";

        const string settingsPath = "BuildScripts/Resources";
        const string settingsAssetName = "PackageSettings";
        const string settingsAssetExtension = ".asset";

        static PackageSettings instance;

        public static PackageSettings Instance
        {
            get
            {
                if ( instance == null )
                {
                    // Resources.Load looks the asset up by name, so it is found only inside a
                    // Resources folder.
                    instance = Resources.Load( settingsAssetName ) as PackageSettings;
                    if ( instance == null )
                        instance = ScriptableObject.CreateInstance<PackageSettings>();
                }
                return instance;
            }
        }
    }
