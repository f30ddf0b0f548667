/*
 * Shows and hides four CanvasGroup pop-ups by toggling alpha, interactivity and raycast blocking,
 * and keeps a blocker object and the main-menu raycaster in step with them. Every show or hide
 * ends in EvaluateMenuBlocker, which decides from alpha alone whether any pop-up is open. Awake
 * stretches the groups to their anchors, hides them all and subscribes to menu, page and blocker
 * streams. The first hideUploading signal picks the continue screen, the transparency pop-up or
 * page start. Viewing a paid page starts a two-second countdown in Update that swaps the continue
 * screen for the purchase pop-up.
 */
using System.Collections.Generic;
using uFrame.MVVM.Bindings;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System;
using UniRx;
using Object = UnityEngine.Object;

public class PopUpManager : MonoBehaviour 
{
	public CanvasGroup purchasePopUp;
	public CanvasGroup successfulPurchasePopUp;
	public CanvasGroup transparencyPopUp;
	public CanvasGroup continueScreen;
	public UnityEngine.UI.GraphicRaycaster mainMenu;

	public static PopUpManager instance;

	/// <summary>
	/// Only tracks the latest call: any hide sets it to null, even a hide for a different pop-up
	/// than the one last shown.
	/// </summary>
	public CanvasGroup currentCanvasGroup;

	private bool menuOpen;

	/// <summary>
	/// Each show pushes true and each hide pushes false, then EvaluateMenuBlocker pushes again, so
	/// the last value tells whether any pop-up is still visible.
	/// </summary>
	public static BehaviorSubject<bool> PopUpOpenState = new BehaviorSubject<bool>(false);

	/// <summary>
	/// Changes on its lens switch popUpMenuBlocker on or off directly, apart from
	/// EvaluateMenuBlocker.
	/// </summary>
	public static LensedValue<bool> blockerState = new LensedValue<bool>(false);
	
	public bool MenuOpen 
	{
		get { return menuOpen; }
	}


	public static List<ManagedPopup> managedPopups = new List<ManagedPopup>();


	/// <summary>
	/// Goes through the shared instance, so Awake must already have run; once all four alphas are
	/// 0, the final evaluation disables the blocker and re-enables the main menu.
	/// </summary>
	public static void HidePopups()
    {

		instance.HidePurchasePopUp();
        
        instance.HideSuccessfulPurchasePopUp();
        
        instance.HideTransparencyPopUp();
        
        instance.HideContinue();


    }

	private float purchasePageTimer;

	private bool purchaseTimerRunning;

	private bool needToShowPurchasePageWhenPageLoaded;

	public GameObject popUpMenuBlocker;
	
	// Use this for initialization
	void Awake () 
	{
		instance = this;

		// Zero offsets on both corners make each rectangle match its anchor area exactly.
		foreach (var c in recenterGroups)
		{
			var rect = c.GetComponent<RectTransform>();
			rect.offsetMin = rect.offsetMax = Vector2.zero;
		}
		
		var purchaseRect = purchasePopUp.GetComponent<RectTransform>();
		purchaseRect.offsetMin = purchaseRect.offsetMax = Vector2.zero;
		
		
		var successfulPurchaseRect = successfulPurchasePopUp.GetComponent<RectTransform>();
		successfulPurchaseRect.offsetMin = successfulPurchaseRect.offsetMax = Vector2.zero;
		
		var transparencyRect = transparencyPopUp.GetComponent<RectTransform>();
		transparencyRect.offsetMin = transparencyRect.offsetMax = Vector2.zero;
		
		var continueRect = continueScreen.GetComponent<RectTransform>();
		continueRect.offsetMin = continueRect.offsetMax = Vector2.zero;
		
		
		
		// Hiding everything sets every alpha to 0, so the last EvaluateMenuBlocker turns the
		// blocker off and the main-menu raycaster on.
		HidePurchasePopUp();
		HideSuccessfulPurchasePopUp();
		HideTransparencyPopUp();
		
		HideContinue();
		
		MenuEvents.instance.menuOpenState.Subscribe((val) =>
		{
			menuOpen = val;
		}).DisposeWith(gameObject);
		
		PageEvents.instance.hideUploading.Subscribe((_ => 
		{
			// Disposing garbage removes this very subscription, so the handler runs at most once.
			garbage.Dispose();
			
			// Example: a stored last level other than Title shows the continue screen and returns
			// early, skipping the HasShownTrans write. With Title, a player without the full
			// version who has not seen the transparency pop-up gets it.
			var level = PlayerPrefs.GetString("SceneSelect-LastSeen", "Title");
			var shownTrans = PlayerPrefs.GetInt("HasShownTrans", 0);
			
			if (level != "Title")
			{
				ShowContinue();
				return;
			}
			else if (!InAppPurchaseHandler.instance.HaveFullVersion && shownTrans == 0) 
			{
				ShowTransparencyPopUp ();
				EvaluateMenuBlocker ();
			}
			else 
			{
				PageStartEvents();
				print("PageStart?");
			}
			
			// Written after either Title branch, so the transparency pop-up is not offered again
			// in later sessions.
			PlayerPrefs.SetInt("HasShownTrans", 1);
			PlayerPrefs.Save();
		})).AddTo(garbage).DisposeWith(gameObject);



		blockerState.lenseChanged.Subscribe((b) =>
		{
			popUpMenuBlocker.SetActive(b);
		}).DisposeWith(gameObject);
	}

