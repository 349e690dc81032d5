using UnityEngine;
using System.Collections.Generic;

public class ParticleColorChange : MonoBehaviour {
	ParticleSystem thisSystem;//delclare the particle system
	static Dictionary<string,int> ks;//dictionary of string int pairs for values of colors
	static Dictionary<string,int> kt;//dictionary string int of transparency

	void Start()
	{
		// Menu particles keep the colour set on the system, and Check is never scheduled there.
		if(Application.loadedLevelName=="Menu") return;
		thisSystem = GetComponent<ParticleSystem> (); //get ref to the particle system component

		//if the loaded level diff is set to X give it the Y color
		switch(LevelLoader.difficulty)
		{
		case "Very Easy":
            thisSystem.startColor = new Color(0f, 108f/255f, 168f/255f,1f);
			break;
		case "Easy":
            thisSystem.startColor = new Color(32f/255f, 150f/255f, 85f/255f,1f);
            break;
		case "Moderate":
            thisSystem.startColor = new Color(95f/255f, 72f/255f, 147f/255f,1f);
            break;
		case "Hard":
            thisSystem.startColor = new Color(212f/255f, 183f/255f, 41f/255f,1f);
            break;
		case "Very Hard":
            thisSystem.startColor = new Color(224f/255f, 134f/255f, 26f/255f,1f);
            break;
        case "Super Hard":
            thisSystem.startColor = new Color(217f / 255f, 70f / 255f, 56f / 255f, 1f);
            break;
		case "Gems":
            thisSystem.startColor = new Color(218f / 255f, 104f / 255f, 157f / 255f, 1f);
            break;
		// An unknown or empty difficulty gets the same blue as "Very Easy".
		default:
            thisSystem.startColor = new Color(0f, 108f / 255f, 168f / 255f, 1f);
            break;
		}
		// Runs again 0.1 seconds later because difficulty may not be set yet when Start runs.
		Invoke("Check",0.1f);
	}

	//a check function to make sure the color changes after the level difficulty is loaded -- because of the nature of the loading screen script this must be put here
	void Check()
	{
		// This table must stay in step with the one in Start, or the colour changes after 0.1
		// seconds.
		switch(LevelLoader.difficulty)
		{
		case "Very Easy":
            thisSystem.startColor = new Color(0f, 108f / 255f, 168f / 255f, 1f);
            break;
		case "Easy":
            thisSystem.startColor = new Color(32f / 255f, 150f / 255f, 85f / 255f, 1f);
            break;
		case "Moderate":
            thisSystem.startColor = new Color(95f / 255f, 72f / 255f, 147f / 255f, 1f);
            break;
		case "Hard":
            thisSystem.startColor = new Color(212f / 255f, 183f / 255f, 41f / 255f, 1f);
            break;
		case "Very Hard":
            thisSystem.startColor = new Color(224f / 255f, 134f / 255f, 26f / 255f, 1f);
            break;
        case "Super Hard":
            thisSystem.startColor = new Color(217f / 255f, 70f / 255f, 56f / 255f, 1f);
            break;
		case "Gems":
            thisSystem.startColor = new Color(218f / 255f, 104f / 255f, 157f / 255f, 1f);
            break;
		default:
            thisSystem.startColor = new Color(0f, 108f / 255f, 168f / 255f, 1f);
            break;
		}
	}
}
