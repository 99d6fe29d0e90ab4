/// <summary>
/// Six connection sides, two each along the X, Y and Z axes.
/// </summary>
public enum eConnectSide
{
	CONNECT_MX,
	CONNECT_PX,
	CONNECT_MY,
	CONNECT_PY,
	CONNECT_MZ,
	CONNECT_PZ,
}
