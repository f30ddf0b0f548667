/*
 * Forwards gameplay analytics streams to debug logging and GameAnalytics progression events. Start
 * subscribes handlers to the AnalyticsEvents and LanguageEvents streams and registers for the
 * full-version purchase event. OnDisable removes only that purchase listener. Narration length and
 * the game-win flag are cached from earlier events, and PageTurn later reads them to label the
 * page as finished or not.
 */
using UnityEngine;
using UniRx;

public class GAnalyticsController : MonoBehaviour {
   private const string div = ":";
   private float narrationLenght;
   private bool gameWin;
   private string _pageName = string.Empty;

   private void Start() {
      var instance = AnalyticsEvents.instance;
      // Caches the latest narration length, which SendStory compares against time on page.
      LanguageEvents.instance.narrationLength.Subscribe((len => narrationLenght = len));
      instance.triggerCompleteness.Subscribe(d => TriggersHit(d));
      instance.gameWin.Subscribe(d => GameWin(d));
      instance.narration.Subscribe(d => Narration(d));
      instance.pageTurn.Subscribe(d => PageTurn(d));
      instance.purchaseStart.Subscribe(_ => PurchaseStart());
      instance.buttonHit.Subscribe(d => ButtonHit(d));
      instance.pageExit.Subscribe(d => PageExit(d));
      instance.fbShare.Subscribe(d => FbShare(d));
      Events.instance.AddListener<FullVersionPurchasedEvent>(PurchaseFinalize);
   }

   private void OnDisable() {
      Events.instance.RemoveListener<FullVersionPurchasedEvent>(PurchaseFinalize);
   }

   private void PurchaseFinalize(FullVersionPurchasedEvent evt) {
   }

   private void PurchaseStart() {
   }

   private void PageTurn(System.Collections.Generic.IDictionary<string, object> dict) {
      string str = "free";
      if (InAppPurchaseHandler.instance.HaveFullVersion)
         str = "full";
      // Records the page as a completed progression step, tagged with whether the full version is
      // owned.
      GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusComplete, dict["page"].ToString(), str);
      // Stored before dispatch because SendGame and SendStory both append it to their log line.
      this._pageName = dict["page"].ToString();
      // Non-game pages must supply "time on page" as a boxed float, or the unboxing cast throws.
      if (dict["page type"].ToString() == "game")
         SendGame();
      else
         SendStory((float)dict["time on page"]);
   }

   private void ButtonHit(System.Collections.Generic.IDictionary<string, object> dict) {
   }

   private void TriggersHit(System.Collections.Generic.IDictionary<string, object> dict) {
      // The count must arrive as a boxed int, so it is unboxed to int before converting to float.
      float triggersInScene = (float)(int)dict["triggers in scene"];
      // Each key that is read is removed from the caller's dictionary, so the loop below sees only
      // the remaining entries.
      this.PopItem("triggers in scene", dict);
      float hitPercent = (float)dict["hit Percent"];
      this.PopItem("hit Percent", dict);
      string inScene = dict["in scene"].ToString();
      this.PopItem("in scene", dict);
      foreach (System.Collections.Generic.KeyValuePair<string, object> keyValuePair in dict) {
      }
   }

   private void PopItem(string key, System.Collections.Generic.IDictionary<string, object> dict) {
      if (!dict.ContainsKey(key))
         return;
      dict.Remove(key);
   }

   /// <summary>
   /// Buckets a 0–1 fraction into a ten-point band, and each lower threshold overwrites the last
   /// match. For example, 0.456 gives 45.6, which passes the check against 51 but not 41, so the
   /// result is "041-050". Inputs of 1.01 or more return the empty string.
   /// </summary>
   private static string NumberZoneToString(float val) {
      string zone = string.Empty;
      float num = val * 100f;
      if (num < 101f)
         zone = "091-100";
      if (num < 91f)
         zone = "081-090";
      if (num < 81f)
         zone = "071-080";
      if (num < 71f)
         zone = "061-070";
      if (num < 61f)
         zone = "051-060";
      if (num < 51f)
         zone = "041-050";
      if (num < 41f)
         zone = "031-040";
      if (num < 31f)
         zone = "021-030";
      if (num < 21f)
         zone = "011-020";
      if (num < 11f)
         zone = "000-010";
      return zone;
   }

   private void PageExit(System.Collections.Generic.IDictionary<string, object> dict) {
   }

   private void GameWin(System.Collections.Generic.IDictionary<string, object> dict) {
      // Stays set until the next game page turn, where SendGame reads it and clears it.
      this.gameWin = true;
   }

   private void SendStory(float time) {
      string str = "not finished";
      // Marked finished when the narration length exceeds the recorded time on page.
      if (this.narrationLenght > time)
         str = "finished";
      Debug.Log("pageType:story:" + str + ":" + this._pageName);
   }

   private void SendGame() {
      string str = "not finished";
      if (this.gameWin)
         str = "finished";
      // Reset so that a win on one game page is not credited to the next.
      this.gameWin = false;
      Debug.Log("pageType:game:" + str + ":" + this._pageName);
   }

   private void Narration(System.Collections.Generic.IDictionary<string, object> dict) {
      int pre = (int)dict["pre"];
      int post = (int)dict["post"];
      Debug.Log("narration:interraction:before::" + dict["page name"] + " -" + pre);
      Debug.Log("narration:interraction:after::" + dict["page name"] + " -" + post);
   }

   private void FbShare(System.Collections.Generic.IDictionary<string, object> dict) {
   }
}
