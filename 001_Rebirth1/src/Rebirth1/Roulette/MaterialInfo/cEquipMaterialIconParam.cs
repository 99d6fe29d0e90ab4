/*
 * Holds what is needed to draw one material icon and its counts. cEquipmentParameter sets
 * NeedCount to -1 on slots that hold no material.
 */
using GameEnum;

namespace Rebirth1.Roulette.MaterialInfo
{
	/// <summary>
	/// cEquipMaterialIconParam
	/// </summary>
	public class cEquipMaterialIconParam
	{
		public string IconAssetName {get ; set ; }		//! ゲーム内に定義された素材アイコンファイル名
		public string MaterialId {get; set; }		//! 素材ID
		public GameEnum.Rarity Rarity {get; set; }		//! アイコンレア度
		public GameEnum.IconBackground Background {get; set; }		//! 背景色

		public int ProsessionCount {get; set; }		//! 素材の所持数
		public int NeedCount {get; set; }		//! 必要素材数
	}
}
