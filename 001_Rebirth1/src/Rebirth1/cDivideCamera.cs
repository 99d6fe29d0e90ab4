/*
 * Clones the scene's GameManager/CameraGUI3D camera to render a smaller screen area with the same
 * pixel scale. The area is given in units where the screen height is 640. It is converted to a
 * viewport rect, shifted by layout, then applied with a matching orthographic size and camera
 * offset. destroy removes the clone.
 */
using UnityEngine;

namespace Rebirth1
{
	namespace Sys
	{

        public class cDivideCamera
        {
			private Rect m_Area ;
			private eLayout m_Layout;
			private GameObject m_Parent;
			private Camera m_ParentCamera;

			private Camera m_Camera;
			private GameObject m_Object;

			public cDivideCamera( cDivideCameraParameter param )
			{
				m_Parent = GameObject.Find( "GameManager/CameraGUI3D" );
				m_ParentCamera = m_Parent.GetComponent< Camera >();

				m_Object = ( GameObject )Object.Instantiate( m_Parent );
				m_Camera = m_Object.GetComponent< Camera >();

				m_Object.name = param.name;
				m_Object.tag = param.tag;
				m_Camera.depth = param.depth;
				m_Camera.cullingMask = param.cullingMask;

				changeViewPortByLayout( param.layout, param.area );
			}

			public void changeViewPortByLayout( eLayout layout, Rect area )
			{
				m_Layout = layout;
				m_Area = area;

				// Example on a 1136x640 screen with the default area (0,0,426,320): pixels per
				// unit is 1 and the height fraction is 0.5. The y fraction is 1-0-0.5 = 0.5,
				// because the area's y is measured from the top while viewport y is from the
				// bottom. The width is 426/1136, about 0.375.
				float unityPixelPerUnit = Screen.height / 640f;

				float screenSlotAreaHeight = SlotAreaHeight / 640f;
				float screenSlotAreaY = (1f - (SlotAreaY / 640f) - screenSlotAreaHeight);

				float vp_x = SlotAreaX * unityPixelPerUnit / Screen.width;

				switch ( m_Layout )
				{
				case eLayout.LEFT:

					break;

				case eLayout.CENTER:
					// Centres an 853-unit-wide span in the screen. In the example,
					// (1136-853)/1136/2 is about 0.125; RIGHT below uses the full 0.249.
					vp_x = vp_x + ( Screen.width - ( 853f * unityPixelPerUnit ) ) / Screen.width / 2f;
					break;

				case eLayout.RIGHT:
					vp_x = vp_x + ( Screen.width - ( 853f * unityPixelPerUnit ) ) / Screen.width;
				
					break;
				}

				changeViewPort( vp_x, SlotAreaWidth * unityPixelPerUnit / Screen.width, screenSlotAreaY, screenSlotAreaHeight );
			}

			public void changeViewPort( float vp_x, float vp_w, float vp_y, float vp_h )
			{
				m_Camera.rect = new Rect( vp_x, vp_y, vp_w, vp_h );

				// Scaling by the height fraction keeps the parent's world units per pixel
				// unchanged.
				m_Camera.orthographicSize = m_ParentCamera.orthographicSize * vp_h;

				Vector3 tempPosition = m_Parent.transform.position;
				// Moves the camera to the world point that the parent showed at the rect's centre.
				// The rect centre relative to the screen centre is (vp_x + vp_w/2 - 0.5)*width,
				// which equals minus this term; y works the same way.
				tempPosition.x -= Screen.width * ( 1f - vp_w - vp_x * 2f ) / 2f;
				tempPosition.y -= Screen.height * ( 1f - vp_h - vp_y * 2f ) / 2f;
			
				m_Object.transform.position = tempPosition;
			}

			public eLayout Layout
			{
				get
				{
					return m_Layout;
				}
			}

			/// <summary>
			/// Mirrors LEFT and RIGHT and keeps CENTER.
			/// </summary>
			public eLayout ReverseLayout
			{
				get
				{
					if ( m_Layout == eLayout.CENTER )
					{
						return eLayout.CENTER;
					}

					if ( m_Layout == eLayout.LEFT )
					{
						return eLayout.RIGHT;
					}

					return eLayout.LEFT;
				}
			}

			public float SlotAreaWidth
			{
				get
				{
					return m_Area.width;
				}
			}

			public float SlotAreaHeight
			{
				get
				{
					return m_Area.height;
				}
			}

			public float SlotAreaX
			{
				get
				{
					return m_Area.x;
				}
			}

			public float SlotAreaY
			{
				get
				{
					return m_Area.y;
				}
			}

			public GameObject gameObject
			{
				get
				{
					return m_Object;
				}
			}

			public Camera camera
			{
				get
				{
					return m_Camera;
				}
			}

			public void destroy()
			{
				if ( m_Object != null )
				{
					GameObject.Destroy( m_Object );
					m_Object = null;
				}
			}
        }

        /// <summary>
        /// Default settings for a clone; area is in the same 640-high units.
        /// </summary>
        public class cDivideCameraParameter
        {
			public eLayout	layout;
            public string name = "GUI3D_DivideCamera";
            public string tag = "Untagged";
            public float depth = 100f;
            public int cullingMask = 1 << eLayer.GUI_Divide;
            public Rect area = new Rect( 0, 0, 426f, 320f );
        }
	} // namespace Sys
} // namespace Rebirth1
