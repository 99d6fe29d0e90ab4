/*
 * Carries the attack strength used in damage calculation: a physical power, a fixed ten-slot
 * elemental power array and an anti multiplier. The main constructor widens long inputs to float;
 * elemental slots missing from the input are left at 0, and entries past the tenth are ignored.
 * The copy constructor duplicates the array and then scales the copy through mul. mul scales the
 * physical and elemental powers but leaves antiVal as it is.
 */
using System;

namespace Rebirth1.GM
{
    /// <summary>
    /// 攻撃力を算出するためのパラメータを保持するクラス.
    /// </summary>
    public class cAttackParam
    {
        /// <summary>
        /// mul and the copy constructor both index up to this length, so elementPow must hold at
        /// least ten entries.
        /// </summary>
        private const int ELEMENT_SIZE = 10;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="physic">物理攻撃パラメータ。</param>
        /// <param name="element">属性攻撃パラメータ。</param>
        /// <param name="anti">アンチパラメータ。</param>
        public cAttackParam(long physic, long[] element, float anti = 1.0f)
        {
            // A null element array counts as all zeros.
            if (element == null)
            {
                element = new long[ELEMENT_SIZE];
            }

            physicPow = physic;
            elementPow = new float[ELEMENT_SIZE];
            for (int i = 0; i < ELEMENT_SIZE; ++i)
            {
                // A shorter input, e.g. length 4, fills slots 0 to 3 and leaves the rest at 0.
                if (i < element.Length)
                {
                    elementPow[i] = element[i];
                }
            }
            antiVal = anti;
        }

        /// <summary>
        /// コピーコンストラクタ.
        /// </summary>
        /// <param name="org">コピー元。</param>
        /// <param name="val">倍率。</param>
        public cAttackParam(cAttackParam org, float val)
        {
            physicPow = org.physicPow;
            elementPow = new float[ELEMENT_SIZE];
            // Copying the array means scaling the new object leaves org's elemental powers
            // untouched.
            Array.Copy(org.elementPow, elementPow, ELEMENT_SIZE);
            antiVal = org.antiVal;
            // Scaling happens after the copy, e.g. a physicPow of 200 with val 1.5 becomes 300.
            mul(val);
        }
        
        /// <summary>
        /// 物理攻撃力.
        /// </summary>
        public float physicPow
        {
            get;
            set;
        }

        /// <summary>
        /// 属性攻撃力攻撃力.
        /// </summary>
        public float[] elementPow
        {
            get;
            set;
        }

        /// <summary>
        /// アンチ値.
        /// </summary>
        public float antiVal
        {
            get;
            set;
        }

        public void mul(float ratio)
        {
            // antiVal is deliberately not multiplied; only the powers scale.
            physicPow *= ratio;
            for (int i = 0; i < ELEMENT_SIZE; ++i)
            {
                elementPow[i] *= ratio;
            }
        }
    }
}
