/*
 * Fills a container with one PromoTile per tale from a list requested from CrossDataControll,
 * either by tag, by Kingdom or unfiltered, and fades its CanvasGroup in or out. The tag path marks
 * the text box as tag-driven, so later language changes retranslate its text; the kingdom and
 * unfiltered paths clear that mark. After every rebuild, index 0 is pushed to
 * SnapPosition.indexSelected.
 */
using System;
using System.Collections.Generic;
using CatlikeCoding.TextBox;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using UniRx;
using static king.TaleData;
using uFrame.Kernel;

namespace king
{  
    public class SpawnTaleTiles : MonoBehaviour
    {

        public GameObject spawnContainer;
        public GameObject prefabToSapwn;
        public Vector3 startPos;
        public CanvasGroup canvasGroup;

        private LTDescr tween;

        public CrossDataControll crossData;
        public ScreenChange screenChange;
        public InfoDisplay textBox;
        
        private boots.Lang lang;
        
        private bool fromEng;
        private bool fromRus;
        
        void Awake()
        {
            LanguageEvents.instance.usingLang.Subscribe(ln =>
            {
                // Only tag-driven lists react; kingdom and unfiltered lists ignore language
                // changes.
                if (textBox.fromValues )
                {
                    if (ln == boots.Lang.English)
                    {
                        fromEng = true;
                        fromRus = false;
                    }else if (ln == boots.Lang.Russian  )
                    {
                        fromEng = false;
                    }
                    else
                    {
                        fromEng = false;

                    }

                    lang = ln;
                    Invoke ("DelayStart", 0);
                }
                
                
            }).DisposeWith(gameObject);
        }

        void DelayStart()
        {
            string bufferstring = string.Empty;
            print ( textBox.valueFrom );
            // Overwrites valueFrom with the translated text before UpdateValue redraws it.
            bufferstring = CrossDataControll.instance.TranslateString(textBox.valueFrom); 
            print ( bufferstring);
            textBox.valueFrom = bufferstring;     
            textBox.UpdateValue();        
        }
        
        public void Animate(float from, float to)
        {
            
            // Cancels a running fade so two tweens never drive alpha at once.
            if (tween != null)
            {
                LeanTween.cancel(tween.id);
            }
            
            tween = LeanTween.value(gameObject, from, to, .5f).setOnUpdate(CgroupUpdate).setOnComplete(AnimDone);
        }

        void CgroupUpdate(float f)
        {
            canvasGroup.alpha = f;
        }
 
        void AnimDone()
        {
            // A fade-out ends below 0.9 and hides the object. For example, Animate(1, 0) ends at
            // alpha 0 and deactivates it, while Animate(0, 1) leaves it active.
            if (canvasGroup.alpha < .9f)
            {
                gameObject.SetActive(false);
            }
        }
        
        public void DoSpawn( string tag)
        {

            List<CompleteTale> currentList =     CrossDataControll.instance.RequestDataList(tag,true);
            textBox.fromValues = true;
            textBox.valueFrom = tag;
            Spawn( currentList);
        }
        
        public void DoSpawn( Kingdom dom)
        {
            List<CompleteTale> currentList =     crossData.RequestKingDataList(dom, true);
            textBox.fromValues = false;
            
            Spawn(currentList);
        }

        private void Spawn(List<CompleteTale> currentList )
        {
            // Resets the scroll container to its start position before the list is rebuilt.
            spawnContainer.transform.localPosition = startPos;
            
            
            // Walks the children from last to first; Destroy takes effect at the end of the frame,
            // so the old children are still present until then.
            for (var i = spawnContainer.transform.childCount - 1; i >= 0; i--)
            {
                var child = spawnContainer.transform.GetChild(i);
                Destroy(child.gameObject);
            }
            
            Transform spawnTrans = spawnContainer.transform;
            int count = 0;
            foreach (var completeTale in currentList)
            {
                var geo = Instantiate(prefabToSapwn);
                geo.transform.SetParent(spawnTrans);

                var promoTile = geo.GetComponent<PromoTile>();
                // The index follows list order, starting at 0.
                promoTile.index = count;
                promoTile.data = completeTale;

                count++;

            }
            
            // Announces slot 0 as selected on the shared snap subject.
            SnapPosition.indexSelected.OnNext(0);
        }
        
        public void DoSpawnAll()
        {

            List<CompleteTale> currentList =     crossData.RequestUnFiltered(true);
            textBox.fromValues = false;

            Spawn(currentList);
        }
    }
}
