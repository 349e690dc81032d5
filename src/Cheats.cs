/*
 * Global static switches, all false unless set at runtime.
 */
using UnityEngine;

public class Cheats : MonoBehaviour {
	public static bool Invincible;
	public static bool RemoveAllAds;
	public static bool EverythingUnlocked = false;
	public static bool InstaLife;
}
