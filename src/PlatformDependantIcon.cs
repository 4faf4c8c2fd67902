/*
 * On Awake, sets the attached Image to iconGoogle and, when changeColor is on, tints it with
 * colorToChange.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Image))]
public class PlatformDependantIcon : MonoBehaviour {

    public Sprite iconGoogle;
    public Sprite iconIOS;

	public bool changeColor;
	public Color colorToChange;

    private Image img;

    void Awake () {

        img = GetComponent<Image>();
        img.sprite = iconGoogle;
		if (changeColor) {
			img.color = colorToChange;
		}

	}
}
