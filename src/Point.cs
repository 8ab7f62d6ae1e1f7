/*
 * Reference-type holder for one Vector3 position.
 */
using UnityEngine;

public class Point {

	public Vector3 p;
}
