/*
 * Tracks whether the full version is unlocked by combining a project setting with a flag stored in
 * PlayerPrefs. Awake sets the starting value. Start initializes the store and subscribes three
 * store callbacks. Each callback, like a direct buy of an item already owned, ends in
 * JustGotTheFullVersion, which stores the flag, raises an event and shows the success pop-up.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Soomla;
using Soomla.Store;
using Soomla.Store.MyAssets;
using Object = UnityEngine.Object;

public class InAppPurchaseHandler : MonoBehaviour 
{
	public bool HaveFullVersion = false;
    public static InAppPurchaseHandler instance;
	void Awake () 
	{
		// Only the first instance becomes the shared one; later instances still run the rest of
		// their own Awake.
		if(!instance)
        {
            instance = this;
        }

		HaveFullVersion = ProjectSettings.Instance.gameIsFull;

		// GetInt returns 0 for a missing key, so only a stored 1 unlocks; a stored 0 leaves the
		// project setting in force.
		int hfv = PlayerPrefs.GetInt("HaveFullVersion");
		if(hfv == 1)
		{
			HaveFullVersion = true;
		}
	}

	public void JustGotTheFullVersion()
	{
		PlayerPrefs.SetInt("HaveFullVersion", 1);
		HaveFullVersion = true;
		Events.instance.Raise(new FullVersionPurchasedEvent());
		Debug.Log("Got Here");
		PopUpManager.instance.ShowSuccessfulPurchasePopUp ();
	}
	/// <summary>
	/// Clears the stored flag and the field but raises no event, so subscribers keep whatever state
	/// they already have.
	/// </summary>
	public void ResetInAppPurchases()
	{
		PlayerPrefs.SetInt("HaveFullVersion", 0);
		HaveFullVersion = false;
	}
	void Start()
	{
		SoomlaStore.Initialize(new MyAssets());
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnGoodBalanceChanged += OnGoodBalanceChanged;
		StoreEvents.OnRestoreTransactionsFinished += onRestoredTransactions;
	}

	void OnGoodBalanceChanged (VirtualGood good, int balance, int amountAdded) 
	{
		if (good.ItemId == "com.lanlanex.aladdinupgrade.a" && balance > 0) 
		{		
			Debug.Log("Successfully purchased the asset");
			JustGotTheFullVersion ();
		}
	}

	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, 
                                 Dictionary<string, string> extra) 
	{

		string itemID = pvi.ItemId;
		
		if(itemID == "com.lanlanex.aladdinupgrade.a")
		{
			JustGotTheFullVersion();
		}

	}

	public void onRestoredTransactions(bool success)
    {
		if(success && StoreInventory.GetItemBalance("com.lanlanex.aladdinupgrade.a") > 0)
		{
			Debug.Log("Successfully restored the purchase");
			JustGotTheFullVersion();
		}
    }

	public void BuyTheInApp()
	{
		// An upgrade that is already owned unlocks at once instead of starting a second purchase;
		// the purchase-start analytics call is made in both cases.
		if(StoreInventory.GetItemBalance("com.lanlanex.aladdinupgrade.a") > 0)
		{
			JustGotTheFullVersion ();
		}
		else 
		{
			StoreInventory.BuyItem(MyAssets.UPGRADE_FULL_VERSION.ItemId);
		}
		AnalyticsEvents.PurchaseStart();
	}

	public void AttemptRestoreTheInApp()
	{
		SoomlaStore.RestoreTransactions();
	}
}
