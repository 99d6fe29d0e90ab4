/*
 * Keeps one lazily created window builder behind static calls: Setup creates it once, Remove drops
 * it, and GenerateObj returns null until Setup has run.
 */
namespace Rebirth1.Common {
	public class cCommonWindow5 : cCommonWindow2Base {

		public cCommonWindow5() : base( "CommonWindo5", "win_m" ) {
		}

		static cCommonWindow5 s_inst	= null;
		public static void Setup() {
			if( s_inst == null ) {
				s_inst	= new cCommonWindow5();
			}
		}
		public static void Remove() {
			s_inst	= null;
		}

		public static UnityEngine.GameObject GenerateObj(int wid, int hei, Rebirth1.Sys.eOriginIs originIs) {
			if( s_inst == null ) {
				return null;
			}
			return s_inst.generateObj( wid, hei, originIs );
		}
	}

}
