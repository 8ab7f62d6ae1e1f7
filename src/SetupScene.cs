/*
 * Builds the salon scene at start. It loads the prefab named by SharedGameState.currentModel under
 * cameraHolder, wraps it in a CharacterHolder, applies the current haircut unless IgnoreHaircut is
 * set, and creates a TouchHandler wired to that holder and the ToolsTable.
 */
using UnityEngine;

public class SetupScene : MonoBehaviour {
	GameObject character;
	
	public GameObject cameraHolder;
	
	public bool IgnoreHaircut;

	// Use this for initialization
	void Start () {
        // Passing false restores the target frame rate to 60 times fpsMultiplier through
        // SharedGameState's defaults.
        SharedGameState.Instance.forceHighFPS(false);
		character = Instantiate(Resources.Load("Characters/"+SharedGameState.Instance.currentModel, typeof(GameObject))) as GameObject;
		character.transform.parent = cameraHolder.transform;
		CharacterHolder c = (CharacterHolder)gameObject.AddComponent("CharacterHolder");
		c.character = character;
		c.SetupHair();
		
		if (!IgnoreHaircut) {
			SaveHair.LoadHaircutIntoCharacterHolder(c, SharedGameState.Instance.currentHaircut);
		}
		
		GameObject touchObject = new GameObject();
		// Other scripts, such as PhotoBoothPhoto, find this object with
		// GameObject.Find("TouchHandler").
		touchObject.name = "TouchHandler";
		
		GameObject toolsTableObject = GameObject.Find("ToolsTable");
		ToolsTable toolsTable = toolsTableObject.GetComponent("ToolsTable") as ToolsTable;
		
		TouchHandler t = (TouchHandler) touchObject.AddComponent("TouchHandler");
		t.characterHolder = c;
		t.toolsTable = toolsTable;
		
		GameObject debug = GameObject.Find("Debug");
		// SaveHair is attached only when an active object named "Debug" exists.
		if (debug != null && debug.active) debug.AddComponent("SaveHair");
	}
}
