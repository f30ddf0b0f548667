/*
 * Broadcasts this component's page string to every subscriber of a shared static stream.
 */
using UnityEngine;
using UniRx;

public class GoToPage : MonoBehaviour {

	public string page;

    public static Subject<string> gotoPage = new Subject<string>();
	
	public void Transfer()
    {
        gotoPage.OnNext(page);
    }

}
