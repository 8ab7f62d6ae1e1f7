using UnityEngine;

/// <summary>
/// Each frame moves the local position toward zero by 15·deltaTime of the remaining distance
/// (capped at all of it). At 60 fps that is a quarter per frame. The component removes itself once
/// the object is within 0.001.
/// </summary>
public class SpawnAnimation : MonoBehaviour {

	void Update()
	{
		float deltaT = Mathf.Clamp01(15*Time.deltaTime);
		gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition,Vector3.zero,deltaT);
		
		if(Vector3.Distance(gameObject.transform.localPosition,Vector3.zero) < 0.001f)
		{
			Destroy(this);
		}
	}
}
