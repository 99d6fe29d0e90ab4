/*
 * Maps each eTexScrap value to a rectangle and a texture number stored in one static table, where
 * the enum's integer value is the row index. Callers can build an instance around one id and call
 * its parameterless getters, or call the static overloads with the id each time. Both kinds of
 * getter read the same row of the shared table. Each row holds an offset and a scale on X and Y,
 * plus a texture number that the getTexture methods cast to eTexInfo. Nothing is computed, since
 * every result is a direct field read, so the order of the table and the order of the enum must
 * stay in step.
 */
using UnityEngine;

namespace Rebirth1.Duel
{
    /// <summary>
    /// An instance holds nothing but the chosen id, and the table is static and shared by all
    /// instances. Creating many instances therefore costs one enum field each and never copies any
    /// row data.
    /// </summary>
    public class cTexScrapDB
    {
        // Data ////////////////////////////////////
        public eTexScrap m_ID;
        /// <summary>
        /// One row of the table. Fields left out of an initializer keep the C# default of 0. That
        /// is why many rows name no OffsetX or OffsetY: those rows start at 0 on that axis.
        /// </summary>
        public class cTexScrapData {
            /// <summary>
            /// Start of the rectangle on X. Rows in one run step along by their width. In the
            /// Texture=2 run the starts go 0.33333334, 0.46666667, 0.6, 0.73333335 and 0.8666667,
            /// each being the previous start plus ScaleX 0.13333334. The last cell ends at
            /// 0.8666667 + 0.13333334 = 1.0.
            /// </summary>
            public float OffsetX;
            /// <summary>
            /// Start of the rectangle on Y. Rows in one column step down by their height. The
            /// Texture=5 column at OffsetX 0.6 goes 0.75, 0.575, 0.4, 0.225 and 0.05, each 0.175
            /// lower, which equals its ScaleY of 0.175.
            /// </summary>
            public float OffsetY;
            /// <summary>
            /// Width on X, in the same units as OffsetX. Values are not held to 0..1: one
            /// Texture=11 row has ScaleX 1.6015625, and another has OffsetY -0.33333334. Nothing in
            /// this class clamps or checks them, so callers get them back exactly as written.
            /// </summary>
            public float ScaleX;
            /// <summary>
            /// Height on Y. The three Texture=6 rows sit at OffsetY 0.5555556, 0.11111111 and 0,
            /// with ScaleY 0.44444445, 0.44444445 and 0.11111111. They span 0.5555556–1.0,
            /// 0.11111111–0.5555556 and 0–0.11111111, so together they cover 0 to 1 with no gap or
            /// overlap.
            /// </summary>
            public float ScaleY;
            /// <summary>
            /// Kept as a plain int and turned into eTexInfo only by the getTexture methods. That
            /// cast does not check that the number names a defined eTexInfo member. The final row
            /// of the table sets no fields, so all five of its values read back as 0.
            /// </summary>
            public int Texture;
        }

