/*
 * Shows this object on the uploadingShow event and hides it on hideUploading. Each time the object
 * is enabled, it clones the next object from a rotating queue and places the clone at the position
 * of the object that was rotated out. Disabling the object destroys the clone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UniRx;

public class ShowOnlyDuringUploadingPage : MonoBehaviour{
  public List<GameObject> showAInteractible = new List<GameObject>();
  Queue<GameObject> qList;
  GameObject currentGeo;

  void Start() {
    qList = new Queue<GameObject>(showAInteractible);
    PageEvents.instance.uploadingShow.Subscribe(_ => {
      gameObject.SetActive(true);
    });
    PageEvents.instance.hideUploading.Subscribe(x => {
      gameObject.SetActive(false);
    });
    gameObject.SetActive(false);
  }

  void SetInactive() {

  }

  void OnEnable() {
    // OnEnable can run before Start, so the queue is built here if it does not exist yet.
    if(qList == null) {
      qList = new Queue<GameObject>(showAInteractible);
    }
    // Example: the queue [A,B,C] becomes [B,C,A]; B is cloned at A's position and A is hidden.
    var item = qList.Dequeue();
    qList.Enqueue(item);
    var go = (GameObject.Instantiate(qList.Peek()) as GameObject);
    go.transform.parent = transform;
    go.transform.position = item.transform.position;
    currentGeo = go;
    item.SetActive(false);
    go.SetActive(true);
  }

  void OnDisable() {
    if(currentGeo != null) {
      Destroy(currentGeo);
    }
  }
}
