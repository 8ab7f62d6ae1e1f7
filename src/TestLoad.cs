using UnityEngine;
using System.Collections;

/// <summary>
/// Five seconds after start, loads the next scene. With startMenu set, it steps testModel through 0
/// to 3, sets currentModel and loads Salon; otherwise it loads StartScreen.
/// </summary>
public class TestLoad : MonoBehaviour {

	public bool startMenu;
	
	void Start()
	{
		StartCoroutine( loadScene() );
		Resources.UnloadUnusedAssets();
	}
	
	private IEnumerator loadScene()
	{
		yield return new WaitForSeconds(5);
		
		loadTheScene();
	}
	
	private void loadTheScene()
	{
		Resources.UnloadUnusedAssets();
		if(startMenu)
		{
			SharedGameState.Instance.testModel++;
			// Wraps 3 back to 0, so even values select the first name and odd values the second.
			if(SharedGameState.Instance.testModel > 3)
			{
				SharedGameState.Instance.testModel = 0;
			}
			switch(SharedGameState.Instance.testModel)
			{
				case 0:
				SharedGameState.Instance.currentModel = "Havanna";
				break;
				case 1:
				SharedGameState.Instance.currentModel = "Mac";
				break;
				case 2:
				SharedGameState.Instance.currentModel = "Havanna";
				break;
				case 3:
				SharedGameState.Instance.currentModel = "Mac";
				break;
			}
			AutoFade.LoadLevel("Salon");
			
		}
		else
		{
			AutoFade.LoadLevel("StartScreen");
		}
		
	}
}
