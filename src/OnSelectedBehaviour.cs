/*
 * Plays elementToPlay on selection. While sequenceMutex reports a playing sequence, it instead
 * undoes the selection on both Selectable and DragWithMouse, which must be on the same object.
 */
using UnityEngine;
using GameBasics;

public class OnSelectedBehaviour : MonoBehaviour
{
	Selectable selectable;
	public Element elementToPlay;
	public SequenceMutex sequenceMutex;
	
	void Awake()
	{
		selectable = GetComponent<Selectable>();
	}
	
	void OnEnable()
	{
		selectable.selectedEvent += OnSelected;
	}
	
	void OnDisable()
	{
		selectable.selectedEvent -= OnSelected;
	}
	
	void OnSelected()
	{
		if(sequenceMutex != null && sequenceMutex.SequenceCurrentlyPlaying !=null)
		{
			Debug.Log("successfully unselected");
			selectable.UnSelect();
			this.GetComponent<DragWithMouse>().UnSelect();
			return;
		}
		
		if(elementToPlay != null) {
			elementToPlay.Play();
		}
	}
}
