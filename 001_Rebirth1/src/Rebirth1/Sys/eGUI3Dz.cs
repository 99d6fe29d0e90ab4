/*
 * Z positions for 3D UI layers. The existing labels put the background at 0 and menus at -1000, so
 * more negative values sit nearer the front. The scene entries use the same scale, for example
 * MISSION_CLEAR at -290 sits in front of HURRY_UP at -245.
 */
using UnityEngine;

namespace Rebirth1.Sys
{//3DUIのZオフセット
    public class eGUI3Dz
    {
        public const float BACK = 0.0f;// 背景
        public const float DEFAULT = -100f; // チェイス・デュエルシーンのデフォルト
        public const float FRONT = -1000f;// メニュー
        public const float FADE_3D = 000f; // Fadeセット
        public const float COMMON = -200f;

        #region シーン別

        public const float NOW_LOADING = -100;
        // チェイス
        public const float CHASE_UI = -100;
        public const float LIMIT_BREAK_PANEL = -100;
        public const float SPEED_METER_PANEL = -100;
        public const float MATERIA_SELECT_PANEL = -100;
        public const float TREASURE_PANEL = -100;
        public const float BOSS_GAUGE_PANEL = -200;
        public const float BOSS_ACTION_PANEL = -220;
        public const float HURRY_UP = -245;
        public const float TARGET_MARK = -100;
        public const float ENEMY_DAMAGE = -101;
        public const float CHASE_COMBO = -201;
        public const float TUTORIAL_FINGER = -110;
        public const float MISSION_GOAL = -230;
        public const float READY_GO = -230;
        public const float MISSION_CLEAR = -290;
        public const float CHASE_WHITEOUT = -300;

        // デュエル
        public const float HP_GAUGE_PANEL = -100;

        public const float MESSAGE_PANEL = -400;

        #endregion

        /// <summary>
        /// The pause menu at -850 sits behind these icons at -900.
        /// </summary>
        public const float SKIP_ICON = -900;
        public const float PAUSE_ICON = -900;
        public const float PAUSE_MENU = -850;

        // HTML
        public const float HTML_CLOSE = -949;

        // Effect
        public const float TOUCH_EFFECT = -950;

        // シーンフェード
        public const float FADE_SCREEN = -999;

        // カメラ設定
        public const float CameraZ = -1002;
        /// <summary>
        /// For a camera at CameraZ facing +z, near 1 and far 1003 cover z from -1001 to 1, which
        /// encloses BACK at 0 and FRONT at -1000.
        /// </summary>
        public const float CameraNear = 1;
        public const float CameraFar = 1003;
    }
}
