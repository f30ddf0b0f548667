using UnityEngine;

public class PageWatch : MonoBehaviour {
	void Start () {
	}
}
