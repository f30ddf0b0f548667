/*
 * Shortly after start, loads the first scene in sceneList additively and blocks page turning on
 * the select screen while it loads. When loading finishes, it raises the page-start events and
 * allows page turning again. If currentScene is non-empty, that scene is unloaded as the new load
 * begins.
 */
using System.Collections.Generic;
using AssetBundles;
using boots;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BundlePageLoader : MonoBehaviour {
    public SceneSelectScreen scene;
    public List<string> sceneList = new List<string>();

    string currentScene = string.Empty;

    void Start() {
        // Invoke finds V by its name string, so renaming V silently stops the startup load.
        Invoke("V", 0.1f);
    }
    void V() {
        // An empty sceneList makes this index throw.
        StartCoroutine(LoadScene(sceneList[0]));
    }

    System.Collections.IEnumerator LoadScene(string name) {
        var aop = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
        if (currentScene != string.Empty) {
            UnloadScene(currentScene);
        }
        print(scene.SceneSelectScreen);
        print(scene.SceneSelectScreen.CanTurnPages);
        scene.SceneSelectScreen.CanTurnPages = false;
        // Yielding the AsyncOperation resumes only after the scene has loaded, so the events below
        // fire once the scene is in place.
        yield return aop;
        PageEvents.instance.hideUploading.OnNext(default(UniRx.Unit));
        Events.instance.Raise(new PageStartEvent());
        PageEvents.instance.pageStart.OnNext(default(UniRx.Unit));
        scene.SceneSelectScreen.CanTurnPages = true;
    }

    void UnloadScene(string name) {
        SceneManager.UnloadScene(name);
    }

}
