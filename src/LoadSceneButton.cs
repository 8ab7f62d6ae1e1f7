using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the same optional animations as the animated button. On its first select it plays a click
/// sound and fades to sceneToLoad. didLoadScene blocks repeat loads from later taps.
/// </summary>
public class LoadSceneButton : ButtonListener {
	
	public string sceneToLoad;
	bool didLoadScene;
	
	public override void ButtonHighlighted ()
	{
		if( animation["button_highlighted"] != null )
		
			animation.Play("button_highlighted");
	}
	
	public override void ButtonNormal ()
	{
		if( animation["button_normal"] != null )
			animation.Play("button_normal");
	}
	
	public override void DidSelectButton ()
	{
		if( animation["button_select"] != null )
		{
			animation.Stop();
			animation.Play("button_select");
		}
		
		if( !didLoadScene )
		{
			didLoadScene = true;
			SoundManager.SharedInstance.PlaySoundClip("Sounds/ui_button_pressed");
			AutoFade.LoadLevel(sceneToLoad);
		}
		
		
	}
	
	private IEnumerator LoadScene()
	{
		yield return new WaitForSeconds(0.5f);
		
		Application.LoadLevel(sceneToLoad);
	}
}
