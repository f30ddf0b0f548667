/*
 * Displays one value label as a generated TextBox child, styled by language, and restyles it
 * whenever ScreenChange publishes a selected value. The tile whose text matches becomes full size
 * in textColor, and the others shrink to unselectedScale in textIdleColor. ExecuteTransition hands
 * the text to ScreenChange and plays a sound, and Update redraws the text after the tile moves.
 */
using System;
using CatlikeCoding.TextBox;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using UniRx;

namespace king
{
    public class ValueTile : MonoBehaviour
    {
        public TextBox textBox;
        private string origionalText;
        public TextStyleCollection mainCol;
        public TextStyleCollection chiCol;
        
        public float width;
        public float textScale;
        public float unselectedScale;
        public Vector3 spawnPos;
        public Color textColor;
        public Color textIdleColor;

        public ScreenChange screenChange;
        public Element sound;
        public boots.Lang language;
        private Vector3 lastPos = Vector3.zero;
        private Transform myTrans;

        void Awake()
        {
            myTrans = transform;
            lastPos = myTrans.position;
        }
        public void UpdateText(string text)
        {
            // Each call creates a new text child and new subscriptions.
            GenerateTextBox();
            origionalText = text;
            textBox.SetText(Process(text));
            textBox.RenderText();
        }

        public void RemoveTextBox()
        {
            // Copies the current text box settings back into the fields, so GenerateTextBox
            // recreates the same layout; the text object is destroyed only in the editor.
            mainCol = textBox.styleCollection;
            width = textBox.width;
            textScale = textBox.textScale;
            spawnPos = textBox.transform.localPosition; 
            if (Application.isEditor)
                DestroyImmediate(textBox.gameObject);
        }
        
        public void GenerateTextBox()
        {            
            var pro = new GameObject("Text", new Type[]{typeof(TextBox)});
            pro.transform.parent = transform;
            pro.AddComponent<ClippedTextBoxCollider3D>();
            pro.transform.localPosition = spawnPos;
            pro.transform.localScale = Vector3.one;

            textBox = pro.GetComponent<TextBox>();
            if (language == boots.Lang.Chinese)
            {
                // Instantiate copies the style asset, so the color changes below affect only this
                // tile.
                textBox.styleCollection = Instantiate(chiCol);
            }
            else
            {
                textBox.styleCollection = Instantiate(mainCol);
            }
            


            textBox.width = width;
            textBox.textScale = textScale;
            textBox.styleCollection.styles[0].color = textColor;
            
          // Reads origionalText when each event arrives, so it sees the text that UpdateText
          // stores after this method returns.
          screenChange.evt.animateValue.Subscribe(str =>
          {
              if (str == origionalText)
              {
                  textBox.textScale = textScale;
                  textBox.styleCollection.styles[0].color = textColor;
              }
              else
              {
                  textBox.textScale = unselectedScale;
                  textBox.styleCollection.styles[0].color = textIdleColor;
              }
              textBox.RenderText();
          }).DisposeWith(gameObject);

          screenChange.evt.updateText.Subscribe (_=>
          {
              
              textBox.RenderText();
          }).DisposeWith(gameObject);
        }

        private string Process(string txt)
        {
            
            return txt;
        }
        
        public void ExecuteTransition()
        {
            screenChange.TransToInKing(origionalText);
            sound.Play();
        }

        void Update()
        {
            // Redraws only after a move of more than 0.01 world units, and only once a text box
            // exists.
            if (Vector3.Distance(lastPos, myTrans.position) > .01f && textBox != null)
            {
                lastPos = myTrans.position;
                textBox.RenderText();
            }
        }
    }
}
