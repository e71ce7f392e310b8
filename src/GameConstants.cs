/// <summary>
/// The saved-progress key, mission levels and scene names that the menu reads. No mission level
/// is 0, so a missing saved level loads nothing.
/// </summary>
public static class GameConstants {

	public const string KEY_CURRENT_MISSION_LEVEL = "currentMissionLevel";

	public const int MISSION_LEVEL_1 = 1;
	public const int MISSION_LEVEL_2 = 2;
	public const int MISSION_LEVEL_3 = 3;
	public const int MISSION_LEVEL_MAIN_MENU = -1;
	public const int MISSION_LEVEL_MISSION_LEVELS_MENU = -2;

	public const string LEVEL_NAME_MAIN_MENU = "MainMenu";
	public const string LEVEL_NAME_MISSION_LEVEL_1 = "MissionLevel1";
	public const string LEVEL_NAME_MISSION_LEVEL_2 = "MissionLevel2";
	public const string LEVEL_NAME_MISSION_LEVEL_3 = "MissionLevel3";
}
