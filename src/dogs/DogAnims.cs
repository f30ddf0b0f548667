/*
 * Serializable group holding a dog's animation object, its idle, dance, eat and refuse sequences,
 * and a focus point.
 */
using UnityEngine;
using GameBasics;

namespace dogs {
	[System.Serializable]
	public class DogAnims {
		public GameObject aeAnim;
		public Sequence idle;
		public Sequence dance;
		public Sequence eat;
		public Sequence refuse;
		public GameObject focusPoint;
	}
}
