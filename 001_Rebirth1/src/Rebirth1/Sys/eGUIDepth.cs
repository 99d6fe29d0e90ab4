/*
 * Integer GUI depth levels, ordered ALERT below FADE below DEFAULT.
 */
namespace Rebirth1.Sys
{
    public class eGUIDepth
    {
        public const int DEFAULT = 0;
        public const int FADE = -100;
        public const int ALERT = -200;
    }
}
