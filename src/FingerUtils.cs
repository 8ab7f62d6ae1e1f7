/*
 * Casts a ray from the main camera through a screen point: to the z = 0 plane, against one given
 * object's collider, or against every collider.
 */
using UnityEngine;

public class FingerUtils : MonoBehaviour {

	public static Vector3 GetWorldPos(Vector2 screenPos)
	{
		Ray r = Camera.main.ScreenPointToRay(screenPos);
		// t is where the ray's z reaches 0; e.g. origin z -10 and direction z 0.5 give t = 20.
		float t = -r.origin.z/ r.direction.z;
		return r.GetPoint(t);
	}

	public static bool tryPickObject(GameObject gameObject, Vector2 screenPos)
	{
		Ray r = Camera.main.ScreenPointToRay(screenPos);

		RaycastHit rayHit;
		// Only this one collider is tested, and only up to 10 units along the ray.
		if (gameObject.collider.Raycast(r, out rayHit, 10f)){
			return true;
		}

		return false;
	}

	public static GameObject PickObject(Vector2 screenPos)
	{
		Ray r = Camera.main.ScreenPointToRay(screenPos);

		RaycastHit rayHit;
		if (Physics.Raycast(r, out rayHit)){
			return rayHit.collider.gameObject;
		}
		else {
			return null;
		}
	}

}
