/*
 * Writes the setup scene character's hair settings to a binary file, and reads the same record
 * layout back from a resources asset onto a character's hairs by name. Each record is one
 * HairSaveData, read or written in sequence. Loading copies its fields onto the matching Hair,
 * alternates the line renderer's flipped flag, caps curl and frizz, and refreshes the hair. A
 * debug GUI button saves when showSaveButton is set.
 */
using UnityEngine;
using System.IO;

public class SaveHair : MonoBehaviour
{
	public bool showSaveButton;

	void OnGUI ()
	{
		if (showSaveButton) {
			// Button at 10,10, 100 by 30 pixels, drawn only while the flag is set.
			if (GUI.Button (new Rect (10, 10, 100, 30), "Save")) {
				Debug.Log("Saving.");
				SaveHaircut ();
			}
		}
	}

	public static void LoadHaircutIntoCharacterHolder (CharacterHolder characterHolder, string haircutName)
	{
		// Read from the resources asset HairCuts/ followed by the given name.
		TextAsset textAsset = Resources.Load ("HairCuts/" + haircutName) as TextAsset;
		Stream stream = new MemoryStream (textAsset.bytes);
		BinaryReader reader = new BinaryReader (stream);
		using (reader) {
			int index = 0;
			// Up to the end of the stream; the bytes are not text, so none is decoded to find it.
			while (reader.BaseStream.Position < reader.BaseStream.Length) {
				HairSaveData saveData = HairSaveData.ReadFromBinary (reader);
				// A record is consumed even when no hair matches its name, so later records stay
				// aligned; unmatched records are skipped.
				GameObject hairObject = GameObjectUtils.findChildNamed(saveData.name, characterHolder.character);
				if (hairObject != null) {
					Hair hair = (Hair)hairObject.GetComponent ("Hair");
					if (hair != null) {
						hair.p = saveData.p;
						hair.tipColor = saveData.tipColor;
						hair.baseColor = saveData.baseColor;
						hair.centerColor1 = saveData.centerColor1;
						hair.centerColor2 = saveData.centerColor2;
						hair.curlFactor = saveData.curlFactor;
						hair.frizzFactor = saveData.frizzFactor;
						hair.length = saveData.length;
						hair.isShaved = saveData.isShaved;

						// index counts only hairs actually updated, so the first is flipped, the
						// second not, and so on; record order decides which.
						if (index%2 == 0){
							hair.customLineRenderer.flipped = true;
						}
						else {
							hair.customLineRenderer.flipped = false;	
						}
						index ++;
						hair.ensureMinimumLength();
						hair.limitLength();
						// Both values are capped at 0.96 after loading.
						if (hair.curlFactor > 0.96f) {
							hair.curlFactor = 0.96f;
						}
						if (hair.frizzFactor > 0.96f) {
							hair.frizzFactor = 0.96f;
						}
						hair.updateCurlFactor ();
						hair.UpdateColors ();
						hair.UpdatePositions ();

					}
				}
			}
		}
		// The holder is reloaded once, after all records.
		characterHolder.ReloadData ();
	}

	void SaveHaircut ()
	{
		// Each save replaces hair.txt in the persistent data path.
		string pathToSave = Application.persistentDataPath + "/hair.txt";
		Debug.Log(pathToSave);

		FileInfo file = new FileInfo(pathToSave);
		if (file.Exists) {
			Debug.Log("File exists. Deleting.");
			file.Delete();
		}

		using (BinaryWriter writer = new BinaryWriter(File.Open(pathToSave, FileMode.Create))) {
			GameObject setupGo = GameObject.Find("SetupScene");
			CharacterHolder setupCharacter = (CharacterHolder)setupGo.GetComponent("CharacterHolder");
			// Reloaded before hairs and hairCount are read.
			setupCharacter.ReloadData();
			for (int index = 0; index < setupCharacter.hairCount; index++) {
				Hair currentHair = setupCharacter.hairs [index];
				HairSaveData saveData = new HairSaveData ();
				saveData.name = currentHair.transform.name;
				saveData.length = currentHair.length;
				saveData.p = currentHair.p;
				saveData.baseColor = currentHair.baseColor;
				saveData.tipColor = currentHair.tipColor;
				saveData.centerColor1 = currentHair.centerColor1;
				saveData.centerColor2 = currentHair.centerColor2;
				saveData.frizzFactor = currentHair.frizzFactor;
				saveData.curlFactor = currentHair.curlFactor;
				saveData.isShaved = currentHair.isShaved;
				// Records are written in hairs order from 0 to hairCount - 1, the order the loader
				// uses for alternating flipped.
				saveData.WriteToBinary (writer);
			}
		}
	}

}
