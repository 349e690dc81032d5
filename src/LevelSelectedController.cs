/*
 * Drives the detail panel for one chosen level. Init shows the localized title, the gold, silver
 * and bronze target times, the stored best time and the medal it earns, then schedules the
 * leaderboard panel. Half a second later, AnimatePanelsIn either shows a connect prompt or, with a
 * Facebook session, builds a friend leaderboard row by row from server data and adds the player's
 * own row. ReSort then appends an invite row or a no-friends notice. BackPressed and PlayPressed
 * fade the panel out; PlayPressed then hands the level to the menu controller.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

[System.Serializable]
public class LevelSelectedController : MonoBehaviour {
    public MenuController controller;
    public UIGrid lbGrid;
    public UIScrollView lbView;
    public int level;
    public UILabel titleLabel, bestLabel;
    public UISprite medalSprite;
    int bestSeconds, bestMSeconds;
    public GameObject LevelFRLBObject, InviteFriendsObject, connectObject;
    public UILabel goldTime, silverTime, bronzeTime;
    public GameObject noFriends, leaderboardPanel;
    public GameObject playButton;


    public void Init(int levelNumber) {
        // Tweeners left from earlier fades are removed so the panel starts fully transparent on
        // every Init.
        UITweener[] ts = leaderboardPanel.GetComponents<UITweener>();
        foreach(UITweener t in ts) {
            Destroy(t);
        }
        leaderboardPanel.GetComponent<UIPanel>().alpha = 0;

        if(PlayerPrefs.GetInt("TutorialFinished", 0) == 0 || PlayerPrefs.GetInt("RemoveAds", 0) == 1 || !NetworkManager.ShowAds) {
            playButton.transform.localPosition = new Vector3(-110, 80, 0);
        }
        else {
            playButton.transform.localPosition = new Vector3(-110, 150, 0);
        }

        noFriends.SetActive(false);
      
        level = levelNumber;
        int chapter = Mathf.CeilToInt((float)level / (float)20);
        titleLabel.text = LocalizationController.Instance().LocalizedString("LOC_KEY_Menu_Level");
        // The localized title holds a <LEVEL_NUMBER> token; dark level 1013 gets "13-X".
        if(level > 1000) {
            titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", (level - 1000) + "-X");
        }
        else {
            titleLabel.text = titleLabel.text.Replace("<LEVEL_NUMBER>", level.ToString());
        }

        bestSeconds = PlayerPrefs.GetInt("Level" + level + "BestSeconds");
        bestMSeconds = PlayerPrefs.GetInt("Level" + level + "BestMSeconds");

        // Target times are shown as two-digit seconds and hundredths, e.g. 7 and 5 become "07.05".
        goldTime.text = GetLevelMedal.GetGoldMedalSecondsForLevel(levelNumber).ToString("00") + "." + GetLevelMedal.GetGoldMedalMSecondsForLevel(levelNumber).ToString("00");
        silverTime.text = GetLevelMedal.GetSilverMedalSecondsForLevel(levelNumber).ToString("00")  + "." + GetLevelMedal.GetSilverMedalMSecondsForLevel(levelNumber).ToString("00");
        bronzeTime.text = GetLevelMedal.GetBronzeMedalSecondsForLevel(levelNumber).ToString("00")  + "." + GetLevelMedal.GetBronzeMedalMSecondsForLevel(levelNumber).ToString("00");

        // A best time counts when seconds or hundredths are above zero; with none stored it shows
        // "???".
        if(bestSeconds > 0 || bestMSeconds > 0) { 
            // Only hundredths are padded: 12 seconds and 3 hundredths read "12.03".
            bestLabel.text = string.Empty + bestSeconds + "." + bestMSeconds.ToString("00");
            CalculateMedal(bestSeconds, bestMSeconds);
        }
        else {
            bestLabel.text = "???";
            medalSprite.spriteName = "nomedal";
        }

        leaderboardPanel.gameObject.SetActive(true);

        // Together with FadeLB, scheduled another 0.5 s later in AnimatePanelsIn, the leaderboard
        // fades in about one second after Init.
        Invoke("AnimatePanelsIn", 0.5f);
    }


    public IEnumerator ViewFriendLeaderboard() {
        // Rows from an earlier view are destroyed before new ones are added.
        if(lbGrid == null) { yield break; }
        foreach(Transform child in lbGrid.transform) {
            Destroy(child.gameObject);
        }

        lbView.ResetPosition();

        string authString = "SERVER_USER:SERVER_PASSWORD";
        byte[] textAsBytes = Encoding.UTF8.GetBytes(authString);
        string authStringBase64 = System.Convert.ToBase64String(textAsBytes);
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Authorization"] = "Basic " + authStringBase64;

        for(int i = 0; i < MenuController.friends.Count; i++) {
            Dictionary<string, string> friend = Util.GetFriend(MenuController.friends, i);
            if(friend["installed"].Contains("true")) {
                WWWForm udidS = new WWWForm();
                udidS.AddField("type", "getuserdata");
                udidS.AddField("username", "FB" + friend["id"]);
                udidS.AddField("token", Constants.serverToken);
                
                WWW wwwLB = new WWW(Constants.serverURL, udidS.data, headers);
                // Friends are fetched one request at a time, in friend-list order.
                yield return wwwLB;

                if(wwwLB.error != null) { Debug.Log(wwwLB.error); }
                else {
                    // Manage response
                    string responseData = wwwLB.text;
                    
                    JSONClass json = JSON.Parse(responseData).AsObject;
                    JSONNode jsonUserData = null;
                    try {
                        // The per-level times sit in the first element of the response's data
                        // node, under the key level<N>time.
                        jsonUserData = json["data"];
                    }
                    catch {
                        Debug.LogError("No user data in response");
                    }

                    if(jsonUserData[0] != null) {
                        float thisScore = 0;
                        string fbID = friend["id"];
                        string friendName = friend["first_name"];
                        int rank = i + 1;
                        

                        if(jsonUserData[0]["level" + level + "time"] != null) {
                            string test = jsonUserData[0]["level" + level + "time"].Value;
                            if(test != null && test.Length > 0) {
                                // Parsed with the invariant culture so a dot decimal reads the
                                // same on any device locale; an empty value leaves the score at 0.
                                thisScore = float.Parse(test, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            GameObject go = (GameObject)Instantiate(LevelFRLBObject);
                            go.transform.parent = lbGrid.transform;
                            go.transform.localScale = Vector3.one;
                            go.transform.localPosition = Vector3.zero;
                            // Each row is named by its score text.
                            go.transform.name = thisScore.ToString();
                            go.GetComponent<LevelFriendLBObject>().Init(0, friendName, fbID, thisScore);
                        }
                    }
                }
                // The grid is laid out again after each friend, so rows appear as responses
                // arrive.
                lbView.ResetPosition();
                lbGrid.Reposition();
                wwwLB.Dispose();
            }
        }
        
        // The player's own row appears only with a medal value above zero; 12 s and 34 hundredths
        // give 12.34.
        if(GetLevelMedal.GetMedalOnLevel(level) > 0) {
            int seconds = PlayerPrefs.GetInt("Level" + level + "BestSeconds");
            int mseconds = PlayerPrefs.GetInt("Level" + level + "BestMSeconds");
            float myScore = (float)seconds + ((float)mseconds * .01f);

            GameObject go = (GameObject)Instantiate(LevelFRLBObject);
            go.transform.parent = lbGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.name = myScore.ToString();
            go.GetComponent<LevelFriendLBObject>().Init(0, MenuController.profile["first_name"], FB.UserId, myScore);
        }

        lbView.ResetPosition();
        lbGrid.Reposition();
        Invoke("ReSort", 0.2f);
    }


    void ReSort() {
        // Zero children means no friend row was added and the player has no medal on this level.
        if(lbGrid.transform.childCount > 0) { 
            GameObject invite = (GameObject) Instantiate(InviteFriendsObject);
            invite.transform.parent = lbGrid.transform;
            invite.transform.localScale = Vector3.one;
            invite.transform.localPosition = Vector3.zero;
            // The count passed to the invite row includes the invite itself, since it is parented
            // first.
            invite.GetComponent<LBInviteObject>().Init(lbGrid.transform.childCount);
        } else {
            noFriends.SetActive(true);
        }

        lbView.ResetPosition();
        lbGrid.Reposition();
    }


    public void NoFriendsPressed() {
        if(FB.IsLoggedIn) {
            // Sends only with a Facebook session; the result arrives in appRequestCallback.
            FB.AppRequest("Come play Fast Finger™ and try to beat my times!", null, null, null, null, "invite", "Fast Finger™", appRequestCallback);
        }
    }


    void appRequestCallback(FBResult result) {
        if(result.Error != null) {
            Debug.Log("Invite Error: " + result.Text);
        } else {
            // A response whose text contains "cancelled" counts as no invite, so nothing is logged
            // or stored.
            if(!result.Text.Contains("cancelled")) {
                if(GoogleAnalytics.instance != null) {
                    GoogleAnalytics.LogEvent("FriendInvited", "Facebook", "NoFriendsLevelSelect");
                }
                PlayerPrefs.SetInt("InvitedFriend", 1);
            }
        }
    }


    public void BackPressed() {
        // Cancelling the pending fade-in keeps the panel from reappearing after it fades out.
        CancelInvoke("FadeLB");
        TweenAlpha.Begin(leaderboardPanel, 0.1f, 0);
    }

    
    void AnimatePanelsIn() {
        leaderboardPanel.GetComponent<UIPanel>().alpha = 0;
        Invoke("FadeLB", 0.5f);
        if(FB.IsLoggedIn) {
            connectObject.SetActive(false);
            StartCoroutine(ViewFriendLeaderboard());
        }
        else {
            connectObject.SetActive(true);
        }
    }


    void FadeLB() {
        TweenAlpha.Begin(leaderboardPanel, 0.2f, 1);
    }


    private void CalculateMedal(int sec, int msec) {
        // Times are compared in hundredths: 12.34 becomes 1234. Limits are inclusive, so with gold
        // 1000, silver 1200 and bronze 1500, 1234 earns bronze and exactly 1200 earns silver.
        int time = msec + sec * 100;
        int gold = GetLevelMedal.GetGoldMedalMSecondsForLevel(level) + GetLevelMedal.GetGoldMedalSecondsForLevel(level) * 100;
        int silver = GetLevelMedal.GetSilverMedalMSecondsForLevel(level) + GetLevelMedal.GetSilverMedalSecondsForLevel(level) * 100;
        int bronze = GetLevelMedal.GetBronzeMedalMSecondsForLevel(level) + GetLevelMedal.GetBronzeMedalSecondsForLevel(level) * 100;
        if(time <= gold) {
            medalSprite.spriteName = "goldmedal";
        }
        else if(time > gold && time <= silver) {
            medalSprite.spriteName = "silvermedal";
        }
        else if(time > silver && time <= bronze) {
            medalSprite.spriteName = "bronzemedal";
        }
        else {
            medalSprite.spriteName = "nomedal";
        }
    }


    public void PlayPressed() {
        BackPressed();
        // The panel fades out first, then the menu controller's PlayLevelPressed coroutine starts
        // the level.
        StartCoroutine(controller.PlayLevelPressed(level));
    }
}
