using UnityEngine;

/// <summary>
/// Set on each strand of a character model (tags Hair1, Beard1, Mustache): the colours the strand
/// starts with, how much its shade may vary, and whether it grows behind the head.
/// </summary>
public class HairInfo : MonoBehaviour {
	public Color32 rootColor;
	public Color32 baseColor;
	public Color32 centerColor1;
	public Color32 centerColor2;
	public Color32 tipColor;
	public float hairVariance;
	public bool isBackHair;
}
