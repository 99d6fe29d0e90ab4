/*
 * Drives a full-screen colored fade overlay through one static instance. Static wrappers such as
 * FadeOut, WhiteIn and ColorOut pass a color, a target alpha and a duration to the inherited
 * fadeStart, or set an alpha at once through fadeSet, and they do nothing if Setup has not run.
 * Each Update advances the inherited fade state and then syncs a plane object that is built on
 * first use. The plane is shown with the current color while a fade state is active and hidden
 * otherwise.
 */
using UnityEngine;

namespace Rebirth1.Sys {
public class cFadeScreen : cFadeBase {
    public const float DEFAULT_SPAN = 0.5f;
    
    /// <summary>
    /// Setup sets this and Remove clears it, and each static helper checks it for null first.
    /// </summary>
    private static cFadeScreen	s_inst	= null;
    private Material		m_material;
    private GameObject		m_obj;

    public cFadeScreen() {
        m_obj = null;
    }

    /// <summary>
    /// Does no work once the state is NONE, so an idle overlay costs nothing per frame. updateObj
    /// runs after base.Update, so any state change made there reaches the plane in the same call.
    /// </summary>
    public void Update() {
        if( m_stat != eStat.NONE ) {
            base.Update();
            updateObj();
        }
    }

    private void updateObj() {
        // The plane is built on first use rather than in the constructor.
        if( m_obj == null ) {
            makeObj();
        }

        if( m_stat != eStat.NONE ) {
            m_obj.renderer.enabled = true;
            m_obj.renderer.material.color = m_color;
        } else {
            m_obj.renderer.enabled = false;
        }
    }

    /// <summary>
    /// The plane is sized to the screen dimensions at the moment it is created, placed at z -999
    /// and parented under the game manager's object.
    /// </summary>
    private void makeObj() {
        int w = Screen.width;
        int h = Screen.height;
        m_obj = cObjUtil.GenerateColorPlane( w, h, eOriginIs.CENTER );

        m_obj.name = "FadeScreen";
        m_obj.transform.position = new Vector3( 0, 0, -999.0f );

        GameObject root = mbGameManager.instance.gameObject;
        m_obj.transform.parent = root.transform;
    }

    public void OnGUI() {
    }

    public void fadeSet( Color color, float alpha ) {
        // Refreshes the plane at once, so the new color shows without waiting for the next Update.
        base.fadeSet( color, alpha );
        updateObj();
    }

    public static cFadeScreen instance {
        get {
            return s_inst;
        }
    }

    public static void Setup() {
        // A second Setup logs an error but still replaces the instance.
        if( s_inst != null ) {
            Logger.error( "s_inst already exist" );
        }
        s_inst = new cFadeScreen();
    }

    public static void Remove() {
        s_inst = null;
    }

    public static bool IsFade() {
        if( s_inst == null ) {
            return false;
        }
        return s_inst.isFade();
    }
    public static bool IsFadeExec() {
        if( s_inst == null ) {
            return false;
        }
        return s_inst.isFadeExec();
    }

    public static void FadeOut() {
        if( s_inst == null ) {
            return;
        }
        // A target alpha of 1.0 ends fully covered, and FadeIn's target of 0 ends fully clear.
        s_inst.fadeStart( Color.black, 1.0f, DEFAULT_SPAN );
    }

    public static void FadeIn() {
        if( s_inst == null ) {
            return;
        }
        s_inst.fadeStart( Color.black, 0, DEFAULT_SPAN );
    }

    public static void FadeOut( float span_sec ) {
        if( s_inst == null ) {
            return;
        }
        s_inst.fadeStart( Color.black, 1.0f, span_sec );
    }

    public static void FadeIn( float span_sec ) {
        if( s_inst == null ) {
            return;
        }
        s_inst.fadeStart( Color.black, 0, span_sec );
    }

    public static void FadeHalf( float alpha, float span_sec ) {
        if( s_inst == null ) {
            return;
        }
        s_inst.fadeStart( Color.black, alpha, span_sec );
    }

    public static void FadeSet( float alpha ) {
        if( s_inst == null ) {
            return;
        }
        s_inst.fadeSet( Color.black, alpha );
    }

    public static void WhiteOut( float span_sec ) {
        if( s_inst == null ) {
            return;
        }
        s_inst.fadeStart( Color.white, 1.0f, span_sec );
    }

    public static void WhiteIn( float span_sec ) {
        if( s_inst == null ) {
            return;
        }
        s_inst.fadeStart( Color.white, 0, span_sec );
    }

    public static void WhiteSet( float alpha ) {
        if( s_inst == null ) {
            return;
        }
        s_inst.fadeSet( Color.white, alpha );
    }

    public static void ColorOut( Color color, float span_sec ) {
        if( s_inst == null ) {
            return;
        }
        s_inst.fadeStart( color, 1.0f, span_sec );
    }

    public static void ColorIn( Color color, float span_sec ) {
        if( s_inst == null ) {
            return;
        }
        s_inst.fadeStart( color, 0, span_sec );
    }

}

}
