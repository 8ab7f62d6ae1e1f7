// Replacement for the FingerGestures toolbox input manager: raises the toolbox Tap and LongPress components (TBTap,
// TBLongPress, found by name) on the object under a finger.
using System.Collections.Generic;
using UnityEngine;

public class TBInputManager : MonoBehaviour
{
	public float longPressDuration = 1f;
	public float tapMoveTolerance = 10f;

	readonly Dictionary<int, Vector2> downAt = new Dictionary<int, Vector2>();
	readonly List<int> longPressed = new List<int>();

	void OnEnable()
	{
		FingerGestures.OnFingerDown += FingerDown;
		FingerGestures.OnFingerUp += FingerUp;
	}

	void OnDisable()
	{
		FingerGestures.OnFingerDown -= FingerDown;
		FingerGestures.OnFingerUp -= FingerUp;
	}

	void FingerDown(int fingerIndex, Vector2 fingerPos)
	{
		downAt[fingerIndex] = fingerPos;
	}

	void Update()
	{
		foreach (int i in new List<int>(downAt.Keys)) {
			FingerGestures.Finger f = FingerGestures.GetFinger(i);
			if (f == null || longPressed.Contains(i) || Time.time - f.StartTime < longPressDuration)
				continue;
			longPressed.Add(i);
			Raise("TBLongPress", "RaiseLongPress", i, f.Position);
		}
	}

	void FingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		Vector2 start;
		bool wasLongPress = longPressed.Remove(fingerIndex);
		if (!downAt.TryGetValue(fingerIndex, out start))
			return;
		downAt.Remove(fingerIndex);
		if (!wasLongPress && timeHeldDown < longPressDuration && Vector2.Distance(start, fingerPos) <= tapMoveTolerance)
			Raise("TBTap", "RaiseTap", fingerIndex, fingerPos);
	}

	static void Raise(string component, string method, int fingerIndex, Vector2 fingerPos)
	{
		RaycastHit hit;
		if (!Camera.main || !Physics.Raycast(Camera.main.ScreenPointToRay(fingerPos), out hit))
			return;
		Component c = hit.collider.gameObject.GetComponent(component);
		if (c != null)
			c.GetType().GetMethod(method).Invoke(c, new object[] { fingerIndex, fingerPos });
	}
}
