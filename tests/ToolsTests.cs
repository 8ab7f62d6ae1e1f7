using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tools table and the hair tools (issue 5).
public class ToolsTests {
	Commands c;
	CharacterHolder holder;

	void Salon() {
		Game.Boot();
		c = new Commands(new StringWriter());
		c.Run("wait 1");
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
		Assert.Equal(-2, X("CameraHolder"), 3);
		Assert.Equal(ActiveTool.kComb, Tool);
		GameObject marker = GameObject.Find("SelectedToolMarker");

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
		Assert.True(Playing("Tool_Scissors/ModelHolder", "ToolSelectionActive"));
		Assert.True(Playing("Tool_Comb/ModelHolder", "ToolSelectionInactive"));
		Assert.True(SoundPlaying("scissors_select"));
		Assert.Equal(X("Tool_Scissors"), X("SelectedToolMarker"), 3);

		c.Run("drag 0 700 140 300 140 0.15");
		c.Run("wait 2");
		Assert.Equal(ActiveTool.kColor, Tool);
		c.Run("tap PaintBucket_Rainbow");
		Assert.Equal(Color.yellow, SharedGameState.Instance.activeColor);
		Assert.True(Playing("PaintBucket_Rainbow/tool_color_cap", "color_can_open"));
		Assert.True(Playing("PaintBucket_Red/tool_color_cap", "color_can_close"));
		c.Run("tap PaintBucket_Rainbow");
		Assert.Equal(Color.green, SharedGameState.Instance.activeColor);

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
		for (int x = 320; x <= 720; x += 20) c.Run("move 0 " + x + " 545");
		Assert.Equal(ActiveTool.kCut, Tool);
		Assert.True(holder.hairs.Sum(h => h.length) < before - 0.5f);
		Assert.NotNull(GameObject.Find("HairCutoff"));
		c.Run("up 0");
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
		Assert.True(handle.transform.position.y < finger.y - 0.3f);

		// At rest again, it can be taken a second time.
		c.Run("wait 4");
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
		scissors.Action(to, from, 1 / 60f);
		Assert.Equal(2, holder.hairs.Where((h, i) => h.length < before[i]).Count());

		SharedGameState.Instance.numberOfCutoffs = 99;
		scissors.Action(to, from, 1 / 60f);
		Assert.True(holder.hairs.Where((h, i) => h.length < before[i]).Count() > 4);
	}

	[Fact]
	public void TheStraightenerTakesFrizzOutBeforeCurl() {
		Salon();
		Hair h = holder.hairs[0];
		h.curlFactor = 0.5f;
		h.frizzFactor = 0.1f;
		ToolImplementation straightener = holder.toolImplementations[(int)ActiveTool.kToolStraightener];
		for (int i = 0; i < 6; i++) straightener.Action(Point(h, 1), Point(h, 1), 1 / 60f);
		Assert.Equal(0.04f, h.frizzFactor, 3);
		Assert.Equal(0.5f, h.curlFactor, 3);
		for (int i = 0; i < 30; i++) straightener.Action(Point(h, 1), Point(h, 1), 1 / 60f);
		Assert.Equal(0, h.frizzFactor);
		Assert.True(h.curlFactor < 0.5f);
	}

	[Fact]
	public void TheGrowerFirstRegrowsAShavedStrandThenLengthensIt() {
		Salon();
		Hair h = holder.hairs[0];
		ToolImplementation shaver = holder.toolImplementations[(int)ActiveTool.kToolShaver];
		shaver.Action(Point(h, 0), Point(h, 0), 1 / 60f);
		Assert.True(h.isShaved);
		ToolImplementation grower = holder.toolImplementations[(int)ActiveTool.kToolGrower];
		for (int i = 0; i < 20; i++) grower.Action(Point(h, 1), Point(h, 1), 1 / 60f);
		Assert.True(h.isShaved);
		Assert.Equal(0.08f, h.length, 3);
		for (int i = 0; i < 30; i++) grower.Action(Point(h, 1), Point(h, 1), 1 / 60f);
		Assert.False(h.isShaved);
		Assert.True(h.length > 0.1f);
	}

	[Fact]
	public void TheSprayPaintsThePartsNearTheFingerAndTheFoamOnThem() {
		Salon();
		Hair h = holder.hairs[0];
		holder.toolImplementations[(int)ActiveTool.kToolShampoo].Action(Point(h, 3), Point(h, 3), 1 / 60f);
		c.Run("wait 0.1");
		Color32 root = h.baseColor;
		SharedGameState.Instance.activeTipColor = Color.blue;
		SharedGameState.Instance.activeColor = Color.blue;
		ToolImplementation spray = holder.toolImplementations[(int)ActiveTool.kToolMakeup];
		for (int i = 0; i < 30; i++) spray.Action(Point(h, 3), Point(h, 3), 1 / 60f);
		Assert.True(h.tipColor.b > 200 && h.tipColor.r < 60);
		Assert.Equal(root, h.baseColor);
		Color foam = h.shampooParticles[0].shampooParticleSystem.GetComponent<MeshFilter>().mesh.colors[0];
		Assert.True(foam.r < 0.95f && foam.b > 0.99f);
	}
}
