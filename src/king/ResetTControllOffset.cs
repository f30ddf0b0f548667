/*
 * Stores the text box's starting scroll offset and restores it whenever the static reset subject
 * fires.
 */
namespace king
{
	using uFrame.MVVM.Bindings;
	using UniRx;
	using UnityEngine;

	public class ResetTControllOffset : MonoBehaviour
	{

		public TextBoxController controll;

		public float initalOffset;

		public static Subject<Unit> resetScrollPos = new Subject<Unit>();

		void Start()
		{
			initalOffset = controll.offsetScroll;
			resetScrollPos.Subscribe(_ =>
			{
				// Invoke with zero delay defers the restore instead of running it during the
				// emission.
				Invoke("DelayAct", 0);
			}).DisposeWith(gameObject);
		}

		private void DelayAct()
		{
			controll.UpdateView(initalOffset);
		}
	}
}
