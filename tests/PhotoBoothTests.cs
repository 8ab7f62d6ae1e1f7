/*
 * Tests the photo booth page through touch commands, capturing their text output in one
 * StringWriter. xUnit makes a new instance for each test, so each test starts with an empty log.
 * Open reuses AccessoriesTests.OpenSalon to boot onto table page 2. Photos picks the log lines
 * that report a stored photo, so each test counts photos before and after an action. The data
 * folder itself is not listed, since other runs may share it. Count tallies how often a text
 * appears in the log.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The photo booth (table page 2): the wallpaper button and the camera button, by touches.
public class PhotoBoothTests {
	readonly StringWriter output = new StringWriter();
	Commands commands;

	void Open() {
		commands = AccessoriesTests.OpenSalon(2, output);
	}

	// The files the game said it stored (other runs may share the data folder).
	string[] Photos() {
		// The log is split on '\n', so a line may keep a trailing '\r'; the caller trims it when
		// it extracts the path.
		return System.Array.FindAll(output.ToString().Split('\n'), line => line.StartsWith("Storing photo: "));
	}

	static int Count(string text, string part) {
		int count = 0;
		// The search starts again at i + 1, so overlapping matches count: "aa" is found twice in
		// "aaa".
		for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1)) count++;
		return count;
	}

	static Texture Wallpaper() {
		return GameObject.Find("PhotoBoothWallpaper").renderer.material.mainTexture;
	}

	[Fact]
	public void TheWallpaperButtonRollsTheNextWallpaperAndIgnoresTapsWhileGoingUp() {
		Open();
		Assert.Equal("PhotoBoothBg1", Wallpaper().name);
		commands.Run("tap Wallpaper");
		Assert.True(GameObject.Find("WallpaperRoll").animation.IsPlaying("wallpaper_up"));
		// This second tap comes while the roll is still going up, so after 1.5 seconds the
		// wallpaper must be Bg2, not Bg3.
		commands.Run("tap Wallpaper");
		commands.Run("wait 1.5");
		Assert.Equal("PhotoBoothBg2", Wallpaper().name);
		Assert.Equal("PhotoBoothBg2", SharedGameState.Instance.currentBackgroundName);
		Assert.False(GameObject.Find("WallpaperRoll").animation.isPlaying);
		// Five more rolls from Bg2 must end on Bg1, so the cycle checked here is Bg2, Bg3, Bg4,
		// Bg5, Bg6 and back to Bg1; the loop index is not used.
		for (int i = 3; i <= 7; i++) {
			commands.Run("tap Wallpaper");
			commands.Run("wait 1.5");
		}
		Assert.Equal("PhotoBoothBg1", Wallpaper().name);
	}

	[Fact]
	public void TheCameraButtonTakesOnePhotoAndPrintsIt() {
		Open();
		int before = Photos().Length;
		commands.Run("tap Camera");
		GameObject camera = GameObject.Find("Camera");
		Assert.NotNull(camera.GetComponent<Flash>());
		// While the shot is taken, the character-select button is gone, and both the wallpaper
		// button's collider and salon touches are off.
		Assert.Null(GameObject.Find("SelectCharacterButtonGUI"));
		Assert.False(GameObject.Find("Wallpaper").collider.enabled);
		Assert.True(GameObject.Find("TouchHandler").GetComponent<TouchHandler>().disableTouch);
		AudioSource[] sources = GameObject.Find("SoundManager").GetComponents<AudioSource>();
		Assert.Contains(sources, s => s.isPlaying && s.clip.name == "camera_action");
		commands.Run("wait 0.5");
		// A second tap half a second into the shot must not take another photo; exactly one new
		// "Storing photo" line is expected.
		commands.Run("tap Camera");
		commands.Run("wait 1.5");
		string[] photos = Photos();
		Assert.Equal(before + 1, photos.Length);
		// The path is the rest of the line after the fixed prefix, and Trim drops any leftover
		// line-end character.
		string path = photos[before].Substring("Storing photo: ".Length).Trim();
		Assert.Matches("/photo[-0-9]+\\.png$", path);
		Assert.StartsWith(Application.persistentDataPath, path);
		byte[] png = File.ReadAllBytes(path);
		// Only the first four bytes of the PNG signature are checked: 0x89 followed by P, N and G.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new[] { png[0], png[1], png[2], png[3] });
		// A single shot must log the tracking event and the SaveImage call once each.
		Assert.Equal(1, Count(output.ToString(), "Facade.TrackEvent(Character Screenshot Taken, {name: Anton, background: PhotoBoothBg1}"));
		Assert.Equal(1, Count(output.ToString(), ".Call(SaveImage, " + Application.persistentDataPath + "/photo"));
		GameObject photo = GameObject.Find("photobooth_photo");
		Assert.NotNull(photo.GetComponent<PhotoBoothPhoto>());
		Assert.True(photo.animation.IsPlaying("photo_slide"));
	}

	[Fact]
	public void ATouchAfterTheSlideSendsThePhotoBackAndTheSalonTakesTouchesAgain() {
		Open();
		commands.Run("tap Camera");
		commands.Run("wait 4");
		// After four seconds the photo has finished sliding out. A tap at screen point 512,600
		// then sends it back, and two seconds later the booth state must be restored.
		commands.Run("tap 512 600");
		commands.Run("wait 2");
		Assert.Null(GameObject.Find("photobooth_photo").GetComponent<PhotoBoothPhoto>());
		Assert.Null(GameObject.Find("Camera").GetComponent<Flash>());
		Assert.NotNull(GameObject.Find("SelectCharacterButtonGUI"));
		Assert.True(GameObject.Find("Wallpaper").collider.enabled);
		Assert.False(GameObject.Find("TouchHandler").GetComponent<TouchHandler>().disableTouch);
		int before = Photos().Length;
		commands.Run("tap Camera");
		commands.Run("wait 0.5");
		Assert.Equal(before + 1, Photos().Length);
	}

	[Fact]
	public void WithSavingOffNoPhotoIsSavedButItIsStillPrinted() {
		Open();
		// The setting is changed after the salon opens, and the shot still honours it: no photo is
		// stored and SaveImage is not called, yet the photo still slides out.
		PlayerPrefs.SetInt("save_snapshots_enabled", 0);
		int before = Photos().Length;
		commands.Run("tap Camera");
		commands.Run("wait 2");
		Assert.Equal(before, Photos().Length);
		Assert.DoesNotContain("SaveImage", output.ToString());
		Assert.NotNull(GameObject.Find("photobooth_photo").GetComponent<PhotoBoothPhoto>());
	}

	[Fact]
	public void ADragStartedOnTheCameraButtonScrollsTheTableAndTakesNoPhoto() {
		Open();
		// The camera button's world-space centre is converted to a screen point. The drag then
		// moves 300 pixels right over half a second, which must scroll the table without taking a
		// photo.
		Vector2 from = AccessoriesTests.ScreenPoint(GameObject.Find("Camera").collider.bounds.center);
		AccessoriesTests.Run(commands, "drag 0 {0} {1} {2} {3} 0.5", from.x, from.y, from.x + 300, from.y);
		commands.Run("wait 2");
		Assert.Null(GameObject.Find("Camera").GetComponent<Flash>());
		Assert.DoesNotContain("Character Screenshot Taken", output.ToString());
	}
}
