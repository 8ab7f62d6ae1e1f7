/*
 * Sets clock arms from the system time and fades outdoor colors by time of day. UpdateAngles
 * starts a one-second Tick coroutine that calls it again, so the cycle repeats every second. Each
 * pass recomputes the arms, picks one of eight color slots and moves the current color part of the
 * way toward it. The result is also published to the shared game state.
 */
using UnityEngine;
using System.Collections;

public class Clock : MonoBehaviour {
	
	public GameObject hoursArm;
	public GameObject minutesArm;
	public GameObject outdoorWalls;
	public GameObject outsideObjects;
	public GameObject outsideSign;
	public Color[] colors = new Color[8];
	
	private int currentColor;
	
	private float seconds;
	
	private void Start() {
		System.DateTime current = System.DateTime.Now;
		// Seconds since midnight; for example, 15:30:00 gives 55800.
		seconds = current.Minute * 60 + current.Hour * 3600 + current.Second;
		UpdateAngles();
		tickColor();
		
		UpdateColors(1);
	}
	
	private IEnumerator Tick() {
		yield return new WaitForSeconds(1);
		UpdateAngles();
	}
	
	private void UpdateAngles() {
		System.DateTime current = System.DateTime.Now;
		seconds = current.Minute * 60 + current.Hour * 3600 + current.Second;
		// The hour keeps its fraction so the hour arm moves smoothly. At 15:30 it is 15.5, reduced
		// to 3.5, giving 105 degrees, while the minute arm gets 180.
		float hour = (seconds) / 3600;
		float minute = Mathf.Floor((seconds/60)%60);
		
		if(hour > 12) {
			hour -= 12;
		}	
		
		float hourAngle = (hour / 12) * 360f;
		float minuteAngle = (minute / 60) * 360f;
		
		hoursArm.transform.rotation = Quaternion.Euler(new Vector3(0, 0, hourAngle));
		minutesArm.transform.rotation = Quaternion.Euler(new Vector3(0, 0, minuteAngle));
		StartCoroutine(Tick());
		tickColor();
		
		UpdateColors(0.5f * Time.deltaTime);
	}
	
	private void tickColor() {
		float hour = Mathf.Floor(seconds /3600);
		float percentageOfDay = hour / 24f;
		
		// Each slot covers three hours; at 14:00, 14 divided by 24 times 8 is 4.67, so slot 4.
		currentColor = (int) (percentageOfDay * 8);
		if(currentColor < 0 ) {
			currentColor = 0;
		} else if(currentColor > 7) {
			currentColor = 7;
		}
	}
	
	/// <summary>
	/// A factor of 1 snaps to the target color at start; later calls move only a small fraction
	/// toward it each second.
	/// </summary>
	private void UpdateColors(float fadeFactor) {
		Color current = outdoorWalls.renderer.material.color;
		current = Color.Lerp(current, colors[currentColor], fadeFactor);
		
		outdoorWalls.renderer.material.color = current;
		outsideSign.renderer.material.color = current;
		outsideObjects.renderer.material.color = current;
		
		SharedGameState.Instance.outdoorColor = current;
	}
}
