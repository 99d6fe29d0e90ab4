/*
 * Maps a fixed-size design layout onto the current screen for GUI drawing and for 3D objects seen
 * by a GUI camera. The layout is scaled so its height fills the screen height, then placed at the
 * left edge, centred, or at the right edge. calcGUILayout rebuilds all six matrices from Screen at
 * once, so they stay consistent with each other. Update must be called again after the screen size
 * changes.
 */
using UnityEngine;

namespace Rebirth1.Sys {
    public class cLandscapeLayout  {
	    private int m_LayoutWidth;
	    private int m_LayoutHeight;
	    /// <summary>
	    /// Height divided by width, e.g. 640 / 853 ≈ 0.7503; calcGUILayout divides by it to get the
	    /// layout's on-screen width.
	    /// </summary>
	    private float m_LayoutAspect;

	    private float m_LayoutToGUIScale;
	    private float m_AvailWidth;
	    private float m_AvailHeight;

	    private Matrix4x4 m_LeftMatrix;
	    private Matrix4x4 m_RightMatrix;
	    private Matrix4x4 m_CenterMatrix;
	    private Matrix4x4 m_3DLeftMatrix;
	    private Matrix4x4 m_3DRightMatrix;
	    private Matrix4x4 m_3DCenterMatrix;
	

	    /// <summary>
	    /// calcGUILayout runs here, so the matrices are valid as soon as the object exists.
	    /// </summary>
	    public cLandscapeLayout (int width, int height) {
		    Logger.info ("(" + width + "," + height + ") screen(" + Screen.width + "," + Screen.height + ")");
		    m_LayoutWidth = width ;
		    m_LayoutHeight = height;
		    m_LayoutAspect = (float)height / width ; 
		    calcGUILayout ();
	    }
	//----------------------------------------------------------------
	    public virtual void Update () {
		    calcGUILayout ();
	    }
	//----------------------------------------------------------------
	    public Matrix4x4 leftMatrix {
		    get{ return m_LeftMatrix;} 
	    }
	    public Matrix4x4 rightMatrix {
		    get{ return m_RightMatrix;} 
	    }
	    public Matrix4x4 centerMatrix {
		    get{ return m_CenterMatrix;} 
	    }
	    public Matrix4x4 _3DLeftMatrix {
		    get{ return m_3DLeftMatrix;} 
	    }
	    public Matrix4x4 _3DRightMatrix {
		    get{ return m_3DRightMatrix;} 
	    }
	    public Matrix4x4 _3DCenterMatrix {
		    get{ return m_3DCenterMatrix;} 
	    }
	    public float guiScale {
		    get{return m_LayoutToGUIScale;}
	    }
	//----------------------------------------------------------------
	    private void calcGUILayout () {
			m_AvailHeight = (float) Screen.height;
			m_AvailWidth = m_AvailHeight / m_LayoutAspect ;
			m_LayoutToGUIScale = (float) Screen.height / m_LayoutHeight;
            Vector3 scale = Vector3.one;
			// Only x and y are scaled; z stays 1, so depth values pass through unchanged.
			scale.x = scale.y = m_LayoutToGUIScale;

            Quaternion rot = Quaternion.identity;
			float centerOfX = (float) Screen.width - m_AvailWidth;
            Vector3 tran = Vector3.zero;
	        m_LeftMatrix = Matrix4x4.TRS (tran, rot, scale);
			tran.x = centerOfX / 2;
	        m_CenterMatrix = Matrix4x4.TRS (tran, rot, scale);
			tran.x = centerOfX;
	        m_RightMatrix = Matrix4x4.TRS (tran, rot, scale);
	
			// Moves the origin to the screen centre and flips y so it points up; this fits an
			// orthographic camera whose size is half the screen height. Screen.width / 2 is
			// integer division.
			tran = new Vector3 (- Screen.width / 2, Screen.height / 2, 0);
			scale = new Vector3 (1, -1, 1);
			Matrix4x4 mtx = Matrix4x4.TRS (tran, rot, scale);
	        // The product applies the GUI matrix first and the centring flip second, so a layout
	        // point becomes a pixel position measured from the screen centre.
	        m_3DLeftMatrix = mtx * m_LeftMatrix;
	        m_3DCenterMatrix = mtx * m_CenterMatrix;
	        m_3DRightMatrix = mtx * m_RightMatrix;
	    }
	    public Vector3 Get3DVectorCenter (float x, float y, float z) {
		    return m_3DCenterMatrix.MultiplyPoint(new Vector3(x, y, z));
	    }
	    public Vector3 Get3DVectorLeft (float x, float y, float z) {
		    return m_3DLeftMatrix.MultiplyPoint(new Vector3(x, y, z));
	    }
	    public Vector3 Get3DVectorRight (float x, float y, float z) {
		    return m_3DRightMatrix.MultiplyPoint(new Vector3(x, y, z));
	    }
        /// <summary>
        /// Unlike the matrix methods, this applies only the scale and no offset or flip, so it
        /// suits sizes rather than positions.
        /// </summary>
        public Vector3 Get3DVectorScale (float x, float y, float z) {
            return new Vector3(x *  m_LayoutToGUIScale , y *  m_LayoutToGUIScale , z);
        }
    }
}
