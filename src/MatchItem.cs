/*
 * One card in the matching game, plus the pair type that links two cards. The card forwards clicks
 * to its MatchingGameManager, which answers by calling OnSelected, OnUnSelected, OnMisMatch or
 * OnSuccess. Each of these raises the matching delegate for listener components, enlarges or
 * restores the scale, and plays its optional sequence. MatchingGameManager.Awake assigns Pair,
 * Type and the manager.
 */
using UnityEngine;

public delegate void MatchGameDelegate();
public class MatchItem : MonoBehaviour {

	bool selected;

	private MatchItemType type;

	private MatchingGameManager matchingGameManager;

	public Sequence selectedSequence;
	public Sequence unSelectedSequence;
	public Sequence mismatchSquence;
	public Sequence successSequence;

	public bool resizeOnSelected;
	public float scaleMultiplier;
	public Transform transformToRescale;
	Vector3 originalLocalScale;

	public MatchGameDelegate SelectedEvent;
	public MatchGameDelegate UnSelectedEvent;
	public MatchGameDelegate MisMatchEvent;
	public MatchGameDelegate SuccessEvent;
	
	public MatchingGameManager MatchingGameManager
	{
		set { matchingGameManager = value;}
		get { return matchingGameManager;}
	}

	public void InvokeSelectedEvent()
	{
		if(SelectedEvent != null){
			SelectedEvent();}	
	}
	public void InvokeUnselectedEvent()
	{
		if(UnSelectedEvent != null){
			UnSelectedEvent();}	
	}
	public void InvokeMisMatchEvent()
	{
		if(MisMatchEvent != null){
			MisMatchEvent();}	
	}
	public void InvokeSuccessEvent()
	{
		if(SuccessEvent != null){
			SuccessEvent();}	
	}

	
	public MatchItemType Type
	{
		set { type = value;}
		get { return type;}
	}

	MatchPair pair;
	public MatchPair Pair {
       set {
			pair = value;
		}get{
			return pair;
		}
	}
	public void Awake()
	{
		if(transformToRescale == null)
		{
			transformToRescale = this.transform;
		}
		// Captured once so that every scale change works from this base; scaleMultiplier 1.2 on a
		// scale of 2 gives 2.4, and deselecting returns exactly to 2.
		originalLocalScale = transformToRescale.localScale;
	}
	public void OnMouseUp()
	{
		// Clicks are ignored while the manager waits out a mismatch delay.
		if(matchingGameManager.animatingSuccess)
			return;
		matchingGameManager.ClickedPiece(this);
	}

	public void OnSelected()
	{
		selected = true;
		InvokeSelectedEvent();
		if(resizeOnSelected)
		{			
			transformToRescale.localScale = originalLocalScale * scaleMultiplier;
		}
		if(selectedSequence != null)
		{
			selectedSequence.Play();
		}
	}
	public void OnUnSelected()
	{
		selected = false;
		InvokeUnselectedEvent();
		if(resizeOnSelected)
			transformToRescale.localScale = originalLocalScale;
		if(unSelectedSequence != null)
		{
			unSelectedSequence.Play();
		}
	}
	public void OnMisMatch(bool shouldDeselect)
	{
		InvokeMisMatchEvent();
		// With shouldDeselect false, the card keeps its enlarged scale and stays selected.
		if(shouldDeselect)
		{
			selected = false;
			if(resizeOnSelected)
				transformToRescale.localScale = originalLocalScale;
		}
		if(mismatchSquence != null)
		{
			mismatchSquence.Play();
		}
	}
	public void OnSuccess()
	{
		selected = false;
		InvokeSuccessEvent();
		if(resizeOnSelected)
			transformToRescale.localScale = originalLocalScale;
		// OnMouseUp needs a collider, so this stops a matched card from being clicked again.
		GetComponent<Collider2D>().enabled = false;
        // The delay is the static copy set in the manager's Awake, so the success sequence starts
        // that many seconds after the match.
        Invoke("DelayedSuccess", global::MatchingGameManager._sucessDelay);
	}

    void DelayedSuccess() {
        if (successSequence != null)
        {
            successSequence.Play();
        }
    }
}

[System.Serializable]
public class MatchPair
{
   public MatchItem itemA;
   public MatchItem itemB;

   /// <summary>
   /// Order does not matter: (itemA, itemB) and (itemB, itemA) both return true.
   /// </summary>
   public bool CheckIfInPair(MatchItem firstItem, MatchItem secondItem)
   {
       if((firstItem == itemA && secondItem == itemB)){
		   return true;}
	   if(firstItem == itemB && secondItem == itemA){
		   return true;}

	   return false;
   }
}
