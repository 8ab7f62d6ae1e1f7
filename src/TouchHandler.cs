/*
 * Routes one tracked finger to either the character or the tools table. onTouchBegan raycasts from
 * the finger to choose the receiver. onTouchMoved hands a table drag over to the character once it
 * crosses a layer-10 collider. Each frame, Update feeds the finger to CharacterHolder.HandleInput
 * while the character is the receiver. onTouchUp ends the touch on its receiver and clears the
 * state. Handlers are subscribed 0.3 s after enabling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TouchHandler : MonoBehaviour {
	public CharacterHolder characterHolder;
	public ToolsTable toolsTable;

    private Accessories accessories;
	
	ArrayList interactiveTools = new ArrayList();
	/// <summary>
	/// Holds objects whose colliders count as touching the character directly; Start adds
	/// HeadCollider.
	/// </summary>
	ArrayList ignoreRayCast = new ArrayList();
	
	Collider salonCollider;
	
	TouchReceiver receiver;
	
	GUITexture homeButton;
	public bool disableTouch;
    /// <summary>
    /// -1 means no finger is tracked. Move, up and Update ignore every other finger.
    /// </summary>
    private int currentFinger = -1;
	private Vector2 fingerPosition;

	// Use this for initialization
	void Start () {
		GameObject o = GameObject.Find("UseToolCollider");
		salonCollider = o.collider;
		GameObject head = GameObject.Find("HeadCollider");
		ignoreRayCast.Add(head);
		// Layer 2 is Unity's built-in Ignore Raycast layer, so default raycasts pass through the
		// head.
		head.layer = 2;
	}
	
	void OnEnable()
	{
		StartCoroutine("enableTouch");
	}	
	
	IEnumerator enableTouch()
	{
		yield return new WaitForSeconds(0.3f);
		FingerGestures.OnFingerUp += onTouchUp;
		FingerGestures.OnFingerDown += onTouchBegan;
		FingerGestures.OnFingerMove += onTouchMoved;

        // accessories and homeButton are set here, in the same coroutine that subscribes the
        // handlers, so the handlers never run before both are looked up.
        accessories = GameObject.Find("AccessoryBox").GetComponent<Accessories>();
		
		HomeButton script = GameObject.Find("SelectCharacterButtonGUI").GetComponent<HomeButton>();
		homeButton = script.homeButton;
	}
	
	void OnDisable()
	{
		StopCoroutine("enableTouch");
		FingerGestures.OnFingerUp -= onTouchUp;
		FingerGestures.OnFingerDown -= onTouchBegan;
		FingerGestures.OnFingerMove -= onTouchMoved;
	}
	
	void onTouchBegan(int fingerIndex, Vector2 fingerPos)
  	{
		if (disableTouch) return;
		// A touch on the home button is left to HomeButton.
		if (homeButton.GetScreenRect().Contains(fingerPos)) return;

        if (accessories != null && accessories.isDraggingAccessory) return;
		
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0));
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit))
		{
			return;
		}
		// GUI and accessory hits clear the receiver, so nothing gets the drag.
		if (hit.collider.gameObject.tag == "GUI" || hit.collider.gameObject.tag == "Accessory")
		{
			receiver = TouchReceiver.kTouchReceiverNone;
			return;
		}
		
		// A table touch that never ended is closed below with onTouchUp when the new touch goes
		// elsewhere.
		bool shouldResetTable = false;
		
		if (receiver == TouchReceiver.kTouchReceiverTable)
			shouldResetTable = true;
		
		if (hitBelongsToInteractiveTools(hit))
		{
			receiver = TouchReceiver.kTouchReceiverCharacter;
		}
		else if (shouldIgnoreRayCast(hit))
		{
			receiver = TouchReceiver.kTouchReceiverCharacter;
			characterHolder.canTouchBeard = true;
		}
		else if (hit.collider == salonCollider)
		{
			receiver = TouchReceiver.kTouchReceiverCharacter;
		}
		else if (toolsTable.shouldAcceptTouch(fingerIndex, fingerPos))
		{
			// A character touch still in progress is ended before the table takes over.
			if (receiver == TouchReceiver.kTouchReceiverCharacter)
			{
				characterHolder.touchUp();
			}
			receiver = TouchReceiver.kTouchReceiverTable;
		}
		else
		{
			receiver = TouchReceiver.kTouchReceiverCharacter;
		}

		if (shouldResetTable && receiver != TouchReceiver.kTouchReceiverTable)
		{
			toolsTable.onTouchUp(fingerIndex, fingerPos, 1.0f);
		}

        // Early returns above skip this, so a finger that was tracked before stays tracked.
        currentFinger = fingerIndex;
	}
	
	void onTouchMoved(int fingerIndex, Vector2 fingerPos)
  	{
        if (fingerIndex != currentFinger)
            return;

		if (receiver == TouchReceiver.kTouchReceiverTable)
		{
			// scissors outside tabletop
			toolsTable.onTouchMoved(fingerIndex, fingerPos);
			
			Ray ray = Camera.main.ScreenPointToRay(fingerPos);
			RaycastHit hit;
			// The ray is limited to layer 10 and 100 units. A hit ends the table touch with a held
			// time of 1 and continues the finger as a character touch.
			int layerMask = (1 << 10);
			if (Physics.Raycast(ray, out hit, 100, layerMask))
			{
				receiver = TouchReceiver.kTouchReceiverCharacter;
				toolsTable.onTouchUp(fingerIndex, fingerPos, 1.0f);
			}
		}
	}
	
	void onTouchUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
  	{
        if (fingerIndex != currentFinger)
            return;

  		// A receiver of None needs no notice; both fields are reset afterwards.
  		switch (receiver)
		{
			case TouchReceiver.kTouchReceiverTable :
				toolsTable.onTouchUp(fingerIndex, fingerPos, timeHeldDown);
                break;
			case TouchReceiver.kTouchReceiverCharacter :
				characterHolder.touchUp();
                break;
			default :
				break;
		}
		
		receiver = TouchReceiver.kTouchReceiverNone;
        currentFinger = -1;
	}
	
	bool shouldIgnoreRayCast(RaycastHit hit)
	{
		foreach (GameObject o in ignoreRayCast)
		{
			if (o.collider == hit.collider)
				return true;
		}
		return false;
	}
	
	bool hitBelongsToInteractiveTools(RaycastHit hit)
	{
		foreach (GameObject o in interactiveTools)
		{
			Debug.Log("interactive");
			Tool t = (Tool)o.GetComponent("Tool");
			InteractiveTool i = (InteractiveTool)o.GetComponent("InteractiveTool");
			if (o.collider == hit.collider)
			{
				// Setting activeTool raises changedActiveTool with the previous tool.
				SharedGameState.Instance.activeTool = t.toolId;
				i.setActive();
				return true;
			}
		}
		return false;
	}
	
	// Update is called once per frame
	void Update () {
		// The character gets input every frame while the finger is down, not only on move events.
		if (disableTouch || currentFinger < 0)
			return;
		
		switch (receiver)
		{
		case TouchReceiver.kTouchReceiverCharacter :
			characterHolder.HandleInput(this.currentFinger);
			break;
		default :
			break;
		}
	}
}
