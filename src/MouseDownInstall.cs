/*
 * Raises InfoDisplay's install event when a click on this collider is a tap rather than a drag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

public class MouseDownInstall : MonoBehaviour {

    Vector3 start;
    Transform _trans;

    public float minDistToDisable = 100f;

	void Start () {
        _trans = transform;
	}

    void OnMouseDown()
    {
        start = Input.mousePosition;
    }

    void OnMouseUp()
    {
        print(Vector3.Distance(start, _trans.localPosition));
        // Pixels: a press at x 100 and a release at x 150 give 50, which is under the default 100,
        // so it fires.
        if (Vector3.Distance(start, Input.mousePosition) < minDistToDisable)
        {
            InfoDisplay.evt.installClicked.OnNext(new Unit());
        }
    }
}
