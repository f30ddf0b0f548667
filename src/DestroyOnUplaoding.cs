/*
 * Destroys this game object the first time PageEvents' uploadingShow stream emits a value.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using uFrame.MVVM.Bindings;

public class DestroyOnUplaoding : MonoBehaviour {
	public string myPageName;

	void Start () {
		PageEvents.instance.uploadingShow.Subscribe(_ => { Destroy(gameObject); }).DisposeWith(gameObject);
	}
}
