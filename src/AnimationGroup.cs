/// <summary>
/// Two animation groups, numbered implicitly: kAnimationGroupAlways 0, kAnimationGroupBlowDry 1.
/// </summary>
public enum AnimationGroup {
	kAnimationGroupAlways,
	kAnimationGroupBlowDry
}
