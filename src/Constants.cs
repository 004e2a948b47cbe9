/// <summary>
/// The level being played and the PlayerPrefs keys that the scripts share.
/// </summary>
public class Constants
{
	public static int selectedLevel = 1;
	public const string PLAYER_PREF_MUSIC = "Music";
	public const string PLAYER_PREF_SOUND = "Sound";
	public const string PLAYER_PREF_TOTAL_KILLS = "TotalKills";
	public const string PLAYER_PREF_TOTAL_HEAD_SHOTS = "TotalHeadShots";
}
