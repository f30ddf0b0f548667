/*
 * Shows an uploading sprite from Resources on uploadingShow and fades it on hideUploading. It
 * cycles through the names in pageList and toggles the Animator's Fade flag and loadingText.
 * Because it also runs in edit mode, dropping a sprite into dropImageHere adds that sprite's name
 * to pageList.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using System;

[ExecuteInEditMode]
public class UploadingBuilder : MonoBehaviour {
  
  public Sprite dropImageHere;

  public List<string> pageList = new List<string>();
  public string uploadingDir = "Uploading/";
  /// <summary>
  /// Holds both event subscriptions so that OnDestroy can dispose of them together.
  /// </summary>
  UniRx.CompositeDisposable garbage = new UniRx.CompositeDisposable();
  int pageIdx;
  public GameObject loadingText;
  public bool overrideLoadingTextTransform;
  public List<Transform> loadingTextOverrides;
  SpriteRenderer spriteR;
  Animator anim;
  bool dontChangeNext;
  void Update() {
    // The dropped sprite is taken once: its name is added and the field is cleared.
    if(dropImageHere) {
      pageList.Add(dropImageHere.name);
      dropImageHere = null;
    }
  }

  void Awake() {
    PageEvents.instance.uploadingShow.Subscribe(_ => {
      ShowUploading();
    }).AddTo(garbage);
    PageEvents.instance.hideUploading.Subscribe(_ => {
      HideUploading();
    }).AddTo(garbage);
    spriteR = gameObject.GetComponent<SpriteRenderer>();
    spriteR.enabled = false;
    anim = gameObject.GetComponent<Animator>(); ;
    loadingText.SetActive(false);
    // On this first call dontChangeNext is still false, so a sprite is loaded. The flag is then
    // set so that a show event arriving before any hide keeps that sprite.
    ShowUploading();
    dontChangeNext = true;
  }

  void OnDestroy() {
    garbage.Dispose();
  }

  void ShowUploading() {
    anim.SetBool("Fade", false);
    if(!dontChangeNext) {
      // CircularNext updates pageIdx by reference, and the same index also picks the entry in
      // loadingTextOverrides.
      var sTex = pageList.CircularNext(ref pageIdx);
      // For example, the name Page1 loads the sprite at Resources path "Uploading/Page1".
      Sprite uTex = Resources.Load<Sprite>(uploadingDir + sTex);
      spriteR.sprite = uTex;
    }
    loadingText.SetActive(true);
    if(overrideLoadingTextTransform) {
      loadingText.transform.position = loadingTextOverrides[pageIdx].position;
      loadingText.transform.localScale = loadingTextOverrides[pageIdx].localScale;
      loadingText.transform.rotation = loadingTextOverrides[pageIdx].rotation;
    }
  }

  void HideUploading() {
    anim.SetBool("Fade", true);
    loadingText.SetActive(false);
    dontChangeNext = false;
  } 
}
