/*
 * Defines four fixed on-screen button areas for a chase layout (left and right jump and slide),
 * with a name and a Rect for each.
 */
using UnityEngine;

namespace Rebirth1.Layout
{
    public class L_Chase01
    {
        public enum tag
        {
            L_JUMP,
            L_SLIDE,
            R_JUMP,
            R_SLIDE,
        }

        public static string[] str = new string[]
        {
        
                "L_JUMP",
                "L_SLIDE",
                "R_JUMP",
                "R_SLIDE"
        };

        /// <summary>
        /// Indexed by tag, like str. The left pair sits at x 20 and the right pair at x 733; jump
        /// is at y 400 and slide at y 520; each is 100 square.
        /// </summary>
        public static Rect[] rect = new Rect[]
        {
            //							左下				横		縦
            new Rect(20.0f, 400.0f,		100.0f,			100.0f) ,
            new Rect(20.0f, 520.0f,		100.0f,			100.0f) ,
            new Rect(733.0f, 400.0f, 	100.0f,			100.0f) ,
            new Rect(733.0f, 520.0f,	100.0f,			100.0f) ,
        };
    }
}
