/*
 * Checks the tools table and the hair tools in the salon with scripted touches, and reads strand
 * values from the CharacterHolder. Salon loads the level directly after booting, which leaves the
 * table on page 3, where the camera holder is at x = −2. Take flicks the table page by page to the
 * one holding a tool, then taps the tool, and Down puts finger 0 on a strand point. The tests then
 * check the active tool in the shared state, the animations and sounds, and how the strands'
 * length, curl, frizz, wetness, foam and colour change.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tools table and the hair tools.
public class ToolsTests {
	Commands c;
	CharacterHolder holder;

	void Salon() {
		Game.Boot();
		c = new Commands(new StringWriter());
		c.Run("wait 1");
		// One wait comes before the load so that the boot has settled; one after it so that
		// SetupScene exists when it is looked up.
		Application.LoadLevel("Salon");
		c.Run("wait 1");
		holder = GameObject.Find("SetupScene").GetComponent<CharacterHolder>();
	}

	static float X(string name) {
		return GameObject.Find(name).transform.position.x;
	}

	static bool Playing(string name, string clip) {
		return GameObject.Find(name).animation.IsPlaying(clip);
	}

	static bool SoundPlaying(string clip) {
		return GameObject.Find("Sounds").GetComponentsInChildren<AudioSource>().Any(a => a.isPlaying && a.clip != null && a.clip.name == clip);
	}

	static Vector3 Point(Hair h, int i) {
		return h.transform.TransformPoint(h.p[i]);
	}

	ActiveTool Tool {
		get { return SharedGameState.Instance.activeTool; }
	}

	[Fact]
	public void FlicksMoveOnePageAndSlowDragsSnapToTheNearest() {
		Salon();
		// Page 3 at x = −2 holds the comb, the tool chosen at start.
		Assert.Equal(-2, X("CameraHolder"), 3);
		Assert.Equal(ActiveTool.kComb, Tool);
		GameObject marker = GameObject.Find("SelectedToolMarker");

		// A 400 px drag to the right in 0.15 s is a flick and moves exactly one page, from x = −2
		// to x = 0 (page 2). The page's camera tool shows no selection marker.
		c.Run("drag 0 300 140 700 140 0.15");
		c.Run("wait 2");
		Assert.Equal(0, X("CameraHolder"), 2);
		Assert.Equal(X("PaginationMarker2"), X("PaginationMarker"), 2);
		Assert.Equal(ActiveTool.kToolCamera, Tool);
		Assert.False(marker.activeSelf);

		// A short slow drag falls back to its page, a long one goes on to the nearest.
		c.Run("drag 0 500 140 600 140 1");
		c.Run("wait 2");
		Assert.Equal(0, X("CameraHolder"), 2);
		// An 800 px slow drag goes on to the nearest page, x = 2 (page 1), where the curler is
		// chosen and the marker sits on it.
		c.Run("drag 0 100 140 900 140 1");
		c.Run("wait 2");
		Assert.Equal(2, X("CameraHolder"), 2);
		Assert.Equal(ActiveTool.kCurl, Tool);
		Assert.True(marker.activeSelf);
		Assert.Equal(X("Tool_Curler"), marker.transform.position.x, 3);
	}

	[Fact]
	public void TappingAToolOrBucketChoosesItAndEachPageKeepsItsTool() {
		Salon();
		c.Run("tap Tool_Scissors");
		Assert.Equal(ActiveTool.kCut, Tool);
		// Choosing one tool plays the active clip on it and the inactive clip on the tool it
		// replaces.
		Assert.True(Playing("Tool_Scissors/ModelHolder", "ToolSelectionActive"));
		Assert.True(Playing("Tool_Comb/ModelHolder", "ToolSelectionInactive"));
		Assert.True(SoundPlaying("scissors_select"));
		Assert.Equal(X("Tool_Scissors"), X("SelectedToolMarker"), 3);

		// The opposite flick goes to page 4, at x = −4, where the colour buckets are.
		c.Run("drag 0 700 140 300 140 0.15");
		c.Run("wait 2");
		Assert.Equal(ActiveTool.kColor, Tool);
		c.Run("tap PaintBucket_Rainbow");
		Assert.Equal(Color.yellow, SharedGameState.Instance.activeColor);
		Assert.True(Playing("PaintBucket_Rainbow/tool_color_cap", "color_can_open"));
		Assert.True(Playing("PaintBucket_Red/tool_color_cap", "color_can_close"));
		// A second tap on the same bucket moves it on to another colour, from yellow to green.
		c.Run("tap PaintBucket_Rainbow");
		Assert.Equal(Color.green, SharedGameState.Instance.activeColor);

		// Back on page 3, the scissors are still chosen: each page keeps its own tool.
		c.Run("drag 0 300 140 700 140 0.15");
		c.Run("wait 2");
		Assert.Equal(ActiveTool.kCut, Tool);
	}

	[Fact]
	public void ScissorsDraggedOntoTheCustomerCutTheStrandsTheFingerCrosses() {
		Salon();
		float before = holder.hairs.Sum(h => h.length);
		Vector2 scissors = Camera.main.WorldToScreenPoint(GameObject.Find("Tool_Scissors").collider.bounds.center);
		c.Run("down 0 " + scissors.x + " " + scissors.y);
		c.Run("move 0 " + scissors.x + " 400");
		// The finger is dragged up off the tool to y = 400, then swept across the customer at y =
		// 545, from x = 320 to 720 in 20 px steps.
		for (int x = 320; x <= 720; x += 20) c.Run("move 0 " + x + " 545");
		Assert.Equal(ActiveTool.kCut, Tool);
		Assert.True(holder.hairs.Sum(h => h.length) < before - 0.5f);
		Assert.NotNull(GameObject.Find("HairCutoff"));
		c.Run("up 0");
		// The drag that started on the tool did not move the table.
		Assert.Equal(-2, X("CameraHolder"), 3);
	}

	[Fact]
	public void TheShowerHandleTakesNoDragFollowsTheFingerAndSwingsBackWhenLetGo() {
		Salon();
		c.Run("drag 0 700 140 300 140 0.15");
		c.Run("wait 2");
		GameObject handle = GameObject.Find("ShowerHandle");
		Vector2 grip = Camera.main.WorldToScreenPoint(handle.collider.bounds.center);
		c.Run("down 0 " + grip.x + " " + grip.y);
		// A vertical sweep in 25 px steps: the table does not page, and the handle keeps following
		// the finger.
		for (int y = 100; y <= 600; y += 25) c.Run("move 0 500 " + y);
		c.Run("wait 0.3");
		Assert.Equal(ActiveTool.kShower, Tool);
		Assert.Equal(-4, X("CameraHolder"), 2);
		Vector3 finger = FingerUtils.GetWorldPos(new Vector2(500, 600));
		Assert.True(Vector2.Distance(finger, handle.transform.position) < 0.05f);
		Assert.True(holder.toolSounds.shower.isPlaying);
		Assert.True(holder.hairs.Any(h => h.wetFactor > 0));

		c.Run("up 0");
		c.Run("wait 1");
		Assert.False(holder.toolSounds.shower.isPlaying);
		// One second after release, the handle has swung at least 0.3 below the point where it was
		// let go.
		Assert.True(handle.transform.position.y < finger.y - 0.3f);

		// At rest again, it can be taken a second time.
		c.Run("wait 4");
		// The wetness is summed before the second grab so that the test can see the shower wet the
		// hair again.
		float wet = holder.hairs.Sum(h => h.wetFactor);
		c.Run("down 0 ShowerHandle");
		for (int y = 100; y <= 600; y += 25) c.Run("move 0 500 " + y);
		Assert.True(holder.toolSounds.shower.isPlaying);
		Assert.True(holder.hairs.Sum(h => h.wetFactor) > wet);
		c.Run("up 0");
	}

	[Fact]
	public void ScissorsCutAtMostNumberOfCutoffsStrandsAFrame() {
		Salon();
		ToolImplementation scissors = holder.toolImplementations[(int)ActiveTool.kToolScissors];
		Vector3 from = FingerUtils.GetWorldPos(new Vector2(320, 545));
		Vector3 to = FingerUtils.GetWorldPos(new Vector2(720, 545));
		float[] before = holder.hairs.Select(h => h.length).ToArray();
		SharedGameState.Instance.numberOfCutoffs = 2;
		// Action is called directly with one frame's time, and numberOfCutoffs caps how many
		// strands the single call may shorten.
		scissors.Action(to, from, 1 / 60f);
		Assert.Equal(2, holder.hairs.Where((h, i) => h.length < before[i]).Count());

		SharedGameState.Instance.numberOfCutoffs = 99;
		scissors.Action(to, from, 1 / 60f);
		// This count is against the lengths from before the first call, so the two strands cut
		// earlier are included.
		Assert.True(holder.hairs.Where((h, i) => h.length < before[i]).Count() > 4);
	}

	// Chooses a tool or colour bucket as a user does: flicks the table to its page, then taps it.
	void Take(string name) {
		int page = GameObject.Find(name).transform.parent.GetComponent<ToolGroup>().groupIndex;
		// Turns the camera x back into a page number: x = −2 gives (4 + 2) / 2 = 3.
		int from = Mathf.RoundToInt((4 - X("CameraHolder")) / 2);
		for (int i = from; i != page; i += page > from ? 1 : -1) {
			// The right-to-left flick moves to the next higher page, and the left-to-right flick
			// to the next lower one.
			c.Run(page > from ? "drag 0 700 140 300 140 0.15" : "drag 0 300 140 700 140 0.15");
			c.Run("wait 2");
		}
		c.Run("tap " + name);
		c.Run("wait 0.5");
	}

	// Finger 0 goes down on the customer at point i of the strand, offset by (dx, dy) pixels, and stays
	// down for three frames more (the first only records where it is).
	void Down(Hair h, int i, float dx = 0, float dy = 0) {
		Vector2 at = Camera.main.WorldToScreenPoint(Point(h, i));
		c.Run("down 0 " + (at.x + dx) + " " + (at.y + dy));
		c.Run("wait 0.05");
	}

	[Fact]
	public void TheCombDrawsAStrandAlongWithTheFinger() {
		Salon();
		Take("Tool_Comb");
		Hair h = holder.hairs[22];
		Vector3 tip = Point(h, 3);
		Vector2 at = Camera.main.WorldToScreenPoint(tip);
		Down(h, 3);
		// 60 pixels to the screen's right, which is world -x.
		for (int i = 1; i <= 20; i++) c.Run("move 0 " + (at.x + 3 * i) + " " + at.y);
		Assert.True(Point(h, 3).x < tip.x - 0.05f);
		c.Run("up 0");
	}

	[Fact]
	public void TheCurlerAndFrizzerStyleAStrandAndTheStraightenerTakesFrizzOutBeforeCurl() {
		Salon();
		Hair h = holder.hairs[22];
		Take("Tool_Curler");
		Down(h, 1);
		// Held 0.5 s in all, the curler must raise curlFactor above 0.2; the frizzer then adds
		// frizz and leaves the curl as it was.
		c.Run("wait 0.5");
		c.Run("up 0");
		float curl = h.curlFactor;
		Assert.True(curl > 0.2f);
		Take("Tool_Frizzer");
		Down(h, 1);
		c.Run("wait 0.2");
		c.Run("up 0");
		float frizz = h.frizzFactor;
		Assert.True(frizz > 0.05f);
		Assert.Equal(curl, h.curlFactor);

		Take("Tool_Straightener");
		Down(h, 1);
		// After the first frames, the straightener has lowered the frizz but kept the curl; 0.5 s
		// later the frizz is zero and only then has the curl dropped.
		Assert.True(h.frizzFactor < frizz);
		Assert.Equal(curl, h.curlFactor);
		c.Run("wait 0.5");
		Assert.Equal(0, h.frizzFactor);
		Assert.True(h.curlFactor < curl);
		c.Run("up 0");
	}

	[Fact]
	public void TheBlowDryerBlowsTheStrandAwayAndDriesIt() {
		Salon();
		Hair h = holder.hairs[22];
		h.wetFactor = 0.5f;
		Take("Tool_BlowDryer");
		Vector3 tip = Point(h, 3);
		// Below the tip: it is blown up.
		Down(h, 3, 0, -40);
		c.Run("wait 0.5");
		Assert.True(Point(h, 3).y > tip.y + 0.02f);
		Assert.True(h.wetFactor < 0.45f);
		Assert.True(holder.toolSounds.blowDry.isPlaying);
		c.Run("up 0");
	}

	[Fact]
	public void ShampooFoamsAStrandAndTheTowelRubsTheFoamOff() {
		Salon();
		Hair h = holder.hairs[22];
		Take("Tool_Shampoo");
		Down(h, 3);
		c.Run("wait 0.3");
		c.Run("up 0");
		Assert.Single(h.shampooParticles);
		Assert.True(h.shampooFactor > 0);

		Take("Tool_Towel");
		Vector2 at = Camera.main.WorldToScreenPoint(Point(h, 3));
		Down(h, 3);
		// Ten moves of 2 px each rub the strand; afterwards the foam is gone and shampooFactor is
		// below zero.
		for (int i = 1; i <= 10; i++) c.Run("move 0 " + (at.x + 2 * i) + " " + at.y);
		Assert.Empty(h.shampooParticles);
		Assert.True(h.shampooFactor < 0);
		c.Run("up 0");
	}

	[Fact]
	public void TheShaverAndTheRazorShaveAtTheRootAndTheGrowerBringsTheStrandBack() {
		Salon();
		Hair a = holder.hairs[0], b = holder.hairs[23];
		Take("Tool_Shaver");
		Down(a, 0);
		c.Run("up 0");
		Assert.True(a.isShaved);
		// A shaved strand is left 0.08 long.
		Assert.Equal(0.08f, a.length, 3);
		Take("Tool_Razor");
		Down(b, 0);
		c.Run("up 0");
		Assert.True(b.isShaved);

		// A shaved strand regrows first (half a second), then lengthens.
		Take("Tool_Grower");
		Down(a, 1);
		// After 0.3 s the strand is still shaved at 0.08; by 0.8 s it has grown back and become
		// longer than 0.1.
		c.Run("wait 0.3");
		Assert.True(a.isShaved);
		Assert.Equal(0.08f, a.length, 3);
		c.Run("wait 0.5");
		Assert.False(a.isShaved);
		Assert.True(a.length > 0.1f);
		c.Run("up 0");
	}

	[Fact]
	public void ThePhotoBoothCameraClicksOnceATouchAndTheCustomerPullsAFace() {
		Salon();
		c.Run("drag 0 300 140 700 140 0.15");
		c.Run("wait 2");
		Assert.Equal(ActiveTool.kToolCamera, Tool);
		// Counts the camera sound sources that are playing on the Sounds object itself, not on its
		// children.
		System.Func<int> clicks = () => GameObject.Find("Sounds").GetComponents<AudioSource>().Count(a => a.isPlaying && a.clip != null && a.clip.name == "camera_action");
		Down(holder.hairs[22], 3);
		c.Run("wait 0.3");
		Assert.Equal(1, clicks());
		Assert.True(holder.character.animation.IsPlaying("photo_faces"));
		c.Run("up 0");
		Down(holder.hairs[22], 3);
		// A quick second touch, down and straight back up, still makes a second click.
		c.Run("up 0");
		Assert.Equal(2, clicks());
	}

	[Fact]
	public void TheSprayColoursThePartsNearTheFingerAndTheFoamOnThem() {
		Salon();
		Hair h = holder.hairs[22];
		Take("Tool_Shampoo");
		// The shampoo goes on first, so that the strand has foam for the spray to colour.
		Down(h, 3);
		c.Run("up 0");
		Color32 root = h.baseColor;
		Take("PaintBucket_Blue");
		Down(h, 3);
		c.Run("wait 1");
		c.Run("up 0");
		// The blue bucket's tip colour is (0.5, 0.6, 1).
		Assert.True(h.tipColor.b > 200 && h.tipColor.r < 140);
		// The spray changes the tip colour but leaves the root colour as it was.
		Assert.Equal(root, h.baseColor);
		Color foam = h.shampooParticles[0].shampooParticleSystem.GetComponent<MeshFilter>().mesh.colors[0];
		// Foam whitens the bucket's colour (0.1, 0.2, 0.8).
		Assert.True(foam.r < 0.95f && foam.b > foam.r + 0.1f);
	}
}
