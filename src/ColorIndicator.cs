/*
 * Tints its own sprite with ColoringManager's current color each time the static colorChangedEvent
 * fires while this object is enabled.
 */
using UnityEngine;

public class ColorIndicator : MonoBehaviour {

	SpriteRenderer sprite;

	void Awake () {
        this.sprite = GetComponent<SpriteRenderer>();
        
	}

    void OnColorChanged()
    {
        this.sprite.color = ColoringManager.instance.color;
    }

    void OnEnable()
    {
        ColoringManager.colorChangedEvent += OnColorChanged;
    }

    void OnDisable()
    {
        ColoringManager.colorChangedEvent -= OnColorChanged;
    }
}