	private CompositeDisposable garbage = new CompositeDisposable();


	public List<CanvasGroup> recenterGroups = new List<CanvasGroup>();


	
	public bool firstLoad = true;
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Counts down from the value set in OnWentToPurchasePage; at 60 frames per second, 2
		// seconds drop below zero after about 120 frames, and the continue screen is then swapped
		// for the purchase pop-up.
		if (purchaseTimerRunning)
		{
			purchasePageTimer -= Time.deltaTime;
			
			if (purchasePageTimer < 0)
			{
				purchaseTimerRunning = false;
				
				HideContinue();
				ShowPurchasePopUp();
			}
		}
	}

	public void ShowPurchasePopUp ()
	{
		PopUpOpenState.OnNext(true);
		currentCanvasGroup = purchasePopUp;
		purchasePopUp.alpha = 1;
		if (purchasePopUp.GetComponent<DisablePanel>())
		{
			purchasePopUp.GetComponent<DisablePanel>().PanelEnable();
		}
		
		purchasePopUp.interactable = true;
		purchasePopUp.blocksRaycasts = true;
		EvaluateMenuBlocker();
	}
	
	public void ShowTransparencyPopUp ()
	{
		PopUpOpenState.OnNext(true);
		currentCanvasGroup = transparencyPopUp;
		transparencyPopUp.alpha = 1;
		if (transparencyPopUp.GetComponent<DisablePanel>())
		{
			transparencyPopUp.GetComponent<DisablePanel>().PanelEnable();
		}
		
		transparencyPopUp.interactable = true;
		transparencyPopUp.blocksRaycasts = true;
		EvaluateMenuBlocker();
	}
	
	public void ShowSuccessfulPurchasePopUp ()
	{
		// Hiding the purchase prompt first makes the success pop-up replace it instead of stacking
		// on top of it.
		HidePurchasePopUp ();
		PopUpOpenState.OnNext(true);
		currentCanvasGroup = successfulPurchasePopUp;
		successfulPurchasePopUp.alpha = 1;
		if (successfulPurchasePopUp.GetComponent<DisablePanel>())
		{
			successfulPurchasePopUp.GetComponent<DisablePanel>().PanelEnable();
		}
		
		successfulPurchasePopUp.interactable = true;
		successfulPurchasePopUp.blocksRaycasts = true;
		
		// While the menu is open, showMenu is sent again with the scene select screen argument.
		if(menuOpen)
		{
			MenuEvents.instance.showMenu.OnNext("SceneSelectScreen");
		}
		EvaluateMenuBlocker();
	}
	
	public void ShowContinue ()
	{
		PopUpOpenState.OnNext(true);
		// The continue screen replaces the transparency pop-up rather than showing over it.
		HideTransparencyPopUp();
		currentCanvasGroup = continueScreen;
		continueScreen.alpha = 1;
		if (continueScreen.GetComponent<DisablePanel>())
		{
			continueScreen.GetComponent<DisablePanel>().PanelEnable();
		}
		
		continueScreen.interactable = true;
		continueScreen.blocksRaycasts = true;
		EvaluateMenuBlocker();
	}
	
	private void OnWentToPurchasePage()
	{
		purchaseTimerRunning = true;
		// Each viewingPaidPage signal restarts the countdown at 2 seconds, so repeated visits push
		// the swap later.
		purchasePageTimer = 2;
	}
	
	void OnEnable()
	{
		PageEvents.instance.viewingPaidPage.Subscribe((val) =>
		 	{
				OnWentToPurchasePage();
			
		 })
			.DisposeWith(gameObject);
	}
	
	public void HidePurchasePopUp ()
	{
		PopUpOpenState.OnNext(false);
		currentCanvasGroup = null;
		purchasePopUp.alpha = 0;
		if (purchasePopUp.GetComponent<DisablePanel>())
		{
			purchasePopUp.GetComponent<DisablePanel>().PanelDisable();
		}
		
		purchasePopUp.interactable = false;
		purchasePopUp.blocksRaycasts = false;
		EvaluateMenuBlocker();
	}
	
	public void HideTransparencyPopUp ()
	{
		PopUpOpenState.OnNext(false);
		currentCanvasGroup = null;
		transparencyPopUp.alpha = 0;
		if (transparencyPopUp.GetComponent<DisablePanel>())
		{
			transparencyPopUp.GetComponent<DisablePanel>().PanelDisable();
		}
		
		transparencyPopUp.interactable = false;
		transparencyPopUp.blocksRaycasts = false;
		EvaluateMenuBlocker();
	}
	
	public void HideSuccessfulPurchasePopUp ()
	{
		PopUpOpenState.OnNext(false);
		currentCanvasGroup = null;
		successfulPurchasePopUp.alpha = 0;
		if (successfulPurchasePopUp.GetComponent<DisablePanel>())
		{
			successfulPurchasePopUp.GetComponent<DisablePanel>().PanelDisable();
		}
		
		successfulPurchasePopUp.interactable = false;
		successfulPurchasePopUp.blocksRaycasts = false;
		EvaluateMenuBlocker();
	}

	public void HideContinue ()
	{
		PopUpOpenState.OnNext(false);
		currentCanvasGroup = null;
		continueScreen.alpha = 0;
		if (continueScreen.GetComponent<DisablePanel>())
		{
			continueScreen.GetComponent<DisablePanel>().PanelDisable();
		}
		
		continueScreen.interactable = false;
		continueScreen.blocksRaycasts = false;
		EvaluateMenuBlocker();
	}

	public void PageStartEvents()
	{
		Events.instance.Raise(new PageStartEvent());
		PageEvents.instance.pageStart.OnNext(new UniRx.Unit());
		
	}

	private void DisableMenuBlocker()
    {
        popUpMenuBlocker.SetActive(false);
        mainMenu.enabled = true;
        PopUpOpenState.OnNext(false);

    }

    private void EnableMenuBlocker()
    {
        popUpMenuBlocker.SetActive(true);

        mainMenu.enabled = false;

        PopUpOpenState.OnNext(true);
    }

	/// <summary>
	/// The blocker and the main-menu raycaster are always switched opposite to each other, so the
	/// main menu takes clicks only when no pop-up is visible.
	/// </summary>
	private void EvaluateMenuBlocker()
	{
		// Alpha is the only visibility test; a group made visible elsewhere by setting its alpha
		// alone still counts as open here.
		if(successfulPurchasePopUp.alpha == 0 && purchasePopUp.alpha == 0 && transparencyPopUp.alpha == 0 && continueScreen.alpha  == 0)
		{
			DisableMenuBlocker();
		}
		else 
		{
			EnableMenuBlocker();
		}
	}
}
