/*
 * Runs a single registered back-key handler unless some disable flag is set or a screen fade is
 * active. Update checks the flags before reading input, and Exec checks the fade and the flags
 * again. Disable reasons are independent bits, so each caller turns on and off only its own flag.
 */
using UnityEngine;

namespace Rebirth1
{
    namespace Sys
    {
    
        public class cEscape
        {
            private static cEscape.eDisableFlag s_disable ;

            private static dOnEscape s_func = null;

            public static void Update()
            {
                // s_disable == 0 means no bit is set; NONE is 0 because 0 << 1 is 0.
                if ( s_disable == 0 &&  cInput.GetEscape() )
                {
                    Exec();
        		}
            }

            /// <summary>
            /// Can be called directly as well as from Update; a fade always blocks the handler, and
            /// set flags are logged.
            /// </summary>
            public static void Exec()
            {
                Logger.info( "Exec(): isFade()" + cScreen.IsFade()
                             + ",s_disable:" + s_disable
                             + ",s_func:" + s_func );

                if( cScreen.IsFade() )
				{
			        return;		// フェード中はキャンセル無効
                }

                if( s_func != null && ( s_disable == 0 ) )
                {
                    s_func();
                }

                if( s_disable != 0 )
                {
                    Logger.warning( s_disable.ToString() );
                }
            }

            public static void SetFunc( dOnEscape func )
            {
                s_func = func;
            }

            /// <summary>
            /// OR and AND-NOT change only the given bits, so other callers' flags stay as they are.
            /// </summary>
            public static void DisableOn( eDisableFlag f )
            {
                s_disable |= f;
            }

            public static void DisableOff( eDisableFlag f )
            {
                s_disable &= ~f;
            }

            static public dOnEscape func
		    {
                get{ return s_func; }
                set{ SetFunc( value ); }
		    }


            /// <summary>
            /// Bit flags that can be combined. SCENE_CHANGE at 1 &lt;&lt; 31 is the sign bit of the
            /// int value.
            /// </summary>
            [System.FlagsAttribute]
            public enum eDisableFlag:int
            {
                NONE                = 0 << 1,
                PRIMARY             = 1 << 1,

		        FADE                = 1 << 27,  // フェード中はプライマリーの戻るキー無効
                BACK                = 1 << 28,  // バックキー無し
                PAUSE               = 1 << 29,  // ポーズ中は無効
                NETWORK             = 1 << 30,  // NetWork
                SCENE_CHANGE        = 1 << 31   // SCENE_CHANGE
            }

		    static public cEscape.eDisableFlag disable
		    {
                get{ return s_disable; }
                set{ s_disable = value; }
		    }

        }

    }	// namespace Sys
}	// namespace Rebirth1
