using UnityEngine;
using System.Collections;

public class IntroPlayer : MonoBehaviour
{
	// Use this for initialization
	IEnumerator Start ()
	{
		string clipName = "IntroMovie.mp4"; 
		
		// The Android clip name always replaces the default before the movie is played.
		clipName = "IntroMovie_android.mp4";

		// this is a workaround that ensures that the movie "stays put" after changing orientation
		yield return new WaitForSeconds( 0.1f );

		TelvelixGrowTool.Facade.OnApplicationStart();
		TelvelixGrowTool.Facade.PlayIntroMovie( clipName );

		// after the movie has finished, the next scene gets loaded
		Application.LoadLevel("StartScreen");
	}

}
