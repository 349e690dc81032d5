/*
 * Holds the language codes used to pick a master text file, the file-name prefix those codes are
 * appended to, and a mapping from text categories to short file names.
 */
using UnityEngine;

public static class LocalizationConstants 
{
	
	public static string Language_French="fr";
	public static string Language_Italian="it";
	public static string Language_German="de";
	public static string Language_CastilianSpanish="es-ES";
	public static string Langauge_LatinAmericanSpanish="es-419";
	public static string Language_BrazilianPortuguese="pt-BR";
	public static string Language_UnitedStatesEnglish="en-US";
	
	/// <summary>
	/// LocalizationController loads "Txt/" + this prefix + the selected code, e.g.
	/// Txt/masterText_fr.
	/// </summary>
	public static string masterTextFileName="masterText_";
	
	public enum Categories
	{ 
		StatLabels, 
		TrophyLabels,
		MenuLabels,
		FacebookLabels,
		LBLabels,
		TrailLabels,
		LifeLabels,
		VIPLabels,
		TutorialLabels,
		GameLabels
	};
	
	/// <summary>
	/// Each category maps to its own name; "error" comes back only for values outside the enum,
	/// such as an int cast to Categories.
	/// </summary>
	public static string CategoryToFileName(Categories enteredCategory)
	{
		switch(enteredCategory)
		{
		case Categories.StatLabels:
			return "stats";
			
		case Categories.TrophyLabels:
			return "trophy";
			
		case Categories.MenuLabels:
			return "menu";
			
		case Categories.FacebookLabels:
			return "facebook";
			
		case Categories.LBLabels:
			return "LB";
			
		case Categories.TrailLabels:
			return "trails";
			
		case Categories.LifeLabels:
			return "life";
			
		case Categories.VIPLabels:
			return "vip";
			
		case Categories.TutorialLabels:
			return "tutorial";
			
		case Categories.GameLabels:
			return "game";
			
		default:
			return "error";
			
		}
	}
}
