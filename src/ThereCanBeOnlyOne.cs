/*
 * Makes objects that share the same name field exclusive: enabling one deactivates the others.
 * Each instance subscribes to a static event in Awake, and those not marked imFirst start
 * inactive. Enabling an instance raises the event for all subscribers.
 */
using UnityEngine;

public class ThereCanBeOnlyOne: MonoBehaviour {

  public bool imFirst;
  public string name;
  delegate void DoHide(string unique, string geoName);
  static event DoHide IHide;

  void Awake() {
    IHide += Hide;
    print("imAdded: "+ gameObject.name);
    if(!imFirst) {
      gameObject.SetActive(false);
    }
  }

  void OnEnable() {
    if(IHide != null) {
      IHide(name, gameObject.name);
    }
  }

  void OnDisable() {
  }

  public void Hide(string unique, string geoName) {
    // The check compares GameObject names, so two objects with identical names never hide each
    // other.
    if(geoName == gameObject.name || unique != name){
      return;
    }
    gameObject.SetActive(false);
  }

  void OnDestroy() {
    IHide -= Hide;
  }
}
