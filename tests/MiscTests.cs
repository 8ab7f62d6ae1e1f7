/*
 * Checks the salon's surroundings and debug aids: street passers-by, the wall clock, the radio,
 * the frame counter, the finger marker, the toolbox tap and long-press events, and the TestLoad
 * loader. Most tests reach the salon the way a user does, through the start screen. All output
 * from Commands goes into one StringWriter, which tests search for log lines. The street test
 * steps the host frame by frame and tracks every object across frames in dictionaries.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The street, the clock, the radio and the debug helpers.
public class MiscTests {
	StringWriter log = new StringWriter();

	/// <summary>
	/// Play, then a customer photo, with waits long enough for the camera move and the fade into
	/// the salon to finish.
	/// </summary>
	Commands Salon() {
		Game.Boot();
		Commands c = new Commands(log);
		foreach (string line in new[] { "wait 1", "tap PlayButton", "wait 2", "tap PhotoAnton", "wait 3" }) c.Run(line);
		Assert.NotNull(GameObject.Find("SetupScene"));
		return c;
	}

	static bool Near(Vector2 a, Vector2 b) {
		return Vector2.Distance(a, b) < 0.01f;
	}

	static bool Near(Color a, Color b) {
		// Sums the absolute differences of the four channels, so the tolerance of 1e-4 covers all
		// channels together.
		return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b) + Mathf.Abs(a.a - b.a) < 1e-4f;
	}

	static Vector2 OnScreen(string name) {
		// Converting the Vector3 to Vector2 drops the screen depth.
		return Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
	}

	[Fact]
	public void StreetKeepsPassersByComingOneAFrameAcrossAndAway() {
		Salon();
		Transform street = GameObject.Find("OutdoorObjects").transform;
		Dictionary<OutdoorObject, Vector3> last = new Dictionary<OutdoorObject, Vector3>();
		Dictionary<OutdoorObject, int> age = new Dictionary<OutdoorObject, int>();
		int faded = 0, most = 0;
		HashSet<string> removed = new HashSet<string>(), cameAgain = new HashSet<string>();
		// Every object already on the street is recorded first, so that it is not counted as an
		// arrival in the first frame.
		foreach (Transform t in street) { last[t.GetComponent<OutdoorObject>()] = t.position; age[t.GetComponent<OutdoorObject>()] = 0; }
		// 3600 steps; each step moves an object speed/60, so these are 60 seconds of frames at
		// 1/60 s each.
		for (int frame = 0; frame < 60 * 60; frame++) {
			Host.Step();
			int added = 0;
			List<OutdoorObject> now = new List<OutdoorObject>();
			foreach (Transform t in street) now.Add(t.GetComponent<OutdoorObject>());
			Assert.True(now.Count <= 4);
			most = Mathf.Max(most, now.Count);
			foreach (OutdoorObject o in now) {
				Vector3 p = o.transform.position;
				// A passer-by going left must be mirrored with a negative x scale, and it takes
				// the z offset of its direction.
				Assert.Equal(o.goingLeft, o.transform.localScale.x < 0);
				Assert.Equal(o.goingLeft ? o.zOffsetLeft : o.zOffsetRight, p.z);
				// A newly seen object is recorded without movement checks; a prefab name seen
				// again after removal counts as having come back.
				if (!last.ContainsKey(o)) {
					added++; last[o] = p; age[o] = 0;
					if (removed.Contains(o.prefabName)) cameAgain.Add(o.prefabName);
					continue;
				}
				// The colour is refreshed every 0.2 s.
				if (++age[o] > 12) Assert.True(Near(SharedGameState.Instance.outdoorColor, o.mesh.renderer.material.color));
				float step = Vector3.Distance(p, last[o]);
				// Each frame an object either stands still or advances exactly speed/60, and it
				// never moves back against its direction.
				Assert.True(step < 1e-5f || Mathf.Abs(step - o.speed / 60f) < 1e-3f);
				Assert.True(o.goingLeft ? p.x > last[o].x - 1e-5f : p.x < last[o].x + 1e-5f);
				float toGo = Vector3.Distance(p, o.targetPosition);
				// Within 1 unit of its target, a passer-by with a sound plays it at a volume equal
				// to the distance left; for example, 0.25 to go means volume 0.25.
				if (o.soundClip.Length > 0 && toGo < 1) {
					Assert.Equal(toGo, o.GetComponent<AudioSource>().volume, 3);
					faded++;
				}
				last[o] = p;
			}
			Assert.True(added <= 1);
			// The keys are copied into a list because entries are removed inside the loop, which
			// the dictionary's own key enumerator would not allow.
			foreach (OutdoorObject o in new List<OutdoorObject>(last.Keys)) {
				// Only destroyed objects pass this check, since destroyed Unity objects compare
				// equal to null.
				if (o != null) continue;
				// Removed on passing the far spawn point.
				Assert.True(Mathf.Abs(last[o].x - o.targetPosition.x) <= o.speed / 60f + 1e-4f);
				removed.Add(o.prefabName);
				last.Remove(o);
			}
		}
		// Every passer-by crosses, is removed and comes again.
		Assert.Equal(4, cameAgain.Count);
		Assert.True(faded > 0 && most == 4);
	}

	[Fact]
	public void ClockShowsLocalTimeAndTintsOutside() {
		Commands c = Salon();
		Clock clock = GameObject.Find("Clock").GetComponent<Clock>();
		// The arms are reset so that the test checks angles the clock itself sets again within the
		// 1.1 s wait.
		clock.hoursArm.transform.rotation = Quaternion.identity;
		clock.minutesArm.transform.rotation = Quaternion.identity;
		c.Run("wait 1.1");
		System.DateTime t = System.DateTime.Now;
		float hours = t.Hour % 12 + t.Minute / 60f + t.Second / 3600f;
		// 30° per hour on a 12-hour face: at 14:30:00, hours = 2.5 and the arm must be at 75°. The
		// difference is wrapped into [−180, 180) before the 0.1° check.
		Assert.True(Mathf.Abs(((hours * 30 - clock.hoursArm.transform.eulerAngles.z) % 360 + 540) % 360 - 180) < 0.1f);
		float minuteOff = ((t.Minute * 6 - clock.minutesArm.transform.eulerAngles.z) % 360 + 540) % 360 - 180;
		// The minute arm turns 6° per minute. One extra 6° offset is accepted only in the first
		// two seconds of a minute, when the minute may have changed during the wait.
		Assert.True(Mathf.Abs(minuteOff) < 0.1f || (t.Second < 2 && Mathf.Abs(minuteOff + 6) < 0.1f));
		// The day falls into eight 3-hour blocks, each with its own colour; at 14:00 the index is
		// 14 / 3 = 4.
		Color block = clock.colors[t.Hour / 3];
		Color walls = clock.outdoorWalls.renderer.material.color;
		// (Unless a new 3-hour block began since the salon opened: then it is fading.)
		Assert.True(Near(block, walls) || t.AddSeconds(-6).Hour / 3 != t.Hour / 3);
		// The sign, the outside objects and the shared outdoorColor must all match the wall
		// colour, so all the outdoor tinting uses one value.
		Assert.Equal(walls, clock.outsideSign.renderer.material.color);
		Assert.Equal(walls, clock.outsideObjects.renderer.material.color);
		Assert.Equal(walls, SharedGameState.Instance.outdoorColor);
	}

	[Fact]
	public void RadioTapStartsAndStopsItsMusic() {
		Commands c = Salon();
		AudioSource music = GameObject.Find("Radio").audio;
		Assert.False(music.isPlaying);
		c.Run("tap Radio");
		// The music is only checked after 5 s; stopping, on the other hand, must take effect on
		// the very tap.
		c.Run("wait 5");
		Assert.True(music.isPlaying);
		c.Run("tap Radio");
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void DebugHelpersInTheSalon() {
		Commands c = Salon();
		// The frame-counter text matches the host's fixed 60 frames per second.
		Assert.Equal("60.0", GameObject.Find("FPS").guiText.text);
		c.Run("tap 300 200");
		// The marker must follow the tap to within 0.01 px on screen and sit at z = 0.
		Assert.True(Near(new Vector2(300, 200), OnScreen("FingerMarker")));
		Assert.Equal(0, GameObject.Find("FingerMarker").transform.position.z, 4);
		c.Run("tap ColliderButton");
		Assert.Contains("hello!", log.ToString());
	}

	[Fact]
	public void ToolboxTapAndLongPressTellHandlersAndSendTheFinger() {
		Commands c = Salon();
		GameObject button = GameObject.Find("ColliderButton");
		Probe probe = button.AddComponent<Probe>();
		TBComponent told = null;
		// Both handlers write to the same local variable, so each check shows which component
		// raised the last event.
		button.GetComponent<TBTap>().OnTap += s => told = s;
		button.GetComponent<TBLongPress>().OnLongPress += s => told = s;
		Vector2 at = OnScreen("ColliderButton");
		c.Run("tap ColliderButton");
		Assert.Same(button.GetComponent<TBTap>(), told);
		// The button also sends a message to its own object's components, and Probe records the
		// finger index and the position it was given.
		Assert.Equal("OnTap 0 " + at, probe.got);
		c.Run("down 0 ColliderButton");
		// Holding for 1.2 s raises a long press while the finger is still down; it is lifted only
		// afterwards.
		c.Run("wait 1.2");
		Assert.Same(button.GetComponent<TBLongPress>(), told);
		Assert.Equal("OnLongPress 0 " + at, probe.got);
		c.Run("up 0");
	}

	/// <summary>
	/// Records the last tap or long-press message as one string so that the test can compare it
	/// with the expected text.
	/// </summary>
	class Probe : MonoBehaviour {
		public string got;
		void OnTap(TBTap s) { got = "OnTap " + s.FingerIndex + " " + s.FingerPos; }
		void OnLongPress(TBLongPress s) { got = "OnLongPress " + s.FingerIndex + " " + s.FingerPos; }
	}

	[Fact]
	public void TestLoadButtonOpensTestLoadOnceWhichLoadsTheNextTestCustomer() {
		Commands c = Salon();
		int model = SharedGameState.Instance.testModel;
		// Two full presses with no wait between them, yet the log must show exactly one load of
		// TestLoad.
		foreach (string press in new[] { "down 0 TestLoadButton", "up 0", "down 0 TestLoadButton", "up 0", "wait 1" }) c.Run(press);
		Assert.NotNull(GameObject.Find("TestLoad"));
		Assert.Single(log.ToString().Split('\n'), l => l.Contains("loading: TestLoad"));

		// The logo sits at the top left with its padding (scaled from 320 px wide).
		Assert.True(Near(new Vector2(32, 768 - 32), OnScreen("Logo")));
		GUITexture label = GameObject.Find("LoadingLabel").guiTexture;
		LocalizedGUITexture localized = label.GetComponent<LocalizedGUITexture>();
		// The system language's texture, and the inset takes its size.
		int i = System.Array.IndexOf(localized.languages, Application.systemLanguage.ToString());
		Assert.Same(localized.textures[i], label.texture);
		// The inset keeps its (−128, −32) corner but takes the chosen texture's width and height.
		Assert.Equal(new Rect(-128, -32, label.texture.width, label.texture.height), label.pixelInset);

		// About 4.5 s after the load started, the loader is still up; after 2 more seconds it has
		// passed the 5 s mark.
		c.Run("wait 3.5");
		Assert.NotNull(GameObject.Find("TestLoad"));
		c.Run("wait 2");
		// Test customers cycle through four: from model 3 the next one is 0, and even numbers give
		// the first customer, odd numbers the second.
		int next = (model + 1) % 4;
		Assert.Equal(next, SharedGameState.Instance.testModel);
		Assert.Equal(next % 2 == 0 ? "Havanna" : "Mac", SharedGameState.Instance.currentModel);
		Assert.NotNull(GameObject.Find("SetupScene"));
	}

	[Fact]
	public void TestLoadWithoutStartMenuGoesToTheStartScreen() {
		Commands c = Salon();
		int model = SharedGameState.Instance.testModel;
		Application.LoadLevel("TestLoad");
		Host.Step();
		// Set after one frame, so the component's start has already run, but well before the 5 s
		// delay is over.
		GameObject.Find("TestLoad").GetComponent<TestLoad>().startMenu = false;
		c.Run("wait 7");
		Assert.Contains("loading: StartScreen", log.ToString());
		Assert.Equal(model, SharedGameState.Instance.testModel);
	}
}
