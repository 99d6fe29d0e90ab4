/*
 * Holds inspector-set demo data and has no logic: damage-division arrays and QTE play arrays for
 * levels 1 to 3 and a Large variant, plus a caption position.
 */
using UnityEngine;

namespace Rebirth1.Duel
{
    /// <summary>
    /// デモの全パラメーターが格納されているコンポーネント
    /// </summary>
    public class mbDuelDemoParameter : MonoBehaviour
    {
        public cDamageDivisionData[] MR_LV_1;
        public cDamageDivisionData[] MR_LV_2;
        public cDamageDivisionData[] MR_LV_3;
        public cDamageDivisionData[] MR_Large;

        public cQtePlayData[] QTE_LV1;
        public cQtePlayData[] QTE_LV2;
        public cQtePlayData[] QTE_LV3;
        public cQtePlayData[] QTE_Large;

        
        public Vector2 CaptionPosition = new Vector2( 426.50f, 140.00f );
    }
}
