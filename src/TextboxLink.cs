/*
 * Sends one string to a list of TextBox components, setting it on each and re-rendering it. At
 * Start, every TextBox on this object and its children is added to that list.
 */
using UnityEngine;
using System.Collections.Generic;
using CatlikeCoding.TextBox;

public class TextboxLink : MonoBehaviour {

  public List<TextBox> linkedTextboxes = new List<TextBox>();

  public void SetText(string text) {
    foreach (var item in linkedTextboxes) {
      item.SetText(text);
      item.RenderText();
    }
  }

  void Start() {
    var tbox = gameObject.GetComponentsInChildren<TextBox>();
    linkedTextboxes.AddRange(tbox);
  }
}
