/*
 * Holds the session's shared settings and selections in a plain class reached through Instance.
 * The first access creates it and applies the defaults: fpsMultiplier 1, a 60 fps target and
 * antialiasing off. Setting activeTool raises changedActiveTool with the previous tool.
 */
using UnityEngine;
using System.Collections.Generic;

public class SharedGameState {
	public ActiveTool _activeTool = ActiveTool.kComb;
	public int numberOfPointsPerHair = 18;
	public int numberOfCutoffs = 5;
	
	public string currentHaircut = "anton1";
	public string currentModel = "Anton";
	public string currentCharacterName = "Anton";
	
	public Color activeColor;
	public Color activeTipColor;
	public Color activeCenterColor1;
	public Color activeCenterColor2;
	public Color activeCanColor;
	public Color outdoorColor;
	
	public float fpsMultiplier;
	
	public string levelToLoad;
	public string currentBackgroundName;
	public bool didShowStartScreen;
	
	public int testModel;
	
	private bool forceLowPolyHaircuts;

	// singleton
	private static SharedGameState instance;
	
	public SharedGameState()
	{
		// Later constructions leave the first instance in place, so Instance always returns the
		// first one made.
		if (instance != null)
			return;
		instance = this;
	}
  
	public static SharedGameState Instance
	{
		get
		{
			if (instance == null)
			{
				new SharedGameState();
				// Defaults are applied only here, so a first instance made by calling the
				// constructor directly skips them.
				instance.setDefaultValues();
			}
			return instance;
		}
	}
	
	private void setDefaultValues()
	{
		fpsMultiplier = 1.0f;
		Application.targetFrameRate = (int) (60 * fpsMultiplier);
		setQualitySettings();
	}
	
	public delegate void ChangedToolEventHandler(ActiveTool tool);
	
	public event ChangedToolEventHandler changedActiveTool;
	
	public ActiveTool activeTool {
		get {
			return _activeTool;
		}
		set {
			// Handlers receive the old tool and must read activeTool for the new one. The event
			// fires even when the value is unchanged.
			ActiveTool t = _activeTool;
			_activeTool = value;
			
			if (changedActiveTool != null) changedActiveTool(t);
			
		}
	}
	
	public void setQualitySettings()
	{
		QualitySettings.antiAliasing = 0;
		
		// shouldUseLowPolyCharacters returns false, so numberOfCutoffs keeps 5 here.
		if (shouldUseLowPolyCharacters())
		{
			numberOfCutoffs = 1;
		}
	}
	
	public void setCharacterName(string characterName)
	{
        TelvelixGrowTool.Facade.TrackEvent("Character Selected", 
            new Dictionary<string,object>{{"name", characterName}}, true);

		currentCharacterName = characterName;
		
		// currentCharacterName keeps the plain name. currentModel, which SetupScene uses to load
		// the prefab, would get "_low" for low-poly.
		if (shouldUseLowPolyCharacters()) characterName += "_low";
		currentModel = characterName;
	}
	
	public bool shouldUseLowPolyCharacters()
	{
		return false;
	}
	
	/// <summary>
	/// true pins 60 fps. false recomputes the rate from fpsMultiplier and reapplies the quality
	/// settings.
	/// </summary>
	public void forceHighFPS(bool forced)
  {
    if (forced) {
      Application.targetFrameRate = 60;
    } else {
      setDefaultValues();
    }
  }
}
