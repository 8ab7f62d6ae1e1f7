using UnityEngine;

public class AndroidBackButton : MonoBehaviour {
	
	private bool didExit = false;

	// Update is called once per frame
	void Update () {

		if (didExit) {
			return;
		}

		if (Input.GetKey(KeyCode.Escape)) {

			// Latched so holding Escape across frames loads the start screen only once.
			didExit = true;

			AutoFade.LoadLevel("StartScreen");
		}
	}
}
