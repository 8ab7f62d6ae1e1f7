using UnityEngine;

/// <summary>
/// Sits on a start-screen photo frame and names the customer it shows: the model to load and the
/// haircut file for the normal and the low-poly characters.
/// </summary>
public class CharacterPhoto : MonoBehaviour {
	public string model;
	public string haircut;
	public string haircutLow;
}
