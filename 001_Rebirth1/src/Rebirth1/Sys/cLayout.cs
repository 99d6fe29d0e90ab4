/*
 * Extends the landscape mapping with an 853x640 layout, a static singleton and helpers for GUI
 * matrices, 3D transforms and mouse input. Setup must create the instance before any static helper
 * is used, because those helpers read s_inst directly. Each frame Update recomputes the matrices
 * and configures the GUI camera only when the screen size differs from the cached one. The static
 * GUILayout methods leave GUI.matrix untouched until the first such Update has set avail.
 */
using UnityEngine;

namespace Rebirth1.Sys {
    public class cLayout : cLandscapeLayout {
		public const int LAYOUT_WIDTH = 853;
		public const int LAYOUT_HEIGHT = 640;
		public const float LAYOUT_ASPECT = 0.7502931f;
		/// <summary>
		/// Screen width in layout units, e.g. 1280 / 1.125 ≈ 1137.8 on a 1280x720 screen.
		/// </summary>
		public static float screenWidth;
		private int m_ScreenWidth;
		private int m_ScreenHeight;
		private bool m_Avail;
		private Rect m_screenRect;

		public cLayout () : base (LAYOUT_WIDTH, LAYOUT_HEIGHT) {
			// The -1 values can never equal a real screen size, so the first Update always runs
			// the calculation.
			m_ScreenWidth = -1;
			m_ScreenHeight = -1;
			m_Avail = false;
		}
		public static Rect LAYOUT_ALL_RECT=new Rect(0,0,cLayout.LAYOUT_WIDTH,cLayout.LAYOUT_HEIGHT);
		public static Vector2 LAYOUT_CENTER=new Vector2(cLayout.LAYOUT_WIDTH/2,cLayout.LAYOUT_HEIGHT/2);

	    public override void Update () {
			if(m_ScreenWidth != Screen.width || m_ScreenHeight != Screen.height){
				m_ScreenWidth = Screen.width;
				m_ScreenHeight = Screen.height;
				base.Update ();
				SetupCameraGUI3D(m_ScreenHeight);
				m_Avail = true;
				m_screenRect = new Rect(0 , 0 , m_ScreenWidth , m_ScreenHeight);
                screenWidth = m_ScreenWidth / guiScale;
			}
	    }
	//----------------------------------------------------------------
		static private void SetupCameraGUI3D (int ScreenHeight) {
			Camera cm = null;
			GameObject obj = GameObject.Find("CameraGUI3D");
			if (obj == null) {
				cm = cCameraGUI3D.camera;
				if (cm == null) {
					Logger.error ("no obj");
					return;
				}
			}
			else {
				cm = obj.GetComponent<Camera>();
				if (cm == null) {
					Logger.error ("no cam");
					return;
				}
			}
			cm.orthographicSize = ScreenHeight / 2;
			cm.depth = 90;
		}
		public bool avail {
			get {return m_Avail ;}
		}
		/// <summary>
		/// Values other than the three layouts fall back to the left placement.
		/// </summary>
		public Vector3 GetPosition (eLayout layout, float x, float y, float z) {
			switch (layout) {
		    case eLayout.LEFT:
                return Get3DVectorLeft ( x , y, z);
            case eLayout.RIGHT:
                return Get3DVectorRight ( x , y, z);
            case eLayout.CENTER:
                return Get3DVectorCenter ( x , y, z);
		    default:
                return Get3DVectorLeft ( x , y, z);
			   }
		}
		public Vector3 GetMousePosition (eLayout layout) {
            Vector3 pos = Input.mousePosition;
			return GetMousePosition (layout, pos);
		}
		/// <summary>
		/// Input.mousePosition has its origin at the bottom-left, so y is flipped to match the
		/// top-down GUI matrices before the inverse maps pixels back to layout units. For example,
		/// on 1280x720 with CENTER, the point (640, 360) becomes about (426.5, 320). The flip uses
		/// the height cached by Update.
		/// </summary>
		public Vector3 GetMousePosition (eLayout layout, Vector3 pos) {
			pos.y = m_ScreenHeight - pos.y;
			Matrix4x4 matrix;
			switch (layout) {
			    case eLayout.LEFT:
                matrix = leftMatrix;
                break;
            case eLayout.CENTER:
                matrix = centerMatrix;
                break;
            case eLayout.RIGHT:
                matrix = rightMatrix;
                break;
			default:
                matrix = leftMatrix;
                break;
			}
            // The inverse is computed on every call.
            return matrix.inverse.MultiplyPoint(pos);
		}
		public Rect screenRect {
			get {return m_screenRect ;}
		}
//----------------------------------------------------------------
		static private cLayout s_inst;
		
