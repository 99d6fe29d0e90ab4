/*
 * Camera depth values: Unity renders higher depths later, so NOW_LOADING at 130 draws over FADE at
 * 110. COMMON_MODEL_BG equals COMMON_BG.
 */
namespace Rebirth1.Sys
{//カメラのdepth
    public class eCameraDepth
    {
        public const float DEFAULT = 0;
        public const float COMMON_BG = 60;
        public const float COMMON_MODEL2 = 70;
        public const float GUI3D_DIVIDE_BACK = 80;
        public const float GUI3D = 90;
        public const float GUI3D_DIVIDE_FRONT = 100;
        public const float FADE = 110;
        public const float UI_COMMON = 120;
        public const float NOW_LOADING = 130;

        public const float COMMON_MODEL_BG = 60;
        public const float COMMON_MODEL_CH = 70;
        public const float WEAPON_MODEL = 70;
    }
}
