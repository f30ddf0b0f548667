using UnityEngine;
namespace CleanRouteGame
{
	/// <summary>
	/// The pursuer behind the goat (to its left): it closes in while catchingUp, drops back while
	/// fallingBehind, and tells the goat once, when the gap shrinks to catchDistance.
	/// </summary>
	public class BadGuyBehaviour : MonoBehaviour
	{
		public bool catchingUp;
		public bool fallingBehind;
		public float speed = 2f;
		public float catchDistance = 1f;
		private Vector3 startPosition;
		private bool caughtUp;

		void Awake()
		{
			startPosition = transform.position;
		}

		void Update()
		{
			if (catchingUp)
			{
				transform.position += Vector3.right * speed * Time.deltaTime;
			}
			else if (fallingBehind)
			{
				transform.position -= Vector3.right * speed * Time.deltaTime;
			}
			GoatBehaviour goat = CleanRouteGameManager.instance.goatBehaviour;
			if (!caughtUp && goat.transform.position.x - transform.position.x <= catchDistance)
			{
				caughtUp = true;
				goat.BadGuyCaughtUp();
			}
		}

		public void ResetEverything()
		{
			catchingUp = false;
			fallingBehind = false;
			caughtUp = false;
			transform.position = startPosition;
		}
	}
}
