/*
 * Draws one roulette's title, a text laid over a horizontal bar sized to it, and slides itself
 * between two local positions on request. The header calls move with start and end points and
 * polls IsMoving. Update interpolates linearly and ends the move by zeroing m_MoveEndTime, which
 * is the value IsMoving reads.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.GM;
using Rebirth1.Custom;

namespace Rebirth1.Duel {
	public class mbChargeRouletteHeaderParts : MonoBehaviour {
		////////////////////////////////////////////////////////////////
		//
		// セットアップ
		//
		////////////////////////////////////////////////////////////////
		private GameObject 	m_TitleBar;
		private GameObject	m_TitleText;
		private GameObject	m_MainIconWindow;
		private GameObject	m_MainIcon;
		private void setup(){
			m_Selectable = true;

			cTextObjParam param = new cTextObjParam();
			param.fontSize = 32;
			cTextObj obj = new cTextObj(param);
			m_TitleText = obj.GenerateObj("[e黒]" + m_RouletteName, eOriginIs.CENTER);
			// The bar is the text width plus 200, but never under 416: a text 150 wide gives 416,
			// and one 300 wide gives 500.
			float width = obj.textWid + 200;
			if(width < 416){ width = 416; }
			
			m_TitleBar = cHorizontalBar.createHorizontalBar(cChaseDuelAtlas.instance, "rlt_tit1", "rlt_tit2", "rlt_tit3", width, 0, eOriginIs.CENTER, 1);
			
			Utility.set2D(m_TitleBar, eLayout.CENTER, new Vector3(426.5f, 48, -500), Vector3.one, gameObject);
			// Same position as the bar, one unit apart on z so the two do not share a depth.
			Utility.set2D(m_TitleText, eLayout.CENTER, new Vector3(426.5f, 48, -501), Vector3.one, gameObject);
		}
		
		////////////////////////////////////////////////////////////////
		//
		// フシメ
		//
		////////////////////////////////////////////////////////////////
		void Update () {
			if(IsMoving){
				m_MoveTime += Time.deltaTime;
				float t = m_MoveTime / m_MoveEndTime;
				// On the last frame t is clamped to 1, so the part lands exactly on the end point,
				// and zeroing m_MoveEndTime ends the move. For example, with a duration of 0.25, t
				// is 0.4 at 0.1 seconds.
				if(m_MoveTime >= m_MoveEndTime){
					m_MoveEndTime = 0;
					t = 1.0f;
				}
				
				Vector3 ret = m_MoveStartPoint * (1-t) + m_MoveEndPoint * t;
				transform.localPosition = ret;
			}
		}
		
		////////////////////////////////////////////////////////////////
		//
		// 動いているかどうか
		//
		////////////////////////////////////////////////////////////////
		public bool IsMoving {
			get { return m_MoveEndTime > 0; }
		}
		
		////////////////////////////////////////////////////////////////
		//
		// 移動させる
		//
		////////////////////////////////////////////////////////////////
		public void move(float time, Vector3 start, Vector3 end){
			// A running move is not interrupted, and a time of 0 or less starts no move.
			if(IsMoving){ return; }
			m_MoveTime = 0;
			m_MoveEndTime = time;
			m_MoveStartPoint = start;
			m_MoveEndPoint = end;
		}
		////////////////////////////////////////////////////////////////
		//
		// デフォルトの生成関数
		//
		////////////////////////////////////////////////////////////////
		public static mbChargeRouletteHeaderParts createObject(GameObject parent, string roulette_name, string asset_name){
			GameObject obj = new GameObject("mbChargeRouletteHeaderParts");
			mbChargeRouletteHeaderParts ret = obj.AddComponent<mbChargeRouletteHeaderParts>();
			if(parent != null){
				obj.transform.parent = parent.transform;
				obj.transform.localScale = Vector3.one;
			} else {
				cLayout.SetScale(obj.transform);
			}
			// The names are set before setup, which uses m_RouletteName for the title.
			ret.m_AssetName = asset_name;
			ret.m_RouletteName = roulette_name;
			ret.setup();
			return ret;
		}
		
		////////////////////////////////////////////////////////////////
		//
		// 変数
		//
		////////////////////////////////////////////////////////////////
		private Vector3	m_MoveStartPoint;
		private Vector3 m_MoveEndPoint;
		private float m_MoveTime;
		private float m_MoveEndTime;
		private string m_AssetName;
		private string m_RouletteName;
		private bool m_Selectable;
	}
}
