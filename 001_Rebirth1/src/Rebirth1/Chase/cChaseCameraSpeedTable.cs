/*
 * Holds the chase camera's settings for each gear (speed, focus distance, pitch, height, field of
 * view and the spacing between the left and right cameras in 3D) and turns an energy amount into a
 * gear index. The six camera properties each choose at read time between the _1 arrays and the
 * _PV_ arrays, based on Rebirth1_Debug.cDebugSetting.isPvCamera, so the same property name serves
 * both sets. The thresholds in energy are what GetGear searches.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
    /// <summary>
    /// カメラがカート走行スピードに合わせてスイッチングするためのテーブルです
    /// </summary>
    public class cChaseCameraSpeedTable
    {
        public const int SMALL_ENERGY_NUM = 5;          //簡易ブースト時のエナジー数
        /// <summary>
        /// Evaluates to 7, the same as the number of entries in energy.
        /// </summary>
        public const int SMALL_GEAR_NUM = SMALL_ENERGY_NUM + 2;          //簡易ブースト時のギア数
        public const int GEAR_CHANGE_NUM = 35;          //ギア切り替えに必要なエナジー

        public cChaseCameraSpeedTable()
        {
        }

        /// <summary>
        /// Ascending multiples of GEAR_CHANGE_NUM (gear i starts at i * 35). GetGear depends on
        /// this ascending order.
        /// </summary>
        public static int[] energy     = new int[] { 0, 35, 70, 105, 140, 175, 210 };      //各ギアに至る為に必要なエナジー

        public static int[] _1jisoku    = new int[] { 60, 110 };                    //速度
        public static int[] _1distance  = new int[] { 46, 15 };                     //焦点とカメラの距離
        public static int[] _1pitch     = new int[] { -1,-1 };                      //カメラの角度( デフォルト値が１４です )
        public static int[] _1Y         = new int[] { 76, 110};                     //カメラの高さ
        public static int[] _1FOV       = new int[] { 80, 88 };                     //画角
        public static int[] _1duelDistance = new int[] {80,0};                     //３D時に左右のカメラの間隔

        /// <summary>
        /// Finds the pair of thresholds that num falls between and returns the lower one's index.
        /// For example, with num = 50, index 0 fails because 35 &gt; 50 is false, and index 1
        /// matches (35 &lt;= 50 &lt; 70), so the result is 1. An exact threshold such as 70 belongs
        /// to the gear it starts.
        /// </summary>
        public static int GetGear(int num)
        {
            int count = energy.Length;
            for (int i = 0; i < count; ++i)
            {
                // The last index has no next threshold, so it is skipped to avoid reading
                // energy[count].
                if (i < count - 1)
                {
                    if (energy[i] <= num && energy[i + 1] > num) { return i; }
                }
            }
            // Reached when no pair matched. For example, num = 210 or more gives gear 6.
            return count - 1;
        }



        public static int[] _PV_jisoku    = new int[] { 150, 150 };                    //速度
        public static int[] _PV_distance  = new int[] { 55, 55 };                     //焦点とカメラの距離
        public static int[] _PV_pitch     = new int[] { -5, -5 };                      //カメラの角度( デフォルト値が１４です )
        public static int[] _PV_Y         = new int[] { 80,  80 };                     //カメラの高さ
        public static int[] _PV_FOV       = new int[] { 88,  88 };                     //画角
        public static int[] _PV_duelDistance = new int[] { 1, 0 };                     //３D時に左右のカメラの間隔

        /// <summary>
        /// Returns the stored array itself, not a copy, so writing an element through this property
        /// changes the shared static table.
        /// </summary>
        public static int[] _jisoku
        {
            get
            {
                if (Rebirth1_Debug.cDebugSetting.isPvCamera)
                {
                    return _PV_jisoku;
                }
                return _1jisoku;
            }
        }
        public static int[] _distance
        {
            get
            {
                if (Rebirth1_Debug.cDebugSetting.isPvCamera)
                {
                    return _PV_distance;
                }
                return _1distance;
            }
        }
        public static int[] _pitch
        {
            get
            {
                if (Rebirth1_Debug.cDebugSetting.isPvCamera)
                {
                    return _PV_pitch;
                }
                return _1pitch;
            }
        }
        public static int[] _Y
        {
            get
            {
                if (Rebirth1_Debug.cDebugSetting.isPvCamera)
                {
                    return _PV_Y;
                }
                return _1Y;
            }
        }
        public static int[] _FOV
        {
            get
            {
                if (Rebirth1_Debug.cDebugSetting.isPvCamera)
                {
                    return _PV_FOV;
                }
                return _1FOV;
            }
        }
        public static int[] _duelDistance
        {
            get
            {
                if (Rebirth1_Debug.cDebugSetting.isPvCamera)
                {
                    return _PV_duelDistance;
                }
                return _1duelDistance;
            }
        }

        /// <summary>
        /// These three values are not affected by the isPvCamera switch.
        /// </summary>
        public static float _accelTime1 = 1f;    //加速用カメラのフェード速度（速度0）に本来のカメラからフェードする時間
        public static float _accelTime2 = 1f;    //加速用カメラのフェード速度（toutika）に本来のカメラからフェードする時間
        public static float _accelTime3 = 1.5f;    //加速用カメラのフェード速度（ジェネレーターロケット）に本来のカメラからフェードする時間
    }

}