		static public cLayout instance {
            get {return s_inst;}
		}
		static public void Setup () {
			s_inst = new cLayout ();
		}
		static public void Remove () {
			s_inst = null;
		}
		static public bool IsAvail () {
			return s_inst.avail;
		}
		static public void GUILayoutCenter () {
			if (s_inst.avail) {
			    GUI.matrix = s_inst.centerMatrix;
            }
		}
		static public void GUILayoutLeft () {
			if (s_inst.avail) {
			    GUI.matrix = s_inst.leftMatrix;
			}
		}
		static public void GUILayoutRight () {
			if (s_inst.avail) {
			    GUI.matrix = s_inst.rightMatrix;
			}
		}
		/// <summary>
		/// Any other value leaves GUI.matrix unchanged.
		/// </summary>
		static public void GUILayout (eLayout layout) {
			switch (layout) {
				case eLayout.LEFT:
					GUILayoutLeft();
					break;
				case eLayout.CENTER:
					GUILayoutCenter();
					break;
				case eLayout.RIGHT:
					GUILayoutRight();
					break;
			}
		}
		/// <summary>
		/// Unrecognised values return the centre matrix here, while GetPosition and
		/// GetMousePosition fall back to left.
		/// </summary>
		static public Matrix4x4 GetGUImatrix (eLayout layout) {
			switch (layout) {
			    case eLayout.LEFT:
				       return s_inst.leftMatrix;
		        default:
			           return s_inst.centerMatrix;
		        case eLayout.RIGHT:
			           return s_inst.rightMatrix;
			}
		}
		/// <summary>
		/// Places the transform at the centre of the rect; SetTransformLT uses its top-left corner
		/// instead.
		/// </summary>
		static public void SetTransform (Transform transform, eLayout layout, Rect r, float z) {
			float x = r.x + r.width/2;
			float y = r.y + r.height/2;
			SetPosition(transform, layout, x, y, z);
			SetScale(transform);
		}
		static public void SetTransformLT (Transform transform, eLayout layout, Rect r, float z) {
			float x = r.x;
			float y = r.y;
			SetPosition(transform, layout, x, y, z);
			SetScale(transform);
		}
		static public void SetPosition (Transform transform, eLayout layout, float x, float y, float z) {
			transform.localPosition = s_inst.GetPosition(layout, x, y , z);
		}
		static public void SetPositionCenter (Transform transform, eLayout layout, float z) {
			transform.localPosition = s_inst.GetPosition(layout, LAYOUT_CENTER.x , LAYOUT_CENTER.y , z);
		}
		/// <summary>
		/// Multiplies the current scale rather than setting it, so repeated calls compound, e.g.
		/// 1.125 twice gives about 1.266.
		/// </summary>
		static public void SetScale (Transform transform) {
			float scale = s_inst.guiScale;
			Vector3 s = transform.localScale;
			s.x *= scale;
			s.y *= scale;
			transform.localScale = s;
		}
	    static public Vector3 ConvertMousePosition (eLayout layout, Vector3 pos) {
		    return s_inst.GetMousePosition(layout, pos);
		}
	    static public Vector3 ConvertMousePosition (eLayout layout) {
            Vector3 pos = Input.mousePosition;
            return s_inst.GetMousePosition(layout, pos);
		}
		
		/// <summary>
		/// For example, a 200x100 rect becomes x = 326.5 and y = 270 within 853x640.
		/// </summary>
		static public Rect GetRectAtCenter (int wid , int hei) {
			float x = (LAYOUT_WIDTH - wid)/2f;
			float y = (LAYOUT_HEIGHT - hei)/2f;
			return new Rect(x , y , wid , hei);
		}
	}
}
