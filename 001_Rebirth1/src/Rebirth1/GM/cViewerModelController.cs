/*
 * Moves a target object by mouse drag while the left button is held, converting the screen-pixel
 * change between frames into a world XY offset. update must run every frame so that the last mouse
 * position stays current.
 */
using UnityEngine;

namespace Rebirth1.GM
{
	/// <summary>
	/// ビューアで表示中のモデルをドラッグで操作する。Move なら画面上の移動量だけ平行移動
	/// </summary>
	public class cViewerModelController
	{
		public enum eMode
		{
			Move,
		}

		/// <summary> 画面１ピクセルあたりの移動量 </summary>
		private const float	MOVE_RATE = 0.005f;

		public eMode		Mode = eMode.Move;
		public GameObject	Target;

		private bool		m_Drag = false;
		private Vector3		m_LastMouse;

		/// <summary> Update から呼ぶ </summary>
		public void update()
		{
			if( !Input.GetMouseButton( 0 ) )
			{
				m_Drag = false;
				return;
			}
			Vector3 mouse = Input.mousePosition;
			// Movement starts only on the second held frame, because the first held frame has no
			// earlier position yet. For example, dragging 100 px to the right moves the target 0.5
			// units along x.
			if( m_Drag && Target != null && Mode == eMode.Move )
			{
				Vector3 delta = mouse - m_LastMouse;
				Target.transform.position += new Vector3( delta.x, delta.y, 0 ) * MOVE_RATE;
			}
			m_LastMouse = mouse;
			m_Drag = true;
		}

		/// <summary> OnGUI から呼ぶ。今の操作モードを出す </summary>
		public void draw()
		{
			GUI.Label( new Rect( 16, 112, 256, 32 ), "Mode:" + Mode );
		}
	}
}
