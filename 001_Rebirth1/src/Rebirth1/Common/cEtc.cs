/*
 * Shared helpers: a sine-based blink alpha that advances a caller-owned timer, and icon creation
 * that forwards to the icon manager for either id type.
 */
namespace Rebirth1.Common {
	public class cEtc {


		public static float CalcBlinkAlpha( ref float	timer,
															float	blinkTime,
															float	alphaMin,
															float	alphaMax ) {
			if( timer >= blinkTime ) {
				timer	-= blinkTime;
			}

			// Example: blinkTime 2 and timer 0.5 give rad π/2, sine 1 and weight 1, so alphaMax is
			// returned.
			float	rad	= UnityEngine.Mathf.PI * 2 * timer / blinkTime;
			float	alp	= ( UnityEngine.Mathf.Sin( rad ) + 1.0f ) / 2.0f;

			return UnityEngine.Mathf.Lerp( alphaMin, alphaMax, alp );
		}

		public static UnityEngine.GameObject CreateIcon( Rebirth1.Duel.eMateria id, Rebirth1.Sys.eOriginIs originIs ) {
			return Rebirth1.Sys.cIconManager.GenerateObj( id, originIs );
		}

		public static UnityEngine.GameObject CreateIcon( GM.eIngredient	id, Rebirth1.Sys.eOriginIs originIs ) {
			return Rebirth1.Sys.cIconManager.GenerateObj( id, originIs );
		}
	}
}
