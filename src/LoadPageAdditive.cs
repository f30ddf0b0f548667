/*
 * Loads the named scene additively when the component wakes and unloads it when the component is
 * disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadPageAdditive : MonoBehaviour {
   public string page;
   public bool isCalled;
   public static int timeSince;

   private void Awake() {
      if (this.isCalled)
         return;
      this.isCalled = true;
      print(timeSince);
      print(Time.frameCount);
      print(Time.frameCount - timeSince);
      // timeSince is shared across all instances. With timeSince 10 and frame 11, the gap of 1 is
      // under 2, so this load is skipped.
      if (Time.frameCount - timeSince < 2 && timeSince > 2)
         return;
      timeSince = Time.frameCount;
      SceneManager.LoadSceneAsync(page, LoadSceneMode.Additive);
   }

   private void OnDisable() {
      SceneManager.UnloadScene(page);
   }
}
