// Replacement for the FingerGestures toolbox base (TBComponent), the Message it sends and its EventHandler<T>.
using UnityEngine;

public delegate void EventHandler<T>(T sender);

[System.Serializable]
public class Message
{
	public bool enabled = true;
	public string methodName;
	public GameObject target;

	public Message(string methodName)
	{
		this.methodName = methodName;
	}
}

public class TBComponent : MonoBehaviour
{
	public int FingerIndex;
	public Vector2 FingerPos;

	/// Sends the message's method to its target (default: this object) with this component as argument.
	protected bool Send(Message msg)
	{
		if (msg == null || !msg.enabled || string.IsNullOrEmpty(msg.methodName))
			return false;
		GameObject go = msg.target ? msg.target : gameObject;
		go.SendMessage(msg.methodName, this, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
