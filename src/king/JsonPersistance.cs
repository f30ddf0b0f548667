/*
 * Downloads the promo list JSON, converts each entry to TaleData and caches the raw text in
 * PlayerPrefs so RetreiveSavedJson can rebuild the same list offline. Both URLs come from
 * CrossConnect.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace king
{
    public static class JsonPersistance
    {
        public static string _promoList { get { return CrossConnect._promoList; } }
        public static string _promoImgs { get { return CrossConnect._promoImgs; } }
        public const string _downAtLeastOnce = "download atleast once";
        public const string _rawJson = "rawJsonFromServer";

        public static void BeginJsonDownload(Action<List<TaleData>> cb)
        {
            IObservable<string> www = ObservableWWW.Get(_promoList)
                .Select(plist =>
                    {
                        return plist;
                    });

            // cb runs only after a successful request whose text decodes to a JSON array.
            www.Subscribe(x => RecivedJson(x, cb));
        }

        static void RecivedJson(string rawJson, Action<List<TaleData>> cb)
        {
            var decoded = MiniJSON.Json.Deserialize(rawJson) as List<object>;
            // The raw text is saved only after parsing, so a malformed response keeps the cache.
            if (decoded == null)
                return;
            List<TaleData> tales = new List<TaleData>();
            // Assumes a top-level JSON array of objects; a non-array response makes decoded null
            // and is ignored above.
            foreach (Dictionary<string, object> aData in decoded)
            {
                // Entries must be JSON objects, since the foreach casts each one to
                // Dictionary<string, object>.
                tales.Add(JsonToTaleData.Convert(aData));
            }
            // Saved only after every entry has converted, so a conversion exception leaves the
            // previous cache.
            PlayerPrefs.SetString(_rawJson, rawJson);
            cb(tales);
        }

        public static List<TaleData> RetreiveSavedJson()
        {
            var returnedTales = new List<TaleData>();

            var rawJson = PlayerPrefs.GetString(_rawJson);
            Debug.Log(rawJson);
            // With nothing cached yet, the result is an empty list rather than null.
            if (string.IsNullOrEmpty(rawJson))
                return returnedTales;

            var decoded = MiniJSON.Json.Deserialize(rawJson) as List<object>;
            // The cache holds only text that already decoded and converted, so the same entries
            // decode again here.
            foreach (Dictionary<string, object> aData in decoded)
            {
                returnedTales.Add(JsonToTaleData.Convert(aData));
            }
            return returnedTales;
        }
    }
}
