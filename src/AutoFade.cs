/*
 * Fades the screen to a colour and back over given times, lowering and restoring the audio
 * listener volume in step, and can load a level when fully faded. The static LoadLevel calls go
 * through a lazily made singleton kept across scene loads, so its coroutine keeps running through
 * the switch to the loader scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Simple screen fader.
/// </summary>

public class AutoFade : MonoBehaviour
{
    private static AutoFade m_Instance = null;

    /// <summary>
    /// The first use adds the component to a new GameObject; its Awake then also sets m_Instance
    /// and marks it DontDestroyOnLoad.
    /// </summary>
    private static AutoFade Instance
    {
        get
        {
            //Make sure we only ever create this once
            if (m_Instance == null) m_Instance = new GameObject("AutoFade").AddComponent<AutoFade>();
            return m_Instance;
        }
    }
    
    // We use this to check if we should load a new level when a fade finishes
    private string m_LevelName = string.Empty;
    
    void Awake()
    {
        DontDestroyOnLoad(this);
        m_Instance = this;
    }

    /// <summary>
    /// t climbs by deltaTime/aFadeOutTime per frame: 0.2 s at 60 fps adds about 0.083, so about 12
    /// frames. Volume tracks 1 - t, and the quad is drawn after WaitForEndOfFrame, once the cameras
    /// have rendered.
    /// </summary>
    IEnumerator Fade(float aFadeOutTime, float aFadeInTime, Color aColor)
    {
        float t = 0.0f;
        while (t < 1.0f)
        {
            yield return new WaitForEndOfFrame();
            t = Mathf.Clamp01(t + Time.deltaTime / aFadeOutTime);
            FullscreenQuad.DrawFullScreenQuad(aColor, t);
            AudioListener.volume = 1.0f - t;
        }

        // An empty name only fades out and back. A set name is handed to SharedGameState, and the
        // fixed LoaderScene is loaded instead of that level.
        if (m_LevelName != string.Empty)
        {
            Debug.Log("loading: " + m_LevelName);
            SharedGameState.Instance.levelToLoad = m_LevelName;

            Application.LoadLevel("LoaderScene");
        }

        while (t > 0.0f)
        {
            yield return new WaitForEndOfFrame();
            t = Mathf.Clamp01(t - Time.deltaTime / aFadeInTime);
            FullscreenQuad.DrawFullScreenQuad(aColor, t);
            AudioListener.volume = 1.0f - t;
        }

        AudioListener.volume = 1.0f;
    }

    private void StartFade(float aFadeOutTime, float aFadeInTime, Color aColor)
    {
        StartCoroutine(Fade(aFadeOutTime, aFadeInTime, aColor));
    }

    public static void LoadLevel(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor)
    {
        Instance.m_LevelName = aLevelName;
        Instance.StartFade(aFadeOutTime, aFadeInTime, aColor);
    }

    public static void LoadLevel(string alevelname)
    {
        LoadLevel(alevelname, 0.2f, 1.2f, Color.white);
    }

}
