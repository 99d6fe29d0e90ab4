/// <summary>
/// Raid kinds; NONE is 0, RUNNING 1 and RESCUE 2.
/// </summary>
public enum eRaidType
{
	NONE,
	RUNNING,
	RESCUE,
}
