/*
 * Static helpers for the social and purchase code: they parse Facebook Graph JSON with MiniJSON
 * into lists and string dictionaries, build profile picture paths, find friend names, post a store
 * receipt for server validation as a coroutine, and estimate from Android display metrics whether
 * the device is a tablet. The Deserialize methods return raw lists whose entries GetFriend,
 * GetRequest and GetFriendName then read by index.
 */
using UnityEngine;
using Facebook;
using System.Collections;
using System.Collections.Generic;
using System;

public class Util : ScriptableObject
{
	/// <summary>
	/// Each given argument appends its own "&amp;name=value" piece, and the query is added after
	/// "?g" only if at least one was given, e.g. ID 42 with width 50 gives
	/// "/42/picture?g&amp;width=50".
	/// </summary>
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
	{
		string url = string.Format("/{0}/picture", facebookID);
		
		string query = width != null ? "&width=" + width.ToString() : "";
		query += height != null ? "&height=" + height.ToString() : "";
		query += type != null ? "&type=" + type : "";
		if (query != "") url += ("?g" + query);
		
		return url;
	}

	public static void FriendPictureCallback(FBResult result)
	{
		if (result.Error != null)
		{
			Debug.LogError(result.Error);
			return;
		}
	}

	/// <summary>
	/// Returns the first_name of the first entry whose id equals ID; a null or empty list, or no
	/// match, yields an empty string. Each check rebuilds the entry through GetFriend.
	/// </summary>
	public static string GetFriendName(string ID, List<object> friends)
	{
		if(friends==null || friends.Count<=0)
		{
			return string.Empty;
		}
		
		for(int i=0;i<friends.Count;i++)
		{
			if(GetFriend(friends, i)["id"] == ID)
			{
				return GetFriend(friends, i)["first_name"];
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Entry i must be a dictionary with string id and first_name values, or the casts or indexer
	/// throw; installed is "true" whenever the key exists, whatever its value.
	/// </summary>
	public static Dictionary<string, string> GetFriend(List<object> friends, int i){
		var dict = (Dictionary<string, object>)friends[i];
		Dictionary<string, string> setDict = new Dictionary<string, string>();
		setDict["id"] = (string)dict["id"];	
		setDict["first_name"] = (string)dict["first_name"];
		if(dict.ContainsKey("installed")){
			setDict["installed"] = "true";
		}
		else{
			setDict["installed"] = "false";
		}
			
		return setDict; 
	}
		
	/// <summary>
	/// data falls back to "invite", fromID and fromName appear only when a from object exists, and
	/// message and created_time must be present or the indexer throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, string> GetRequest(List<object> requests, int i)
	{
		var dict = (Dictionary<string, object>)requests[i];
		Dictionary<string, string> setDict = new Dictionary<string, string>();
		setDict["id"] = (string)dict["id"];	

		if(dict.ContainsKey("data")){
			setDict["data"] = (string)dict["data"];
		}
		else{
			setDict["data"] = "invite";
		}
		
		object fromObj;
		if (dict.TryGetValue("from", out fromObj))
		{
			setDict["fromID"] = (string)((Dictionary<string,object>)fromObj)["id"];	
			setDict["fromName"] = (string)((Dictionary<string,object>)fromObj)["name"];	
		}	
			
		setDict["message"] = (string)dict["message"];	
		setDict["date"] = (string)dict["created_time"];			
		
		return setDict; 
	}
	
	public static Dictionary<string, string> DeserializeJSONProfile(string response)
	{	
		var responseObject = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		object nameH;
		Dictionary<string, string> UserData = new Dictionary<string, string>();
		if (responseObject.TryGetValue ("first_name", out nameH)) 
		{
			UserData["first_name"] = (string) nameH;
		}
		
		return UserData;
	}
	
	/// <summary>
	/// Must be run with StartCoroutine. The callback gets "approved" only when the response body is
	/// exactly "Approved"; a request error or any other body gives "failed". sandbox also turns on
	/// logging.
	/// </summary>
	public static IEnumerator RunReceiptValidation(string transaction, bool sandbox, System.Action<string> callback)
	{

		byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(transaction);
		string transaction64 = System.Convert.ToBase64String(byteArray);
		
		WWWForm login = new WWWForm();
		
		login.AddField("app","fastfinger");
		login.AddField("receipt",transaction64);
		if(sandbox){
			login.AddField("sandbox","true");
		}
		else{
			login.AddField("sandbox","false");
		}
		
		if(sandbox){
			Debug.Log("Receipt Validation Started");
		}

		WWW wwwRequest = new WWW(Constants.receiptURL, login);
		wwwRequest.threadPriority = ThreadPriority.High;
		yield return wwwRequest;
		if(wwwRequest.error != null){
			Debug.Log(wwwRequest.error);
			callback("failed");
		}
		else{
			string jsonString = wwwRequest.text;
			if(sandbox)
			{
				Debug.Log("IAP Receipt Callback: "+jsonString);
			}
			
			if(jsonString == "Approved"){
				callback("approved");
				wwwRequest.Dispose();
			}
			else{
				callback("failed");
				wwwRequest.Dispose();
			}
		}
	}
	
	/// <summary>
	/// Returns the top-level data array, or an empty list when the key is absent.
	/// </summary>
	public static List<object> DeserializeJSONRequest(string response){
		
		var responseObject = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		object dataH;
		List<object> UserData = new List<object>();
		if (responseObject.TryGetValue ("data", out dataH)) 
		{
			UserData = (List<object>) dataH;
		}
		
		return UserData;	
	}
	
	public static List<object> DeserializeScores(string response)
	{
		var responseObject = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		object dataH;
		List<object> UserData = new List<object>();
		if (responseObject.TryGetValue ("data", out dataH)) 
		{
			UserData = (List<object>)dataH;
		}
		
		return UserData;		
	}
	
	/// <summary>
	/// If friends exists it must be an object holding a data array.
	/// </summary>
	public static List<object> DeserializeJSONFriends(string response)
	{	
		var responseObject = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		object dataH;
		List<object> UserData = new List<object>();
		if (responseObject.TryGetValue ("friends", out dataH)) 
		{
			UserData = (List<object>) ((Dictionary<string, object>)dataH)["data"];
		}
		
		return UserData;
	}				
	
	public static List<object> DeserializeJSONRequests(string response)
	{	
		var responseObject = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		object dataH;
		List<object> UserData = new List<object>();
		if (responseObject.TryGetValue ("apprequests", out dataH)) 
		{
			UserData = (List<object>) ((Dictionary<string, object>)dataH)["data"];
		}
		
		return UserData;		
	}
	
	/// <summary>
	/// Pixels divided by DPI give inches per axis, then the diagonal: 1080/400 = 2.7 and 1920/400 =
	/// 4.8 give about 5.5 inches, so false; 6 or more is a tablet. Any exception is logged and
	/// returns false.
	/// </summary>
	public static bool isTablet(){
		try
		{
		float x = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
	    float y = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
	    double sizeInInches = Mathf.Sqrt(Mathf.Pow(x,2) + Mathf.Pow(y,2));
		    if (sizeInInches >= 6)
		    {
				return true;
			}
		}catch {
			Debug.LogError("FAILED SCREEN SIZE");
			return false;
		}
		
		return false;
	}
}
