/*
 * Rotates the four colours one slot on every selection before publishing.
 */
using UnityEngine;

public class RainbowPaintBucket : PaintBucket {
	override public void WillSelectColor() {
		Color temp = hairColor;
		hairColor = centerColor1;
		centerColor1 = centerColor2;
		centerColor2 = tipColor;
		tipColor = temp;
	}
}
