/*
 * Loads one or two CSV assets into a map from each key to its first two value columns, and serves
 * those strings by language. Awake sets the static instance and loads the data. Update, which also
 * runs in edit mode, acts on the reload and print switches. GetLocalizedText chooses a column by
 * the header positions that LoadCsv records.
 */
using System;
using System.Collections.Generic;
using boots;
using UnityEngine;
using UniRx;

namespace localizationtable
{
    [ExecuteInEditMode]
    public class LocalizationTable : MonoBehaviour
    {

        public static LocalizationTable instance = null;

        public TextAsset csv;
        public TextAsset uiCsv;

        public bool reloadData = false;
        public bool printLangData = false;

        private int englishInt = 0;
        private int russianInt = 0;
        private bool inited = false;
        public bool instanceNull;

        public void Awake()
        {
            instance = this;
            Reload();
        }

        public void Start()
        { 
        }

        public void Update()
        {
            if (reloadData)
            {
                Reload();
                reloadData = false;
            }

            if (instance == null)
                instance = this;

            instanceNull = instance == null;

            if (printLangData)
                PrintDicts();
        }

        private void PrintDicts()
        {
            printLangData = false;
            foreach (var kvp in oldmapping)
            {
                print(kvp.Key + ": " + kvp.Value.Item1);
            }
        }

        private Dictionary<string, Tuple<string, string>> oldmapping = new Dictionary<string, Tuple<string, string>>();

        private void Reload()
        {
            // Without the main CSV nothing loads, not even uiCsv.
            if (csv == null)
                return;
            
            LoadCsv(csv);
            LoadCsv(uiCsv);
        }

        void LoadCsv(TextAsset localText)
        {
            if (localText)
            {
                string[,] array = CSVReader.SplitCsvGrid(localText.text);

                // The grid is indexed [column, row], with the headers in row 0 and the keys in
                // column 0. Both loops stop one short of GetUpperBound, so an upper bound of 4
                // reads rows 1 to 3.
                for (var j = 1; j < array.GetUpperBound(1); j++)
                {
                    string currentCol = array[0, j];
                    List<string> values = new List<string>();
                    for (int i = 1; i < array.GetUpperBound(0); i++)
                    {
                        values.Add(array[i, j]);
                        if (array[i, 0] == "Russian")
                            russianInt = i;
                        else if (array[i, 0] == "English")
                            englishInt = i;
                    }

                   
                    // The first value stored for a key is kept. csv loads before uiCsv, and a
                    // reload never replaces existing entries. Each row needs at least two value
                    // columns.
                    if (!oldmapping.ContainsKey(currentCol))
                        oldmapping.Add(currentCol, new Tuple<string, string>(values[0], values[1]));
                }
            }
        }
        
        public string GetLocalizedText(Lang lang, string key)
        {
            try
            {
                var rticd = string.Empty;
                // Every language except Russian reads the English column. Column 1 maps to Item1
                // and column 2 to Item2; any other index returns an empty string.
                int selectedLang = lang == Lang.Russian ? russianInt : englishInt;

                if (selectedLang == 1)
                    rticd = oldmapping[key].Item1;
                else if (selectedLang == 2)
                    rticd = oldmapping[key].Item2;

                return rticd;
            }
            catch
            {
                // A missing key throws. The catch reloads, prints the key and retries once, and a
                // second failure propagates.
                Reload();
                print(key);
                var rticd = string.Empty;
                int selectedLang = lang == Lang.Russian ? russianInt : englishInt;

                if (selectedLang == 1)
                    rticd = oldmapping[key].Item1;
                else if (selectedLang == 2)
                    rticd = oldmapping[key].Item2;

                return rticd;
                
            }
        }
    }
}
