/*
 * Holds the defense values a damage calculation reads: one physical power, ten elemental powers
 * with their resistance attributes, and an anti value. The constructor copies its inputs into
 * fresh ten-slot arrays, and mul scales the powers in place.
 */
using System;

namespace Rebirth1.GM
{
    /// <summary>
    /// 防御力を算出するためのパラメータを保持するクラス.
    /// </summary>
    public class cDefenceParam
    {
        private const int ELEMENT_SIZE = 10;

        /// <summary>
        /// コンストラクタ. null の配列は 0 / None で埋める.
        /// </summary>
        /// <param name="physic">物理防御パラメータ。</param>
        /// <param name="element">属性防御パラメータ。</param>
        /// <param name="atr">属性の耐性。</param>
        /// <param name="anti">アンチパラメータ。</param>
        public cDefenceParam(long physic, long[] element, GameEnum.ElementAttribute[] atr, float anti)
        {
            // A null element array counts as all zeros. A shorter array leaves the remaining slots
            // at 0, and a longer one is cut at ten; for example, a 3-entry array fills only slots
            // 0..2.
            if (element == null)
            {
                element = new long[ELEMENT_SIZE];
            }
            physicPow = physic;
            elementPow = new float[ELEMENT_SIZE];
            elementAtr = new GameEnum.ElementAttribute[ELEMENT_SIZE];
            for (int i = 0; i < ELEMENT_SIZE; ++i)
            {
                if (i < element.Length)
                {
                    elementPow[i] = element[i];
                }
                // A null or short atr leaves the unfilled slots at the enum's default zero value.
                if (atr != null && i < atr.Length)
                {
                    elementAtr[i] = atr[i];
                }
            }
            antiVal = anti;
        }

        /// <summary>
        /// 物理防御力.
        /// </summary>
        public float physicPow { get; set; }

        /// <summary>
        /// 属性防御力.
        /// </summary>
        public float[] elementPow { get; set; }

        /// <summary>
        /// 属性の耐性.
        /// </summary>
        public GameEnum.ElementAttribute[] elementAtr { get; set; }

        /// <summary>
        /// アンチ値.
        /// </summary>
        public float antiVal { get; set; }

        /// <summary>
        /// 物理と全属性の防御力を倍率で掛ける.
        /// </summary>
        public void mul(float ratio)
        {
            // Only physicPow and elementPow are scaled; elementAtr and antiVal stay as they are.
            // elementPow must still hold ten entries here, because its setter is public.
            physicPow *= ratio;
            for (int i = 0; i < ELEMENT_SIZE; ++i)
            {
                elementPow[i] *= ratio;
            }
        }
    }
}
