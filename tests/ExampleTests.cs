using System.IO;
using UnityEngine;
using Xunit;

public class ExampleTests {
	static string Play(params string[] lines) {
		Game.Boot();
		StringWriter output = new StringWriter();
		Commands commands = new Commands(output);
		foreach (string line in lines) commands.Run(line);
		return output.ToString();
	}

	[Fact]
	public void StartsAndShowsTheFirstScenes() {
		string output = Play("wait 1", "tree");
		Assert.Contains("> wait 1", output);
		Assert.Contains("> tree", output);
		Assert.Contains("FingerGestures", output);
		Assert.DoesNotContain("Exception", output);
		Assert.Equal(60, Time.frameCount);
	}

	[Fact]
	public void BadCommandsSayWhyAndRunNoFrame() {
		string output = Play("jump", "wait soon", "wait -1", "up 0", "move 0 10 10", "down x 1 2",
			"down 0", "down 0 NoSuchObject", "key nokey", "drag 0 1 2 3 4", "tree now", "inspect NoSuchObject");
		Assert.Contains("? unknown command: jump", output);
		Assert.Contains("? not a number: soon", output);
		Assert.Contains("? S must not be negative", output);
		Assert.Contains("? finger 0 is not down", output);
		Assert.Contains("? not a finger (0-9): x", output);
		Assert.Contains("? usage: down F X Y | down F NAME", output);
		Assert.Contains("? no active object named NoSuchObject", output);
		Assert.Contains("? unknown key: nokey", output);
		Assert.Contains("? usage: drag F X1 Y1 X2 Y2 S", output);
		Assert.Contains("? usage: tree", output);
		Assert.Equal(0, Time.frameCount);
	}

	[Fact]
	public void EachTouchCommandRunsItsFrames() {
		Game.Boot();
		Commands commands = new Commands(new StringWriter());
		commands.Run("down 1 100 100");
		Assert.Equal(1, Time.frameCount);
		commands.Run("move 1 200 100");
		commands.Run("up 1");
		Assert.Equal(3, Time.frameCount);
		commands.Run("tap 50 60");
		Assert.Equal(3 + 6 + 1, Time.frameCount);
		commands.Run("drag 2 10 10 300 10 0.5");
		Assert.Equal(10 + 1 + 30 + 1, Time.frameCount);
	}

	[Fact]
	public void EscapeOnThePlayScreenQuitsAndTheRunEnds() {
		string output = Play("wait 8", "key escape", "wait 1");
		Assert.True(Host.QuitCalled);
		Assert.Contains("Application.Quit called", output);
		// The frames after the quit are not run.
		Assert.True(output.IndexOf("Application.Quit called") < output.IndexOf("> wait 1", output.IndexOf("key escape")));
	}

	static string PlayInSalon(params string[] lines) {
		Game.Boot();
		StringWriter output = new StringWriter();
		Commands commands = new Commands(output);
		Application.LoadLevel("Salon");
		foreach (string line in lines) commands.Run(line);
		return output.ToString();
	}

	[Fact]
	public void SalonOpensWithItsBaseObjectsAndInspectShowsTheirFields() {
		string output = PlayInSalon("wait 1", "tree", "inspect SetupScene", "inspect razor");
		Assert.Contains("  SelectCharacterButtonGUI  (HomeButton)", output);
		Assert.Contains("TouchHandler  (TouchHandler)", output);
		Assert.Contains("  HeadCollider layer 2  (BoxCollider)", output);
		Assert.Contains("cameraHolder = CameraHolder (GameObject)", output);
		Assert.Contains("    loop = True", output);
		Assert.Contains("    isPlaying = False", output);
		Assert.NotNull(GameObject.Find("Debug").GetComponent<SaveHair>());
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void HomeButtonPressedButReleasedOutsideStaysInTheSalon() {
		PlayInSalon("wait 1", "down 0 HomeButtonHigh", "move 0 500 400", "up 0", "wait 3");
		Assert.Equal("Salon", Application.loadedLevelName);
		Assert.Equal(new Rect(16, -112, 96, 96), GameObject.Find("HomeButtonHigh").guiTexture.pixelInset);
	}
}
