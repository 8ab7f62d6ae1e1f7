using System.IO;
using UnityEngine;
using Xunit;

public class ExampleTests {
	static string PlayInSalon(params string[] lines) {
		Game.Boot();
		StringWriter output = new StringWriter();
		Commands commands = new Commands(output);
		Application.LoadLevel("Salon");
		foreach (string line in lines) commands.Run(line);
		return output.ToString();
	}

	[Fact]
	public void HomeButtonPressedButReleasedOutsideStaysInTheSalon() {
		PlayInSalon("wait 1", "down 0 HomeButtonHigh", "move 0 500 400", "up 0", "wait 3");
		Assert.Equal("Salon", Application.loadedLevelName);
		Assert.Equal(new Rect(16, -112, 96, 96), GameObject.Find("HomeButtonHigh").guiTexture.pixelInset);
	}
}
