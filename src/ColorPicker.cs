/*
 * On mouse release, sets ColoringManager's current color to this picker's color, then plays
 * whichever of the optional sound and element are assigned.
 */
using UnityEngine;

public class ColorPicker : MonoBehaviour {

	public Color color;
    public SoundElement optionalSoundElement;
    public Element optionalElement;

    void OnMouseUp()
    {
        ColoringManager.instance.color = this.color;

        if (this.optionalSoundElement != null)
        {
            optionalSoundElement.Play();
        }

        if (this.optionalElement != null)
        {
            this.optionalElement.Play();
        }
    }
	
}
