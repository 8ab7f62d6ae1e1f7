/*
 * Drives the start screen, the customer photos and the way back from the salon, through taps, keys
 * and waits, and checks levels, animations, sounds and the calls recorded by Facade. Boot hides
 * the parental lock, creates the command runner and boots the game, then clears Facade.Calls, so
 * only calls made once frames run are seen. OpenStartScreen and GoToPhotos build on Boot to reach
 * later states. Small helpers read the camera animation, the home button texture and a playing
 * sound.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using TelvelixGrowTool;
using UnityEngine;
using Xunit;

// The game's start and the way back from the salon, driven as a user would.
public class StartTests {
	readonly StringWriter log = new StringWriter();
	Commands commands;

	void Boot() {
		ParentalLock.visible = false;
		commands = new Commands(log);
		Game.Boot();
		// Clearing after the boot drops anything that was recorded during Game.Boot itself.
		Facade.Calls.Clear();
	}

	void Run(params string[] lines) {
		foreach (string line in lines) commands.Run(line);
	}

	// Boots and waits until the start screen's white has faded and touches are on.
	void OpenStartScreen() {
		Boot();
		Run("wait 2");
	}

	void GoToPhotos() {
		OpenStartScreen();
		Run("tap PlayButton", "wait 2");
	}

	static Animation CameraClips => GameObject.Find("CameraGroup").animation;
	static GUITexture HomeButtonTexture => GameObject.Find("HomeButtonHigh").guiTexture;
	/// <summary>
	/// Wait durations are formatted with the invariant culture so that they always use '.' as the
	/// decimal separator.
	/// </summary>
	static string Seconds(float s) => s.ToString(CultureInfo.InvariantCulture);
	static bool Called(string call) => Facade.Calls.Contains(call);

	/// <summary>
	/// Returns the AudioSource on the named object that is playing the named clip at this moment,
	/// or null if there is none.
	/// </summary>
	static AudioSource Playing(string objectName, string clipName) =>
		GameObject.Find(objectName).GetComponents<AudioSource>().FirstOrDefault(s => s.clip != null && s.clip.name == clipName && s.isPlaying);

	[Fact]
	public void LaunchStartsTheSdkPlaysTheIntroMovieAndOpensTheStartScreen() {
		Boot();
		Assert.NotNull(GameObject.Find("IntroPlayer"));
		Run("wait 0.3");
		// Only the first two calls are compared, in order: the start notice comes before the intro
		// movie.
		Assert.Equal(new[] { "Facade.OnApplicationStart()", "Facade.PlayIntroMovie(IntroMovie_android.mp4)" }, Facade.Calls.Take(2));
		Assert.Equal("StartScreen", Application.loadedLevelName);
		Assert.Null(GameObject.Find("IntroPlayer"));
		Assert.NotNull(GameObject.Find("FingerGestures"));
	}

	[Fact]
	public void TheStartScreenFadesInThenPlaysTheJingleTheLogoTheNewsAndTheDrumLoop() {
		Boot();
		Run("wait 0.5");
		Assert.False(GameObject.Find("Main Camera").GetComponent<FadeInStartScene>().keepFlash);
		// At 0.5 s the logo's enter clip is enabled but held at speed 0, and the jingle has not
		// started yet.
		AnimationState logo = GameObject.Find("HS2_logo").animation["logo_enter"];
		Assert.True(logo.enabled);
		Assert.Equal(0, logo.speed);
		Assert.Null(Playing("Main Camera", "hs2_jingle"));
		Assert.False(Called("Facade.ShowGUI(True, False)"));
		// The last three registered settings, in registration order.
		Assert.Equal(new[] { "save_snapshots_enabled", Parents.ParentsPrefsKey, Promo.PromoPrefsKey },
			AndroidSettings.RegisteredSettings.Skip(AndroidSettings.RegisteredSettings.Count - 3).Select(s => s.key));

		Run("wait 0.3", "tap PhotoAnton", "wait 0.3");
		Assert.True(Called("Facade.ShowGUI(True, False)"));
		Assert.NotNull(Playing("Main Camera", "hs2_jingle"));
		Assert.Equal(1, logo.speed);
		AudioSource jingle = Playing("Main Camera", "hs2_jingle");
		// Waits until 0.1 s before the jingle ends; the drum loop must not start until the jingle
		// has finished.
		Run("wait " + Seconds(jingle.clip.length - jingle.time - 0.1f));
		Assert.True(jingle.isPlaying);
		Assert.Null(Playing("Main Camera", "hs2_drumloop"));
		Run("wait 0.2");
		Assert.False(jingle.isPlaying);
		// The drum loop takes over from the jingle and keeps looping.
		Assert.True(Playing("Main Camera", "hs2_drumloop").loop);
		// The photo tapped before Play chose nothing.
		Assert.Equal(Vector3.one, GameObject.Find("PhotoAnton").transform.localScale);
		Assert.Equal("StartScreen", Application.loadedLevelName);
	}

	[Fact]
	public void PlayMovesTheCameraToThePhotosFadesInTheHomeButtonAndUnlocksThePhotosHalfASecondLater() {
		OpenStartScreen();
		Run("tap PlayButton");
		Assert.NotNull(Playing("SoundManager", "ui_startbutton_pressed"));
		Assert.True(CameraClips.IsPlaying("StartScreenCameraToCharacters"));
		Assert.True(Called("Facade.HideGUI(True)"));
		// The home button stays off while the camera is moving.
		Assert.False(HomeButtonTexture.enabled);

		// The photo tap comes in the middle of the camera move and is ignored.
		Run("tap PhotoAnton", "wait 0.2");
		Assert.Equal(Vector3.one, GameObject.Find("PhotoAnton").transform.localScale);

		Run("wait 1.5");
		Assert.False(CameraClips.isPlaying);
		Assert.True(HomeButtonTexture.enabled);
		// Half a second after the move ends, the button is enabled and almost fully faded in.
		Assert.True(HomeButtonTexture.color.a > 0.9f);
		Run("tap PhotoMac", "wait 0.1");
		Assert.True(GameObject.Find("PhotoMac").transform.localScale.x > 1.05f);
	}

	[Theory]
	[InlineData("tap HomeButtonHigh")]
	[InlineData("tap BackButton")]
	[InlineData("key escape")]
	public void BackReturnsTheCameraToThePlayButtonAndShowsTheNewsAgain(string back) {
		GoToPhotos();
		// Cleared so that the ShowGUI check only sees calls made after going back.
		Facade.Calls.Clear();
		Run(back);
		Assert.True(CameraClips.IsPlaying("StartScreenCameraToPlayButton"));
		Run("wait 1.2");
		Assert.True(Called("Facade.ShowGUI(True, False)"));
		Assert.False(HomeButtonTexture.enabled);
		// Once back at the play screen, the photos do not respond to taps any more.
		Run("wait 0.5", "tap PhotoAnton", "wait 0.2");
		Assert.Equal(Vector3.one, GameObject.Find("PhotoAnton").transform.localScale);
	}

	[Fact]
	public void EscapeQuitsFromThePlayScreenButNotWhileTheParentalLockShowsNorDuringACameraMove() {
		OpenStartScreen();
		ParentalLock.visible = true;
		// The key press is ignored while the lock is visible.
		Run("key escape");
		Assert.False(Host.QuitCalled);

		ParentalLock.visible = false;
		// Escape pressed 0.3 s into the move to the photos does nothing; the camera finishes at
		// the photos.
		Run("tap PlayButton", "wait 0.3", "key escape", "wait 2");
		Assert.False(CameraClips.isPlaying);
		Assert.True(HomeButtonTexture.enabled);

		// The first Escape goes back from the photos, and only the second one, on the play screen,
		// quits.
		Run("key escape", "wait 2", "key escape");
		Assert.True(Host.QuitCalled);
	}

	[Fact]
	public void AHomeButtonPressReleasedOutsideItDoesNothing() {
		GoToPhotos();
		// Screen point (512, 384) is away from the button, so lifting the finger there must not
		// count as a press.
		Run("down 0 HomeButtonHigh", "move 0 512 384", "up 0", "wait 0.5");
		Assert.True(HomeButtonTexture.enabled);
		Assert.False(CameraClips.isPlaying);
	}

	[Fact]
	public void ChoosingACustomerAnimatesItsPhotoAndFadesIntoTheSalonWithThatCustomer() {
		GoToPhotos();
		Run("tap PhotoHavanna", "wait 0.2");
		// The chosen photo grows, and the level changes between 1.7 s and 2.7 s after the tap.
		Assert.True(GameObject.Find("PhotoHavanna").transform.localScale.x > 1.05f);
		Run("wait 1.5");
		Assert.Equal("StartScreen", Application.loadedLevelName);
		Run("wait 1");
		Assert.Equal("Salon", Application.loadedLevelName);
		Assert.Equal("Havanna", SharedGameState.Instance.currentCharacterName);
		Assert.Equal("Havanna", SharedGameState.Instance.currentModel);
		// Choosing the customer also sets the character name, the model and the first haircut in
		// the shared state.
		Assert.Equal("havanna1", SharedGameState.Instance.currentHaircut);
		Assert.NotNull(GameObject.Find("SetupScene"));
	}

	[Theory]
	[InlineData("move 0 PhotoMac")]
	[InlineData("move 0 512 700")]
	public void DownOnOnePhotoAndUpElsewhereChoosesNothing(string move) {
		GoToPhotos();
		// Covers both cases: moving onto another photo and moving to empty screen.
		Run("down 0 PhotoAnton", move, "up 0", "wait 3");
		Assert.Equal("StartScreen", Application.loadedLevelName);
		Assert.Equal(Vector3.one, GameObject.Find("PhotoAnton").transform.localScale);
		Assert.Equal(Vector3.one, GameObject.Find("PhotoMac").transform.localScale);
	}

	[Theory]
	[InlineData("tap HomeButtonHigh")]
	[InlineData("key escape")]
	public void LeavingTheSalonOpensTheStartScreenStraightOnThePhotos(string leave) {
		GoToPhotos();
		Run("tap PhotoMac", "wait 4");
		Assert.Equal("Salon", Application.loadedLevelName);
		Facade.Calls.Clear();
		Run(leave, "wait 2");
		Assert.Equal("StartScreen", Application.loadedLevelName);
		Assert.True(HomeButtonTexture.enabled);
		// Coming back from the salon skips the play screen, and the photos answer at once.
		Assert.False(Called("Facade.ShowGUI(True, False)"));
		Run("tap PhotoAnton", "wait 2.5");
		Assert.Equal("Salon", Application.loadedLevelName);
		Assert.Equal("Anton", SharedGameState.Instance.currentCharacterName);
	}
}
