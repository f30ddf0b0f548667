/*
 * Spawns note icons that LeanTween moves along lanes from start to end, and judges hits inside
 * each lane's contact window. Spawn picks a lane by 1-based wire and tracks the icon both in a
 * dictionary keyed by note key and in the lane's list. For held notes it adds a tail icon joined
 * to the head by a LineRenderer, announced on lineSetupEvent. RemoveIfValid removes icons inside
 * the window, plays the lane effect and sets lineDownStart when a pair head is hit. UpOnLine
 * consumes that flag. Held-note timers use a TimeCounter that only Clear creates, so Clear must
 * run before the first held note.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using GameBasics;

namespace guitar {
  /// <summary>
  /// Tag on each spawned icon. When it has a LineRenderer, it writes its position into point
  /// posIndex every frame: index 0 for the head and 1 for the tail, so the line spans the two
  /// icons.
  /// </summary>
  public class IconDataTag : MonoBehaviour {

    public NoteDataPoint note;
    public LineRenderer rndr;
    public int posIndex;
    public Transform myTrans;
    TimeCounter tc = new TimeCounter();

    void Awake(){
      myTrans = transform;
    }
    /// <summary>
    /// Schedules cb at the given time and, through AddActionReletive with the same time, a second
    /// action that turns the icon's sprite grey.
    /// </summary>
    public void SetCB(System.Action cb, float time){
      tc.AddAction(time, cb);
      tc.AddActionReletive(time, ()=>{
        gameObject.GetComponent<SpriteRenderer>().color = Color.grey;
      });
    }
    void Update(){
      if(rndr!=null){
        rndr.SetPosition(posIndex, myTrans.position);
      }
    }
    void OnDisable(){
      tc.Clear();
    }

  }

  [Serializable]
  public class SpawnLane {
    public Transform start;
    public Transform end;
    public float contactStart;
    public float contact = 1;
    public Sprite icon;
    public List<Transform> inLane = new List<Transform>();
    public ParticlePlayer effect;
    public Element effectOverride;
    public Material lineMat;
    public List<LinePair> pairList = new List<LinePair>();

    public bool lineDownStart;

    /// <summary>
    /// contact and contactStart are percentages along start to end. With start at 0, end at 10 and
    /// contact 80, the contact end point is at 8. The zero branch gives the same point as dividing
    /// by 100.
    /// </summary>
    public Vector3 contactEndPoint {
      get {
        if (contact == 0) {
          return Vector3.Lerp(start.position, end.position, contact);
        }
        return Vector3.Lerp(start.position, end.position, contact/100f);
      }
    }

    public Vector3 contactStartPoint {
      get {
        // Keeps the window ordered by writing contact back into contactStart whenever contactStart
        // is larger.
        if (contactStart>contact) {
          contactStart = contact;
        }
        if (contactStart == 0) {
          return Vector3.Lerp(start.position, end.position, contactStart);
        }
        return Vector3.Lerp(start.position, end.position, contactStart / 100f);
      }
    }

    public Vector3 contactMidPoint {
      get {
        return Vector3.Lerp(contactStartPoint, contactEndPoint, 0.5f);
      }
    }

    public float distance {
      get {
        return Vector3.Distance(start.position, end.position);
      }
    }

    /// <summary>
    /// A point is in the window when its distances to both window ends add up to no more than the
    /// window length plus 0.1. For a 2-unit window and a point 0.5 off its middle, the sum is
    /// 2.236, which is more than 2.1, so it is not in the window.
    /// </summary>
    public bool IsBetween(Vector3 c) {
      float accuracy = 0.1f;
      float AB = Vector3.Distance(c, contactStartPoint);
      float BC = Vector3.Distance(c, contactEndPoint);
      float AC = Vector3.Distance(contactEndPoint, contactStartPoint) + accuracy;
      float sumAB_BC = AB + BC;
      return sumAB_BC <= AC;
    }

    /// <summary>
    /// True once the point is closer to the lane end than the contact end point is.
    /// </summary>
    public bool IsPassed(Vector3 c) {
      float AB = Vector3.Distance(end.position, c);
      float BC = Vector3.Distance(end.position, contactEndPoint);
      return (AB<BC);
    }

    public List<Transform> AnyBetween() {
      List<Transform> outt = new List<Transform>();
      foreach (var icon in inLane) {
        if (icon == null) {
          continue;
        }
        if (IsBetween(icon.position)) {
          outt.Add(icon);
        }
      }
      return outt;
    }

    /// <summary>
    /// Only a pair's head icon counts; tail icons are never matched here.
    /// </summary>
    public bool IsPair(GameObject geo) {
      foreach (var pair in pairList) {
        if (pair.main.GetInstanceID() == geo.GetInstanceID()) {
          return true;
        }
      }
      return false;
    }
  }

  public class LinePair {
    public GameObject main;
    public GameObject end;
    public int wire;
    public float timeStart;
  }

  public class IconSpawner : MonoBehaviour {

    private TimeCounter tc = null;
    public List<SpawnLane> spawnLane = new List<SpawnLane>();
    /// <summary>
    /// Keyed by note key; Dictionary.Add throws if a key is spawned twice while still tracked.
    /// </summary>
    private Dictionary<int, GameObject> noteList = new Dictionary<int, GameObject>();
    public float globalSpeed = 3f;
    public float iconScale = 1.2f;
    public UniRx.Subject<LinePair> lineSetupEvent = new UniRx.Subject<LinePair>();
    public UniRx.Subject<LinePair> lineComplete = new UniRx.Subject<LinePair>();
    void Update() {
    }

    void OnDisable(){
      lineSetupEvent.OnCompleted();
      lineComplete.OnCompleted();
    }

    private void OnDrawGizmos() {
      int i = 0;
      foreach (var l in spawnLane) {
        if (l.start == null || l.end == null) {
          continue;
        }
        Gizmos.color = Color.red;
        Gizmos.DrawLine(l.start.position, l.end.position);
        Gizmos.DrawSphere(l.contactEndPoint, 0.5f);
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(l.contactStartPoint, 0.5f);
        Gizmos.color = Color.grey;
        Gizmos.DrawSphere(l.contactMidPoint, 0.5f);
        i++;
      }
    }

    /// <summary>
    /// travel is the time in seconds to reach the contact end point. Distance to that point divided
    /// by travel gives a speed, and the full lane length divided by that speed gives the tween
    /// duration. For a 10-unit lane with contact 80 and travel 2: 8 / 2 = 4 units per second, so 10
    /// / 4 = 2.5 s.
    /// </summary>
    float CalcTime(SpawnLane lane, float travel) {
      Vector3 start = lane.start.position;
      Vector3 end = lane.contactEndPoint;
      float travelDistance = Vector3.Distance(start, end);
      float travelTime = travelDistance / travel;
      float normTime = lane.distance / travelTime;
      return normTime;
    }

    /// <summary>
    /// Destroys every tracked head and tail icon, empties the lane lists, and replaces the
    /// TimeCounter so earlier scheduled actions are dropped.
    /// </summary>
    public void Clear() {
      foreach (var kp in noteList) {
        Despawn(kp.Value);
      }
      noteList.Clear();
      foreach (var l in spawnLane) {
        l.inLane.Clear();
        foreach (var l2 in l.pairList) {
          Despawn(l2.end);
        }
        l.pairList.Clear();
      }
      if(tc!= null){
        
        tc.Clear();
      }
      tc = new TimeCounter();
    }

    public void Spawn(NoteDataPoint note, float travel, Action ac) {
      int wire = note.wire;
      SpawnLane lane = spawnLane[wire-1];

      GameObject geo = new GameObject("Ico:" + wire, typeof(SpriteRenderer));
      geo.transform.parent = transform;
      geo.transform.position = lane.start.position;
      geo.GetComponent<SpriteRenderer>().sprite = lane.icon;
      geo.EnsureComponentB<IconDataTag>().note = note;
      // The callback fires after travel seconds, which is when CalcTime's tween brings the icon to
      // the contact end point.
      geo.GetComponent<IconDataTag>().SetCB(ac, travel);
      geo.transform.localScale = new Vector3(iconScale, iconScale, iconScale);
      // A timeEnd of -1 marks a plain tap note; any other value adds a tail icon and a connecting
      // line.
      if(note.timeEnd != -1){
        var endLine = new GameObject("IcoE:" + wire, typeof(SpriteRenderer), typeof(LineRenderer), typeof(IconDataTag));
        endLine.transform.parent = transform;
        var rndr = endLine.GetComponent<LineRenderer> ();
        rndr.material = lane.lineMat;
        var mainLineTag = geo.GetComponent<IconDataTag>();
        mainLineTag.rndr = rndr;
        mainLineTag.posIndex = 0;

        var endLineTag = endLine.GetComponent<IconDataTag>();
        endLineTag.posIndex = 1;
        endLine.GetComponent<SpriteRenderer>().sprite = lane.icon;
        endLineTag.rndr = rndr;

        endLine.transform.position = lane.start.position;
        var pair = new LinePair();
        pair.main = geo;
        pair.end = endLine;
        pair.wire = wire;

        lineSetupEvent.OnNext(pair);

        lane.pairList.Add(pair);

        // At timeEnd the tail starts the same path with the same duration, so it reaches the
        // contact point travel seconds later.
        tc.AddAction(note.timeEnd, ()=>{
          LeanTween.move(endLine, lane.end.position, CalcTime(lane, travel)).setOnComplete
          (()=>{
            Despawn(endLine);
          });
        });

        // By this time the tail is at the contact point and the line is hidden. If the head was
        // hit and the hold hasn't ended through UpOnLine, the hold counts as complete: the effect
        // plays, the flag is cleared and the tail is removed.
        tc.AddAction(note.timeEnd + travel, ()=>{
            rndr.enabled = false;
          if(lane.lineDownStart){
            if(lane.effectOverride == null){
              lane.effect.Play();
            }else{
              lane.effectOverride.Play();
            }
            lane.lineDownStart = false;
            Despawn(endLine);
          }
        });
      }
      LeanTween.move(geo, lane.end.position, CalcTime(lane, travel)).setOnComplete
      (() => {
        Despawn(note);
      });

      noteList.Add(note.key, geo);
      lane.inLane.Add(geo.transform);
    }

    /// <summary>
    /// Returns true and clears the flag only while a hit held line is still down on this lane; wire
    /// is 1-based.
    /// </summary>
    public bool UpOnLine(int wire){
      var lane = spawnLane[wire - 1];
      if(lane.lineDownStart){
        lane.lineDownStart = false;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Every icon inside the window is removed and plays the effect. The result is true if at least
    /// one icon was there.
    /// </summary>
    public bool RemoveIfValid(int wire) {
      bool valid = false;


      SpawnLane lane = spawnLane[wire - 1];
      List<Transform> indices = lane.AnyBetween();
      foreach (var iconGo in indices) {
        if(lane.IsPair(iconGo.gameObject)){
          lane.lineDownStart = true;
        }
        
        Despawn(iconGo.gameObject.GetComponent<IconDataTag>().note);
        valid = true;
        
        if(lane.effectOverride == null){
          lane.effect.Play();
        }else{
          lane.effectOverride.Play();
        }
        
      }

      return valid;
    }

    /// <summary>
    /// The note's key must still be in noteList; otherwise the indexer throws KeyNotFoundException.
    /// </summary>
    public void Despawn(NoteDataPoint note) {
      GameObject geo = noteList[note.key];
      noteList.Remove(note.key);
      int wire = note.wire;
      SpawnLane lane = spawnLane[wire - 1];
      lane.inLane.Remove(geo.transform);
      Despawn(geo);
    }

    void Despawn(GameObject geo) {
      // Unity's overloaded bool test skips objects that are null or already destroyed.
      if (geo) {
        Destroy(geo);
      }
    }
  }

  [Serializable]
  public class MultiSoloType {
    public AudioSource source;
    public int wire;
  }

}
