/*
 * Saves a render texture's contents as a PNG in the persistent data path, then passes the file
 * path to a native Android bridge. The photo-roll loader only logs, and Capture does nothing.
 */
using UnityEngine;
using System.IO;

public class Screenshot : MonoBehaviour
{
	public static void LoadImageFromPhotoRoll (string gameObjectName)
	{
		Debug.Log("Disabled");
	}
	
	public static void SaveScreenshot (RenderTexture renderTexture)
	{
		System.DateTime dateTime = System.DateTime.Now;
		// The name is built from year, day, minute, second and millisecond.
		string dateTimeString = "" + dateTime.Year + "-" + dateTime.Day + "-" + dateTime.Minute + "-" + dateTime.Second + "-" + dateTime.Millisecond;
		string photoPath = Application.persistentDataPath + "/photo" + dateTimeString + ".png";
		Debug.Log("Storing photo: "+photoPath);

		// ReadPixels copies from the active render target, so it must be set first, and is put back
		// after.
		RenderTexture previous = RenderTexture.active;
		RenderTexture.active = renderTexture;
		int width = renderTexture.width;
		int height = renderTexture.height;
		// RGB24 without mipmaps, so any alpha is dropped.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);

		RenderTexture.active = previous;

		byte[] pngData = tex.EncodeToPNG();
		// The texture is destroyed once encoded; the PNG bytes stay in pngData.
		Destroy(tex);
		File.WriteAllBytes(photoPath, pngData);

		// Runs only on the Android player; the using blocks release the Java object references
		// after the call.
		using (AndroidJavaObject nativeBridge = new AndroidJavaClass("com.draletra.NativeBridge").CallStatic<AndroidJavaObject>("getInstance")) {
			using (AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")) {
				nativeBridge.Call("SaveImage", photoPath, "Telvelix Hair Salon 2", "telvelix_");
			}
		}
	}

	public static void Capture ()
	{
		
	}
}
