/*
 * Runs the salon's hair code in a booted game. Each test opens the salon through OpenSalon and
 * advances time with Host.Step, which Wait counts as 60 frames a simulated second. The tests check
 * several things: how the strands are merged into one skinned mesh, how shipped and saved haircut
 * files map onto strands, how the eyes follow a held finger, and how limitLength and
 * ensureMinimumLength clamp a strand. Records reads a haircut file as back-to-back HairSaveData
 * records, and Near compares 2D points to within 1e-4.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class HairTests {
	// The salon as the start screen opens it for a customer (null: the default, Anton).
	static CharacterHolder OpenSalon(string model) {
		Game.Boot();
		if (model != null) {
			SharedGameState.Instance.setCharacterName(model);
			// The haircut name is the lower-cased model name plus 1, so "Mac" gives "mac1", the
			// same form as the shipped "HairCuts/anton1".
			SharedGameState.Instance.currentHaircut = model.ToLowerInvariant() + "1";
		}
		Application.LoadLevel("Salon");
		// The three frames let the scene's start-up code run before the holder is read; the
		// assertions that follow rely on the strands being merged and the haircut applied by then.
		for (int i = 0; i < 3; i++) Host.Step();
		return GameObject.Find("SetupScene").GetComponent<CharacterHolder>();
	}

	static void Wait(float seconds) {
		// Seconds are rounded to whole frames, so Wait(2.5f) runs 150 steps.
		for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++) Host.Step();
	}

	static List<HairSaveData> Records(byte[] bytes) {
		List<HairSaveData> records = new List<HairSaveData>();
		using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes))) {
			while (reader.PeekChar() >= 0) records.Add(HairSaveData.ReadFromBinary(reader));
		}
		return records;
	}

	static void Near(Vector2 expected, Vector2 actual) {
		Assert.True(Vector2.Distance(expected, actual) < 1e-4f, expected + " != " + actual);
	}

	[Fact]
	public void SalonOpensWithTheStrandsMergedAndTheHaircutLoaded() {
		CharacterHolder holder = OpenSalon(null);
		GameObject character = holder.character;
		int points = SharedGameState.Instance.numberOfPointsPerHair;

		// Anton: 24 front strands and 6 behind, in one mesh of two vertices a point.
		Assert.Equal(30, holder.hairCount);
		Mesh merged = holder.GetComponent<SkinnedMeshRenderer>().sharedMesh;
		// Each point of each strand gives two vertices; with, say, 10 points a strand, the 30
		// strands make 600 vertices.
		Assert.Equal(30 * points * 2, merged.vertexCount);
		Vector3[] vertices = merged.vertices;
		for (int i = 0; i < holder.hairCount; i++) {
			Hair hair = holder.hairs[i];
			Assert.False(hair.enabled);
			Assert.Null(hair.GetComponent<MeshFilter>());
			// All strands write into one shared vertex array, each starting at its own block; with
			// 10 points a strand, strand 2 starts at 2 × 10 × 2 = 40.
			Assert.Equal(i * points * 2, hair.customLineRenderer.indexOffset);
			Assert.Same(holder.hairs[0].customLineRenderer.vertices, hair.customLineRenderer.vertices);
			Assert.Equal(points, hair.lengthOfLineRenderer);
			// One vertex inside each strand's block is compared between the shared array and the
			// merged mesh.
			Assert.Equal(hair.customLineRenderer.vertices[i * points * 2 + 5], vertices[i * points * 2 + 5]);
		}
		Assert.False(GameObjectUtils.findChildNamed("HeadHairGroup", character).activeSelf);
		Assert.NotNull(GameObject.Find("TouchHandler"));

		// Every record of the shipped haircut is on its strand.
		List<HairSaveData> records = Records(((TextAsset)Resources.Load("HairCuts/anton1")).bytes);
		Assert.Equal(30, records.Count);
		foreach (HairSaveData record in records) {
			Hair hair = GameObjectUtils.findChildNamed(record.name, character).GetComponent<Hair>();
			// Length is compared to 4 decimal places, and only each record's tip point p[3] is
			// checked.
			Assert.Equal(record.length, hair.length, 4);
			Near(record.p[3], hair.p[3]);
		}

		// The customer comes in, then idles.
		Assert.True(character.animation.IsPlaying("enter"));
		// After 150 frames the enter animation is expected to have given way to idle1.
		Wait(2.5f);
		Assert.True(character.animation.IsPlaying("idle1"));
	}

	[Fact]
	public void TheEyesFollowAHeldFingerAndComeBackWhenItLifts() {
		OpenSalon(null);
		Wait(3);
		Transform eye = GameObject.Find("l_eyeball").transform;
		Vector3 rest = eye.position;
		// The finger is held half a world unit to the right of the eye's rest position, converted
		// to screen space; the eye must then shift right by more than 0.005 and less than 0.1.
		Host.FingerDown(0, Camera.main.WorldToScreenPoint(rest + new Vector3(0.5f, 0, 0)));
		Wait(2);
		float moved = eye.position.x - rest.x;
		Assert.True(moved > 0.005f && moved < 0.1f, "moved " + moved);
		Host.FingerUp(0);
		Wait(2);
		Assert.True(Vector3.Distance(rest, eye.position) < 0.005f, rest + " != " + eye.position);
	}

	[Fact]
	public void SavedHaircutLoadsBackEveryStrand() {
		CharacterHolder holder = OpenSalon("Mac");
		// Strand 3 gets its own curl, frizz and tip colour and a cut from point index 12, and
		// strand 0 is shaved, so these values must survive the round trip.
		Hair curled = holder.hairs[3];
		curled.curlFactor = 0.5f;
		curled.frizzFactor = 0.25f;
		curled.tipColor = new Color32(10, 200, 30, 255);
		curled.PlayHairCutoffFromIndex(12);
		holder.hairs[0].isShaved = true;

		// Setting showSaveButton comes before the "click Save" command, and the saved file is then
		// read from hair.txt under the persistent data path.
		GameObject.Find("Debug").GetComponent<SaveHair>().showSaveButton = true;
		new Commands(new StringWriter()).Run("click Save");
		byte[] bytes = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "hair.txt"));
		List<HairSaveData> saved = Records(bytes);
		Assert.Equal(holder.hairCount, saved.Count);

		// Every strand is reset to a straight shape 0.3 long with black colours, so any value that
		// matches its record afterwards must come from loading.
		foreach (Hair hair in holder.hairs) {
			hair.length = 0.3f;
			hair.p = new Vector2[] { Vector2.zero, new Vector2(0, 0.1f), new Vector2(0, 0.2f), new Vector2(0, 0.3f) };
			hair.curlFactor = hair.frizzFactor = 0;
			hair.tipColor = hair.baseColor = hair.centerColor1 = hair.centerColor2 = new Color32(0, 0, 0, 255);
			hair.isShaved = false;
		}
		// The saved bytes are registered under HairCuts/saved, which is where loading by the name
		// "saved" finds them.
		Host.RegisterAsset("HairCuts/saved", new TextAsset(bytes));
		SaveHair.LoadHaircutIntoCharacterHolder(holder, "saved");

		// Records are compared by index, which relies on the save writing the strands in holder
		// order; the name check catches a mismatch.
		for (int i = 0; i < holder.hairCount; i++) {
			Hair hair = holder.hairs[i];
			HairSaveData record = saved[i];
			Assert.Equal(record.name, hair.name);
			Assert.Equal(record.length, hair.length, 4);
			for (int k = 0; k < 4; k++) Near(record.p[k], hair.p[k]);
			Assert.Equal(record.tipColor, hair.tipColor);
			Assert.Equal(record.baseColor, hair.baseColor);
			Assert.Equal(record.centerColor1, hair.centerColor1);
			Assert.Equal(record.centerColor2, hair.centerColor2);
			Assert.Equal(record.curlFactor, hair.curlFactor);
			Assert.Equal(record.frizzFactor, hair.frizzFactor);
			Assert.Equal(record.isShaved, hair.isShaved);
		}
		Assert.Equal(0.5f, holder.hairs[3].curlFactor);
		Assert.Equal(new Color32(10, 200, 30, 255), holder.hairs[3].tipColor);
		Assert.True(holder.hairs[0].isShaved);
	}

	[Fact]
	public void LimitLengthKeepsEachPointAThirdOfTheLengthOnAtMost() {
		Hair hair = OpenSalon(null).hairs[0];
		hair.length = 0.6f;
		// With length 0.6 each segment may be 0.2 at most: p[1] at (0,-1) is pulled along its
		// direction to (0,-0.2), and each later point ends 0.2 from the one before.
		hair.p = new Vector2[] { Vector2.zero, new Vector2(0, -1), new Vector2(1, -1), new Vector2(1, -3) };
		hair.limitLength();
		Near(new Vector2(0, -0.2f), hair.p[1]);
		for (int i = 1; i < 4; i++) Assert.Equal(0.2f, Vector2.Distance(hair.p[i - 1], hair.p[i]), 4);
		// A point already close enough stays.
		hair.p[3] = hair.p[2] + new Vector2(0.1f, 0);
		hair.limitLength();
		Near(hair.p[2] + new Vector2(0.1f, 0), hair.p[3]);

		// Never longer than the strand's maximum (1.3 on the head), never shorter than a stub.
		hair.length = 5;
		hair.limitLength();
		Assert.Equal(1.3f, hair.length);
		hair.length = 0.01f;
		// ensureMinimumLength raises 0.01 to 0.08 and, with p[1] only 0.001 from the root, moves
		// it to a third of the new length, about 0.0267 below the root.
		hair.p[1] = new Vector2(0, -0.001f);
		hair.ensureMinimumLength();
		Assert.Equal(0.08f, hair.length);
		Near(new Vector2(0, -0.08f / 3), hair.p[1]);
	}
}
