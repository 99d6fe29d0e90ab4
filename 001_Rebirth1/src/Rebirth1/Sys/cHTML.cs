/*
 * Shows an HTML page in a single web view laid over part of the screen, with an optional close
 * button. Every Open overload leads to the one that turns a screen rectangle into margins and
 * loads a URL from getUrl. That URL's base depends on the debug HTML source setting and on the
 * platform. Close destroys both the button and the view.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1_Debug;

namespace Rebirth1.Sys {
public class cHTML {
    private static mbWebViewObject s_web = null;
    private static GameObject	s_closeButton;
        
    public static void Open( string fpath, Rect rect, System.Action<string> cb ) {
        // Only one view exists at a time, so an Open call while a view is already open is ignored,
        // including its rect and callback.
        if( s_web == null ) {
            GameObject obj = new GameObject( "HTML-View" );
            s_web = obj.AddComponent<mbWebViewObject>();
            s_web.Init( cb );
            // Margins are insets from each screen edge. On a 960x640 screen, rect (0,60,960,580)
            // gives left 0, top 60, right 960-960=0 and bottom 640-640=0.
            int left   = (int)rect.xMin;
            int top    = (int)rect.yMin;
            int right  = (int)(Screen.width - rect.xMax);
            int bottom = (int)(Screen.height - rect.yMax);
            s_web.SetMargins( left, top, right, bottom );

            string url = getUrl( fpath );
            s_web.LoadURL( url );

            s_web.SetVisibility( true );
        }
    }

    public static void Open( string fpath, eLayout layout, Rect rect, System.Action<string> cb ) {
        Rect guiRect = getGuiRect( layout, rect );
        Open( fpath, guiRect, cb );
    }

    public static void Open( string fpath, bool closeButton, System.Action<string> cb ) {
        Rect rect = new Rect( 0, 0, Screen.width, Screen.height );
        if( closeButton ) {
            genCloseButton();
            // The top moves down by 60 times guiScale and the height shrinks by the same amount,
            // so the bottom edge stays at the bottom of the screen.
            rect.y = 60.0f * cLayout.instance.guiScale;
            rect.height -= rect.y;
        }
        Open( fpath, rect, cb );
    }

    public static void Close() {
        delCloseButton();
        if( s_web != null ) {
            Object.Destroy( s_web.gameObject );
            s_web = null;
        }
    }
    
    public static bool IsOpen() {
        return ( s_web != null );
    }

    static void genCloseButton() {
        if( s_closeButton == null ) {
            GameObject obj = cCommonButton.GenerateObj( "閉じる", 0, onTap );
            int w = cCommonButton.width;
            float xx=853 -(w/2);
            float yy=30;
            float zz=-949;
            cLayout.SetPosition( obj.transform, eLayout.RIGHT, xx, yy, zz );
            cLayout.SetScale( obj.transform );
            s_closeButton = obj;
        }
    }
    static void delCloseButton() {
        if( s_closeButton != null ) {
            Object.Destroy( s_closeButton );
            s_closeButton = null;
        }
    }
    static void onTap( GameObject obj ) {
        // Only a tap on the current close button closes the view.
        if( s_closeButton != null && s_closeButton == obj ) {
            Close();
        }
    }

    public static string getUrl( string fpath ) {
        string url = null;
        string path = null;
        fpath = "HTML/" + fpath;
        switch( cDebugSetting.htmlFrom ) {
        case eAssetBundleFrom.INCLUSION:
            // Resolves to a path three directory levels above the application data path.
            path = Application.dataPath + "/../../../" + fpath;
            url = getUrlPlatform( path );
            break;
        case eAssetBundleFrom.STREAMING_ASSETS:
            path = Application.persistentDataPath + "/" + fpath;
            url = getUrlPlatform( path );
            break;
        // Any source value that is not listed falls through to the server download URL.
        default:
        case eAssetBundleFrom.DOWNLOAD:
            url = cWWW.SERVER_URL + "/" + fpath;
            break;
        }

        return url;
    }
    static string getUrlPlatform( string path ) {
        string url = null;
        switch( Application.platform ) {
        case RuntimePlatform.IPhonePlayer:
        case RuntimePlatform.OSXEditor:
            url = "file://localhost" + path;
            break;
        default:
            url = "file://" + path;
            break;
        }
        return url;
    }

    static Rect getGuiRect( eLayout layout, Rect rect ) {
        // Maps both corners through the layout's GUI matrix, then takes the width and height from
        // the mapped corners.
        Matrix4x4 m = cLayout.GetGUImatrix( layout );
        Vector3 p1 = m.MultiplyPoint( new Vector3( rect.xMin, rect.yMin, 0 ) );
        Vector3 p2 = m.MultiplyPoint( new Vector3( rect.xMax, rect.yMax, 0 ) );
        return new Rect( p1.x, p1.y, p2.x - p1.x, p2.y - p1.y );
    }

}

}
