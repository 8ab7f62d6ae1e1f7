using UnityEngine;
using System.Collections;
using TelvelixGrowTool;

/// <summary>
/// Runs the start screen's two camera states, play button and character photos. Start picks the
/// home button size, registers settings, and either jumps to the photo state on later visits or
/// schedules the news. isTransitioning blocks new transitions and Escape, and
/// characterPhotosDisabled gates photo presses. A photo counts as selected only if the same photo
/// is both pressed and released. Selection then locks input, animates the photo, and loads Salon
/// after 2 s.
/// </summary>
public class StartScreenController : MonoBehaviour {

	public GameObject playButton;
	private GUITexture homeButton;
	public GUITexture homeButtonLow;
	public GUITexture homeButtonHigh;
	public GameObject camerGroup;
	public GameObject renderCharacters;
	public Vector3 cameraStartPosition;
	bool isTransitioning;
	bool didSelectPhoto;
	GameObject activePhoto;
	bool characterPhotosDisabled = true;
	bool forParentsDown;
	bool homeButtonDown;
	Rect homeButtonNormalRect;
	Rect forParentsButtonNormalRect;
	
	private Coroutine tocanews=null;
	
	void Start () 
	{
		// With the constant true, the low-resolution button is used whenever width is below 801:
		// 800 gives low, 1024 gives high.
		const bool iPhone4 = true;
		
		AndroidSettings.RegisterSetting( new AndroidSettings.ToggleSetting( "save_snapshots_enabled", true ) );
		AndroidSettings.RegisterSetting( new AndroidSettings.ToggleSetting( Parents.ParentsPrefsKey, true ) );
		AndroidSettings.RegisterSetting( new AndroidSettings.ToggleSetting( Promo.PromoPrefsKey, true ) );
		
		
		if(Screen.width < 769 || (iPhone4 && Screen.width < 801))
		{
			homeButton = homeButtonLow;
			Destroy(homeButtonHigh);
		}
		else
		{
			homeButton = homeButtonHigh;
			Destroy(homeButtonLow);
		}
		
		// Screens 320 pixels wide or less halve the inset: a 100×100 button at (40,40) becomes
		// 50×50 at (20,20).
		if(Screen.width < 321)
		{
			Rect pixelInset = homeButton.pixelInset;
			pixelInset.x *= 0.5f;
			pixelInset.y *= 0.5f;
			pixelInset.width *= 0.5f;
			pixelInset.height *= 0.5f;
			homeButton.pixelInset = pixelInset;
		}
		
		// The unpressed rect, saved after any halving; ScaleUpHomeButton and ResetHomeButton work
		// from it.
		homeButtonNormalRect = homeButton.pixelInset;
		
		cameraStartPosition = Camera.main.transform.position;
		PlayButton playButtonScript = playButton.GetComponent<PlayButton>();
		playButtonScript.startScreenController = this;
		
		SharedGameState.Instance.forceHighFPS(true);
		
		// On a return visit, the camera animation is started and its time set to its length, which
		// jumps it to the character view.
		if( SharedGameState.Instance.didShowStartScreen)
		{
			camerGroup.animation.Play("StartScreenCameraToCharacters");
			camerGroup.animation["StartScreenCameraToCharacters"].time = camerGroup.animation["StartScreenCameraToCharacters"].length;
			homeButton.enabled = true;
			characterPhotosDisabled = false;
		}
		else
		{
			homeButton.enabled = false;
			showTelvelixNews();
		}
		// Set after the check, so only the first visit starts at the play button.
		SharedGameState.Instance.didShowStartScreen = true;
	}
	
	void OnEnable()
	{
		StartCoroutine("enableTouch");
	}
	
	private IEnumerator enableTouch()
	{
		yield return new WaitForSeconds(0.5f);
		FingerGestures.OnFingerDown += HandleFingerGesturesOnFingerDown;
		FingerGestures.OnFingerUp += HandleFingerGesturesOnFingerUp;
		
	}
	
	void OnDisable()
	{
		StopCoroutine("enableTouch");
		FingerGestures.OnFingerDown -= HandleFingerGesturesOnFingerDown;
		FingerGestures.OnFingerUp -= HandleFingerGesturesOnFingerUp;
	}
	
