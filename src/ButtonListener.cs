/*
 * Detects taps on this object from FingerGestures events and turns them into three virtual hooks
 * for subclasses. A press that starts on the object highlights it. Moving off the object returns
 * it to normal, and moving back on highlights it again. Releasing over the object after a press
 * that started there selects it. Events are subscribed 0.1 s after enable and removed on disable.
 * Every listener receives every finger event and hit-tests only its own object.
 */
using UnityEngine;
using System.Collections;

public class ButtonListener : MonoBehaviour {
	/// <summary>
	/// Set only when the press began on this object; cleared on every release.
	/// </summary>
	private bool touchInside = false;
	/// <summary>
	/// Stops ButtonHighlighted from firing again while the finger stays on the object.
	/// </summary>
	private bool isHighlighted = false;
	
	void OnEnable()
	{
		StartCoroutine( "enableTouch" );
	}
	
	private IEnumerator enableTouch()
	{
		yield return new WaitForSeconds(0.1f);
		FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
		FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
		FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;
	}
	
	/// <summary>
	/// Unsubscribing here stops a disabled button from getting events; if the button is disabled
	/// within 0.1 s, the delayed coroutine is stopped, so nothing is added.
	/// </summary>
	void OnDisable()
	{
		StopCoroutine("enableTouch");
		FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
		FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
		FingerGestures.OnFingerMove -= FingerGestures_OnFingerMove;
	}
	
	private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		if( FingerUtils.tryPickObject(gameObject,fingerPos) )
		{
			// The object named PlayButton ignores presses while the parental lock is visible.
			if( gameObject.name == "PlayButton" && ParentalLock.visible )
			{
				return;
			}
			touchInside = true;
			if( !isHighlighted )
			{
				ButtonHighlighted();
				isHighlighted = true;
			}
		}
	}
	
	private void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos)
	{
		if( !FingerUtils.tryPickObject(gameObject,fingerPos) )
		{
			if( isHighlighted )
			{
				ButtonNormal();
			}
			isHighlighted = false;
		}
		else
		{
			if( touchInside && !isHighlighted )
			{
				ButtonHighlighted();
				isHighlighted = true;
			}
		}
	}
	
	private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		// Selection needs both the press and the release on this object.
		if( FingerUtils.tryPickObject(gameObject,fingerPos) && touchInside )
		{
			isHighlighted = false;
			DidSelectButton();
		}
		touchInside = false;
	}
	
	public virtual void ButtonHighlighted()
	{
		Debug.Log("Button highlighted");
	}
	
	public virtual void ButtonNormal()
	{
		Debug.Log("Button normal");
	}
	
	public virtual void DidSelectButton()
	{
		Debug.Log("Did select button");
	}

}
