/*
 * Builds a row of numToGen sprites spaced along direction.x and uses them as a meter. Sprites
 * whose index is below the displayed value turn light and the rest turn dark. Assigning dispValue
 * publishes the value through changeValue, and the padding observer re-lays the sprites.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;

public class SpawnInLine : MonoBehaviour {

  public Sprite spriteToRender;
  public Vector3 direction;
  public int RTValue;
  private int _value;
  /// <summary>
  /// Every assignment publishes the value, even a repeat, so the colours are always refreshed.
  /// </summary>
  public int dispValue {
    get { return _value; }
    set {
      _value = value;
      changeValue.OnNext(value);
    }
  }
  public Color expendedColor;

  ObserveValue<float> obsPadding;

  [Range(0, 100)]
  public int numToGen = 3;
  [Range(0, 10)]
  public float padding = 0.5f;
  public Color dark = new Color(255,255,255,255);
  public Color light = new Color(255, 255, 255, 255);
  List<SpriteRenderer> spriteList = new List<SpriteRenderer>();
  int geoIdx;

  public Subject<int> changeValue = new Subject<int>();


  void Start() {
    // The backing field is set directly so that nothing is published before the colour
    // subscription exists; the value is pushed once at the end of Start.
    _value = RTValue;

    obsPadding = new ObserveValue<float>(() => padding);
    
    obsPadding.OnChange.Subscribe(x => {
      int i = 0;
      foreach (var s in spriteList) {
        s.transform.localPosition = GetTrans(padding, i);
        i++;
      }
    });

    obsPadding.EveryFrame();
    for (int i = 0; i < numToGen; i++) {
      SpawnNext();
    }

    // Example: with 5 sprites and x equal to 2, sprites 0 and 1 turn light and sprites 2 to 4 turn
    // dark. If x is 0 or less, every sprite is dark.
    changeValue.Subscribe(x => {
      int i = 0;
      foreach(var s in spriteList) {
        s.color = light;
      }
      foreach (var s in spriteList) {
        if(i >= x) {
          s.color = dark;
        }
        i++;
      }
    });

    changeValue.OnNext(_value);
  }

  public void ResetValue() {
    dispValue = RTValue;
  }

  void SpawnNext() {
    var g = new GameObject();
    g.name = this.name + "Val";
    g.transform.parent = transform;
    g.transform.localScale = Vector3.one;
    // geoIdx counts the sprites already spawned, so each new sprite sits one step further along; y
    // is set to 0.
    g.transform.localPosition = GetNextPos().UpY(0);
    var s = g.AddComponent<SpriteRenderer>();
    s.sprite = spriteToRender;
    spriteList.Add(s);
  }

  Vector3 GetTrans(float width, float gIdx) {
    // UpX replaces x rather than adding to it, so y and z come from this object's own
    // localPosition. For example, a padding of 0.5, a direction.x of 1 and index 2 give x equal to
    // 1.
    var v = this.transform.localPosition.UpX(width * direction.x * gIdx);
    return v;
  }

  Vector3 GetNextPos() {
    var g = transform.localPosition;
    var b = spriteToRender.border;
    var p = padding;
    var v =  GetTrans(p, geoIdx);
    geoIdx++;
    return v;
  }

}