        /// <summary>
        /// The row index is the integer value of eTexScrap, so rows must stay in enum order.
        /// Inserting, removing or reordering a row shifts every later id onto another row's
        /// rectangle and texture without any error at build or run time. Rows are grouped by
        /// texture number, and the array is built once by the static field initializer before the
        /// class is first used.
        /// </summary>
        private static cTexScrapData[] s_Data = new cTexScrapData[] {
new cTexScrapData() {OffsetY=0.37037036f, ScaleX=0.028571429f, ScaleY=0.074074075f, Texture=1 },
new cTexScrapData() {ScaleX=0.33333334f, ScaleY=1f, Texture=2 },
new cTexScrapData() {OffsetX=0.33333334f, OffsetY=0.6f, ScaleX=0.13333334f, ScaleY=0.4f, Texture=2 },
new cTexScrapData() {OffsetX=0.46666667f, OffsetY=0.6f, ScaleX=0.13333334f, ScaleY=0.4f, Texture=2 },
new cTexScrapData() {OffsetX=0.6f, OffsetY=0.6f, ScaleX=0.13333334f, ScaleY=0.4f, Texture=2 },
new cTexScrapData() {OffsetX=0.73333335f, OffsetY=0.6f, ScaleX=0.13333334f, ScaleY=0.4f, Texture=2 },
new cTexScrapData() {OffsetX=0.8666667f, OffsetY=0.6f, ScaleX=0.13333334f, ScaleY=0.4f, Texture=2 },
new cTexScrapData() {OffsetX=0.33333334f, OffsetY=0.2f, ScaleX=0.13333334f, ScaleY=0.4f, Texture=2 },
new cTexScrapData() {OffsetX=0.46666667f, OffsetY=0.2f, ScaleX=0.13333334f, ScaleY=0.4f, Texture=2 },
new cTexScrapData() {OffsetX=0.6f, OffsetY=0.2f, ScaleX=0.13333334f, ScaleY=0.4f, Texture=2 },
new cTexScrapData() {OffsetX=0.73333335f, OffsetY=0.2f, ScaleX=0.13333334f, ScaleY=0.4f, Texture=2 },
new cTexScrapData() {OffsetX=0.8666667f, OffsetY=0.2f, ScaleX=0.13333334f, ScaleY=0.4f, Texture=2 },
new cTexScrapData() {OffsetY=0.5555556f, ScaleX=0.2f, ScaleY=0.44444445f, Texture=1 },
new cTexScrapData() {OffsetX=0.2f, OffsetY=0.5555556f, ScaleX=0.2f, ScaleY=0.44444445f, Texture=1 },
new cTexScrapData() {OffsetX=0.4f, OffsetY=0.5555556f, ScaleX=0.2f, ScaleY=0.44444445f, Texture=1 },
new cTexScrapData() {OffsetX=0.6f, OffsetY=0.5555556f, ScaleX=0.2f, ScaleY=0.44444445f, Texture=1 },
new cTexScrapData() {OffsetX=0.8f, OffsetY=0.5555556f, ScaleX=0.2f, ScaleY=0.44444445f, Texture=1 },
new cTexScrapData() {OffsetY=0.11111111f, ScaleX=0.2f, ScaleY=0.44444445f, Texture=1 },
new cTexScrapData() {OffsetX=0.2f, OffsetY=0.11111111f, ScaleX=0.2f, ScaleY=0.44444445f, Texture=1 },
new cTexScrapData() {OffsetX=0.4f, OffsetY=0.11111111f, ScaleX=0.2f, ScaleY=0.44444445f, Texture=1 },
new cTexScrapData() {OffsetX=0.6f, OffsetY=0.11111111f, ScaleX=0.2f, ScaleY=0.44444445f, Texture=1 },
new cTexScrapData() {OffsetX=0.8f, OffsetY=0.11111111f, ScaleX=0.2f, ScaleY=0.44444445f, Texture=1 },
new cTexScrapData() {ScaleX=0.2f, ScaleY=0.11111111f, Texture=1 },
new cTexScrapData() {OffsetX=0.2f, ScaleX=0.2f, ScaleY=0.11111111f, Texture=1 },
new cTexScrapData() {OffsetX=0.4f, ScaleX=0.2f, ScaleY=0.11111111f, Texture=1 },
new cTexScrapData() {OffsetX=0.6f, ScaleX=0.2f, ScaleY=0.11111111f, Texture=1 },
new cTexScrapData() {OffsetX=0.8f, ScaleX=0.2f, ScaleY=0.11111111f, Texture=1 },
new cTexScrapData() {OffsetY=0.921875f, ScaleX=0.048780486f, ScaleY=0.078125f, Texture=3 },
new cTexScrapData() {OffsetX=0.048780486f, OffsetY=0.921875f, ScaleX=0.048780486f, ScaleY=0.078125f, Texture=3 },
new cTexScrapData() {OffsetY=0.84375f, ScaleX=0.048780486f, ScaleY=0.078125f, Texture=3 },
new cTexScrapData() {OffsetX=0.048780486f, OffsetY=0.84375f, ScaleX=0.048780486f, ScaleY=0.078125f, Texture=3 },
new cTexScrapData() {OffsetX=0.09756097f, OffsetY=0.921875f, ScaleX=0.048780486f, ScaleY=0.078125f, Texture=3 },
new cTexScrapData() {OffsetX=0.09756097f, OffsetY=0.859375f, ScaleX=0.03902439f, ScaleY=0.0625f, Texture=3 },
new cTexScrapData() {OffsetY=0.90625f, ScaleX=0.375f, ScaleY=0.09375f, Texture=4 },
new cTexScrapData() {OffsetY=0.8125f, ScaleX=0.375f, ScaleY=0.09375f, Texture=4 },
new cTexScrapData() {OffsetY=0.71875f, ScaleX=0.375f, ScaleY=0.09375f, Texture=4 },
new cTexScrapData() {OffsetY=0.625f, ScaleX=0.375f, ScaleY=0.09375f, Texture=4 },
new cTexScrapData() {OffsetX=0.375f, OffsetY=0.90625f, ScaleX=0.375f, ScaleY=0.09375f, Texture=4 },
new cTexScrapData() {OffsetX=0.375f, OffsetY=0.8125f, ScaleX=0.375f, ScaleY=0.09375f, Texture=4 },
new cTexScrapData() {OffsetY=0.875f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetY=0.75f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetY=0.625f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetY=0.5f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetX=0.3f, OffsetY=0.875f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetX=0.3f, OffsetY=0.75f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetX=0.3f, OffsetY=0.625f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetX=0.3f, OffsetY=0.5f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetY=0.375f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetY=0.25f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetY=0.125f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetX=0.3f, OffsetY=0.375f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetX=0.3f, OffsetY=0.25f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetX=0.3f, OffsetY=0.125f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetX=0.3f, ScaleX=0.3f, ScaleY=0.125f, Texture=5 },
new cTexScrapData() {OffsetX=0.6f, OffsetY=0.75f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.6f, OffsetY=0.575f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.6f, OffsetY=0.4f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.6f, OffsetY=0.225f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.6f, OffsetY=0.05f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.7f, OffsetY=0.75f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.7f, OffsetY=0.575f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.7f, OffsetY=0.4f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.7f, OffsetY=0.225f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.7f, OffsetY=0.05f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.8f, OffsetY=0.75f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.8f, OffsetY=0.575f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.8f, OffsetY=0.4f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.8f, OffsetY=0.225f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.8f, OffsetY=0.05f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.9f, OffsetY=0.75f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.9f, OffsetY=0.575f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.9f, OffsetY=0.4f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.9f, OffsetY=0.225f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.9f, OffsetY=0.05f, ScaleX=0.1f, ScaleY=0.175f, Texture=5 },
new cTexScrapData() {OffsetX=0.6f, OffsetY=0.925f, ScaleX=0.17142858f, ScaleY=0.075f, Texture=5 },
new cTexScrapData() {OffsetY=0.5555556f, ScaleX=1f, ScaleY=0.44444445f, Texture=6 },
new cTexScrapData() {OffsetY=0.11111111f, ScaleX=1f, ScaleY=0.44444445f, Texture=6 },
new cTexScrapData() {ScaleX=1f, ScaleY=0.11111111f, Texture=6 },
new cTexScrapData() {OffsetY=0.44444445f, ScaleX=0.234375f, ScaleY=0.5555556f, Texture=7 },
new cTexScrapData() {OffsetX=0.234375f, OffsetY=0.44444445f, ScaleX=0.234375f, ScaleY=0.5555556f, Texture=7 },
new cTexScrapData() {OffsetX=0.46875f, OffsetY=0.44444445f, ScaleX=0.234375f, ScaleY=0.5555556f, Texture=7 },
new cTexScrapData() {OffsetX=0.703125f, OffsetY=0.44444445f, ScaleX=0.234375f, ScaleY=0.5555556f, Texture=7 },
new cTexScrapData() {OffsetY=0.2962963f, ScaleX=0.1875f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {OffsetY=0.14814815f, ScaleX=0.1875f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {OffsetX=0.1875f, OffsetY=0.2962963f, ScaleX=0.1875f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {OffsetX=0.1875f, OffsetY=0.14814815f, ScaleX=0.1875f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {ScaleX=0.1875f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {OffsetX=0.375f, ScaleX=0.1875f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {OffsetX=0.1875f, ScaleX=0.1875f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {OffsetX=0.4453125f, ScaleX=0.1875f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {OffsetX=0.546875f, OffsetY=0.14814815f, ScaleX=0.140625f, ScaleY=0.2962963f, Texture=7 },
new cTexScrapData() {OffsetX=0.6875f, OffsetY=0.2962963f, ScaleX=0.125f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {OffsetX=0.6875f, OffsetY=0.14814815f, ScaleX=0.140625f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {OffsetX=0.8125f, OffsetY=0.33333334f, ScaleX=0.046875f, ScaleY=0.11111111f, Texture=7 },
new cTexScrapData() {OffsetX=0.375f, OffsetY=0.2962963f, ScaleX=0.171875f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {OffsetX=0.375f, OffsetY=0.14814815f, ScaleX=0.171875f, ScaleY=0.14814815f, Texture=7 },
new cTexScrapData() {OffsetX=0.875f, OffsetY=0.037037037f, ScaleX=0.0625f, ScaleY=0.11111111f, Texture=7 },
new cTexScrapData() {OffsetX=0.75f, OffsetY=0.037037037f, ScaleX=0.125f, ScaleY=0.11111111f, Texture=7 },
new cTexScrapData() {OffsetX=0.859375f, OffsetY=0.33333334f, ScaleX=0.125f, ScaleY=0.11111111f, Texture=7 },
new cTexScrapData() {OffsetY=0.8125f, ScaleX=0.875f, ScaleY=0.1875f, Texture=8 },
new cTexScrapData() {OffsetX=0.875f, OffsetY=0.8125f, ScaleX=0.03125f, ScaleY=0.1875f, Texture=8 },
new cTexScrapData() {OffsetY=0.625f, ScaleX=0.75f, ScaleY=0.1875f, Texture=8 },
new cTexScrapData() {OffsetY=0.4375f, ScaleX=0.75f, ScaleY=0.1875f, Texture=8 },
new cTexScrapData() {OffsetY=0.9125f, ScaleX=0.5f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetX=0.5f, OffsetY=0.9125f, ScaleX=0.5f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetY=0.825f, ScaleX=0.5f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetX=0.5f, OffsetY=0.825f, ScaleX=0.5f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetY=0.7375f, ScaleX=0.5f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetX=0.5f, OffsetY=0.7375f, ScaleX=0.5f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetY=0.65f, ScaleX=0.5f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetX=0.5f, OffsetY=0.65f, ScaleX=0.5f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetY=0.5625f, ScaleX=0.4864865f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetX=0.4864865f, OffsetY=0.5625f, ScaleX=0.4864865f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetY=0.475f, ScaleX=0.4864865f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetX=0.4864865f, OffsetY=0.475f, ScaleX=0.4864865f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetY=0.3875f, ScaleX=0.4864865f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetX=0.4864865f, OffsetY=0.3875f, ScaleX=0.4864865f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetY=0.3125f, ScaleX=0.527027f, ScaleY=0.075f, Texture=9 },
new cTexScrapData() {OffsetY=0.2375f, ScaleX=0.527027f, ScaleY=0.075f, Texture=9 },
new cTexScrapData() {OffsetX=0.527027f, OffsetY=0.3125f, ScaleX=0.3243243f, ScaleY=0.075f, Texture=9 },
new cTexScrapData() {OffsetX=0.527027f, OffsetY=0.2375f, ScaleX=0.3243243f, ScaleY=0.075f, Texture=9 },
new cTexScrapData() {OffsetY=0.15f, ScaleX=0.5f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetX=0.5f, OffsetY=0.15f, ScaleX=0.5f, ScaleY=0.0875f, Texture=9 },
new cTexScrapData() {OffsetY=0.075f, ScaleX=0.527027f, ScaleY=0.075f, Texture=9 },
new cTexScrapData() {ScaleX=0.527027f, ScaleY=0.075f, Texture=9 },
new cTexScrapData() {OffsetX=0.65625f, OffsetY=0.62f, ScaleX=0.234375f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetY=0.92f, ScaleX=0.390625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetY=0.84f, ScaleX=0.390625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetY=0.76f, ScaleX=0.390625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetX=0.390625f, OffsetY=0.92f, ScaleX=0.390625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetX=0.390625f, OffsetY=0.84f, ScaleX=0.390625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetX=0.390625f, OffsetY=0.76f, ScaleX=0.390625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetY=0.5f, ScaleX=0.15625f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetX=0.15625f, OffsetY=0.5f, ScaleX=0.15625f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetX=0.3125f, OffsetY=0.5f, ScaleX=0.203125f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetX=0.515625f, OffsetY=0.5f, ScaleX=0.21875f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetY=0.44f, ScaleX=0.296875f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetX=0.296875f, OffsetY=0.44f, ScaleX=0.28125f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetX=0.578125f, OffsetY=0.44f, ScaleX=0.265625f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetX=0.65625f, OffsetY=0.56f, ScaleX=0.171875f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetX=0.78125f, OffsetY=0.94f, ScaleX=0.140625f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetY=0.68f, ScaleX=0.296875f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetX=0.296875f, OffsetY=0.68f, ScaleX=0.265625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetY=0.62f, ScaleX=0.328125f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetX=0.005859375f, OffsetY=0.56f, ScaleX=0.31640625f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetX=0.328125f, OffsetY=0.62f, ScaleX=0.328125f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetX=0.33398438f, OffsetY=0.56f, ScaleX=0.31640625f, ScaleY=0.06f, Texture=10 },
new cTexScrapData() {OffsetX=0.5625f, OffsetY=0.68f, ScaleX=0.0625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetX=0.625f, OffsetY=0.68f, ScaleX=0.0625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetX=0.6875f, OffsetY=0.68f, ScaleX=0.0625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetX=0.75f, OffsetY=0.68f, ScaleX=0.0625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetX=0.8125f, OffsetY=0.68f, ScaleX=0.0625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetX=0.875f, OffsetY=0.68f, ScaleX=0.0625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetX=0.9375f, OffsetY=0.68f, ScaleX=0.0625f, ScaleY=0.08f, Texture=10 },
new cTexScrapData() {OffsetY=0.26f, ScaleX=0.109375f, ScaleY=0.16f, Texture=10 },
new cTexScrapData() {OffsetX=0.109375f, OffsetY=0.26f, ScaleX=0.109375f, ScaleY=0.16f, Texture=10 },
new cTexScrapData() {OffsetX=0.21875f, OffsetY=0.26f, ScaleX=0.109375f, ScaleY=0.16f, Texture=10 },
new cTexScrapData() {OffsetX=0.328125f, OffsetY=0.26f, ScaleX=0.109375f, ScaleY=0.16f, Texture=10 },
new cTexScrapData() {OffsetX=0.4375f, OffsetY=0.26f, ScaleX=0.109375f, ScaleY=0.16f, Texture=10 },
new cTexScrapData() {OffsetX=0.546875f, OffsetY=0.26f, ScaleX=0.109375f, ScaleY=0.16f, Texture=10 },
new cTexScrapData() {OffsetX=0.65625f, OffsetY=0.26f, ScaleX=0.109375f, ScaleY=0.16f, Texture=10 },
new cTexScrapData() {OffsetX=0.765625f, OffsetY=0.26f, ScaleX=0.109375f, ScaleY=0.16f, Texture=10 },
new cTexScrapData() {OffsetX=0.875f, OffsetY=0.26f, ScaleX=0.109375f, ScaleY=0.16f, Texture=10 },
new cTexScrapData() {OffsetX=0.875f, OffsetY=0.42f, ScaleX=0.109375f, ScaleY=0.16f, Texture=10 },
new cTexScrapData() {OffsetY=0.42f, ScaleX=0.859375f, ScaleY=0.02f, Texture=10 },
new cTexScrapData() {OffsetY=0.12f, ScaleX=0.640625f, ScaleY=0.14f, Texture=10 },
new cTexScrapData() {ScaleX=0.375f, ScaleY=0.12f, Texture=10 },
new cTexScrapData() {OffsetX=0.375f, ScaleX=0.375f, ScaleY=0.12f, Texture=10 },
new cTexScrapData() {ScaleX=1f, ScaleY=1f, Texture=12 },
new cTexScrapData() {OffsetY=-0.33333334f, ScaleX=0.90625f, ScaleY=0.5625f, Texture=11 },
new cTexScrapData() {OffsetY=0.22916667f, ScaleX=1.6015625f, ScaleY=0.5625f, Texture=11 },
new cTexScrapData() {OffsetY=0.5833333f, ScaleX=0.53125f, ScaleY=0.41666666f, Texture=11 },
new cTexScrapData() {OffsetX=0.53125f, OffsetY=0.875f, ScaleX=0.4375f, ScaleY=0.125f, Texture=11 },
new cTexScrapData() {OffsetX=0.53125f, OffsetY=0.75f, ScaleX=0.4375f, ScaleY=0.125f, Texture=11 },
new cTexScrapData() {OffsetX=0.53125f, OffsetY=0.625f, ScaleX=0.4375f, ScaleY=0.125f, Texture=11 },
new cTexScrapData() {OffsetX=0.609375f, OffsetY=0.5625f, ScaleX=0.25f, ScaleY=0.0625f, Texture=11 },
new cTexScrapData() {OffsetX=0.859375f, OffsetY=0.5416667f, ScaleX=0.0625f, ScaleY=0.083333336f, Texture=11 },
new cTexScrapData() {OffsetY=0.4375f, ScaleX=0.609375f, ScaleY=0.14583333f, Texture=11 },
new cTexScrapData() {OffsetY=0.29166666f, ScaleX=0.609375f, ScaleY=0.14583333f, Texture=11 },
new cTexScrapData() {OffsetY=0.14583333f, ScaleX=0.609375f, ScaleY=0.14583333f, Texture=11 },
new cTexScrapData() {ScaleX=0.609375f, ScaleY=0.14583333f, Texture=11 },
new cTexScrapData() {}
        };

        // Function ////////////////////////////////
        public cTexScrapDB(eTexScrap id) {
            // Stores the id without touching the table. An out-of-range id is accepted here and
            // only throws IndexOutOfRangeException later, when a getter indexes s_Data with it.
            m_ID = id;
        }

        /// <summary>
        /// The instance getters read the row named by m_ID at call time, not at construction. They
        /// therefore follow any later assignment to m_ID.
        /// </summary>
        public float getOffsetX() {
            // Casting the enum to int gives the array index directly. For example, the value 2
            // reads the third row, whose OffsetX is 0.33333334. A negative or too-large value
            // throws IndexOutOfRangeException.
            return s_Data[(int)m_ID].OffsetX;
        }

        /// <summary>
        /// Returns 0 for any row that omits OffsetY, such as the bottom-row entries of several
        /// runs. The same 0 comes back for the last row, because it sets nothing.
        /// </summary>
        public float getOffsetY() {
            return s_Data[(int)m_ID].OffsetY;
        }

        /// <summary>
        /// Width for the current m_ID, returned unchanged from the table. This can exceed 1 for the
        /// Texture=11 row that holds 1.6015625.
        /// </summary>
        public float getScaleX() {
            return s_Data[(int)m_ID].ScaleX;
        }

        /// <summary>
        /// Height for the current m_ID. Adding it to getOffsetY gives the row's upper edge on Y;
        /// for example, 0.5555556 + 0.44444445 = 1.0 for the first Texture=1 cell of the upper run.
        /// </summary>
        public float getScaleY() {
            return s_Data[(int)m_ID].ScaleY;
        }

        /// <summary>
        /// Converts the stored int to eTexInfo on every call rather than storing the enum in the
        /// row. An id whose row omits Texture therefore yields the eTexInfo value for 0.
        /// </summary>
        public eTexInfo getTexture() {
            return (eTexInfo)s_Data[(int)m_ID].Texture;
        }

        /// <summary>
        /// The static overloads take the id directly and need no instance. For the same id they
        /// return exactly what the matching instance getter returns, because both index the same
        /// static array with the same cast.
        /// </summary>
        public static float getOffsetX( eTexScrap id ) {
            return s_Data[(int)id].OffsetX;
        }

        /// <summary>
        /// Same lookup as the instance getOffsetY, with the same IndexOutOfRangeException on an id
        /// outside the table.
        /// </summary>
        public static float getOffsetY( eTexScrap id ) {
            return s_Data[(int)id].OffsetY;
        }

        /// <summary>
        /// Static width lookup for a given id. No bounds check or clamping is applied before the
        /// value is returned.
        /// </summary>
        public static float getScaleX( eTexScrap id ) {
            return s_Data[(int)id].ScaleX;
        }

        /// <summary>
        /// Static height lookup. Like the others, it reads the shared row without copying it, so
        /// every call for one id yields the same number.
        /// </summary>
        public static float getScaleY( eTexScrap id ) {
            return s_Data[(int)id].ScaleY;
        }

        /// <summary>
        /// Static texture lookup. It casts the row's int to eTexInfo in the same unchecked way as
        /// the instance method, so the two always agree for a given id.
        /// </summary>
        public static eTexInfo getTexture( eTexScrap id ) {
            return (eTexInfo)s_Data[(int)id].Texture;
        }
    }
}
