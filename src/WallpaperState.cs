/// <summary>
/// Two wallpaper states: normal, or the photo roll.
/// </summary>
public enum WallpaperState {
	kNormal,
	kPhotoRoll
}
