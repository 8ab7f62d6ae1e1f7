/*
 * Serializable entry naming the sound and delay for an animation.
 */
using UnityEngine;

[System.Serializable]
public class CharacterSoundInfo {
	public string animationName;
	public string soundName;
	public float delay;
}
