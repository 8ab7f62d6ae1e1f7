/*
 * Button handler whose highlight and normal states do nothing and whose selection only writes a
 * log line.
 */
using UnityEngine;

public class ColliderButton : ButtonListener
{
	public string sceneToLoad;

	public override void ButtonHighlighted()
	{

	}
	
	public override void ButtonNormal()
	{

	}

	public override void DidSelectButton()
	{
		Debug.Log("hello!");
	}
}
