using UnityEngine;

/// <summary>
/// In Awake, picks the texture at the same index as the system language's enum name in languages
/// and sizes the GUI inset to it. It uses defaultTexture when no name matches.
/// </summary>
public class LocalizedGUITexture : MonoBehaviour {

	public string[] languages;
	public Texture2D[] textures;
	public Texture2D defaultTexture;
	
	void Awake()
	{
		if( !correctParameters() )
		{
			return;
		}
		
		string systemLanguage = Application.systemLanguage.ToString();

		int foundIndex = -1;

		// The loop does not stop early, so with duplicate names the last match wins.
		for(int i=0; i < languages.Length; i++)
		{
			if( languages[i] == systemLanguage )
				foundIndex = i;
		}

		if( foundIndex > -1 )
		{
			Texture2D tex = textures[foundIndex];
			this.guiTexture.texture = tex;
			Rect pixelInsetRect = this.guiTexture.pixelInset;
			pixelInsetRect.width = tex.width;
			pixelInsetRect.height = tex.height;
			this.guiTexture.pixelInset = pixelInsetRect;
		}
		else
		{
			// The default texture keeps the existing inset size.
			this.guiTexture.texture = defaultTexture;
		}
	}
	
	private bool correctParameters()
	{
		// languages and textures are parallel arrays; if they are empty or differ in length, Awake
		// leaves the texture unchanged.
		return languages.Length > 0 && languages.Length == textures.Length;
	}
}
