namespace Rebirth1.Custom
{
	/// <summary>
	/// 	Weaponシーケンス
	/// </summary>
	public enum eCustomWeaponSequence
	{
		/// <summary>
		/// Max counts the real sequences; ReturnCustom comes after it at 7 so it stays out of that
		/// count.
		/// </summary>
		Top = 0,		// 一覧シーケンス
		Equip,			// 装備シーケンス
		Materia,		// マテリアシーケンス
		Create,			// 精製シーケンス
		Reinforce,		// 強化シーケンス
		Demolition,		// 解体シーケンス
		Max,
		ReturnCustom,	// 「戻る」を押して帰ってきた
	};
}
