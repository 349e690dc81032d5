/*
 * Sets up one level button in the level-select grid. Init reads the stored best time for a level
 * number and decides whether the button is open, locked, or open without a medal. It then switches
 * the matching sprites and makes the next level to play pulse. Numbers above 1000 are the dark
 * variants of levels 1–1000. CalculateMedal shows medal indicators only for levels with a stored
 * time, and OnClick hands an open level to the menu controller held by the parent
 * LevelSelectController. Init can run again on the same button, so every branch sets all the
 * indicators it uses.
 */
using UnityEngine;

[System.Serializable]
public class LevelObjectController : MonoBehaviour {
    public int levelNumber;
    public UILabel levelLabel;
    public GameObject goldMedal, silverMedal, bronzeMedal, noMedal, lockedSprite;
    int bestSeconds;
    int bestMSeconds;
    /// <summary>
    /// Set by Init; OnClick ignores presses while this is true.
    /// </summary>
    bool locked;
    bool dark;


    public void Init(int level) {
        // Dark levels are numbered 1000 above their light counterpart, so 1013 is dark level 13
        // and its label reads "13-X".
        if(level > 1000) {
            dark = true;
        }
        else {
            dark = false;
        }

        levelNumber = level;
        if(!dark) {
            levelLabel.text = string.Empty + levelNumber;
        }
        else {
            levelLabel.text = string.Empty + (levelNumber - 1000) + "-X";
        }
        // Both values read as 0 when no time is stored, which the checks below treat as never
        // finished.
        bestSeconds = PlayerPrefs.GetInt("Level" + levelNumber + "BestSeconds");
        bestMSeconds = PlayerPrefs.GetInt("Level" + levelNumber + "BestMSeconds");
        if(!dark) {
            // Open when a time is stored (seconds or hundredths above zero), when cheats unlock everything,
            // or when this is the first level of an unlocked chapter; e.g. chapter 3 starts at
            // (3-1)*20+1 = 41.
            if( (bestSeconds > 0 || bestMSeconds > 0) || Cheats.EverythingUnlocked || (level == ((GetLevelMedal.GetChapterForLevel(level) - 1) * 20) + 1 && PlayerPrefs.GetInt("Chapter" + GetLevelMedal.GetChapterForLevel(level) + "Unlocked", 0) == 1) ) {
                locked = false;
                noMedal.SetActive(true);
                bronzeMedal.SetActive(false);
                silverMedal.SetActive(false);
                goldMedal.SetActive(false);
                gameObject.GetComponent<UISprite>().spriteName = "whitecircleoutline";
                levelLabel.gameObject.SetActive(true);
                lockedSprite.SetActive(false);
                CalculateMedal(bestSeconds, bestMSeconds);
            }
            else if(levelNumber > 1  && GetLevelMedal.GetMedalOnLevel(levelNumber - 1) <= 0) {
                noMedal.SetActive(false);
                bronzeMedal.SetActive(false);
                silverMedal.SetActive(false);
                goldMedal.SetActive(false);
                lockedSprite.SetActive(true);
                levelLabel.gameObject.SetActive(false);
                gameObject.GetComponent<UISprite>().spriteName = "whitecircleoutlinedash";
                locked = true;
            }
            else {
                // Open but unplayed: the previous level has a medal, so the button is usable but
                // shows no medal indicator.
                noMedal.SetActive(false);
                bronzeMedal.SetActive(false);
                silverMedal.SetActive(false);
                goldMedal.SetActive(false);
                gameObject.GetComponent<UISprite>().spriteName = "whitecircleoutline";
                locked = false;
                lockedSprite.SetActive(false);
                levelLabel.gameObject.SetActive(true);
            }
        }
        else {
            // Dark levels use the same open test as light ones.
            if( (bestSeconds > 0 || bestMSeconds > 0) || Cheats.EverythingUnlocked || (level == ((GetLevelMedal.GetChapterForLevel(level) - 1) * 20) + 1 && PlayerPrefs.GetInt("Chapter" + GetLevelMedal.GetChapterForLevel(level) + "Unlocked", 0) == 1) ) {
                locked = false;
                noMedal.SetActive(true);
                bronzeMedal.SetActive(false);
                silverMedal.SetActive(false);
                goldMedal.SetActive(false);
                gameObject.GetComponent<UISprite>().spriteName = "whitecircleoutline";
                levelLabel.gameObject.SetActive(true);
                lockedSprite.SetActive(false);
                CalculateMedal(bestSeconds, bestMSeconds);
            }
            else if(GetLevelMedal.GetMedalOnLevel(levelNumber - 1000) <= 0) {
                noMedal.SetActive(false);
                bronzeMedal.SetActive(false);
                silverMedal.SetActive(false);
                goldMedal.SetActive(false);
                lockedSprite.SetActive(true);
                levelLabel.gameObject.SetActive(false);
                gameObject.GetComponent<UISprite>().spriteName = "whitecircleoutlinedash";
                locked = true;
            }
            else {
                noMedal.SetActive(false);
                bronzeMedal.SetActive(false);
                silverMedal.SetActive(false);
                goldMedal.SetActive(false);
                gameObject.GetComponent<UISprite>().spriteName = "whitecircleoutline";
                locked = false;
                lockedSprite.SetActive(false);
                levelLabel.gameObject.SetActive(true);
            }
        }
       
        // Pulses the next level to play: with HighestLevelBeat 12, both level 13 and dark level
        // 1012 match.
        if(levelNumber == PlayerPrefs.GetInt("HighestLevelBeat", 0) + 1 || levelNumber == PlayerPrefs.GetInt("HighestLevelBeat", 0) + 1000) {
            if(!Cheats.EverythingUnlocked) {
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.05f, 1.05f, 1.05f), "time", 0.5f, "looptype", iTween.LoopType.pingPong));
            }
        }
        else {
            // Buttons are reused when Init runs again, so an earlier pulse is stopped and the
            // scale restored.
            transform.localScale = Vector3.one;
            iTween.Stop(gameObject);
        }
        
    }


    public void OnClick() {
        if(!locked) {
            // Requires the parent object to carry a LevelSelectController whose controller is set.
            StartCoroutine(transform.parent.GetComponent<LevelSelectController>().controller.LevelSelected(levelNumber));
        }
    }


    private void CalculateMedal(int sec, int msec) {
        // No stored time: hides all indicators, including the noMedal the caller just enabled.
        if(sec <= 0 && msec <= 0) {
            noMedal.SetActive(false);
            bronzeMedal.SetActive(false);
            silverMedal.SetActive(false);
            goldMedal.SetActive(false);
            return;
        }
        int levelMedal = GetLevelMedal.GetMedalOnLevel(levelNumber);

        // Medal indicators stack: 1 shows only noMedal, 2 shows bronze, 3 shows bronze and silver,
        // 4 shows all three; any value without a case leaves the caller's settings unchanged.
        switch(levelMedal) {
        case 0:
            noMedal.SetActive(false);
            bronzeMedal.SetActive(false);
            silverMedal.SetActive(false);
            goldMedal.SetActive(false);
            break;
        case 1:
            noMedal.SetActive(true);
            bronzeMedal.SetActive(false);
            silverMedal.SetActive(false);
            goldMedal.SetActive(false);
            break;
        case 2:
            noMedal.SetActive(false);
            bronzeMedal.SetActive(true);
            silverMedal.SetActive(false);
            goldMedal.SetActive(false);
            break;
        case 3:
            noMedal.SetActive(false);
            bronzeMedal.SetActive(true);
            silverMedal.SetActive(true);
            goldMedal.SetActive(false);
            break;
        case 4:
            noMedal.SetActive(false);
            bronzeMedal.SetActive(true);
            silverMedal.SetActive(true);
            goldMedal.SetActive(true);
            break;
        }
    }
}
