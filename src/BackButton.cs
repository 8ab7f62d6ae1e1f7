/*
 * Button whose selection returns the start screen to the play button.
 */
using UnityEngine;

public class BackButton : ButtonListenerWithAnimation {
	
	public StartScreenController startScreenController;
	
	public override void SelectAction()
	{
		startScreenController.GoToPlayButton ();
	}
}
