using UnityEngine;

/// <summary>
/// Maps the hooks to optional named animation clips, each played only if the clip exists. On select
/// it stops the current clip first, then calls SelectAction, which subclasses override.
/// </summary>
public class ButtonListenerWithAnimation : ButtonListener {
	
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
		SelectAction ();
	}
	
	public virtual void SelectAction()
	{
		
	}
}
