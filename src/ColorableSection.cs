/*
 * Colors its sprite with ColoringManager's current color on mouse release. When a
 * ColoringAnimation exists, it plays that animation at the click point and applies the color after
 * delayColoringTime; otherwise it colors at once. In both cases it pushes a Unit to spotColored.
 */
using UnityEngine;

public class ColorableSection : MonoBehaviour {
    
    SpriteRenderer sprite;
    bool coloring;
    float coloringTimer;
    Color color;

	void Awake () {
        this.sprite = GetComponent<SpriteRenderer>();
	}

    void Update()
    {
        if (this.coloring)
        {
            this.coloringTimer -= Time.deltaTime;

            if (this.coloringTimer <= 0)
            {
                this.coloring = false;
                this.sprite.color = color;
            }
        }
    }
	
    void OnMouseUp()
    {
        Debug.Log("Got here");
        if (ColoringAnimation.instance != null)
        {
            ColoringAnimation.instance.Color(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)));
            coloring = true;
            // The color is captured at click time, so picking another color during the delay does
            // not change the result.
            color = ColoringManager.instance.color;
            coloringTimer = ColoringAnimation.instance.delayColoringTime;
        }
        else
        {
            this.sprite.color = ColoringManager.instance.color;
        }
        
        ColoringManager.instance.spotColored.OnNext(UniRx.Unit.Default);
    }

	
}
