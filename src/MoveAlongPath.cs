/*
 * Moves the parent object from waypoint to waypoint in a loop using LeanTween. Each leg also
 * blends the attached Light's color from its color at the start of the leg toward the next entry
 * in colorList. The first leg starts offset seconds after Start, and each completed move starts
 * the next leg.
 */
using UnityEngine;
using System.Collections.Generic;
public class MoveAlongPath : MonoBehaviour {


	public List<Transform> waypoints = new List<Transform>();
	public List<Color> colorList = new List<Color>();
	Color current;
	int idx =0;
	/// <summary>
	/// Wraps the ever-growing idxCol into the list: with 3 colors, idxCol 4 gives index 1.
	/// </summary>
	int cp{get{return (int)Mathf.Repeat(idxCol,colorList.Count);}}
	public float time	= 0f;
	public float offset	= 0f;
	int idxCol = 0;
	 Light light;

	// Use this for initialization
	void Start () 
	{
		light = GetComponent<Light>();
		Invoke("Animate",offset);
	}

	void Animate()
	{
		// Wraps idx the same way, so after the last waypoint the path restarts at the first.
		int i = (int)Mathf.Repeat(idx,waypoints.Count);

		LeanTween.move(gameObject.transform.parent.gameObject,waypoints[i].position,time).setOnComplete(AnimateDone).setEase(LeanTweenType.easeInOutQuad);

		LeanTween.value(gameObject,0f,1f,time)
					.setOnUpdate(AnimColor)
					.setEase(LeanTweenType.easeInOutSine);
		// The light's current color is the fixed start point for all three channel lerps during
		// this leg.
		current = light.color;
	}

	void AnimateDone()
	{
		// Both counters advance together, so waypoint and color indices stay in step whenever both
		// lists have the same length.
		idx++;
		idxCol++;
		Animate();
	}

		void AnimColor(float t)
		{
			var r = LerpColR(t,colorList[cp]);
			var g = LerpColG(t,colorList[cp]);
			var b = LerpColB(t,colorList[cp]);

			// Only red, green and blue are blended; the new Color gets its default alpha.
			light.color = new Color(r,g,b);
		}

		float LerpColR(float t,Color clor)
		{
			var a = clor.r;
			var b = current.r;
			return Mathf.Lerp(b,a,t);
		}
		float LerpColG(float t,Color clor)
		{
			var a = clor.g;
			var b = current.g;
			return Mathf.Lerp(b,a,t);
		}
		float LerpColB(float t,Color clor)
		{
			var a = clor.b;
			var b = current.b;
			return Mathf.Lerp(b,a,t);
		}

}
