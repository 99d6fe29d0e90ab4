/*
 * Holds the asset paths of the four system sound effects for quick time event results and
 * interaction, as compile-time string constants that callers reference by name.
 */
using UnityEngine;

namespace Rebirth1.Duel
{
    //**************************************
    //クイックタイムイベントアセットパス群
    //**************************************
    public class AssetPaths
    {
        public const string SE_QTE_PERFECT      = "Assets/ABResources/Sound/Se/sys/se_sys_perfect.wav";
        public const string SE_QTE_GOOD         = "Assets/ABResources/Sound/Se/sys/se_sys_good.wav";
        public const string SE_QTE_MISS         = "Assets/ABResources/Sound/Se/sys/se_sys_miss.wav";
        public const string SE_QTE_INTERACTION  = "Assets/ABResources/Sound/Se/sys/se_sys_interaction.wav";
    }
}
