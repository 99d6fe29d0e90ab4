/// <summary>
/// Mission selection stages, from SELECT_MISSION_CATEGORY at 0 to EXEC_MISSION at 4.
/// </summary>
public enum eMissionSelectMode
{
	SELECT_MISSION_CATEGORY,
	SELECT_MISSION_THEME,
	SELECT_MISSION,
	START_MISSION,
	EXEC_MISSION,
}
