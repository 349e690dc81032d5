/*
 * Looks up per-level medal time thresholds and turns stored or fresh completion times into medal
 * ranks, chapter totals and completion flags. Thresholds live in twelve static dictionaries filled
 * by LoadLevelTimes from one resource table. Normal levels are keyed 1..totalLevels and dark
 * levels 1001..totalLevels+1000. Each Get…ForLevel accessor reads those tables once they are
 * filled, and otherwise parses that level's own JSON through its …First twin. Times compare as one
 * integer in hundredths, seconds*100 plus the msec part. Off tablets every threshold is doubled by
 * smallScreenMultiplier, with msec overflow carried into seconds; best times and progress flags
 * come from PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class GetLevelMedal : MonoBehaviour 
{
	/// <summary>
	/// Threshold tables for levels up to 1000, keyed by level number and split into a seconds part
	/// and a hundredths part. They are null until LoadLevelTimes runs, and while null or empty the
	/// accessors fall back to parsing the level JSON.
	/// </summary>
	public static Dictionary<int, int> levelGoldSeconds;
	public static Dictionary<int, int> levelSilverSeconds;
	public static Dictionary<int, int> levelBronzeSeconds;
	public static Dictionary<int, int> levelGoldMSeconds;
	public static Dictionary<int, int> levelSilverMSeconds;
	public static Dictionary<int, int> levelBronzeMSeconds;
	/// <summary>
	/// Same tables for levels above 1000, keyed 1001 to totalLevels+1000; the accessors send any
	/// level greater than 1000 here.
	/// </summary>
	public static Dictionary<int, int> darklevelGoldSeconds;
	public static Dictionary<int, int> darklevelSilverSeconds;
	public static Dictionary<int, int> darklevelBronzeSeconds;
	public static Dictionary<int, int> darklevelGoldMSeconds;
	public static Dictionary<int, int> darklevelSilverMSeconds;
	public static Dictionary<int, int> darklevelBronzeMSeconds;
	/// <summary>
	/// Factor applied to every threshold when Util.isTablet() is false, e.g. 10s 60 becomes 21s 20.
	/// </summary>
	private static int smallScreenMultiplier = 2;
	
	public GetLevelMedal()
	{

	}

	/// <summary>
	/// Ranks the stored best time for a level. It gives 0 when no time is stored, 4 at or under
	/// gold, 3 up to silver, 2 up to bronze, else 1. Example: a best of 12s 34 is 1234; against a
	/// gold of 12s 50 (1250) it gives 4.
	/// </summary>
	public static int GetMedalOnLevel(int level)
	{
		// Best time in hundredths; missing PlayerPrefs keys read as 0, so an unplayed level yields
		// 0 here.
		int topTime = PlayerPrefs.GetInt("Level"+level+"BestMSeconds") + PlayerPrefs.GetInt("Level"+level+"BestSeconds") * 100;
		if(topTime <= 0)
		{
			return 0;
		}
		int goldTime = GetGoldMedalMSecondsForLevel(level) + GetGoldMedalSecondsForLevel(level) * 100;
		int silverTime = GetSilverMedalMSecondsForLevel(level) + GetSilverMedalSecondsForLevel(level) * 100;
		int bronzeTime = GetBronzeMedalMSecondsForLevel(level) + GetBronzeMedalSecondsForLevel(level) * 100;
		// Ranges are tested in the order gold, silver, bronze, which relies on the thresholds
		// rising gold ≤ silver ≤ bronze.
		if(topTime <= goldTime)
		{
			return 4;
		}
		else if(topTime > goldTime && topTime <= silverTime)
		{
			return 3;
		}
		else if(topTime > silverTime && topTime <= bronzeTime)
		{
			return 2;
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// Same ranking as GetMedalOnLevel, but for a time passed in rather than the stored best;
	/// seconds 0 and mseconds 0 give 0.
	/// </summary>
	public static int GetMedalFromTime(int level, int seconds, int mseconds)
	{
		int newTime = mseconds + seconds * 100;
		if(newTime <= 0)
		{
			return 0;
		}
		int goldTime = GetGoldMedalMSecondsForLevel(level) + GetGoldMedalSecondsForLevel(level) * 100;
		int silverTime = GetSilverMedalMSecondsForLevel(level) + GetSilverMedalSecondsForLevel(level) * 100;
		int bronzeTime = GetBronzeMedalMSecondsForLevel(level) + GetBronzeMedalSecondsForLevel(level) * 100;
		if(newTime <= goldTime)
		{
			return 4;
		}
		else if(newTime > goldTime && newTime <= silverTime)
		{
			return 3;
		}
		else if(newTime > silverTime && newTime <= bronzeTime)
		{
			return 2;
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// Returns false for the listed level numbers and true for every other, including all levels
	/// above 1000, since none of those are listed.
	/// </summary>
	public static bool CanLeadOnThisLevel(int level)
	{
		switch(level)
		{
		case 46:
		case 48:
		case 49:
		case 50:
		case 52:
		case 55:
		case 59:
		case 60:
		case 109:
		case 111:
		case 113:
		case 114:
		case 117:
		case 76:
		case 77:
		case 81:
		case 82:
		case 83:
		case 93:
		case 96:
		case 98:
		case 99:
		case 22:
		case 25:
		case 32:
		case 35:
		case 5:
		case 13:
		case 17:
		case 38:
		case 65:
		case 105:

			return false;
		default:
			return true;
		}
	}

	/// <summary>
	/// Sums stored best times, in seconds with hundredths as a fraction, over the twenty levels of
	/// a chapter; chapter 2 covers levels 21 to 40. levelEnd holds the first level and levelStart
	/// the last. Unplayed levels add 0.
	/// </summary>
	public static float GetChapterTotalTime(int chapter)
	{
		int levelEnd = chapter * 20 - 19;
		int levelStart = chapter * 20;
		float descr = 0.0f;
		for(int i = levelEnd; i <= levelStart; i ++){
			int timeB = PlayerPrefs.GetInt("Level"+ i +"BestSeconds");
			int timeM = PlayerPrefs.GetInt("Level"+ i +"BestMSeconds");
			// For example, 12 seconds and 34 hundredths become 12.34f.
			float levelTotal = timeB +  0.01f * timeM;
			descr += levelTotal;
		}
		return descr;
	}
	
	/// <summary>
	/// Same sum over the chapter's levels offset by 1000, so chapter 2 covers levels 1021 to 1040.
	/// </summary>
	public static float GetDarkChapterTotalTime(int chapter)
	{              
		int levelEnd = chapter * 20 - 19;
		int levelStart = chapter * 20;
		float descr = 0.0f;
		for(int i = levelEnd + 1000; i <= levelStart + 1000; i ++){
			int timeB = PlayerPrefs.GetInt("Level"+ i +"BestSeconds");
			int timeM = PlayerPrefs.GetInt("Level"+ i +"BestMSeconds");
			float levelTotal = timeB +  0.01f * timeM;
			descr += levelTotal;
		}
		return descr;
	}
	
	/// <summary>
	/// Returns true when the given time is at most 15 percent of the level's gold threshold, or 10
	/// percent when LevelLoader.LevelName is above 1000.
	/// </summary>
	public static bool isLBCheating(int level, int seconds, int mseconds)
	{
		// The ratio and this exemption for loaded level 1 follow LevelLoader.LevelName, while the
		// gold threshold follows the level argument.
		if(LevelLoader.LevelName == 1) return false;
		int golds = GetGoldMedalSecondsForLevel(level) * 100 + GetGoldMedalMSecondsForLevel(level);
		int params_ = seconds * 100 + mseconds;
		float cheatTimRatio = 0.15f;
		if(LevelLoader.LevelName > 1000)
			cheatTimRatio = 0.1f;
		// Gold thresholds of 1.5 seconds or less are never flagged. Example: gold 20s 00 is 2000,
		// and the 0.15 ratio gives 300, so a time of 2s 50 (250) returns true and 3s 01 (301)
		// returns false.
		if(golds <= 150) return false;
		if(params_ <= golds * cheatTimRatio)
		{
			return true; 
		}
		return false;
	}
	/// <summary>
	/// Same test for the run just timed, using the Timer totals and the gold threshold of
	/// LevelLoader.LevelName, with a 2-second floor instead of 1.5.
	/// </summary>
	public static bool isCheating()
	{
		if(LevelLoader.LevelName == 1) return false;
		int golds = GetGoldMedalSecondsForLevel(LevelLoader.LevelName) * 100 + GetGoldMedalMSecondsForLevel(LevelLoader.LevelName);
		// The Timer values are combined into hundredths as a float and rounded, so they compare on
		// the same integer scale as golds.
		float cTime = Timer.totalSeconds * 100f + Timer.totalMSeconds;
		int params_ = Mathf.RoundToInt(cTime); 
		float cheatTimRatio = 0.15f;
		if(LevelLoader.LevelName > 1000)
			cheatTimRatio = 0.1f;
		if(golds <= 200) return false;
		if(params_ <= golds * cheatTimRatio)
		{
			return true; 
		}
		return false;
	}
	
	/// <summary>
	/// True only when every chapter 1..Constants.totalChapters has its "Chapter{i}Finished" flag
	/// equal to 1. It stops at the first unfinished chapter and returns true when totalChapters is
	/// 0 or less.
	/// </summary>
	public static bool IsGameComplete()
	{
		for(int i = 1; i <= Constants.totalChapters; i ++)
		{
			if(PlayerPrefs.GetInt("Chapter"+ i +"Finished",0) != 1)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Same check using the "Chapter{i}XFinished" flags.
	/// </summary>
	public static bool IsGameDarkComplete()
	{
		for(int i = 1; i <= Constants.totalChapters; i ++)
		{
			if(PlayerPrefs.GetInt("Chapter"+ i +"XFinished",0) != 1)
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Sum of GetChapterTotalTime over all chapters, so it covers levels 1 to totalChapters*20
	/// whatever Constants.totalLevels is.
	/// </summary>
	public static float GetTotalGameTime()
	{
		float totalTime = 0.0f;
		for(int i = 1; i <= Constants.totalChapters; i ++)
		{
			totalTime += GetChapterTotalTime(i);
		}
		return totalTime;
	}
	
	/// <summary>
	/// Dark counterpart, covering levels 1001 to 1000+totalChapters*20.
	/// </summary>
	public static float GetTotalDarkGameTime()
	{
		float totalTime = 0.0f;
		for(int i = 1; i <= Constants.totalChapters; i ++)
		{
			totalTime += GetDarkChapterTotalTime(i);
		}
		return totalTime;
	}
	
	/// <summary>
	/// Reads only the stored flag; unlike IsDarkChapterFinished, it does not inspect level times.
	/// </summary>
	public static bool IsChapterFinished(int chapter)
	{
		if(PlayerPrefs.GetInt("Chapter"+ chapter +"Finished",0) == 1)
			return true;
		else 
			return false;
	}
	
	/// <summary>
	/// Derives completion from times rather than a flag. A chapter counts as finished once each of
	/// its twenty levels above 1000 has a stored best time, since GetMedalOnLevel gives 0 only when
	/// none is stored. Chapter 1 checks 1001 to 1020.
	/// </summary>
	public static bool IsDarkChapterFinished(int chapter)
	{
		int levelStart = 1000 + chapter * 20 - 19;
		int levelEnd = 1000 + chapter * 20;
		for(int i = levelStart; i <= levelEnd; i++)
		{
			if(GetMedalOnLevel(i) <= 0)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Reads the "{challengeName}Done" flag; any value other than 1, including a missing key,
	/// counts as not played.
	/// </summary>
	public static bool IsChallengePlayed(string challengeName)
	{
		if(PlayerPrefs.GetInt(challengeName+"Done",0) == 1)
			return true;
		else 
			return false;
	}

	/// <summary>
	/// Maps a level to its 1-based chapter of twenty by rounding up: 20 → 1, 21 → 2, 1021 → 2, 3045
	/// → 3. Levels 0, 1000 and 3000 give 0.
	/// </summary>
	public static int GetChapterForLevel(int level)
	{
		if(level < 1000)
		{
			return Mathf.CeilToInt(level / 20.0f);
		}
		// Levels from 1000 to 2999 are offset by 1000, and those from 3000 up by 3000, so each
		// band yields the same chapter numbers.
		if(level >=1000 && level < 3000)
		{
			return Mathf.CeilToInt((level - 1000) / 20.0f);
		}
		return Mathf.CeilToInt((level - 3000) / 20.0f);
	}

	/// <summary>
	/// Fills all twelve threshold tables from the Data/leveltimes resource. That resource needs the
	/// SECONDS and MSECONDS keys for gold, silver and bronze for every level 1..totalLevels and
	/// 1001..totalLevels+1000, or indexing levelDict throws KeyNotFoundException. The tables are
	/// recreated first, so a second call rebuilds them instead of adding duplicate keys.
	/// </summary>
	public static void LoadLevelTimes()
	{
		TextAsset jsonFile = (TextAsset) Resources.Load("Data/leveltimes");
		ByteReader reader = null;
        reader = new ByteReader(jsonFile);
		Dictionary<string, string> levelDict = reader.ReadDictionary();
		levelGoldSeconds = new Dictionary<int, int>();
		levelGoldMSeconds = new Dictionary<int, int>();
		levelSilverSeconds = new Dictionary<int, int>();
		levelSilverMSeconds = new Dictionary<int, int>();
		levelBronzeSeconds = new Dictionary<int, int>();
		levelBronzeMSeconds = new Dictionary<int, int>();
		darklevelGoldSeconds = new Dictionary<int, int>();
		darklevelGoldMSeconds = new Dictionary<int, int>();
		darklevelSilverSeconds = new Dictionary<int, int>();
		darklevelSilverMSeconds = new Dictionary<int, int>();
		darklevelBronzeSeconds = new Dictionary<int, int>();
		darklevelBronzeMSeconds = new Dictionary<int, int>();
		// Tablets take the stored values as they are; other devices get each threshold doubled.
		for(int i = 1; i <= Constants.totalLevels; i ++)
		{
			if(Util.isTablet())
			{
				levelGoldSeconds.Add(i, int.Parse(levelDict["GOLD_MEDAL_SECONDS_"+ i]));
				levelGoldMSeconds.Add(i, int.Parse(levelDict["GOLD_MEDAL_MSECONDS_"+ i]));
				levelSilverSeconds.Add(i, int.Parse(levelDict["SILVER_MEDAL_SECONDS_"+ i]));
				levelSilverMSeconds.Add(i, int.Parse(levelDict["SILVER_MEDAL_MSECONDS_"+ i]));
				levelBronzeSeconds.Add(i, int.Parse(levelDict["BRONZE_MEDAL_SECONDS_"+ i]));
				levelBronzeMSeconds.Add(i, int.Parse(levelDict["BRONZE_MEDAL_MSECONDS_"+ i]));
			}
			else
			{
				// The msec part is parsed as a float, doubled and rounded, and a result of 100 or
				// more carries one second. Examples: 10s 60 → 120 → 21s 20, and 10s 40 → 80 → 20s
				// 80.
				int goldMSecond = Mathf.RoundToInt(float.Parse(levelDict["GOLD_MEDAL_MSECONDS_"+ i]) * smallScreenMultiplier);
				if(goldMSecond >= 100)
				{
					levelGoldSeconds.Add(i,1 + int.Parse(levelDict["GOLD_MEDAL_SECONDS_"+ i])*smallScreenMultiplier);
					levelGoldMSeconds.Add(i,goldMSecond - 100);
				}
				else
				{
					levelGoldSeconds.Add(i,int.Parse(levelDict["GOLD_MEDAL_SECONDS_"+ i])*smallScreenMultiplier);
					levelGoldMSeconds.Add(i,goldMSecond);
				}

				int silverMSecond = Mathf.RoundToInt(float.Parse(levelDict["SILVER_MEDAL_MSECONDS_"+ i]) * smallScreenMultiplier);
				if(silverMSecond >= 100)
				{
					levelSilverSeconds.Add(i,1 + int.Parse(levelDict["SILVER_MEDAL_SECONDS_"+ i])*smallScreenMultiplier);
					levelSilverMSeconds.Add(i,silverMSecond - 100);
				}
				else
				{
					levelSilverSeconds.Add(i,int.Parse(levelDict["SILVER_MEDAL_SECONDS_"+ i])*smallScreenMultiplier);
					levelSilverMSeconds.Add(i,silverMSecond);
				}

				int bronzeMSecond = Mathf.RoundToInt(float.Parse(levelDict["BRONZE_MEDAL_MSECONDS_"+ i]) * smallScreenMultiplier);
				if(bronzeMSecond >= 100)
				{
					levelBronzeSeconds.Add(i,1 + int.Parse(levelDict["BRONZE_MEDAL_SECONDS_"+ i])*smallScreenMultiplier);
					levelBronzeMSeconds.Add(i,bronzeMSecond - 100);
				}
				else
				{
					levelBronzeSeconds.Add(i,int.Parse(levelDict["BRONZE_MEDAL_SECONDS_"+ i])*smallScreenMultiplier);
					levelBronzeMSeconds.Add(i,bronzeMSecond);
				}
				
			}

			
		}

		// Levels from 1001 use the same key names with their own numbers and the same tablet and
		// doubling rule.
		for(int i = 1001; i <= Constants.totalLevels + 1000; i ++)
		{
			if(Util.isTablet())
			{
				darklevelGoldSeconds.Add(i, int.Parse(levelDict["GOLD_MEDAL_SECONDS_"+ i]));
				darklevelGoldMSeconds.Add(i, int.Parse(levelDict["GOLD_MEDAL_MSECONDS_"+ i]));
				darklevelSilverSeconds.Add(i, int.Parse(levelDict["SILVER_MEDAL_SECONDS_"+ i]));
				darklevelSilverMSeconds.Add(i, int.Parse(levelDict["SILVER_MEDAL_MSECONDS_"+ i]));
				darklevelBronzeSeconds.Add(i, int.Parse(levelDict["BRONZE_MEDAL_SECONDS_"+ i]));
				darklevelBronzeMSeconds.Add(i, int.Parse(levelDict["BRONZE_MEDAL_MSECONDS_"+ i]));
			}
			else
			{
				int goldMSecond = Mathf.RoundToInt(float.Parse(levelDict["GOLD_MEDAL_MSECONDS_"+ i]) * smallScreenMultiplier);
				if(goldMSecond >= 100)
				{
					darklevelGoldSeconds.Add(i,1 + int.Parse(levelDict["GOLD_MEDAL_SECONDS_"+ i])*smallScreenMultiplier);
					darklevelGoldMSeconds.Add(i,goldMSecond - 100);
				}
				else
				{
					darklevelGoldSeconds.Add(i,int.Parse(levelDict["GOLD_MEDAL_SECONDS_"+ i])*smallScreenMultiplier);
					darklevelGoldMSeconds.Add(i,goldMSecond);
				}
				
				int silverMSecond = Mathf.RoundToInt(float.Parse(levelDict["SILVER_MEDAL_MSECONDS_"+ i]) * smallScreenMultiplier);
				if(silverMSecond >= 100)
				{
					darklevelSilverSeconds.Add(i,1 + int.Parse(levelDict["SILVER_MEDAL_SECONDS_"+ i]) * smallScreenMultiplier);
					darklevelSilverMSeconds.Add(i,silverMSecond - 100);
				}
				else
				{
					darklevelSilverSeconds.Add(i,int.Parse(levelDict["SILVER_MEDAL_SECONDS_"+ i]) * smallScreenMultiplier);
					darklevelSilverMSeconds.Add(i,silverMSecond);
				}
				
				int bronzeMSecond = Mathf.RoundToInt(float.Parse(levelDict["BRONZE_MEDAL_MSECONDS_"+ i]) * smallScreenMultiplier);
				if(bronzeMSecond >= 100)
				{
					darklevelBronzeSeconds.Add(i,1 + int.Parse(levelDict["BRONZE_MEDAL_SECONDS_"+ i]) * smallScreenMultiplier);
					darklevelBronzeMSeconds.Add(i,bronzeMSecond - 100);
				}
				else
				{
					darklevelBronzeSeconds.Add(i,int.Parse(levelDict["BRONZE_MEDAL_SECONDS_"+ i]) * smallScreenMultiplier);
					darklevelBronzeMSeconds.Add(i,bronzeMSecond);
				}
			}
		}
	}

	//Gold Medal Time in Seconds
	public static int GetGoldMedalSecondsForLevelFirst(int level)
	{
		// Fallback used while the tables are empty. It loads Data/Levels/{level} and takes the
		// first tile whose name contains both "Time" and "Gold"; a missing asset gives 0. Each
		// call reloads and reparses the file.
		TextAsset jsonFile = null;
		jsonFile = (TextAsset) Resources.Load("Data/Levels/"+ level,typeof(TextAsset));
		if(jsonFile == null) return 0;
		
		JSONNode N = JSON.Parse(jsonFile.text);
		
		int sec =0, gsec=0, msec=0;
		
		// msec is overwritten by every "Time" tile until the gold one breaks the loop, so after a
		// match it holds the gold msec used for the carry below. If nothing matches, gsec stays 0.
		for (int i = 0; i < N["data"]["tiles"].Count; i++) 
		{
			string targetName = N["data"]["tiles"][i]["name"].Value;
			if(targetName.Contains("Time"))
			{
				sec = N["data"]["tiles"][i]["sec"].AsInt;
				msec = N["data"]["tiles"][i]["msec"].AsInt;
				if(targetName.Contains("Gold"))
				{
					gsec = sec;
					break;
				}
			}
		}

		if(Util.isTablet()) return gsec;
		// Same doubling as LoadLevelTimes, keeping only the seconds half: 10s 60 → 21.
		int goldMSecond = Mathf.RoundToInt(msec * (float)smallScreenMultiplier);
		if(goldMSecond >= 100)
		{
			return Mathf.RoundToInt((gsec * (float)smallScreenMultiplier)) + 1;
		}
		else
		{
			return Mathf.RoundToInt((gsec * (float)smallScreenMultiplier));
		}
	}

	/// <summary>
	/// Picks the dark table for levels above 1000 and the normal table otherwise, and falls back to
	/// the JSON parse while that table is null or empty. Once the table is filled, a level absent
	/// from it throws KeyNotFoundException. The other five accessors follow this pattern.
	/// </summary>
	public static int GetGoldMedalSecondsForLevel(int level)
	{
		if(level > 1000)
		{
			if(darklevelGoldSeconds == null || darklevelGoldSeconds.Count == 0)
			{
				int gsec_a = GetGoldMedalSecondsForLevelFirst(level);
				return gsec_a;
			}
			else
			{
				int gsec_b = darklevelGoldSeconds[level];
				return gsec_b;
			}
		}
		else
		{
			if(levelGoldSeconds == null || levelGoldSeconds.Count == 0)
			{
				int gsec_c = GetGoldMedalSecondsForLevelFirst(level);
				return gsec_c;
			}
			else
			{
				int gsec_d = levelGoldSeconds[level];
				return gsec_d;
			}
		}

	}

	/// <summary>
	/// Hundredths half of the gold fallback: it does the same tile search and returns the doubled
	/// msec minus any carried second, e.g. 60 → 120 → 20.
	/// </summary>
	public static int GetGoldMedalMSecondsForLevelFirst(int level)
	{
		TextAsset jsonFile = null;
		jsonFile = (TextAsset) Resources.Load("Data/Levels/"+ level,typeof(TextAsset));
		if(jsonFile == null) return 0;
		
		JSONNode N = JSON.Parse(jsonFile.text);
		
		int sec =0, msec=0, gmsec=0;
		
		for (int i = 0; i < N["data"]["tiles"].Count; i++) 
		{
			string targetName = N["data"]["tiles"][i]["name"].Value;
			if(targetName.Contains("Time"))
			{
				sec = N["data"]["tiles"][i]["sec"].AsInt;
				msec = N["data"]["tiles"][i]["msec"].AsInt;
				if(targetName.Contains("Gold"))
				{
					gmsec = msec;
					break;
				}
			}
		}
		
		if(Util.isTablet()) return gmsec;
		int goldMSecond = Mathf.RoundToInt(msec * (float)smallScreenMultiplier);
		if(goldMSecond >= 100)
		{
			return goldMSecond - 100;
		}
		else
		{
			return goldMSecond;
		}
	}
	
	/// <summary>
	/// Same routing as GetGoldMedalSecondsForLevel, for the gold hundredths.
	/// </summary>
	public static int GetGoldMedalMSecondsForLevel(int level)
	{
		if(level > 1000)
		{
			if(darklevelGoldMSeconds == null || darklevelGoldMSeconds.Count == 0)
			{
				int gmsec_a = GetGoldMedalMSecondsForLevelFirst(level);
				return gmsec_a;
			}
			else
			{
				int gmsec_b = darklevelGoldMSeconds[level];
				return gmsec_b;
			}
		}
		else
		{
			if(levelGoldMSeconds == null || levelGoldMSeconds.Count == 0)
			{
				int gmsec_c = GetGoldMedalMSecondsForLevelFirst(level);
				return gmsec_c;
			}
			else
			{
				int gmsec_d = levelGoldMSeconds[level];
				return gmsec_d;
			}
		}	
	}

	/// <summary>
	/// Silver seconds fallback; the tile name must contain "Time" and "Silver". Here the local
	/// named goldMSecond holds the doubled silver msec.
	/// </summary>
	public static int GetSilverMedalSecondsForLevelFirst(int level)
	{
		TextAsset jsonFile = null;
		jsonFile = (TextAsset) Resources.Load("Data/Levels/"+ level,typeof(TextAsset));
		if(jsonFile == null) return 0;
		
		JSONNode N = JSON.Parse(jsonFile.text);
		
		int sec =0, ssec=0, msec=0;

		for (int i = 0; i < N["data"]["tiles"].Count; i++) 
		{
			string targetName = N["data"]["tiles"][i]["name"].Value;
			if(targetName.Contains("Time"))
			{
				sec = N["data"]["tiles"][i]["sec"].AsInt;
				msec = N["data"]["tiles"][i]["msec"].AsInt;
				if(targetName.Contains("Silver"))
				{
					ssec = sec;
					break;
				}
			}
		}

		if(Util.isTablet()) return ssec;
		int goldMSecond = Mathf.RoundToInt(msec * (float)smallScreenMultiplier);
		if(goldMSecond >= 100)
		{
			return Mathf.RoundToInt((ssec * (float)smallScreenMultiplier)) + 1;
		}
		else
		{
			return Mathf.RoundToInt((ssec * (float)smallScreenMultiplier));
		}
	}

	/// <summary>
	/// Silver seconds accessor, routed as in GetGoldMedalSecondsForLevel.
	/// </summary>
	public static int GetSilverMedalSecondsForLevel(int level)
	{
		if(level > 1000)
		{
			if(darklevelSilverSeconds == null || darklevelSilverSeconds.Count == 0)
			{
				int ssec_a = GetSilverMedalSecondsForLevelFirst(level);
				return ssec_a;
			}
			else
			{
				int ssec_b =  darklevelSilverSeconds[level];
				return ssec_b;
			}
		}
		else
		{
			if(levelSilverSeconds == null || levelSilverSeconds.Count == 0)
			{
				int ssec_c = GetSilverMedalSecondsForLevelFirst(level);
				return ssec_c;
			}
			else
			{
				int ssec_d =  levelSilverSeconds[level];
				return ssec_d;
			}
		}

	}

	/// <summary>
	/// Silver hundredths fallback: the doubled silver msec minus any carried second.
	/// </summary>
	public static int GetSilverMedalMSecondsForLevelFirst(int level)
	{
		TextAsset jsonFile = null;
		jsonFile = (TextAsset) Resources.Load("Data/Levels/"+ level,typeof(TextAsset));
		if(jsonFile == null) return 0;
		
		JSONNode N = JSON.Parse(jsonFile.text);
		
		int sec =0, msec=0, smsec=0;
		
		for (int i = 0; i < N["data"]["tiles"].Count; i++) 
		{
			string targetName = N["data"]["tiles"][i]["name"].Value;
			if(targetName.Contains("Time"))
			{
				sec = N["data"]["tiles"][i]["sec"].AsInt;
				msec = N["data"]["tiles"][i]["msec"].AsInt;
				if(targetName.Contains("Silver"))
				{
					smsec = msec;
					break;
				}
			}
		}
		
		if(Util.isTablet()) return smsec;
		int goldMSecond = Mathf.RoundToInt(msec * (float)smallScreenMultiplier);
		if(goldMSecond >= 100)
		{
			return goldMSecond - 100;
		}
		else
		{
			return goldMSecond;
		}
	}
	
	/// <summary>
	/// Silver hundredths accessor, with the same table-or-fallback routing.
	/// </summary>
	public static int GetSilverMedalMSecondsForLevel(int level)
	{
		if(level > 1000)
		{
			if(darklevelSilverMSeconds == null || darklevelSilverMSeconds.Count == 0)
			{
				int smsec_a = GetSilverMedalMSecondsForLevelFirst(level);
				return smsec_a;
			}
			else
			{
				int smsec_b = darklevelSilverMSeconds[level];
				return smsec_b;
			}
		}
		else
		{
			if(levelSilverMSeconds == null || levelSilverMSeconds.Count == 0)
			{
				int smsec_c = GetSilverMedalMSecondsForLevelFirst(level);
				return smsec_c;
			}
			else
			{
				int smsec_d = levelSilverMSeconds[level];
				return smsec_d;
			}
		}
	}
	
	/// <summary>
	/// Bronze seconds fallback, matching tiles whose name contains "Time" and "Bronze".
	/// </summary>
	public static int GetBronzeMedalSecondsForLevelFirst(int level)
	{
		TextAsset jsonFile = null;
		jsonFile = (TextAsset) Resources.Load("Data/Levels/"+ level,typeof(TextAsset));
		if(jsonFile == null) return 0;
		
		JSONNode N = JSON.Parse(jsonFile.text);
		
		int sec =0, bsec=0, msec=0;
		
		for (int i = 0; i < N["data"]["tiles"].Count; i++) 
		{
			string targetName = N["data"]["tiles"][i]["name"].Value;
			if(targetName.Contains("Time"))
			{
				sec = N["data"]["tiles"][i]["sec"].AsInt;
				msec = N["data"]["tiles"][i]["msec"].AsInt;
				if(targetName.Contains("Bronze"))
				{
					bsec = sec;
					break;
				}
			}
		}
		
		if(Util.isTablet()) return bsec;
		int goldMSecond = Mathf.RoundToInt(msec * (float)smallScreenMultiplier);
		if(goldMSecond >= 100)
		{
			return Mathf.RoundToInt((bsec * (float)smallScreenMultiplier)) + 1;
		}
		else
		{
			return Mathf.RoundToInt((bsec * (float)smallScreenMultiplier));
		}
	}

	/// <summary>
	/// Bronze seconds accessor, routed as in GetGoldMedalSecondsForLevel.
	/// </summary>
	public static int GetBronzeMedalSecondsForLevel(int level)
	{
		if(level > 1000)
		{
			if(darklevelBronzeSeconds == null || darklevelBronzeSeconds.Count == 0)
			{
				int bsec_a = GetBronzeMedalSecondsForLevelFirst(level);
				return bsec_a;
			}
			else
			{
				int bsec_b = darklevelBronzeSeconds[level];
				return bsec_b;
			}
		}
		else
		{
			if(levelBronzeSeconds == null || levelBronzeSeconds.Count == 0)
			{
				int bsec_c = GetBronzeMedalSecondsForLevelFirst(level);
				return bsec_c;
			}
			else
			{
				int bsec_d = levelBronzeSeconds[level];
				return bsec_d;
			}
		}
	}

	/// <summary>
	/// Bronze hundredths fallback: the doubled bronze msec minus any carried second.
	/// </summary>
	public static int GetBronzeMedalMSecondsForLevelFirst(int level)
	{
		TextAsset jsonFile = null;
		jsonFile = (TextAsset) Resources.Load("Data/Levels/"+ level,typeof(TextAsset));
		if(jsonFile == null) return 0;
		
		JSONNode N = JSON.Parse(jsonFile.text);
		
		int sec =0, msec=0, bmsec=0;
		
		for (int i = 0; i < N["data"]["tiles"].Count; i++) 
		{
			string targetName = N["data"]["tiles"][i]["name"].Value;
			if(targetName.Contains("Time"))
			{
				sec = N["data"]["tiles"][i]["sec"].AsInt;
				msec = N["data"]["tiles"][i]["msec"].AsInt;
				if(targetName.Contains("Bronze"))
				{
					bmsec = msec;
					break;
				}
			}
		}
		
		if(Util.isTablet()) return bmsec;
		int goldMSecond = Mathf.RoundToInt(msec * (float)smallScreenMultiplier);
		if(goldMSecond >= 100)
		{
			return goldMSecond - 100;
		}
		else
		{
			return goldMSecond;
		}
	}
	
	/// <summary>
	/// Bronze hundredths accessor; because the test is level &gt; 1000, level 1000 itself reads the
	/// normal table.
	/// </summary>
	public static int GetBronzeMedalMSecondsForLevel(int level)
	{
		if(level > 1000)
		{
			if(darklevelBronzeMSeconds == null || darklevelBronzeMSeconds.Count == 0)
			{
				int bmsec_a = GetBronzeMedalMSecondsForLevelFirst(level);
				return bmsec_a; 
			}
			else
			{
				int bmsec_b = darklevelBronzeMSeconds[level];
				return bmsec_b;
			}
		}
		else
		{
			if(levelBronzeMSeconds == null || levelBronzeMSeconds.Count == 0)
			{
				int bmsec_c = GetBronzeMedalMSecondsForLevelFirst(level);
				return bmsec_c; 
			}
			else
			{
				int bmsec_d = levelBronzeMSeconds[level];
				return bmsec_d;
			}
		}
	}
}
