/// <summary>
/// Common model kinds, with NONE at 0 and CHARA at 4.
/// </summary>
public enum eCommonModel2
{
	NONE,
	DIORAMA,
	WEAPON,
	BIKE,
	CHARA,
}
