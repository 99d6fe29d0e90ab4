/*
 * Shows an on-screen virtual stick and turns a frame position and a stick position into a
 * direction. createObj builds the root object, lets createView add the frame and stick children,
 * and scales the root. updatePosition needs both children to exist, since it moves them on each
 * call. Each call clamps the stick to a ring around the frame, applies a per-axis dead zone and
 * returns a vector whose components are each -1, 0 or 1.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// バーチャルパッド
	/// </summary>
	public class mbVirtualPad : MonoBehaviour {
		//--------------------------------------------------
	
		/// <summary>
		/// 生成
		/// </summary>
		private void Awake () {
		}
		
		/// <summary>
		/// 表示物制作
		/// </summary>
		private void createView() {
			// パッド枠
			if (m_Frame == null) {
				m_Frame = new GameObject("dummy_pad");
				m_Frame.transform.parent = this.transform;
				m_Frame.transform.localScale = Vector3.one;
			}

			// パッドの棒
			if (m_Stick == null) {
				m_Stick = new GameObject("dummy_stick");
				m_Stick.transform.parent = this.transform;
				m_Stick.transform.localScale = Vector3.one;
			}
		}
		
		/// <summary>
		/// 位置更新
		/// </summary>
		/// <param name="frame_pos">Frame_position.</param>
		/// <param name="stick_pos">Stick _position.</param>
		public Vector2 updatePosition( Vector2 frame_pos, Vector2 stick_pos ) {
			// 座標セット
			eLayout xmode = eLayout.CENTER;
			Vector3 center_frame_pos = cLayout.ConvertMousePosition( xmode, frame_pos );
			Vector3 center_stick_pos = cLayout.ConvertMousePosition( xmode, stick_pos );

			// スティックのフレームから位置制限
			Vector2 result;
			float STICK_HALF_SIZE = 64.0f;
			float limit_center = STICK_HALF_SIZE;
			float limit_radius = 112.0f;
			// The offset is measured only after both points have been converted to CENTER layout,
			// so frame and stick share one coordinate space.
			Vector3 diff = center_stick_pos - center_frame_pos;
			Vector2 prev = new Vector2( diff.x, diff.y );
			float prev_len = prev.magnitude;
			// Beyond 176 units (112 + 64) the stick is pinned to the 112-unit ring. Inside that
			// distance the offset is scaled by 112/176, so a drag of 100 becomes about 63.6.
			if ( prev_len > limit_radius + limit_center ) {
				prev.Normalize();
				prev *= limit_radius;
				center_stick_pos.x = center_frame_pos.x + prev.x;
				center_stick_pos.y = center_frame_pos.y + prev.y;
			}
			else {
				prev *= limit_radius/(limit_radius+limit_center);
				center_stick_pos = center_frame_pos + new Vector3(prev.x, prev.y, 0);
			}
			result = prev;

			// ちょっと中央寄り補正
			if ( Mathf.Abs(result.x) < STICK_HALF_SIZE ) {
				result.x = 0;
			}
			else if ( result.x > 0 ) {
				result.x -= STICK_HALF_SIZE;
			}
			else {
				result.x += STICK_HALF_SIZE;
			}
			if ( Mathf.Abs(result.y) < STICK_HALF_SIZE ) {
				result.y = 0;
			}
			else if ( result.y > 0 ) {
				result.y -= STICK_HALF_SIZE;
			}
			else {
				result.y += STICK_HALF_SIZE;
			}
			result /= limit_radius - STICK_HALF_SIZE;
			
			// フレーム配置
			cLayout.SetPosition( m_Frame.transform, xmode, center_frame_pos.x, center_frame_pos.y, -950.0f );
			
			// スティック配置
			cLayout.SetPosition( m_Stick.transform, xmode, center_stick_pos.x, center_stick_pos.y, -951.0f );
			
			// positionがズレる対策
			m_Frame.transform.position = m_Frame.transform.localPosition;
			m_Stick.transform.position = m_Stick.transform.localPosition;
			
			// 十字キー対策
			if ( result.x < 0 ) {
				result.x = -1;
			}
			if ( result.x > 0 ) {
				result.x = 1;
			}
			if ( result.y < 0 ) {
				result.y = -1;
			}
			if ( result.y > 0 ) {
				result.y = 1;
			}

			// 結果
			return result;
		}
		
		/// <summary>
		/// このオブジェクトを作成
		/// </summary>
		public static mbVirtualPad createObj() {
			GameObject parent = new GameObject("mbVirtualPad");
			mbVirtualPad mb = parent.AddComponent< mbVirtualPad >();
			// Must run before updatePosition, which dereferences m_Frame and m_Stick without a
			// null check.
			mb.createView();

			// 角度検出対策
			cLayout.SetScale(parent.transform);
			
			return mb;
		}
		
		// データ
		private GameObject m_Frame;
		private GameObject m_Stick;
	}
}
