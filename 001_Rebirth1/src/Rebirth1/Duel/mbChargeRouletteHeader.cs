/*
 * Keeps one title part per roulette and switches which one is shown, sliding the old part out and
 * the new one in. createObject sets SelectIndex before setup, because setup activates only the
 * part at that index. The roulette list comes from gv.Instance.ChargeRouletteInfoList when the CCS
 * debug menu is on, and from two fixed asset names otherwise; getRouletteName resolves display
 * names from the same source. tappedNeighbor starts a move, and Update waits until no part is
 * moving before clearing m_Moving and refreshing the side labels. SelectLock hides the side
 * windows, and Seletcable shows or hides the arrows and texts.
 */
using UnityEngine;
using System.Collections.Generic;

using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.GM;

using Rebirth1.Model;

namespace Rebirth1.Duel {
	public class mbChargeRouletteHeader : MonoBehaviour {
		////////////////////////////////////////////////////////////////
		//
		// 現在選択しているルーレットのインデックス
		//
		////////////////////////////////////////////////////////////////
		public int SelectIndex { private set; get; }
		
		////////////////////////////////////////////////////////////////
		//
		// ルーレットを選択する操作ができるかどうか
		//
		////////////////////////////////////////////////////////////////
		public bool SelectLock {
			get { return m_Lock; }
			set {
				// Only a real change toggles the side windows; locking hides them.
				if(m_Lock == value){ return; }
				m_Lock = value;
				if(m_NextWindow != null){
					m_NextWindow.SetActive(! value);
				}
				if(m_PrevWindow != null){
					m_PrevWindow.SetActive(! value);
				}
			}
		}

		////////////////////////////////////////////////////////////////
		//
		// 次のインデックスを返す
		//
		////////////////////////////////////////////////////////////////
		private int NextIndex {
			get {
				if(m_AssetList == null){ return 0; }
				// Wraps around: with 3 roulettes, index 2 goes to 0. A null list gives 0.
				return (SelectIndex + 1) % m_AssetList.Length;
			}
		}

		////////////////////////////////////////////////////////////////
		//
		// 前のインデックスを返す
		//
		////////////////////////////////////////////////////////////////
		private int PrevIndex {
			get {
				if(m_AssetList == null){ return 0; }
				// Adding Length keeps the value non-negative before the modulo: with 3 roulettes,
				// index 0 goes to 2.
				return (SelectIndex - 1 + m_AssetList.Length) % m_AssetList.Length;
			}
		}

		////////////////////////////////////////////////////////////////
		//
		// セットアップ
		//
		////////////////////////////////////////////////////////////////
		private mbChargeRouletteHeaderParts[]	m_Parts;

		private GameObject		m_PrevWindow;
		private GameObject		m_PrevArrow;
		private GameObject		m_PrevText;
		private GameObject		m_NextWindow;
		private GameObject		m_NextArrow;
		private GameObject		m_NextText;
		private GameObject		m_NguiWindow;
		
		private string [] 		m_AssetList;
		
		private void setup(){
			m_Selectable = true;
			m_Moving = false;
			m_Lock = false;
			
			if (Rebirth1_Debug.cDebugSetting.isCCSMenu) {
				List<RouletteInfo> ccsRouletteList = gv.Instance.ChargeRouletteInfoList;
				m_Parts = new mbChargeRouletteHeaderParts[ccsRouletteList.Count];
				m_AssetList = new string [ccsRouletteList.Count];
				for(int i = 0; i < ccsRouletteList.Count; i++){
					string assetName = ccsRouletteList[i].AssetName;
					// Ids are reformatted as six-digit zero-padded numbers, so "12" becomes
					// "000012". int.Parse throws on an Id that is not an integer.
					m_AssetList[i] = string.Format("{0:000000}", int.Parse(ccsRouletteList[i].Id));
				}
			} else {
				m_Parts = new mbChargeRouletteHeaderParts[2];
				m_AssetList = new string[]{
					"000001", "test",
				};
			}
			
			for(int i = 0; i < m_Parts.Length; ++i){
				m_Parts[i] = mbChargeRouletteHeaderParts.createObject(gameObject, getRouletteName(i), m_AssetList[i]);
				// Only the selected part starts active. An out-of-range SelectIndex leaves all of
				// them hidden.
				m_Parts[i].gameObject.SetActive(i == SelectIndex);
			}
		}
		////////////////////////////////////////////////////////////////
		//
		// 左右矢印が押された時
		//
		////////////////////////////////////////////////////////////////
		private void tappedNeighbor(int direction){
			// 移動中は無視する
			if(m_Lock){ return; }
			if(m_Moving){ return; }
			
			mbRouletteManager.playSe("se_ui_switch");
			
			m_Moving = true;
			// next_idx keeps the outgoing index. SelectIndex changes at once, before the slide
			// finishes.
			int next_idx = SelectIndex;
			int v_idx;
			// A direction of zero or more steps forward; a negative one steps back.
			if(direction >= 0){
				v_idx = NextIndex;
				m_MoveDirection = 1;
			} else {
				v_idx = PrevIndex;
				m_MoveDirection = -1;
			}
			
			SelectIndex = v_idx;
			
			m_MoveTime = 0;
			m_MoveEndTime = 0.25f;
			// The new part enters from 1200*direction and the old one leaves to the opposite side.
			// With direction 1, the new part comes from +1200 and the old one goes to -1200.
			Vector3 move_in = new Vector3(1200 * direction, 0, 0);
			Vector3 move_out = new Vector3(-1200 * direction, 0, 0);
			
			// Activated first so its own Update runs the slide. The outgoing part stays active at
			// its end point.
			m_Parts[v_idx].gameObject.SetActive(true);
			m_Parts[v_idx].move(m_MoveEndTime, move_in, Vector3.zero);
			m_Parts[next_idx].move(m_MoveEndTime, Vector3.zero, move_out);
		}

