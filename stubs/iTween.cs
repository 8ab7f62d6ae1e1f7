// Replacement for the iTween tween library: Hash, MoveTo (along "path" or to "position") and RotateBy, as the game calls them.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public string tweenName;
	string type, easeType, onComplete;
	object onCompleteParams;
	GameObject onCompleteTarget;
	float duration, elapsed, lastEased;
	Vector3[] path;
	float[] lengths;
	Vector3 amount;

	/// <summary>
	/// Unlike iTween, which logs an error and returns null for an odd number of arguments, this
	/// stub drops the last unpaired argument.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3[] points = args["path"] as Vector3[];
		if (points == null && args.ContainsKey("position"))
			points = new Vector3[] { (Vector3)args["position"] };
		if (points == null || points.Length == 0)
			return;
		iTween t = Launch(target, args, "move");
		// As with the library's default "movetopath", the move starts from where the object is.
		t.path = new Vector3[points.Length + 1];
		t.path[0] = target.transform.position;
		points.CopyTo(t.path, 1);
		t.lengths = new float[t.path.Length];
		for (int i = 1; i < t.path.Length; i++)
			t.lengths[i] = t.lengths[i - 1] + Vector3.Distance(t.path[i - 1], t.path[i]);
	}

	/// "amount" is in whole turns (1 = 360 degrees) about the object's own axes.
	public static void RotateBy(GameObject target, Hashtable args)
	{
		iTween t = Launch(target, args, "rotate");
		t.amount = args.ContainsKey("amount") ? (Vector3)args["amount"] * 360f : Vector3.zero;
	}

	/// <summary>
	/// Keys such as "delay" are ignored here, so the tween starts at once, while iTween waits
	/// first.
	/// </summary>
	static iTween Launch(GameObject target, Hashtable args, string type)
	{
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.tweenName = args["name"] as string;
		t.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		t.easeType = args.ContainsKey("easetype") ? args["easetype"].ToString() : "easeOutExpo";
		t.onComplete = args["oncomplete"] as string;
		t.onCompleteParams = args["oncompleteparams"];
		t.onCompleteTarget = args.ContainsKey("oncompletetarget") ? args["oncompletetarget"] as GameObject : target;
		return t;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		bool done = elapsed >= duration - 1e-5f;
		float eased = done ? 1f : Ease(easeType, elapsed / duration);
		if (type == "move")
			transform.position = PointAt(eased * lengths[lengths.Length - 1]);
		else
			transform.localRotation = transform.localRotation * Quaternion.Euler(amount * (eased - lastEased));
		lastEased = eased;
		if (!done)
			return;
		Destroy(this);
		if (onComplete != null && onCompleteTarget)
			onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The path is followed along straight segments between its points, whereas iTween moves along
	/// a Catmull-Rom curve through them.
	/// </summary>
	Vector3 PointAt(float distance)
	{
		for (int i = 1; i < path.Length; i++)
			if (distance <= lengths[i] && lengths[i] > lengths[i - 1])
				return Vector3.Lerp(path[i - 1], path[i], (distance - lengths[i - 1]) / (lengths[i] - lengths[i - 1]));
		return path[path.Length - 1];
	}

	static float Ease(string name, float t)
	{
		switch (name) {
		case "linear": return t;
		case "easeInQuad": return t * t;
		case "easeOutQuad": return -t * (t - 2f);
		case "easeInOutQuad": return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
		default: return 1f - Mathf.Pow(2f, -10f * t); // easeOutExpo, the library's default
		}
	}
}
