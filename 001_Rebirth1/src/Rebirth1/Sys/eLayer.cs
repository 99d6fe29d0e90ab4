/*
 * Holds Unity layer indices for named layers, with the initializers acting only as fallbacks. Init
 * reads the name of each of the 32 layers from the project settings and overwrites the matching
 * field. Code that reads these fields after Init therefore follows the settings, while a layer
 * missing from the settings keeps its fallback, and unknown layer names are only logged.
 */
using UnityEngine;

namespace Rebirth1.Sys
{
    /// <summary>
    /// Fields are layer indices, not bit masks: index 15 corresponds to the mask 1 &lt;&lt; 15 =
    /// 32768.
    /// </summary>
    public class eLayer
    {

        /// <summary>
        /// It has no initializer, so it stays 0 until Init sees a layer named "Default".
        /// </summary>
        public static int Default;
        public static int TransparentFX = 1;
        public static int IgnoreRaycast = 2;
        public static int Water = 4;
        public static int hit_map = 8;
        public static int hit_item = 9;
        public static int hit_enemy = 10;
        public static int hit_fence = 11;
        public static int hit_player = 12;
        public static int hit_player_wep = 13;
        public static int hit_boss = 14;
        public static int mdl_player = 15;
        public static int mdl_enemy = 16;
        public static int hit2d_wall = 17;
        public static int hit2d_0 = 18;
        public static int hit2d_1 = 19;
        public static int hit_scan = 20;
        public static int UI = 21;
        public static int CommonUI = 22;
        public static int Specular_map = 23;
        public static int hit_cool = 24;
        public static int mdl_support = 25;
        public static int EffectUnderGUI = 28;
        public static int GUI_Divide = 29;
        public static int GUI3D = 30;
        public static int AboveGUI3D = 31;

        public static void Init()
        {
            // Unity has 32 layers, with indices 0 to 31.
            for (int i = 0; i < 32; i++)
            {
                string text = LayerMask.LayerToName(i);
                // Unnamed slots return an empty string and are skipped.
                if (text.Length > 0)
                {
                    // Slots are scanned upward, so if two layers share a name the higher index is
                    // kept.
                    preset(text, i);
                }
            }
        }

        static void preset(string name, int index)
        {
            switch (name)
            {
                case "Default": Default = index; break;
                case "TransparentFX": TransparentFX = index; break;
                // The name in the settings contains a space, unlike the field.
                case "Ignore Raycast": IgnoreRaycast = index; break;
                case "Water": Water = index; break;
                case "hit_map": hit_map = index; break;
                case "hit_item": hit_item = index; break;
                case "hit_enemy": hit_enemy = index; break;
                case "hit_fence": hit_fence = index; break;
                case "hit_player": hit_player = index; break;
                case "hit_player_wep": hit_player_wep = index; break;
                case "hit_boss": hit_boss = index; break;
                case "mdl_player": mdl_player = index; break;
                case "mdl_enemy": mdl_enemy = index; break;
                case "mdl_support": mdl_support = index; break;
                case "hit2d_wall": hit2d_wall = index; break;
                case "hit2d_0": hit2d_0 = index; break;
                case "hit2d_1": hit2d_1 = index; break;
                case "hit_scan": hit_scan = index; break;
                case "UI": UI = index; break;
                case "CommonUI": CommonUI = index; break;
                case "Specular_map": Specular_map = index; break;
                case "hit_cool": hit_cool = index; break;
                //追加分
                case "EffectUnderGUI": EffectUnderGUI = index; break;
                case "GUI_Divide": GUI_Divide = index; break;
                case "GUI3D": GUI3D = index; break;
                case "AboveGUI3D": AboveGUI3D = index; break;
                // A name without a case is logged, and its index is not stored.
                default:
                    // これが表示される場合、レイヤー精査足りてない
                    Logger.info("Unknown Layer(" + index + "):" + name);
                    break;
            }
        }
    }
}
