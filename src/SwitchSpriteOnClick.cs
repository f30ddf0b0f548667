/*
 * Each Toggle swaps the shown sprite with otherSprite, alternating between them.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchSpriteOnClick : MonoBehaviour {
	public Image image;
	public Sprite otherSprite;

	public void Toggle(){
		Sprite temp = image.sprite;
		image.sprite = otherSprite;
		otherSprite = temp;
	}
}
