/*
 * Keeps two inspector-filled object lists and publishes itself as a static instance.
 */
using UnityEngine;
using System.Collections.Generic;
using uFrame.MVVM.Bindings;
using UniRx;

[ExecuteInEditMode]
public class BuildModeReg : MonoBehaviour {
	static public BuildModeReg instance;
	public List<GameObject> geoList = new List<GameObject>();
	public List<GameObject> onlyInBuildMode = new List<GameObject>();

	void Start () {
	}
	
	void Update() {
		// Only assigned in edit mode, where ExecuteInEditMode makes Update run.
		if (!Application.isPlaying) {
			instance = this;
		}
	}
}
