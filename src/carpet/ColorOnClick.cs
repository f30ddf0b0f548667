using UnityEngine;

namespace carpet{
	/// <summary>
	/// Clicking a carpet piece picks a new colour and lays a fresh copy of origin, the piece's
	/// colour overlay, over it; the overlay shown before slides out. origin stays hidden as the
	/// template.
	/// </summary>
	public class ColorOnClick : MonoBehaviour {
		public GameObject origin;
		GameObject shown;

		void Start() {
			origin.SetActive(false);
		}

		void OnMouseDown() {
			CarpetChanger.colorChange.OnNext(new Color(Random.value, Random.value, Random.value));
			GameObject next = Instantiate(origin, origin.transform.parent);
			next.SetActive(true);
			if (shown != null) {
				shown.SendMessage("ExecAni");
			}
			next.SendMessage("ExecAni");
			shown = next;
		}
	}
}
