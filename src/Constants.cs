/*
 * Shared game settings held as static fields, so any script reads them without an instance and a
 * runtime change is seen everywhere.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
	public static bool SandBoxIAP = false;

	public static int LifeRechargeInSeconds = 120;
	public static string VersionNumber = "v1.1";
	public static int MaxLives = 40;
	public static int totalChapters = 6;
	public static int totalLevels = 120;
	public static int totalTrophies = 46;
	public static int totalTrails = 29;

	public static string serverURL = "http://ffserver.example/api.php";
	public static string serverToken = "YOUR_SERVER_TOKEN";
	public static string receiptURL = "http://ffserver.example/arv.php";
}
