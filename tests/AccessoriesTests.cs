/*
 * Drives the salon's accessory page with scripted touches and checks how accessories are taken,
 * placed, moved, scaled, dropped and removed. Each test boots the game, loads the salon and drags
 * the table to a page through GoTo. Coordinates are computed in world space and projected to
 * screen pixels, then sent as text commands to Commands. The static helpers Run, ScreenPoint,
 * OpenSalon and GoTo are public so that other tests can reuse them. The fields hold the current
 * command runner, the AccessoryBox component and the last screen position of finger 0, which Down
 * and MoveTo keep up to date.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Decorating the customer by touches on the salon's accessory page (table page 0).
public class AccessoriesTests {
	Commands commands;
	Accessories box;
	Vector2 finger;

	/// <summary>
	/// Formats with the invariant culture so that fractional pixel values always use '.' as the
	/// decimal separator, whatever the machine's locale.
	/// </summary>
	public static void Run(Commands commands, string format, params object[] args) {
		commands.Run(string.Format(CultureInfo.InvariantCulture, format, args));
	}

	public static Vector2 ScreenPoint(Vector3 world) {
		// The depth in s.z is dropped, so two points on the same screen ray give the same result.
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		return new Vector2(s.x, s.y);
	}

	// The salon, as the example starts it, on the given page of the table.
	public static Commands OpenSalon(int page, TextWriter output) {
		// The boot comes first so the game state exists before the level loads; one Host.Step lets
		// the loaded scene start before any command runs.
		Game.Boot();
		Application.LoadLevel("Salon");
		Host.Step();
		Commands commands = new Commands(output);
		commands.Run("wait 1");
		GoTo(commands, page);
		return commands;
	}

	// Drags the table along its planes until the camera rests on the page.
	public static void GoTo(Commands commands, int page) {
		Transform holder = GameObject.Find("CameraHolder").transform;
		// The table's pages sit 2 world units apart along x, and page n puts the camera at x = 4 −
		// 2n: page 0 is x = 4 and page 3 is x = −2.
		float z = GameObject.Find("ToolGroup0/TablePlane").transform.position.z, target = 4 - 2 * page;
		// At most six drags are made; if the camera is still more than 0.01 from the target, the
		// assertion after the loop fails.
		for (int i = 0; i < 6 && Mathf.Abs(holder.position.x - target) > 0.01f; i++) {
			// From beside the page's things, by about the way to go.
			float x = holder.position.x, d = Mathf.Clamp(0.6f * (target - x), -1.6f, 1.6f), from = x + Mathf.Sign(d) * 0.85f;
			Vector2 a = ScreenPoint(new Vector3(from, 1, z)), b = ScreenPoint(new Vector3(from - d, 1, z));
			Run(commands, "drag 0 {0} {1} {2} {3} 0.5", a.x, a.y, b.x, b.y);
			commands.Run("wait 2");
		}
		// Precision 2 compares the values rounded to two decimals.
		Assert.Equal(target, holder.position.x, 2);
	}

	void Open(int page) {
		commands = OpenSalon(page, TextWriter.Null);
		box = GameObject.Find("AccessoryBox").GetComponent<Accessories>();
	}

	void Down(Vector3 world) {
		// Remembered so that MoveTo can steer the same finger from where it went down.
		finger = ScreenPoint(world);
		Run(commands, "down 0 {0} {1}", finger.x, finger.y);
	}

	// Moves the finger, frame by frame, until the dragged accessory is over the target.
	void MoveTo(GameObject accessory, Vector3 target) {
		for (int i = 0; i < 40; i++) {
			target.z = accessory.transform.position.z;
			finger += 0.5f * (ScreenPoint(target) - ScreenPoint(accessory.transform.position));
			Run(commands, "move 0 {0} {1}", finger.x, finger.y);
		}
	}

	/// <summary>
	/// Takes the item currently shown in the group's slot, drops it over target, and waits half a
	/// second so that it has settled and been parented before the caller checks it.
	/// </summary>
	GameObject Place(int group, Vector3 target) {
		GameObject accessory = box.accessoryGroups[group].currentGameObject;
		Down(accessory.transform.position);
		MoveTo(accessory, target);
		commands.Run("up 0");
		commands.Run("wait 0.5");
		return accessory;
	}

	static Vector3 At(string name) {
		return GameObject.Find(name).transform.position;
	}

	static Vector3 StrandPoint(Hair hair, int index) {
		return hair.transform.TransformPoint(hair.customLineRenderer.m_Points[index].position);
	}

	[Fact]
	public void AHatTakenFromItsSlotGrowsAndStaysOnTheHeadAndTheSlotRefills() {
		Open(0);
		AccessoryGroup hats = box.accessoryGroups[0];
		GameObject hat = hats.currentGameObject;
		float tableScale = hat.transform.localScale.x;
		Down(hat.transform.position);
		AudioSource[] sources = GameObject.Find("SoundManager").GetComponents<AudioSource>();
		Assert.Contains(sources, s => s.isPlaying && s.clip.name.StartsWith("deco_take_"));
		MoveTo(hat, At("HatsCollider"));
		// In front of the camera, above the finger.
		Vector3 seen = Camera.main.WorldToScreenPoint(hat.transform.position);
		Assert.True(seen.z > 0 && seen.y > finger.y);
		Assert.True(hat.GetComponent<Accessory>().didLeaveTable);
		Assert.True(hat.transform.localScale.x > tableScale);
		commands.Run("up 0");
		commands.Run("wait 1");
		Assert.Equal(GameObject.Find("HatsCollider").transform, hat.transform.parent);
		// Only the hat has been spawned onto the customer; the slot's replacement does not count
		// in spawnedAccessories.
		Assert.Equal(new object[] { hat }, box.spawnedAccessories.ToArray());
		// The slot has already shown its next prefab, so the group cycles on as soon as one item
		// is taken.
		Assert.Equal("hat_party(Clone)", hats.currentGameObject.name);
	}

	[Fact]
	public void AnAccessoryDroppedOnAStrandFollowsIt() {
		Open(0);
		CharacterHolder holder = GameObject.Find("SetupScene").GetComponent<CharacterHolder>();
		// One on a strand in front, one on the tip of a strand at the back.
		Hair strand = System.Array.FindLast(holder.hairs, h => !h.isBackHair), back = System.Array.Find(holder.hairs, h => h.isBackHair);
		// The first accessory goes on the middle vertex of a front strand and the second on the
		// last vertex of the back strand.
		GameObject[] placed = { Place(2, StrandPoint(strand, strand.customLineRenderer.vertexCount / 2)), Place(2, StrandPoint(back, back.customLineRenderer.vertexCount - 1)) };
		Assert.Equal(back.transform, placed[1].transform.parent);
		// The customer goes along with the table to the comb's page, and each with its strand; the
		// comb then draws the back strand 60 pixels aside.
		GoTo(commands, 3);
		// Twenty moves of 3 px each make the 60 px comb drag named above.
		Vector2 at = ScreenPoint(back.transform.TransformPoint(back.p[1]));
		Run(commands, "down 0 {0} {1}", at.x, at.y);
		for (int i = 1; i <= 20; i++) Run(commands, "move 0 {0} {1}", at.x + 3 * i, at.y);
		commands.Run("up 0");
		foreach (GameObject placedOne in placed) {
			Hair hair = placedOne.transform.parent.GetComponent<Hair>();
			Accessory accessory = placedOne.GetComponent<Accessory>();
			// Each placed accessory must be registered with the strand it is parented to, and must
			// sit within 0.12 of that strand's point at its pointIndex. Vector2.Distance ignores
			// z, so depth offsets do not count.
			Assert.Contains(accessory, hair.accessories);
			Vector3 point = StrandPoint(hair, accessory.pointIndex);
			Assert.InRange(Vector2.Distance(placedOne.transform.position, point), 0, 0.12f);
		}
	}

	[Fact]
	public void ReleasedAwayFromTheCustomerOrTappedItFallsAndIsRemoved() {
		Open(0);
		AccessoryGroup group = box.accessoryGroups[2];
		// (5, 1.3, 0) lies off the customer, so the bow falls after release; after it was taken,
		// the slot moves on to the flower.
		GameObject bow = Place(2, new Vector3(5, 1.3f, 0));
		GameObject flower = group.currentGameObject;
		Assert.Equal("flower_daisy(Clone)", flower.name);
		Vector2 p = ScreenPoint(flower.transform.position);
		// Held 0.1 s: a tap, under the 0.2 s that makes a drag.
		Run(commands, "tap {0} {1}", p.x, p.y);
		commands.Run("wait 1");
		// Destroyed Unity objects compare equal to null, which is how these checks see removal.
		Assert.True(bow == null);
		Assert.True(flower == null);
		Assert.Empty(box.spawnedAccessories);
		// After the bow and the flower, the slot has moved on to a third prefab.
		Assert.Equal("clip_star(Clone)", group.currentGameObject.name);
	}

	[Fact]
	public void TwoFingersScaleAndTurnItWithinItsLimitsAndTheTableTakesItBack() {
		Open(0);
		GameObject glasses = box.accessoryGroups[1].currentGameObject;
		AccessoryHolder limits = glasses.GetComponent<AccessoryHolder>();
		Down(glasses.transform.position);
		MoveTo(glasses, At("FaceCollider"));
		// Finger 1 starts 100 px to the right of finger 0, and its move to 400 px away stretches
		// the gap fourfold, which pushes the scale up to maxAccessoryScale.
		Run(commands, "down 1 {0} {1}", finger.x + 100, finger.y);
		Run(commands, "move 1 {0} {1}", finger.x + 400, finger.y);
		Assert.Equal(limits.maxAccessoryScale, glasses.transform.localScale.x, 3);
		// The gap drops to 20 px, a fifth of the starting 100 px, which clamps the scale at
		// minAccessoryScale. The pair also turns from horizontal to vertical, so the z angle
		// changes.
		Run(commands, "move 1 {0} {1}", finger.x, finger.y + 20);
		Assert.Equal(limits.minAccessoryScale, glasses.transform.localScale.x, 3);
		// The expression wraps the angle into [−180, 180). With precision 0, the check fails only
		// when the wrapped angle rounds to 0, so the turn must be at least half a degree.
		Assert.NotEqual(0, (glasses.transform.eulerAngles.z % 360 + 540) % 360 - 180, 0);
		commands.Run("up 1");
		// While finger 0 still holds the glasses, finger 1 touches the table at world x = 4.8;
		// after both fingers lift, the glasses are gone.
		Vector2 table = ScreenPoint(new Vector3(4.8f, 1, GameObject.Find("ToolGroup0/TablePlane").transform.position.z));
		Run(commands, "down 1 {0} {1}", table.x, table.y);
		commands.Run("up 1");
		commands.Run("up 0");
		commands.Run("wait 1");
		Assert.True(glasses == null);
		Assert.Empty(box.spawnedAccessories);
	}

	[Fact]
	public void APlacedAccessoryCanBeMovedAgainAndTheLastMovedIsInFront() {
		Open(0);
		GameObject hat = Place(0, At("HatsCollider"));
		GameObject glasses = Place(1, At("FaceCollider"));
		Assert.Equal(GameObject.Find("face").transform, glasses.transform.parent);
		Assert.True(glasses.GetComponent<Accessory>().zOffset > hat.GetComponent<Accessory>().zOffset);
		// The touch lands 0.15 above the hat's pivot so that it hits the hat rather than the
		// glasses placed over the face.
		Down(hat.transform.position + new Vector3(0, 0.15f, 0));
		MoveTo(hat, At("NeckCollider"));
		commands.Run("up 0");
		commands.Run("wait 1");
		Assert.Equal(GameObject.Find("NeckCollider").transform, hat.transform.parent);
		// Moving the hat again sends it to the end of spawnedAccessories, so the list keeps the
		// order of the last move, and the hat's zOffset now exceeds the glasses'.
		Assert.Equal(new object[] { glasses, hat }, box.spawnedAccessories.ToArray());
		Assert.True(hat.GetComponent<Accessory>().zOffset > glasses.GetComponent<Accessory>().zOffset);
	}

	[Fact]
	public void AtMostFiftyStayAndTheOldestGoesFirst() {
		Open(0);
		GameObject first = Place(1, At("FaceCollider"));
		GameObject second = Place(1, At("FaceCollider"));
		// 2 + 49 = 51 placements, one over the limit of 50, so only the first one is evicted.
		for (int i = 0; i < 49; i++) Place(1, At("FaceCollider"));
		commands.Run("wait 1");
		Assert.Equal(50, box.spawnedAccessories.Count);
		Assert.True(first == null);
		Assert.Equal(second, box.spawnedAccessories[0]);
	}

	[Fact]
	public void CuttingTheStrandBelowAnAccessoryMakesItFall() {
		Open(0);
		CharacterHolder holder = GameObject.Find("SetupScene").GetComponent<CharacterHolder>();
		Hair strand = System.Array.Find(holder.hairs, h => !h.isBackHair);
		// The bow goes on the second-to-last vertex, far from the cut made near the root later in
		// this test.
		GameObject bow = Place(2, StrandPoint(strand, strand.customLineRenderer.vertexCount - 2));
		Hair hair = bow.transform.parent.GetComponent<Hair>();
		GoTo(commands, 3);
		// Every tool in ToolGroup3 whose toolId is kToolScissors gets tapped, so the scissors are
		// active before the cut.
		foreach (Tool tool in GameObject.Find("ToolGroup3").GetComponentsInChildren<Tool>()) {
			if (tool.toolId != ActiveTool.kToolScissors) continue;
			Vector2 t = ScreenPoint(tool.collider.bounds.center);
			Run(commands, "tap {0} {1}", t.x, t.y);
		}
		// Across the strand's first segment, near the root.
		Vector2 cut = Vector2.Lerp(hair.p[0], hair.p[1], 0.5f), across = new Vector2(hair.p[1].y - hair.p[0].y, hair.p[0].x - hair.p[1].x).normalized * 0.15f;
		Vector2 a = ScreenPoint(hair.transform.TransformPoint(cut - across)), b = ScreenPoint(hair.transform.TransformPoint(cut + across));
		Run(commands, "drag 0 {0} {1} {2} {3} 0.3", a.x, a.y, b.x, b.y);
		commands.Run("wait 1");
		Assert.True(bow == null);
		Assert.Empty(box.spawnedAccessories);
	}
}
