// The game's own class: the constants that the Play Games setup generates from the game's
// resources. The ids here are placeholders, as the real ones belong to the game's Play Games entry.
public static class GPGSIds
{
	public const string achievement_just_like_cap = "CgkI_achievement_just_like_cap"; // <GPGSID>
	public const string achievement_just_like_neo = "CgkI_achievement_just_like_neo"; // <GPGSID>
}
