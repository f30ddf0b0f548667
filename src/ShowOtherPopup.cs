/*
 * Swaps one popup for another. At Awake it stretches the other popup to its anchors and hides it;
 * a button press then hides this popup and shows the other one. Each switch also toggles a
 * DisablePanel when the group has one.
 */
using UnityEngine;

public class ShowOtherPopup : MonoBehaviour {

    public CanvasGroup selfPop;
    public CanvasGroup otherPop;

    private void Awake()
    {        
        RectTransform opr = otherPop.GetComponent<RectTransform>();
        // Zero offsets make the rect match its anchor area exactly, so the popup fills whatever
        // region its anchors span.
        opr.offsetMin = opr.offsetMax = Vector2.zero;
        Hide(otherPop);
    }

    void Hide(CanvasGroup cv)
    {
        cv.interactable = false;
        cv.blocksRaycasts = false;
        cv.alpha = 0;

        if (cv.GetComponent<DisablePanel>())
            cv.GetComponent<DisablePanel>().PanelDisable();
    }

    void Show(CanvasGroup cv)
    {
        cv.interactable = true;
        cv.blocksRaycasts = true;
        cv.alpha = 1;

        if (cv.GetComponent<DisablePanel>())
            cv.GetComponent<DisablePanel>().PanelEnable();
    }
    
    void Start () 
    {
        
	}
	
	
    void Update () 
    {
	
	}

    public void OnButtonPress()
    {        
        Hide(selfPop);
        Show(otherPop);
    }
}