	void HighlightActive()
	{
		
	}
	
	void ResetActive()
	{
		
	}
	
	/// <summary>
	/// Raycasts from the main camera and returns the hit object only if it is one of
	/// PhotoRenderer's photo frames; otherwise it returns null.
	/// </summary>
	GameObject gameObjectForFingerPos(Vector2 fingerPos)
	{
		Ray ray = Camera.main.ScreenPointToRay (new Vector3(fingerPos.x, fingerPos.y, 0) );
		
		RaycastHit hit;
		if( !Physics.Raycast(ray, out hit) )
		{
			return null;
		}
		
		PhotoRenderer photoRenderer = renderCharacters.GetComponent<PhotoRenderer>();
		
		foreach(GameObject photo in photoRenderer.photoFrames)
		{
			if( photo == hit.collider.gameObject)
			{
				return photo;
			}
		}
		
		return null;
	}
	
	private void HandleFingerGesturesOnFingerUp (int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		// Once a photo is selected, every release is ignored.
		if( didSelectPhoto )
		{
			return;
		}
		
		// The home action needs both the press and the release inside the button.
		if(homeButtonDown)
		{
			if(homeButton.GetScreenRect().Contains(fingerPos))
			{
				SoundManager.SharedInstance.PlaySoundClip("Sounds/ui_button_pressed");
				GoToPlayButton();
			}
		}
		ResetHomeButton();
		
		homeButtonDown = false;
		
		GameObject go = gameObjectForFingerPos(fingerPos);
		if(go == null)
		{
			if(activePhoto != null)
			{
				ResetActive();
			}
			activePhoto = null;
			return;
		}
		
		// activePhoto is set on press, so a release on another photo or empty space clears the
		// selection.
		if(go == activePhoto)
		{
			PhotoRenderer photoRenderer = renderCharacters.GetComponent<PhotoRenderer>();
			photoRenderer.animatePhoto(go);
			didSelectPhoto = true;

			StartCoroutine( loadScene( go.GetComponent<CharacterPhoto>() ) );
			FadeOutHomeButton();
			characterPhotosDisabled = true;
		}
		else
		{
			if(activePhoto != null)
			{
				ResetActive();
			}
			activePhoto = null;
		}
	}
	
	private IEnumerator loadScene(CharacterPhoto photo)
	{
		// The 2 s wait leaves time for the photo animation before the level loads.
		yield return new WaitForSeconds(2);
		
		SharedGameState.Instance.setCharacterName(photo.model);
		if( SharedGameState.Instance.shouldUseLowPolyCharacters() )
			SharedGameState.Instance.currentHaircut = photo.haircutLow;
		else
			SharedGameState.Instance.currentHaircut = photo.haircut;
		
		AutoFade.LoadLevel("Salon");
	}
	
	private void HandleFingerGesturesOnFingerDown (int fingerIndex, Vector2 fingerPos)
	{
		// A home press is recorded even while photos are disabled.
		if(homeButton.enabled)
		{
			if(homeButton.GetScreenRect().Contains(fingerPos))
			{
				homeButtonDown = true;
				ScaleUpHomeButton();
			}
		}
		
		if( characterPhotosDisabled || didSelectPhoto )
		{
			return;
		}
		GameObject go = gameObjectForFingerPos(fingerPos);
		if(go == null)
		{
			return;
		}
		else
		{
			activePhoto = go;
			HighlightActive();
		}
	}
	
	/// <summary>
	/// Disabling the play button's collider also makes Update stop treating Escape as quit. Photos
	/// become pressable after 0.5 s, before the camera animation ends.
	/// </summary>
	public void GoToCharacterSelect()
	{
		if( isTransitioning )
		{
			return;
		}
		playButton.collider.enabled = false;
		isTransitioning = true;
		hideTelvelixNews();
		StartCoroutine(transitionToCharacters());
		StartCoroutine(enableCharacters());
	}
	
