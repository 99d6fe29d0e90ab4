using Rebirth1.Chase;

/// <summary>
/// Values shared by the chase classes.
/// </summary>
public class cChaseCommon
{
	/// <summary>
	/// Course walls that make the bike slip instead of taking damage (cChaseID.m_Kind values).
	/// </summary>
	public enum eWallID
	{
		HAPPA_WALL = cChaseItem.eItemKind.FENCE05,
		YEPZ_WALL = cChaseItem.eItemKind.FENCE06,
	}
}
