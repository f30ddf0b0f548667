/*
 * Builds one ValueTile per tag from CrossDataControll's tag list, handing each tile the translated
 * tag, the current language, the ScreenChange and the click sound. The list is rebuilt on every
 * enable and, while the object is active, on every language change. A language change also
 * retitles the header and then publishes an empty selection, so every tile shows its unselected
 * style.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CatlikeCoding.TextBox;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using UniRx;
using static king.TaleData;
using TMPro;
using uFrame.Kernel;


namespace king
{  
    public class SpawnValues : MonoBehaviour
    {
        public GameObject spawnContainer;
        public GameObject prefabToSapwn;

        private LTDescr tween;
        public CanvasGroup canvasGroup;
        
        public ClipOffsetViewport clipScroll;
        
        public TextMeshProUGUI title;

        public CrossDataControll crossData;
        public ScreenChange screenChange;
        public Element sound;
        private boots.Lang lang;


        void Awake()
        {
            LanguageEvents.instance.usingLang.Subscribe(ln =>
            {
               // Only English and Russian set the title; other languages keep whatever text it
               // already had.
               if ( ln == boots.Lang.English)
               {
                   title.text = "Values";
               }
               
               if (ln == boots.Lang.Russian  )
               {
                   title.text = "Ценности";
               }
                lang = ln;
               if (gameObject.activeInHierarchy)
               {
                   DoSpawn();  
                // DelayEvent runs after the rebuild, when the new tiles have already subscribed to
                // animateValue.
                Invoke("DelayEvent", 0);
               }


            }).DisposeWith(gameObject);
        }



        public void DoSpawn()
        {
            List<string> values = crossData.GenerateTagList();
            for (var i = spawnContainer.transform.childCount - 1; i >= 0; i--)
            {
                var child = spawnContainer.transform.GetChild(i);
                Destroy(child.gameObject);
            }
            foreach (var s in values)
            {
                var geo = Instantiate(prefabToSapwn);
                geo.transform.SetParent(spawnContainer.transform);
                // SetParent keeps the world transform by default, so the local scale is set back
                // to one.
                geo.transform.localScale = Vector3.one;
            
                string trans = crossData.TranslateString(s); 

                var vt = geo.GetComponent<ValueTile>();
                // language and screenChange must be set before UpdateText, because UpdateText
                // builds the text box, which picks its styles by language and subscribes to
                // screenChange events.
                vt.language = lang;
                vt.screenChange = screenChange;
                vt.UpdateText(trans);
                vt.sound = sound;

            }
        }


        /// <summary>
        /// Does the same work as DoSpawn, but spreads it across frames by yielding once after each
        /// destroy and after each new tile.
        /// </summary>
        IEnumerator Spawns()
        {
            
            List<string> values = crossData.GenerateTagList();
            for (var i = spawnContainer.transform.childCount - 1; i >= 0; i--)
            {
                var child = spawnContainer.transform.GetChild(i);
                Destroy(child.gameObject);
                yield return null;
            }
            
            foreach (var s in values)
            {
                var geo = Instantiate(prefabToSapwn);
                geo.transform.SetParent(spawnContainer.transform);
                geo.transform.localScale = Vector3.one;
            
                string trans = crossData.TranslateString(s); 
                print ( trans );
                var vt = geo.GetComponent<ValueTile>();
                vt.language = lang;
                vt.screenChange = screenChange;
                vt.UpdateText(trans);
                vt.sound = sound;
                yield return null;
            }
        }

        void OnEnable()
        {
            DoSpawn();
        }


        void DelayEvent()
        {
            // An empty string matches no tile with non-empty text, so those tiles switch to their
            // unselected scale and color.
            screenChange.evt.animateValue.OnNext(string.Empty);
        }
    }
}
