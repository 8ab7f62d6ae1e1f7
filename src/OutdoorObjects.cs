/*
 * Spawns, moves and retires the background objects. Each non-empty prefab-name list becomes a
 * layer. Update moves every live object, removes those past their target, then tries one spawn, so
 * the count grows by at most one per frame up to maxNumberOfObjects. A candidate is refused if its
 * prefab is already on screen or an object in the same layer moves the same way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OutdoorObjects : MonoBehaviour {
	public int maxNumberOfObjects;
	public Vector3 spawnPosition1;
	public Vector3 spawnPosition2;
	
	public List<string> cars = new List<string>();
	public List<string> pedestrians = new List<string>();
	
	/// <summary>
	/// Each entry is a List&lt;string&gt;, and an object's layer is its index here; cars are 0 and
	/// pedestrians 1 only when both lists are non-empty.
	/// </summary>
	public ArrayList layers = new ArrayList();
	
	ArrayList objects = new ArrayList();
	
	// Use this for initialization
	void Start () {
		if (cars.Count > 0) layers.Add(cars);
		if (pedestrians.Count > 0) layers.Add(pedestrians);
		addMaxNumberOfObjects();
	}
		
	void addObject()
	{
		if (layers.Count == 0) return;
		
		// The int overload of Random.Range excludes its upper bound, so index covers each layer.
		int index = UnityEngine.Random.Range(0, layers.Count);
		List<string> list = layers[index] as List<string>;
		
		if (list.Count == 0) return;
		
		int rnd = UnityEngine.Random.Range(0, list.Count);
		string name = list[rnd];
		
		bool goingLeft = UnityEngine.Random.value > 0.5f;
		
		// A refused candidate spawns nothing, and the next frame's Update tries again with fresh
		// random picks.
		foreach (GameObject g in objects)
		{
			OutdoorObject o = g.GetComponent<OutdoorObject>();
			if (o.prefabName == name) return;
			// The goingLeft compared here is the one each OutdoorObject.Initialize derived from
			// its own positions.
			if (o.goingLeft == goingLeft && o.layer == index) return;
		}
		
		GameObject mesh = Instantiate(Resources.Load("OutdoorObjects/"+name)) as GameObject;
		OutdoorObject script = mesh.GetComponent<OutdoorObject>();
		script.layer = index;
		
		if (goingLeft)
		{
			// goingLeft objects start at spawnPosition2 and head for spawnPosition1; the others
			// travel the opposite way.
			mesh.transform.position = spawnPosition2;
			script.targetPosition = spawnPosition1;
		}
		else
		{
			mesh.transform.position = spawnPosition1;
			script.targetPosition = spawnPosition2;
		}
		
		mesh.transform.parent = transform;
		// Position and targetPosition must be set before Initialize, because Initialize compares
		// the two to pick the facing.
		script.Initialize();
		script.prefabName = name;
		objects.Add(mesh);
	}
	
	void addMaxNumberOfObjects()
	{
		if (objects.Count < maxNumberOfObjects)
		{
			addObject();
		}
	}
	
	/// <summary>
	/// Destroy runs even when g is not in the list.
	/// </summary>
	void removeObject(GameObject g)
	{
		if (objects.Contains(g))
		{
			objects.Remove(g);
		}
		Destroy(g);
	}
	
	// Update is called once per frame
	void Update () {
		// Finished objects are collected first, because removing from objects inside the foreach
		// over it would break the enumeration.
		ArrayList objectsToRemove = new ArrayList();
		
		foreach (GameObject g in objects)
		{
			OutdoorObject script = g.GetComponent<OutdoorObject>();
			script.Move();
			
			if (script.didReachDestination())
			{
				objectsToRemove.Add(g);
			}
		}
		
		foreach (GameObject g in objectsToRemove)
		{
			removeObject(g);
		}
		
		addMaxNumberOfObjects();
	}
}
