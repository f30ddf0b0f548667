/*
 * On a button click, hides the assigned canvas group by making it transparent, non-interactive and
 * invisible to raycasts. It also disables an attached DisablePanel when the group has one.
 */
using UnityEngine;

public class HideSelfPopup : MonoBehaviour {

    public CanvasGroup myCG;

    void Hide(CanvasGroup cv)
    {
        cv.interactable = false;
        cv.blocksRaycasts = false;
        cv.alpha = 0;

        // The DisablePanel step is skipped when the canvas group's object has no DisablePanel
        // component.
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

    public void OnButtonClick()
    {
        Hide(myCG);
    }
}
