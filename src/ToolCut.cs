using UnityEngine;
using System.Collections;

public class ToolCut : ToolImplementation {

	/// <summary>
	/// Strands cut this frame; SharedGameState.numberOfCutoffs is the most a frame may cut.
	/// </summary>
	public int cutoffs;
	
	private ArrayList soundNames = new ArrayList();
	
	public ToolCut () {}
	
	public override void Initialize () {
		soundNames.Add("scissors_action_1");
		soundNames.Add("scissors_action_2");
		soundNames.Add("scissors_action_3");
	}
	
	public override void SetActive (bool active) {}
	
	public override void Action (Vector3 mousePosition, Vector3 previousMousePosition, float dt) {
		cutoffs = 0;
		for (int i = 0; i < myHairDye.hairCount; i ++)
			Cut(mousePosition, previousMousePosition, myHairDye.hairs[i], true);
		
		myHairDye.hairUpdates = 10;
	}
	
	/// <summary>
	/// Cuts the strand where the finger's path this frame crosses its line; the piece beyond
	/// falls off. Returns true when it cut.
	/// </summary>
	public bool Cut (Vector3 mousePosition, Vector3 previousMousePosition, Hair hair, bool playSound) {
		if (hair.isShaved || cutoffs >= SharedGameState.Instance.numberOfCutoffs)
			return false;
		
		Vector2 a = hair.transform.InverseTransformPoint(previousMousePosition);
		Vector2 b = hair.transform.InverseTransformPoint(mousePosition);
		
		CustomLineRenderer line = hair.customLineRenderer;
		int index = -1;
		for (int i = 0; i < line.vertexCount - 1 && index < 0; i ++) {
			float t = Crossing(line.m_Points[i].position, line.m_Points[i + 1].position, a, b);
			if (t >= 0)
				index = i + Mathf.RoundToInt(t);
		}
		
		// A crossing at the very tip cuts nothing off.
		if (index < 0 || index >= line.vertexCount - 1)
			return false;
		
		hair.PlayHairCutoffFromIndex(index);
		
		cutoffs ++;
		if (playSound)
			SoundManager.SharedInstance.PlayUniqueSoundClipInGroup(soundNames, "Sounds/");
		
		return true;
	}
	
	/// <summary>
	/// Where along p1..p2 (0 to 1) the segment a..b crosses it, or -1.
	/// </summary>
	static float Crossing (Vector2 p1, Vector2 p2, Vector2 a, Vector2 b) {
		Vector2 r = p2 - p1;
		Vector2 s = b - a;
		Vector2 ap = a - p1;
		float denominator = r.x*s.y - r.y*s.x;
		if (denominator == 0)
			return -1;
		
		float t = (ap.x*s.y - ap.y*s.x)/denominator;
		float u = (ap.x*r.y - ap.y*r.x)/denominator;
		if (t < 0 || t > 1 || u < 0 || u > 1)
			return -1;
		return t;
	}
}
