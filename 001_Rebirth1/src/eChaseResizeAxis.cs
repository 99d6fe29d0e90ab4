/// <summary>
/// Chaseリサイズ軸の定義
/// </summary>
public enum eChaseResizeAxis
{
	/// <summary>
	/// Axis used when resizing in Chase.
	/// </summary>
	AXIS_X,
	AXIS_Y,
	AXIS_Z,
}
