/*
 * Describes one weapon or bike for the material screens: its level, stats, equip state and a fixed
 * row of required-material icon slots. The constructor fills every slot with a fresh object, so
 * the slots start non-null. SetEmptyMaterial then marks the unused tail of that row.
 */
namespace Rebirth1.Roulette.MaterialInfo
{
	/// <summary>
	/// cEquipmentParameter
	/// </summary>
	public class cEquipmentParameter
	{
		public enum eEquipmentType
		{
			WEAPON = 0,
			BIKE = 1,
		}
		
		/// <summary>
		/// Slot count the constructor uses to size MaterialIconParam.
		/// </summary>
		static int MaterialLength = 5;

		public string EquipmentName {get; set; }		//! 装備名
		public cEquipMaterialIconParam EquipIcon {get; set; }		//! 装備アイコン

		public int CurrentLevel {get; set; }		//! 装備現在レベル
		public int MaxLevel {get; set; }		//! 装備最大レベル
		public eEquipmentType EquipType {get; set; }		//! 装備タイプ
		public int EquipParameter {get; set; }		//! 攻撃力（防御力）
		public int OverLimitCount {get; set; }		//! オーバーリミットカウンター
		public int MakoCount {get; set; }		//! マコカウント
		public bool IsAntiEnemy {get; set; }		//! 対敵性能
		public bool IsCurrentEquip {get; set; }		//! 現在装備中フラグ

		public cEquipMaterialIconParam[] MaterialIconParam {get; set; }		//! 必要素材アイコン

		public string SelectedMaterialId {get; set; }		//! 選択中素材のID

		public cEquipmentParameter()
		{
			EquipIcon = new cEquipMaterialIconParam();
			MaterialIconParam = new cEquipMaterialIconParam[MaterialLength];
			
			for(int i = 0; i < MaterialLength; i++)
			{
				MaterialIconParam[i] = new cEquipMaterialIconParam();
			}
		}
		
		//!<必要素材が少なかったときの空欄埋め
		public void SetEmptyMaterial(int materialCount)
		{
			// Blanks every slot from materialCount to the end with NeedCount -1. For example,
			// materialCount 3 blanks slots 3 and 4 of 5, and a count of 5 or more blanks none.
			for(int i = materialCount; i < MaterialIconParam.Length; i  ++)
			{
				MaterialIconParam[i].NeedCount = -1;
			}
		}

	}
}
