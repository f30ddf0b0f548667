/*
 * Creates the game's LineRenderer objects and colours them with LeanTween: a finished line flashes
 * and fades back, and a completed picture's lines sweep to FinalCol in turn, with id as the sweep
 * cursor reset by CreateLine.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace dotsGame{
	public class DrawLine : MonoBehaviour {
		Ray ray;
		RaycastHit hit;
		public float dotWidth = 0.2f;
		public Material lineMat;
		public Color origonal;
		public Color fadeToColor;
		public Color FinalCol;
		public float fadeAnimLen = 0.5f;
		int id ; 
		GameObject line;
		LTDescr tween;
		int tweenId;
		
		// Use this for initialization
		void Start () {
		
			
		}

		public LineRenderer CreateLine(Transform parent){
			
			id=0;
			GameObject newObj = new GameObject();
			newObj.transform.SetParent(parent,false);
			LineRenderer newLine = newObj.EnsureComponentB<LineRenderer>();
			newLine.material = lineMat;
			newLine.SetWidth(dotWidth,dotWidth);
			line = newLine.gameObject;
			return newLine;
		}
		
		void FadeBack(GameObject geo){
			tween = LeanTween.color(geo,origonal,fadeAnimLen).setEase(LeanTweenType.easeInOutExpo);

		}
		void ChangeColor(Color c){
			lineMat.color = c;
		}

		/// <summary>
		/// Each call colours one line for aniLen / order.Count seconds, e.g. 1.5 over 5 gives 0.3,
		/// and its completion starts the next; an empty order returns before dividing.
		/// </summary>
		public void AnimateList(Dictionary<int,GameObject> lst, List<Connections> order, float aniLen){
			
			if(id == order.Count) return;
			var dlen = aniLen / order.Count;
			Connections conn=null;
			while(conn == null){
				conn = order.CircularNext(ref id);
			}
			
			GameObject geo = null;
			if(lst.TryGetValue(conn.hashF,out geo)){
				// Cancels the latest flash tween if it targets this line, so it cannot override
				// the final colour.
				if(tween != null && geo.GetInstanceID() == tweenId){
					LeanTween.cancel(tween.id);
				}
				
				LeanTween.color(geo,FinalCol,dlen).setOnComplete(()=>AnimateList(lst,order,aniLen)).setEase(LeanTweenType.easeInOutExpo);
			}
		}
		
		public void AnimateLine(GameObject g){
			tween = LeanTween.color(g,fadeToColor,fadeAnimLen).setOnComplete(()=>FadeBack(g)).setEase(LeanTweenType.easeInOutExpo);
			tweenId = g.GetInstanceID();
		}
		
	}
}
