/*
 * Tints a particle system's start colour by LevelLoader.difficulty when its object starts, except
 * in the Menu scene. Each difficulty has one RGB colour. Objects whose name contains "sub" get it
 * at alpha 0.035 and others at full opacity; unlisted difficulties fall back to the "Very Easy"
 * colour.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class GlowTrail : MonoBehaviour 
{
	ParticleSystem thisSystem;

	static Dictionary<string, int> kl;

	void Start () 
	{
		// Returns before fetching the ParticleSystem, so in the Menu scene thisSystem stays null
		// and the system keeps its own colour.
		if(Application.loadedLevelName == "Menu")
			return;

		thisSystem = GetComponent<ParticleSystem> ();
		
		// Matching is by exact string, so any other spelling or case falls into default.
		switch (LevelLoader.difficulty)
		{
		case "Very Easy":
			// "sub" is matched case-sensitively anywhere in the name, so "GlowSub" does not match.
			if(transform.name.Contains("sub"))
				thisSystem.startColor = new Color (0, 0.60784316f, 0.8745098f, 0.035f);
			else
				thisSystem.startColor = new Color (0, 0.60784316f, 0.8745098f, 1);
			break;
		case "Easy":
			if(transform.name.Contains("sub"))
				thisSystem.startColor = new Color (0.49803922f, 0.7607843f, 0.25490198f, 0.035f);
			else
				thisSystem.startColor = new Color (0.49803922f, 0.7607843f, 0.25490198f, 1);
			break;
		case "Moderate":
			if(transform.name.Contains("sub"))
				thisSystem.startColor = new Color (0.5058824f, 0.16078432f, 0.5294118f, 0.035f);
			else
				thisSystem.startColor = new Color (0.5058824f, 0.16078432f, 0.5294118f, 1);
			break;
		case "Hard":
			if(transform.name.Contains("sub"))
				thisSystem.startColor = new Color (0.99215686f, 0.8784314f, 0.30588236f, 0.035f);
			else
				thisSystem.startColor = new Color (0.99215686f, 0.8784314f, 0.30588236f, 1);
			break;
		case "Very Hard":
			if(transform.name.Contains("sub"))
				thisSystem.startColor = new Color (0.8862745f, 0.60784316f, 0.23921569f, 0.035f);
			else
				thisSystem.startColor = new Color (0.8862745f, 0.60784316f, 0.23921569f, 1);
			break;
		case "Super Hard":
			if(transform.name.Contains("sub"))
				thisSystem.startColor = new Color (0.9411765f, 0.3254902f, 0.24313726f, 0.035f);
			else
				thisSystem.startColor = new Color (0.9411765f, 0.3254902f, 0.24313726f, 1);
			break;
		default:
			if(transform.name.Contains("sub"))
				thisSystem.startColor = new Color (0, 0.60784316f, 0.8745098f, 0.035f);
			else
				thisSystem.startColor = new Color (0, 0.60784316f, 0.8745098f, 1);
			break;
		}
	}
}