	/// <summary>
	/// Disables photos and fades out the home button; the fade ends by disabling it, which Escape
	/// handling checks.
	/// </summary>
	public void GoToPlayButton()
	{
		if( isTransitioning )
		{
			return;
		}
		playButton.collider.enabled = true;
		characterPhotosDisabled = true;
		isTransitioning = true;
		showTelvelixNews();
		playButton.SetActive(true);
		FadeOutHomeButton();
		StartCoroutine(transitionToPlayButton());
	}
	
	private IEnumerator transitionToPlayButton()
	{
		camerGroup.animation.Play("StartScreenCameraToPlayButton");
		
		// Polls each frame until the camera animation ends.
		while(camerGroup.animation.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		
		transitionToPlayButtonDidFinish();
	}
	
	private IEnumerator transitionToCharacters()
	{
		camerGroup.animation.Play("StartScreenCameraToCharacters");
		
		while(camerGroup.animation.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		
		transitionToCharacterSelectDidFinish();
	}
	
	private void transitionToPlayButtonDidFinish()
	{
		isTransitioning = false;
		characterPhotosDisabled = true;
	}
	
	private IEnumerator enableCharacters()
	{
		yield return new WaitForSeconds(0.5f);
		characterPhotosDisabled = false;
	}
	
	private void transitionToCharacterSelectDidFinish()
	{
		// If a photo was picked during the move, the home button stays hidden and isTransitioning
		// stays true, so later transitions and Escape are blocked.
		if( didSelectPhoto )
		{
			return;
		}
		FadeInHomeButton();
		homeButton.enabled = true;
		
		isTransitioning = false;
		characterPhotosDisabled = false;
	}
	
	void OnDestroy()
	{
		Facade.HideGUI(false);
	}
	
	void showTelvelixNews()
	{
		// The handle is kept so hideTelvelixNews can cancel the delayed show.
		tocanews = StartCoroutine(ShowTelvelixNewsAfterDelay(1.0f));
	}
	
	void hideTelvelixNews()
	{
		if(tocanews != null)
		{
			StopCoroutine(tocanews);
		}
		Facade.HideGUI(true);	
	}
	
	private IEnumerator ShowTelvelixNewsAfterDelay(float delay){
		yield return new WaitForSeconds(delay);
		Facade.ShowGUI(true,false);	
	}
	
	void FadeInHomeButton()
	{
		StartCoroutine(fadeInGUITexture(homeButton));
	}
	void FadeOutHomeButton()
	{
		StartCoroutine(fadeOutGUITexture(homeButton));
	}
	
	private IEnumerator fadeInGUITexture(GUITexture t)
	{
		float alpha = 0;
		while(alpha < 1)
		{
			Color c = t.color;
			c.a = alpha;
			t.color = c;
			// Adding 4 × deltaTime takes about 0.25 s from 0 to 1; the fade-out ends by disabling
			// the texture.
			alpha += 4 * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
	
	private IEnumerator fadeOutGUITexture(GUITexture t)
	{
		float alpha = 1;
		while(alpha > 0)
		{
			Color c = t.color;
			c.a = alpha;
			t.color = c;
			alpha -= 4 * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		t.enabled = false;
	}
	
	void ScaleUpHomeButton()
	{
		Rect pixelInset = homeButtonNormalRect;
		
		pixelInset.width *= 1.1f;
		pixelInset.height *= 1.1f;
		
		// Keeps the button centred: a width of 100 grows to 110 and x moves 5 left.
		pixelInset.x = pixelInset.x + (homeButtonNormalRect.width - pixelInset.width)*0.5f;
		pixelInset.y = pixelInset.y + (homeButtonNormalRect.height - pixelInset.height)*0.5f;
		
		homeButton.pixelInset = pixelInset;
	}
	
	void ResetHomeButton()
	{
		homeButton.pixelInset = homeButtonNormalRect;
	}
	
	void Update()
	{
		if( isTransitioning )
		{
			return;
		}
		// Escape returns from the photo screen. On the play screen it quits only while the play
		// collider is enabled and the parental lock is hidden.
		if( Input.GetKey( KeyCode.Escape ))
		{
			
			if(homeButton.enabled)
			{
				GoToPlayButton();
			}
			else if(playButton.collider.enabled && !ParentalLock.visible)
			{
				Application.Quit();
			}
		}
	}
}
