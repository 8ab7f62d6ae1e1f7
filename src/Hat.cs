using UnityEngine;

/// <summary>
/// Accessory that marks itself as a hat on Start and records its start position.
/// </summary>
public class Hat : Accessory {

	void Start()
	{
		isHat = true;
		startPosition = this.gameObject.transform.position;
	}
}
