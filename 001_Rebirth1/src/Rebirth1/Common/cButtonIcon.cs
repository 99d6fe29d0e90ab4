/*
 * Shows a tappable on-screen icon. init loads a texture, spawns a centred object for it that
 * cLayout places and scales, and sizes a GUI rectangle to the texture's pixel size, centred on
 * (cx, cy).
 */
using Rebirth1.Sys;
using System;
using UnityEngine;

namespace Rebirth1.Common {
	public class cButtonIcon {
		protected GameObject	m_obj;
		protected eLayout		m_layout;
		protected Rect			m_rect;

		protected bool			m_isTap;
		protected GUIStyle		m_style;

		public cButtonIcon( string texPath, eLayout layout, float cx, float cy, float z ) {
			init( texPath, layout, cx, cy, z );
		}

		public void Destroy() {
			if( null != m_obj ) {
				UnityEngine.Object.Destroy( m_obj );
				m_obj = null;
			}
		}

		public bool isTap {
			get { return m_isTap; }
			set {
				m_isTap = value;
			}
		}

		public bool IsTap() {
			return m_isTap;
		}

		/// <summary>
		/// Call once per GUI pass. A click sets m_isTap, which stays true until it is cleared
		/// through isTap, and the return value reports only this pass.
		/// </summary>
		public bool OnGUI() {
			bool ret = false;
			cLayout.GUILayout( m_layout );
			// The default GUIStyle has no background, so this button only catches input and the
			// spawned texture object provides the visible image.
			if( GUI.Button( m_rect, string.Empty, m_style ) ) {
				m_isTap = true;
				ret = true;
			}
			return ret;
		}

		protected void init( string texPath, eLayout layout, float cx, float cy, float z ) {
			m_layout	= layout;
			Texture tex = cResources.Load( texPath ) as Texture;
			m_obj = cTexObj.Generate( tex, 0, 0, Color.white, eOriginIs.CENTER );
			cLayout.SetPosition( m_obj.transform, layout, cx, cy, z );
			cLayout.SetScale( m_obj.transform );

			// The hit rectangle uses the texture's raw pixel width and height. cLayout.SetScale
			// scales only the object, not this rectangle.
			m_rect.width	= tex.width;
			m_rect.height	= tex.height;
			m_rect.center	= new Vector2( cx, cy );

			m_isTap	= false;
			m_style	= new GUIStyle();
		}

		public void Show( bool f ) {
			if( null != m_obj ) {
				m_obj.SetActive( f );
			}
		}
	}
}
