/*
 * Slides an arrow under the object mapped to each menu page name that MenuEvents announces. It
 * tweens the arrow's x position first and then its width to match the target. Update calls Move
 * again whenever the tracked target's position changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using uFrame.MVVM.Bindings;
using UniRx;

public class ShiftPage: MonoBehaviour {

  [Serializable]
  public class Set {
    public string name;
    public GameObject target;
  }

  public List<Set> pageToObjectList = new List<Set>();
  public GameObject arrow;
  public float speed = 1;
  RectTransform arrowT;
  LTDescr tween;
  Vector3 lastTargetPosition;
  RectTransform lastTrans;

  void Start() {
    MenuEvents.instance.viewingMenuPage.Subscribe( s => {
      print( "GotPage:" + s);
      CheckPage(s);
    }).DisposeWith(gameObject);
    arrowT = arrow.GetComponent<RectTransform>();
    // The first entry is tracked from the start so that Update follows it before any page event
    // arrives.
    lastTrans = pageToObjectList[0].target.GetComponent<RectTransform>();
  }

  void CheckPage( string s ) {
    foreach (var item in pageToObjectList) {
      // Every entry with a matching name calls Move, so the last match decides the target.
      if(item.name == s) {
        Move( item.target );
      }
    }
  }

  void Update() {
    if(lastTrans == null) {
      return;
    }
    if(lastTrans.position != lastTargetPosition) {
      Move(lastTrans.gameObject);
    }
  }

  void Move( GameObject target ) {
    if(tween != null) {
      // This cancels tweens registered on this object, such as the width tween started by SetSize.
      LeanTween.cancel(gameObject);
    }
    tween = LeanTween.moveX(arrow, target.transform.position.x, speed).setEase(LeanTweenType.easeInOutQuad).setOnComplete(SetSize);
    print("Move" + target.name);
    lastTrans = target.GetComponent<RectTransform>();
    // The recorded position lets Update notice that the target has moved and restart the move.
    lastTargetPosition = lastTrans.position;
  }

  void SetSize() {
    tween = LeanTween.value(gameObject, arrowT.GetWidth(), lastTrans.GetWidth(), 0.4f).setOnUpdate(SizeUpdate);
    print("Size");
  }

  void SizeUpdate( float f ) {
    arrowT.SetWidth(f);
  }

}
