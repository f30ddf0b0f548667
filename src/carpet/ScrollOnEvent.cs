using UnityEngine;

namespace tk2dCarpetExtension {
	/// <summary>
	/// A carpet that the changer scrolls: it follows a watched transform while the change
	/// animation carries it off, then waits at its end, and scrolls back to the centre when its
	/// turn comes again.
	/// </summary>
	public class ScrollOnEvent : MonoBehaviour {
		public Transform center;
		public Transform end;
		public float scrollTime = 1;
		Transform watch;
		Vector3 offset;
		float followFor;

		public void ToCenter() {
			watch = null;
			LeanTween.cancel(gameObject);
			LeanTween.move(gameObject, center.position, scrollTime);
		}

		/// <summary>
		/// Keeps the carpet's offset from watch for time seconds, then finishes at the end.
		/// </summary>
		public void ToEnd(float time, Transform watch) {
			this.watch = watch;
			offset = transform.position - watch.position;
			followFor = time;
		}

		public void FinishToEnd() {
			watch = null;
			LeanTween.cancel(gameObject);
			transform.position = end.position;
		}

		void Update() {
			if (watch == null) return;
			transform.position = watch.position + offset;
			followFor -= Time.deltaTime;
			if (followFor <= 0) FinishToEnd();
		}
	}
}
