/*
 * Drives one background object from its spawn point toward targetPosition. The owner sets
 * targetPosition, calls Initialize once, then calls Move every frame and asks didReachDestination
 * when to remove it. Initialize picks the facing and depth, starts an optional looping sound,
 * scales the idle animations to speed and starts a colour refresh that repeats itself. Movement
 * waits for a random delay first.
 */
using UnityEngine;
using System.Collections;
using System;

public class OutdoorObject : MonoBehaviour {
	public float speed = 1;
	public float zOffsetLeft;
	public float zOffsetRight;
	public string soundClip;
	public int layer;
	public GameObject mesh;
	
	[NonSerialized]
	public Vector3 targetPosition;
	
	[NonSerialized]
	public string prefabName;
	
	[NonSerialized]
	public bool goingLeft;
	
	private bool started;
	
	public void Initialize()
	{	
		// When the target lies at larger x, the object is mirrored with a negative x scale, uses
		// zOffsetLeft and sets goingLeft. Otherwise it keeps zOffsetRight and the prefab's
		// goingLeft.
		float zOffset = zOffsetRight;
		// facing left
		if (gameObject.transform.position.x < targetPosition.x)
		{
			gameObject.transform.localScale = new Vector3(-1,1,1);
			zOffset = zOffsetLeft;
			goingLeft = true;
		}
		
		// Target and current position get the same z, so the direction vector in Move has no z
		// part and the object stays on its depth plane.
		targetPosition.z = zOffset;
		Vector3 pos = gameObject.transform.position;
		pos.z = zOffset;
		gameObject.transform.position = pos;
		
		// Only a non-empty soundClip adds an AudioSource. Move tests the same condition before
		// fetching one, so GetComponent there finds this source.
		if (soundClip.Length > 0)
		{
			AudioSource audio = gameObject.AddComponent<AudioSource>();
			audio.clip = Resources.Load("Sounds/OutdoorSounds/" + soundClip) as AudioClip;
			audio.loop = true;
			audio.dopplerLevel = 5;
			audio.Play();
		}
		
		setAnimationSpeed();
		UpdateColors();
		StartCoroutine(StartMoving());
	}
	
	IEnumerator StartMoving()
	{
		// Random.value lies in [0,1], so each object waits between 0 and 6 seconds before Move
		// starts translating it.
		yield return new WaitForSeconds(UnityEngine.Random.value*6);
		started = true;
	}
	
	void setAnimationSpeed()
	{
		// Idle clips on direct children play at 70% of speed; for example, speed 2 gives 1.4.
		// Deeper descendants are not visited.
		float idleAnimationSpeed = speed*0.7f;
		for (int i=0; i<transform.childCount; i++)
		{
			GameObject o = transform.GetChild(i).gameObject;
			if (o.animation != null && o.animation["idle"] != null)
			{
				o.animation["idle"].speed = idleAnimationSpeed;
			}
		}
	}
	
	/// <summary>
	/// Arrival is judged on x alone and means having passed the target. A goingLeft object starts
	/// at smaller x and is done once its x exceeds target.x.
	/// </summary>
	public bool didReachDestination()
	{
		if (goingLeft)
		{
			return gameObject.transform.position.x > targetPosition.x;
		}
		return gameObject.transform.position.x < targetPosition.x;
	}
	
	public void Move()
	{
		// Until StartMoving's delay ends, the object stays at its spawn point.
		if (!started) return;
		
		Vector3 translation = targetPosition-gameObject.transform.position;
		translation.Normalize();
		// A unit direction times speed times deltaTime moves the object speed units per second;
		// for example, speed 1 at 60 fps moves about 0.0167 per frame.
		translation = speed*translation*Time.deltaTime;
		gameObject.transform.position = gameObject.transform.position + translation;
		
		if (soundClip.Length > 0)
		{
			float distance = Vector3.Distance(gameObject.transform.position, targetPosition);
			// Inside the last unit of distance the volume equals the distance, so 0.25 away plays
			// at a quarter volume and the sound fades toward the target.
			if (distance < 1)
			{
				AudioSource audio = gameObject.GetComponent<AudioSource>();
				audio.volume = distance;
			}
		}
	}
	
	IEnumerator Tick()
	{
		yield return new WaitForSeconds(0.2f);
		UpdateColors();
	}
	
	/// <summary>
	/// UpdateColors starts Tick and Tick calls UpdateColors, so the mesh colour is re-read from
	/// SharedGameState.outdoorColor about every 0.2 seconds while the object lives.
	/// </summary>
	void UpdateColors()
	{
		if (mesh != null)
		{
			mesh.renderer.material.color = SharedGameState.Instance.outdoorColor;
		}
		
		StartCoroutine(Tick());
	}
}
