namespace Rebirth1.Common
{
	/// <summary>
	/// フォント
	/// </summary>
	public enum eFont
	{
		NRODIN1,					// ナロー丸1
        HTECHNO1,                   // HTechno1
        HTECHNO2,                   // Htechno2

		/// <summary>
		/// MAX counts the fonts, 3, and is not a font.
		/// </summary>
		MAX,
	}
}
