/*
 * Provides one lazily created atlas manager bound to a fixed prefab path; instance builds it on
 * first read, and Destroy drops the reference so the next read builds a new one.
 */
using UnityEngine;

namespace Rebirth1.Common {
	/// <summary>
	/// ホーム読み込み用アトラス.
	/// </summary>
	public class cHomeLoadingAtlas : Rebirth1.Sys.cAtlasManager {

		private const string PREFAB_PATH	= "Assets/ABResources/Common/CommonModel/HomeLoading/atlas/HomeLoading.prefab";
		public cHomeLoadingAtlas() : base( PREFAB_PATH ) {
		}

		static cHomeLoadingAtlas s_inst	= null;
		public static cHomeLoadingAtlas instance { 
			get {
				if( s_inst == null ) {
					s_inst	= new cHomeLoadingAtlas();
				}
				return s_inst;
			}
		}

		public static void Destroy() {
			s_inst	= null;
		}
	}

}  // namespace Rebirth1.Common 
