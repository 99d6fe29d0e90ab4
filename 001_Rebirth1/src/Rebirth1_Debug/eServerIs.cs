using UnityEngine;

namespace Rebirth1_Debug
{
	/// <summary>
	/// Values are explicit and contiguous from 0, so MAX becomes 15; add new environments before
	/// MAX and renumber carefully to keep range checks valid.
	/// </summary>
	public enum eServerIs
	{
		//--------------
		//ローカル test1, test2, test3
		LOCAL = 0,

		//--------------
		//debug1, debug2, debug3, stage, stage2
		DEV = 1,

		//--------------
		//開発・デバッグ1,2,3
		SDEV2 = 2,
		SDEV3 = 3,

		//--------------
		//確認1,2,3
		CDEV2 = 4,
		CDEV3 = 5,

		//--------------
		// iOS Test 1,2,3
		TEST = 6,
		TEST2 = 7,
		TEST3 = 8,

		//--------------
		//トリージ1,2,3
		STG = 9,
		STG2 = 10,

		//--------------
		//確認1,2
		CHECK = 11,
		EXAMIN = 12,

		//--------------
		/// TEST PRODUCTION-本番環境
		PRE = 13,
		/// PRODUCTION-本番環境
		PRODUCT = 14,
		
		/// 範囲チェック用の数値
		MAX,
	};
}
