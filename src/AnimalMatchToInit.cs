/*
 * Serializable data grouping a name, a sprite and a Sequence, editable in the Inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class AnimalMatchToInit{
	public string name;
	public Sprite sprite;
	public Sequence animalSequence; 
}
