using UnityEngine;

/// <summary>
/// On select, plays the start sound and asks the controller to move to character selection.
/// </summary>
public class PlayButton : ButtonListenerWithAnimation {

	public StartScreenController startScreenController;

	public override void SelectAction()
	{
		SoundManager.SharedInstance.PlaySoundClip("Sounds/ui_startbutton_pressed");
		startScreenController.GoToCharacterSelect();
	}
}
