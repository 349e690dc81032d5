/*
 * Fills the 20 level buttons of one chapter, either the light levels or their dark variants
 * numbered 1000 higher. A debounced button press toggles between the two and also recolours the
 * menu background. In light mode, when a Facebook session exists, SpawnFriends queries the game
 * server for each friend who has the game installed and drops a marker on the level that friend
 * plays next. startIndex, endIndex and takenSpots are set by Init and read by SpawnFriends, so
 * Init must run first.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using System.Text;

[System.Serializable]
public class LevelSelectController : MonoBehaviour {
    public LevelObjectController[] levelObjects;
    public MenuController controller;
    public GameObject darkButton;
    GameObject bg;
    /// <summary>
    /// Exclusive lower and inclusive upper level bounds of the shown chapter, offset by 1000 in
    /// dark mode.
    /// </summary>
    int startIndex, endIndex;
    /// <summary>
    /// Levels already holding a friend marker; zero entries count as free because level 0 never
    /// gets a marker.
    /// </summary>
    int[] takenSpots;
    int chapSet;
    public bool darkLevels;

    //animations
    bool menuMoving;
    public UILabel darkLabel;


    void Start() {
        controller = FindObjectOfType(typeof(MenuController)) as MenuController;
    }


    public void Init(int chapter, bool dark) {
        darkLevels = false;
        chapSet = chapter;
        takenSpots = null;
        takenSpots = new int[300];

        // The button sits lower when no ads are shown: tutorial unfinished, ads removed, or ads
        // turned off.
        if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds) {
            darkButton.transform.localPosition = new Vector3(-110, 80, 0);
        }
        else {
            darkButton.transform.localPosition = new Vector3(-110, 150, 0);
        }

        // Chapters are 1-based and hold 20 levels: chapter 3 gives 40 and 60, so the buttons show
        // levels 41–60, or 1041–1060 in dark mode.
        startIndex = chapter * 20 - 20;
        endIndex = chapter * 20;

        int k = 0;

        if(dark) {
            darkButton.GetComponent<UISprite>().spriteName = "litelevels";
            darkLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_LiteLevel");
            darkLabel.color = new Color(1,1,1,1);
            darkLevels = true;
            startIndex += 1000;
            endIndex += 1000;
        }
        else {
            darkButton.GetComponent<UISprite>().spriteName = "darklevel";
            darkLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_DarkLevel");
            darkLabel.color = new Color(0,0,0,0.6f);
        }

        // levelObjects needs at least 20 entries; button k shows level startIndex + k + 1.
        for(int i = startIndex; i < endIndex; i++) {
            levelObjects[k].Init(i + 1);
            k++;
        }

        if(FB.IsLoggedIn && !dark) {
            StartCoroutine(SpawnFriends());
        }
    }


    public void DarkPressed() {
        // Presses within 0.25 s of the last toggle are ignored until Fix clears the flag.
        if(!menuMoving) {
            menuMoving = true;
            Invoke("Fix", 0.25f);
            if(!darkLevels) {
                // Leaving light mode removes friend markers, since Init in dark mode does not
                // spawn new ones.
                foreach (Transform child in this.transform) {
                    if(child.name.Contains("FriendProgress")) {
                        Destroy(child.gameObject);
                    }
                }
                darkButton.GetComponent<UISprite>().spriteName = "darklevel";
                TweenColor.Begin(controller.backgroundColor.gameObject, 0.2f, new Color(0.2f, 0.2f, 0.2f));
                Init(chapSet, true);
            }
            else {
                // Returning to light mode restores the chapter colour, indexed from 0, and
                // respawns markers through Init.
                TweenColor.Begin(controller.backgroundColor.gameObject, 0.2f, controller.colors[chapSet - 1]);
                Init(chapSet, false);
            }  
        }
    }


    public void Return() {
        menuMoving = false;
        TweenColor.Begin(controller.backgroundColor.gameObject, 0.1f, controller.colors[chapSet - 1]);
    }


    void Fix() {
        menuMoving = false;
    }


    public IEnumerator SpawnFriends() {
        // Clears markers from an earlier run so each level ends up with at most one.
        foreach (Transform child in this.transform) {
            if(child.name.Contains("FriendProgress")) {
                Destroy(child.gameObject);
            }
        }

        string authString = "SERVER_USER:SERVER_PASSWORD";
        byte[] textAsBytes = Encoding.UTF8.GetBytes(authString);
        string authStringBase64 = System.Convert.ToBase64String(textAsBytes);
        Dictionary<string, string> headers = new Dictionary<string, string>();
        // Every request carries a Basic Authorization header made from the Base64 of the UTF-8
        // credential string.
        headers["Authorization"] = "Basic " + authStringBase64;

        // takenSpots is filled in order of placed markers, at most one per level of the chapter.
        int spot = 0;
        for(int i = 0; i < MenuController.friends.Count; i++) {
            Dictionary<string, string> friend = Util.GetFriend(MenuController.friends, i);
            if(friend["installed"].Contains("true")) {
                WWWForm udidS = new WWWForm();
                udidS.AddField("type", "getuserdata");
                udidS.AddField("username", "FB" + friend["id"]);
                udidS.AddField("token", Constants.serverToken);
                
                WWW wwwLB = new WWW(Constants.serverURL, udidS.data, headers);
                // Friends are queried one at a time; each request waits for the previous one to
                // finish.
                yield return wwwLB;
                
                if(wwwLB.error != null) { Debug.Log(wwwLB.error); }
                else {
                    string responseData = wwwLB.text;

                    JSONClass json = JSON.Parse(wwwLB.text).AsObject;
                    JSONNode jsonUserData = null;

                    // On success the user object is cut out of the raw response text by fixed
                    // offsets at both ends and parsed on its own.
                    if(json[0].Value.Contains("true")) {
                        string test = responseData.Substring(24);
                        test = test.Substring(0, test.Length - 2);
                        jsonUserData = JSON.Parse(test);
                    }

                    if(jsonUserData != null) {
                        int highestLevel = 0;
                        bool taken = false;
                        if(jsonUserData["highestLevelBeat"] != null) {
                            // The marker goes on the friend's next level; at Constants.totalLevels
                            // it stays on that last level.
                            highestLevel = int.Parse(jsonUserData["highestLevelBeat"].Value);
                            if(highestLevel < Constants.totalLevels) {
                                highestLevel++;
                            }
                        }

                        foreach(int taker in takenSpots) {
                            if(highestLevel == taker) {
                                taken = true;
                                break;
                            }
                        }

                        // Skips friends with no progress, levels already marked and levels outside
                        // this chapter; e.g. in chapter 3, level 45 maps to button 45 - 40 - 1 =
                        // 4.
                        if(highestLevel != 0 && !taken && highestLevel > startIndex && highestLevel <= endIndex) {
                            GameObject friendo = (GameObject)Instantiate(Resources.Load("Prefabs/FriendProgressObject"));
                            friendo.transform.parent = transform;
                            friendo.transform.localScale = Vector3.one;
                            friendo.transform.localPosition = levelObjects[highestLevel - startIndex - 1].transform.localPosition;
                            friendo.GetComponent<FriendProgressController>().Init(friend["id"]);
                            takenSpots[spot++] = highestLevel;
                        }
                    }
                }
            }
        }
    }
}
