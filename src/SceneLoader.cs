/*
 * After a level loads, frees assets nothing references and starts a background load of the level
 * named in the shared game state.
 */
using UnityEngine;
using System.Collections;

public class SceneLoader : MonoBehaviour
{

	void OnLevelWasLoaded()
	{
		Resources.UnloadUnusedAssets();
		StartCoroutine(loadLevelAsync());
	}

	private IEnumerator loadLevelAsync(){
		AsyncOperation operation = Application.LoadLevelAsync(SharedGameState.Instance.levelToLoad);
		yield return operation;
	}
}
