/*
 * Drives a horizontal volume slider for BGM, SE or voice. Awake reads the stored percent for
 * m_Kind, keeps a copy of the bar mesh's original UVs and draws the bar. Each Update maps a touch
 * inside the bar's height band to a percent, then redraws the knob and bar and saves the value,
 * which also applies it to the matching audio system. A click sound or sample voice plays when the
 * touch that last changed the value is released.
 */
using UnityEngine;
using Rebirth1.Duel;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// 音量調整
	/// </summary>
	public partial class mbVolumeSlider : MonoBehaviour
	{
		// パラメータ
	    public GameObject	m_Frame;
	    public GameObject	m_Knob;
		public GameObject	m_Bar;
		
		public AudioClip	m_tapSe;
		public cAudioClipObject m_sampleVoice;
		
		public eKind		m_Kind;
		public int			m_Percent;	// 0 - 100
		/// <summary>
		/// Knob local x positions for 0 and 100 percent; Awake stores their difference in m_Length
		/// (362 with these defaults).
		/// </summary>
		public float		m_LeftX = -134;
		public float		m_RightX = 228;
		public float		m_Height = 50;

		// データ
		private float		m_Length;
		private Vector2[]	m_DefaultUVs;
		private bool		m_prevFlag;
		
		// 種類
		public enum eKind {
			None,
			Bgm,
			Se,
			Voice,
		};
		
		//---------------------------
		
		// Use this for initialization
		void Awake () {
			m_Length = m_RightX - m_LeftX;
			
			// 初期音量
			m_Percent = loadPercent(m_Kind);
			
			// UV
			Mesh mesh = cMisc.GetMesh(m_Bar);
			if ( mesh!=null ) {
				// A copy is kept because updateBar rewrites the mesh UVs each time and needs the
				// original range to scale from.
				m_DefaultUVs = mesh.uv.Clone() as Vector2[];
			}
			
			// バー更新
			updateBar();
		}
		
		// Update is called once per frame
		void Update () {
			// m_prevFlag still holds the previous frame's value at this point, since it is cleared
			// only after this check.
			if ( m_prevFlag && cInput.GetTouchUp() ) {
				playClickSe();
			}
			
			m_prevFlag = false;
			
			// スペースキー
			Duel.Common.anywhereClick();
			
			// バーの座標
			Vector3 barpos = m_Bar.transform.position;
			
			// クリックした位置
			Vector2 pos = Vector2.zero;
			if ( takeClickPoint(ref pos) ) {
				Vector3 mp = cLayout.ConvertMousePosition
					(eLayout.CENTER, new Vector3( pos.x, pos.y, 0 ) );
				Vector3 cp = cLayout.instance.Get3DVectorCenter( mp.x, mp.y, mp.z );
				
				// バーの高さ内なら
				if ( cp.y >= barpos.y - m_Height*cLayout.instance.guiScale/2
					 && cp.y <= barpos.y + m_Height*cLayout.instance.guiScale/2 )
				{
					// Hit zones scale with guiScale. Each end cap is 32 units wide and lies
					// outside the bar, and the bar itself spans m_Length.
					float small_width = 32*cLayout.instance.guiScale;
					float bar_width = m_Length*cLayout.instance.guiScale;
					bool on = false;
					
					// 小さいバーの左部分ならゼロに設定
					if ( cp.x >= barpos.x - small_width && cp.x <= barpos.x ) {
						m_Percent = 0;
						on = true;
					}
					// 小さいバーの右部分なら最大値に設定
					else if ( cp.x >= barpos.x + bar_width 
						     && cp.x <= barpos.x + bar_width + small_width )
					{
						m_Percent = 100;
						on = true;
					}
					// バーの幅の中間なら値を変えて中間に設定
					else if ( cp.x > barpos.x && cp.x < barpos.x + bar_width ) {
						// The mapping is linear and truncated: with guiScale 1 and the default
						// length of 362, a touch 181 units right of the bar origin gives 50.
						m_Percent = (int)(((cp.x-barpos.x)/bar_width)*100);
						on = true;
					}
					
					// 判定OKならつまみを移動して保存
					if ( on ) {
						updateBar();
						savePercent(m_Kind, m_Percent);
						m_prevFlag = true;
					}
				}
			}
		}
		
		/// <summary>
		/// 押している位置を取る（押していなければ false）
		/// </summary>
		private bool takeClickPoint(ref Vector2 pos) {
			Vector3 p;
			if ( !cInput.GetTouch(out p) ) {
				return false;
			}
			pos = new Vector2( p.x, p.y );
			return true;
		}
		
		/// <summary>
		/// クリック音をならす
		/// </summary>
		private void playClickSe() {
			switch ( m_Kind ) {
			case eKind.Bgm:
			case eKind.Se:
			{
				Sys.cSe.PlayOneShot(m_tapSe);
				break;
			}
			case eKind.Voice: {
				Sys.cVoice.PlayRandom(m_sampleVoice.m_clip);
				break;
			}
			}
		}
		
		/// <summary>
		/// バー部分更新
		/// </summary>
		private void updateBar() {
			// つまみの移動
			float knob_x = m_LeftX + (m_Percent/100.0f)*m_Length;
			Vector3 v = m_Knob.transform.localPosition;
			v.x = knob_x;
			m_Knob.transform.localPosition = v;
			
			// バーの長さを変更
			Mesh mesh = cMisc.GetMesh(m_Bar);
			if ( mesh!=null ) {
				float max_w = 378;
				// Vertices 1 and 2 form the bar's moving edge. They and their UVs are scaled by
				// the same percent, so the visible part of the texture shrinks along with the bar.
				float wid = max_w*m_Percent/100;
				Vector3[] vtx = mesh.vertices;
				Vector2[] uv = mesh.uv;
				vtx[1].x = wid;
				vtx[2].x = wid;
				// Relies on Awake having filled m_DefaultUVs from this same mesh.
				float diff = m_DefaultUVs[1].x - m_DefaultUVs[0].x;
				uv[1].x = m_DefaultUVs[0].x + diff*m_Percent/100;
				uv[2].x = uv[1].x;
				cMisc.updateMesh( mesh, vtx, uv, mesh.triangles, mesh.colors );
			}
		}
		
		/// <summary>
		/// 音量％読み込み
		/// </summary>
		/// <returns>The percent.</returns>
		/// <param name="kind">Kind.</param>
		public static int loadPercent( eKind kind ) {
			switch ( kind ) {
			case eKind.Bgm: {
				return GameSetting.BgmVolume;
			}
			case eKind.Se: {
				return GameSetting.SeVolume;
			}
			case eKind.Voice: {
				return GameSetting.VoiceVolume;
			}
			}
			// eKind.None falls through to 0, and savePercent likewise does nothing for None.
			return 0;
		}
		
		/// <summary>
		/// 音量％保存
		/// </summary>
		/// <param name="kind">Kind.</param>
		/// <param name="percent">Percent.</param>
		public static void savePercent( eKind kind, int percent ) {
			switch ( kind ) {
			case eKind.Bgm: {
				GameSetting.BgmVolume = percent;
				Sys.cBgm.setVolumePercent(percent);
				break;
			}
			case eKind.Se: {
				GameSetting.SeVolume = percent;
				Sys.cSe.setVolumePercent(percent);
				break;
			}
			case eKind.Voice: {
				GameSetting.VoiceVolume = percent;
				Sys.cVoice.setVolumePercent(percent);
				break;
			}
			}
		}
	}
}