		////////////////////////////////////////////////////////////////
		//
		// フシメ
		//
		////////////////////////////////////////////////////////////////
		void Update () {
			// New taps stay blocked until every existing part reports IsMoving false.
			if(m_Moving && m_Parts != null){
				// 子供たちが動いているかどうかで判定する
				bool nfin = true;
				for(int i = 0; i < m_Parts.Length; ++i){
					if(m_Parts[i] == null){ continue; }
					if(m_Parts[i].IsMoving){
						nfin = false;
					}
				}
				if(nfin){
					m_Moving = false;
					
					// 左右のテキストを変えとく
					updateNextPrevGuide();
				}
			}
		}
		
		////////////////////////////////////////////////////////////////
		//
		// 左右のボタンのテキストを更新する
		//
		////////////////////////////////////////////////////////////////
		private void updateNextPrevGuide(){
			// Nothing to update until both side text objects exist.
			if(m_NextText == null || m_PrevText == null){ return; }
			
			// 左右のボタンのテキストを書き換える
			cTextObjParam param = new cTextObjParam();
			param.fontSize = 20;
			cTextObj obj = new cTextObj(param);
			// The labels name the neighbours of the new SelectIndex; the next label is
			// right-aligned and the previous one left-aligned.
			obj.ChangeText(m_NextText, getRouletteName(NextIndex), eOriginIs.RIGHT_MIDDLE);
			obj.ChangeText(m_PrevText, getRouletteName(PrevIndex), eOriginIs.LEFT_MIDDLE);
		}
		
		////////////////////////////////////////////////////////////////
		//
		// ボタンの操作受け付けモード
		//
		////////////////////////////////////////////////////////////////
		public bool Seletcable {
			get { return m_Selectable; }
			// Stores the flag and shows or hides both arrows and both texts to match.
			set {
				m_Selectable = value;
				if(m_PrevArrow != null){
					m_PrevArrow.SetActive(value);
				}
				if(m_PrevText != null){
					m_PrevText.SetActive(value);
				}
				if(m_NextArrow != null){
					m_NextArrow.SetActive(value);
				}
				if(m_NextText != null){
					m_NextText.SetActive(value);
				}
			}
		}
		
		////////////////////////////////////////////////////////////////
		//
		// 現在のルーレットの名前を返す
		//
		////////////////////////////////////////////////////////////////
		public string getCurrentRouletteName(){
			return getRouletteName(SelectIndex);
		}
		
		////////////////////////////////////////////////////////////////
		//
		// インデックスを元にルーレットの名前を返す
		//
		////////////////////////////////////////////////////////////////
		public string getRouletteName(int index){
			// Clamps the index; with 2 entries, 5 becomes 1 and -3 becomes 0.
			if(index < 0){ index = 0; }
			if(index >= m_AssetList.Length){ index = m_AssetList.Length - 1; }
			
			if (Rebirth1_Debug.cDebugSetting.isCCSMenu) {
				List<RouletteInfo> ccsRouletteList = gv.Instance.ChargeRouletteInfoList;
				// In this branch the name comes from the roulette list entry at the index.
				RouletteInfo ccsInfo = ccsRouletteList[index];
				return Localization.Get(ccsInfo.RouletteName);
			} else {
				// The localization key is built from the asset name, for example
				// "ChargeRouletteName_000001".
				string name = "ChargeRouletteName_" + m_AssetList[index];
				string ret = Localization.Get(name);
				// A result equal to the key is treated as not found. The code then tries a generic
				// key and finally a fixed literal.
				if(name == ret){
					List<RouletteInfo> ccsRouletteList = gv.Instance.ChargeRouletteInfoList;
					
					// 見つからなかったら適当な文字を
					name = "ChargeRouletteName_000000";
					ret = Localization.Get(name);
					if(name == ret){
						ret = "ルーレット名";
					}
				}
				return ret;
			}
		}

		////////////////////////////////////////////////////////////////
		//
		// デフォルトの生成関数
		//
		////////////////////////////////////////////////////////////////
		public static mbChargeRouletteHeader createObject(GameObject parent, int index){
			GameObject obj = new GameObject("mbChargeRouletteHeader");
			mbChargeRouletteHeader ret = obj.AddComponent<mbChargeRouletteHeader>();
			if(parent != null){
				obj.transform.parent = parent.transform;
				obj.transform.localScale = Vector3.one;
			} else {
				cLayout.SetScale(obj.transform);
			}
			// Must be set before setup, which reads it to choose the visible part.
			ret.SelectIndex = index;
			ret.setup();
			return ret;
		}
		
		/// <summary>
		/// OnEnable and OnDisable mirror this component's active state onto m_NguiWindow.
		/// </summary>
		void OnEnable(){
			if(m_NguiWindow != null){
				m_NguiWindow.SetActive(true);
			}
		}

		void OnDisable(){
			if(m_NguiWindow != null){
				m_NguiWindow.SetActive(false);
			}
		}
		////////////////////////////////////////////////////////////////
		//
		// 移動のための変数
		//
		////////////////////////////////////////////////////////////////
		private bool 	m_Selectable;	// スワイプによる移動が可能かどうか
		private bool	m_Moving;		// 今動いているかどうか
		private bool	m_Lock;			// 選択を封鎖しているかどうか
		private float	m_MoveTime;		// 動いている時は、ここに時間があるので判定すると良いかも
		private float	m_MoveEndTime;	// あと何秒くらいで終わるか
		private float	m_MoveDirection;// 方向
	}
}
