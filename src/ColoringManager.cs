/*
 * Holds the current colour in a lazily created singleton; each set raises the static
 * colorChangedEvent, then plays colorChange if it is assigned.
 */
using UnityEngine;
using UniRx;

public interface IColorManager
{
	Color color { get; set; }
}
public delegate void ColorChangedEventHandler();
public class ColoringManager : MonoBehaviour  {

  private static ColoringManager _instance;
  public static ColorChangedEventHandler colorChangedEvent;
  public Subject<Unit> spotColored = new Subject<Unit>();
  public static ColoringManager instance
  {
	get {
	  // _instance is only assigned here, so the instance used is always one this getter creates on
	  // a new GameObject.
	  if(_instance == null) {
		_instance = new GameObject("ColoringManager").AddComponent<ColoringManager>();
		}
		return _instance;
	  }
  }
	
  private Color _color;
  public Color color
  {
  	get { return _color; }
	set { 
	  _color = value;
	  InvokeColorChanged();
	}
	}

	public Sequence colorChange;

	private void InvokeColorChanged()
	{
	  if(colorChangedEvent != null)
	  {
		colorChangedEvent();
	  }
	  if(colorChange != null)
	  {
		colorChange.Play();
	  }
	}
}
