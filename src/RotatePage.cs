using System.Collections;
using UnityEngine;
using UniRx;

/// <summary>
/// The page-turn animation. PageLoader shows it on a forward turn, calls Render to lay the sheet
/// flat over the shown page (the "photo" of it), then Play to turn the sheet over about its spine.
/// Once the turned sheet covers the book, PageEvents.pageTurn is raised, and PageLoader then hides
/// this object and swaps the page underneath.
/// </summary>
public class RotatePage : MonoBehaviour
{
	/// <summary>Seconds a whole turn takes.</summary>
	public float turnTime = 0.8f;
	/// <summary>The turn, in degrees about the y axis, from flat over the page to covering the book.</summary>
	public float turnAngle = 180f;

	private Quaternion flat;
	private bool rendered;

	void Awake()
	{
		flat = transform.localRotation;
	}

	/// <summary>
	/// Lays the sheet flat over the page and shows its renderers, so the turn starts from a picture
	/// of the page as it is now.
	/// </summary>
	public void Render()
	{
		StopAllCoroutines();
		transform.localRotation = flat;
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
			r.enabled = true;
		rendered = true;
	}

	/// <summary>
	/// Turns the sheet: forward turns it right to left (to -turnAngle), back the other way. A turn
	/// that was not rendered first starts from the flat pose as well.
	/// </summary>
	public void Play(bool forward)
	{
		if (!rendered)
			Render();
		rendered = false;
		StartCoroutine(Turn(forward ? -turnAngle : turnAngle));
	}

	IEnumerator Turn(float angle)
	{
		float t = 0f;
		while (t < turnTime)
		{
			t += Time.deltaTime;
			transform.localRotation = flat * Quaternion.Euler(0f, angle * Mathf.Clamp01(t / turnTime), 0f);
			yield return null;
		}
		PageEvents.instance.pageTurn.OnNext(new Unit());
	}
}
