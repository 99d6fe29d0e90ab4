using UnityEngine;

namespace Rebirth1.GM
{
	/// <summary> GM用縛りのない定数 </summary>
	public class cGmConst
	{

		/**汎用キャラの標準攻撃バリエーションダメージ倍率		* 1.0を基準とし,愛用1～3＆関連1+FF SWORDが100%超えが最大=120%*/
		public const float DoubleActionValue	=	1.2f;
		/// <summary>
		/// Multiplier on the 1.0 baseline. Double action deals 120% and triple action deals 80% for
		/// each hit.
		/// </summary>
		public const float TripleActionValue	=	0.8f;

		/**汎用リミットバースト定数*/
		public const float LimitBurstValue	=	12.0f;

		/**フェンリルの壁キックの補正*/
		public const float WALL_ATTACK_HOSEI = 0.3f;

		/// <summary>  弾反射の持続時間 </summary>
		public const float	ReflectBulletValue	= 3.0f;
	}
}
