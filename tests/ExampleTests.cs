/*
 * Boots the game and drives the salon with text commands to check that a home-button press
 * released elsewhere leaves the scene and the button's pixel inset unchanged.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ExampleTests {
	static void PlayInSalon(params string[] lines) {
		Game.Boot();
		Commands commands = new Commands(new StringWriter());
		Application.LoadLevel("Salon");
		foreach (string line in lines) commands.Run(line);
	}

	[Fact]
	public void HomeButtonPressedButReleasedOutsideStaysInTheSalon() {
		PlayInSalon("wait 1", "down 0 HomeButtonHigh", "move 0 500 400", "up 0", "wait 3");
		Assert.Equal("Salon", Application.loadedLevelName);
		Assert.Equal(new Rect(16, -112, 96, 96), GameObject.Find("HomeButtonHigh").guiTexture.pixelInset);
	}
}
