/*
 * Builds and runs the chase-screen materia panel with four slots. A left and a right prefab are
 * instantiated, and their slot objects are copied into shared per-slot arrays, the left starting
 * at slot 0 and the right at slot 2. The constructor reads the current weapon's pits and the
 * player's materia actions, marks each slot active or not, registers each active hole as a button
 * and fills its radial gauge. Each update runs either a disable countdown, which empties every
 * gauge and refills it, or normal per-action charging, and then replays at most one queued tap. A
 * tap on a fully charged slot empties its charge and becomes the pending tap action until the
 * caller assigns isTap; taps that arrive meanwhile are queued.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Rebirth1.GM;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1_Debug;

namespace Rebirth1.Chase {
	public class cMateriaMountPanel {
		// prefab				
		const string PREFAB_DIR = "Assets/ABResources/ChaseUI4c/MateriaMountPanel";
		/// <summary>
		/// genObj copies the left prefab's slot objects starting at slot 0 with joint 0, and the
		/// right prefab's starting at slot 2 with joint 1.
		/// </summary>
		const string L_PREFAB_PATH = PREFAB_DIR + "/MateriaMountPanelL.prefab";
		const string R_PREFAB_PATH = PREFAB_DIR + "/MateriaMountPanelR.prefab";
		/// <summary>
		/// Multiplies the elapsed disable time before the cosine, so the mark's alpha repeats every
		/// 2π/10, about 0.63 seconds.
		/// </summary>
		const float DISABLE_MARK_BLINK_SCALE = 10.0f;
		public const int WIDTH = 330;
		public const int HEIGHT = 130;
		public const int SLOT_SIZE = 4;
		const int SLOT_WID = 130;
		const int SLOT_HEI = 130;
		const int ICON_WID = 82;
		const int ICON_HEI = 82;
		/// <summary>
		/// About 1.39, which enlarges an 82-pixel icon to 114 pixels.
		/// </summary>
		const float ICON_SCALE = 114f / ICON_WID;
		const int CHARGE_WID = 130;
		const int CHARGE_HEI = 130;
		/// <summary>
		/// Start angle and step of the gauge fan; setCharge moves the fan's end angle away from
		/// this start.
		/// </summary>
		const float CHARGE_FROM = Mathf.PI/2;
		const float CHARGE_STEP = Mathf.PI/8;

		// actor component
		GameObject[] m_obj;
		GameObject[] m_item;
		GameObject[] m_hole;
		GameObject[] m_charge;
		GameObject[] m_pushEff;
		GameObject[] m_joint;
		GameObject[] m_disableMark;
		/// <summary>
		/// Seconds since the disable countdown began; only drives the blink phase.
		/// </summary>
		float m_disableMarkCount;

		// sound effect source
		AudioClip m_seRecharge;

		//保留バッファ
		List<int> m_ReserveIndex;

		//mountinfo
		eMateriaConnect m_materiaConnect;
		//material
		cMateriaAction[] m_materiaAction;

		// work
		float[] w_chargeRate;
		/// <summary>
		/// True when a slot holds a materia that isAvail accepts; setCharge, setBlink and
		/// setTapAction all check it.
		/// </summary>
		bool[] m_active;
		/// <summary>
		/// Set when a tap is accepted, and cleared only through the isTap setter.
		/// </summary>
		bool m_isTap;
		bool m_isTouch;
		cMateriaAction m_tapAction;
		int m_tapIndex;

		/// <summary>
		/// Countdown length and time left; their ratio gives the gauge refill fraction.
		/// </summary>
		float m_MateriaDisableCountMax;
		float m_MateriaDisableCount;

		cAtlasMeshSpec m_chargeSpec;

		// public interface					
		public cMateriaMountPanel() {
			// meshをあらかじめ取っておきたいので
			// 先にpit生成に必要なパラメータを初期化
			this.initCharge();

			// 生成
			m_obj = new GameObject[2];
			m_item = new GameObject[4];
			m_hole = new GameObject[4];
			m_charge = new GameObject[4];
			m_pushEff = new GameObject[4];
			m_disableMark = new GameObject[4];
			m_joint = new GameObject[2];
			// Both prefabs must be created before setJoint and the slot loops, which read m_joint,
			// m_item, m_hole and m_charge.
			m_obj[0] = this.genObj(L_PREFAB_PATH, 0, 0);
			m_obj[1] = this.genObj(R_PREFAB_PATH, 2, 1);

			//装着状況を取得
			cPlayerWealth pw = cPlayerWealth.Instance;
			cWeapon weapon = pw.CurrentWeapon;

			// とりあえず何か有効なワークでフルチャージを作っておく
			int pit_num = weapon.getAvailablePitNumber();
			m_materiaConnect = weapon.getConnect();
			bool a = weapon.isAvailMateriaConnectA();
			bool b = weapon.isAvailMateriaConnectB();
			this.setJoint(m_materiaConnect, pit_num, a, b);

			w_chargeRate = new float[SLOT_SIZE];
			m_active = new bool[SLOT_SIZE];
			for (int i = 0; i < SLOT_SIZE; i++) m_active[i] = false;

			//マテリア装着状況をセット、アクション
			m_materiaAction = cBattleParam.instance.player.materiaAction;

			int available_pit = -1;
			for (int i = 0; i < pit_num; i++) {
				cMateria mate = weapon.getMateria(i);
				if (mate != null) {
					this.setMateria(m_item[i], mate);
					// m_active must be set before setCharge, which forces the gauge to empty for
					// inactive slots.
					m_active[i] = this.isAvail(i);
					if (m_active[i] == false) {
						this.setCharge(i, 0f);
						this.setBlink(i, false);
					} else {
						this.registButton(m_hole[i], i);
						available_pit = i;
						this.setCharge(i, 1.0f);
						this.setBlink(i, true);
					}
				} else {
					// A pit with no materia hides its gauge and gets no button.
					m_charge[i].SetActive(false);
				}
			}
			// Slots beyond the weapon's pit count hide their item object.
			for (int i = pit_num; i < SLOT_SIZE; i++) {
				m_item[i].SetActive(false);
			}
			// Disable marks start hidden and appear only when MateriaDisableCount is assigned.
			for( int i = 0; i < SLOT_SIZE; i ++)
			{
				m_disableMark[i].SetActive(false);
			}

			//非同期登録用バッファ
			m_ReserveIndex = new List<int>();
		}

		/// <summary>
		/// Assigning a value starts the disable countdown: it stores the value as both the maximum
		/// and the time left, zeros every action's charge, shows the disable marks and restarts the
		/// blink phase; updateDelta then refills the gauges.
		/// </summary>
		public float MateriaDisableCount
		{
			get { return m_MateriaDisableCount; }
			set
			{
				m_MateriaDisableCountMax = value;
				m_MateriaDisableCount = value;
				for( int i = 0; i < m_materiaAction.Length; i ++ )
				{
					cMateriaAction u = m_materiaAction[ i ];
					u.charge = 0.0f;
					m_disableMark[ i ].SetActive( true );
					m_disableMarkCount = 0.0f;
				}
			}
		}
		/// <summary>
		/// Returns -1 for NONE, 1 for the five listed effect actions, and 0 for any other action.
		/// </summary>
		private int GetMateriaType( eMateriaAction act )
		{
			int ret = 0;

			switch( act )
			{
			case eMateriaAction.NONE:				// 0:none
				ret = -1;
				break;

			case eMateriaAction.DOUBLE:				// 1:double
			case eMateriaAction.TRIPLE:				// 2:triple
			case eMateriaAction.EXPAND:				// 3:expand
			case eMateriaAction.POWERUP:			// 4:powerup
			case eMateriaAction.ALLAIZE:			// 13:AL!ze
				ret = 1;
				break;
			}

			return ret;
		}

		/// <summary>
		/// Null actions or an out-of-range index give false; a connected action is always
		/// available, and otherwise action1 must map to type 0. For example, an unconnected DOUBLE
		/// gives type 1, so it returns false.
		/// </summary>
		bool isAvail(int index) {
			if (m_materiaAction == null) return false;
			if (index >= m_materiaAction.Length) return false;
			cMateriaAction action = m_materiaAction[index];

			if (action.isConnect) return true;

			//効果付きのみ
			int cmat_type = this.GetMateriaType(action.action1);
			return (cmat_type == 0);
		}

		void registButton(GameObject obj, int index) {
			//アイテムのコールバックを登録
			Bounds bounds = cButtonReceiver.GetBounds(obj);
			// Hits within the object's bounds are routed to onButton.
			cButtonReceiver.Regist(obj, bounds, this.onButton);
		}

		/// <summary>
		/// Nulling the array after destroying both roots makes a second call do nothing.
		/// </summary>
		public void Destroy()
		{
			if(m_obj != null)
			{
				cMisc.DestroyObj(ref m_obj[0]);
				cMisc.DestroyObj(ref m_obj[1]);
				m_obj = null;
			}
		}

		bool onButton(cButtonInfo info) {
			// Returns false while materia input is paused or the player has no control, and true
			// otherwise.
			if (mbChaseTextBox.isButtonAvailable(mbChaseTextBox.ePauseMode.PAUSE_MATERIA) == false) return false;
			if (cMakeMap.PlayerNoOp() == true) return false;
			
			// Finds the slot of the touched hole; -1 if the object is not one of the holes.
			int idx = Array.IndexOf(m_hole, info.m_obj);

			switch (info.m_stat) {
			case eButtonStat.TAP:
				// A tap counts only if the map root exists, has a cMakeMap component, and reports
				// that player operation is allowed.
				bool opob = false;
				GameObject MapObj = cMakeMap.MapRoot;
				if(MapObj != null)
				{
					cMakeMap MapObjData = MapObj.GetComponent<cMakeMap>();
					if(MapObjData != null)
					{
						opob = MapObjData.PlayerOperationOk();
					}
				}
				cMateriaAction action = m_materiaAction[idx];
				if( opob && action.isFullCharge() )
				{
					//受付中の場合、バッファに入れる。
					if (m_isTap) {
						// Charge is not spent here; updateDelta replays the index later through
						// setTapAction, which checks the full charge again.
						m_ReserveIndex.Add(idx);
					} else {
						//マテリアをセット
						action.charge = 0.0f;
						m_tapAction = action;
						m_tapIndex = idx;
						m_isTap = true;
						// Only this touch path notifies the text box; setTapAction does not.
						mbChaseTextBox.SetTap(mbChaseTextBox.ePauseMode.PAUSE_MATERIA);
					}
				}
				break;
			case eButtonStat.TOUCH:
				// Stays latched until the caller assigns isTouch.
				m_isTouch = true;
				break;
			case eButtonStat.RELEASE:
				break;
			}
			return true;
		}

		/// <summary>
		/// Returns early if icon creation fails, so that slot gets no name label either.
		/// </summary>
		void setMateria(GameObject obj, cMateria m) {
			// アイコン
			GameObject genObj = cIconManager.GenerateObj( m.getID(), eOriginIs.CENTER );
			if (genObj == null) return;
			cDebug.Assert(genObj != null, "no materia TexObj");
			genObj.transform.parent = obj.transform;
			genObj.transform.localPosition = new Vector3(0, 0, -1);
			genObj.transform.localScale = new Vector3(ICON_SCALE, ICON_SCALE, 1);
			// テキスト
			string n = m.getName();
			GameObject nameObj = Common.cCommonDialog.GenerateObj(n, eOriginIs.CENTER, Common.eWindowType._03);
			if (nameObj == null) return;
			nameObj.transform.parent = obj.transform;
			nameObj.transform.localPosition = new Vector3(0, -45, -2);
			nameObj.transform.localScale = new Vector3(0.7f, 0.7f, 1);
			Transform nameTexObj;
			// Transform.parent keeps world scale, so detaching the first child, rescaling the
			// parent to 0.7 by 0.5 and reattaching flattens the rest of the label while that child
			// keeps its 0.7 by 0.7 size.
			if (nameObj.transform.childCount > 0) {
				nameTexObj = nameObj.transform.GetChild(0);
				nameTexObj.parent = null;
				nameObj.transform.localScale = new Vector3(0.7f, 0.5f, 1);
				nameTexObj.parent = nameObj.transform;
			}
		}

		void startTapEff(int idx) {
			// Ignores indexes outside the slot range; otherwise it shows the push effect, rewinds
			// and plays its animation once, and plays its sound at the shared SE volume.
			if (idx < 0 || idx >= m_pushEff.Length) return;
			GameObject obj = m_pushEff[idx];
			obj.SetActive(true);
			Animation anim = obj.GetComponentInChildren<Animation>();
			if (anim != null) {
				anim.Rewind();
				anim.wrapMode = WrapMode.Once;
				anim.Play();
			}
			AudioSource audio = obj.GetComponentInChildren<AudioSource>();
			if (audio != null) {
				audio.volume = cSe.volume;
				audio.Play();
			}
		}

		// properties

		public GameObject[] obj { get { return m_obj; } }
		/// <summary>
		/// The setter ignores the value it is given: any assignment clears the flag, and if a tap
		/// was pending it plays that slot's tap effect first.
		/// </summary>
		public bool isTap {
			get { return m_isTap; }
			set {
				if (m_isTap) {
					this.startTapEff(m_tapIndex);
				}
				m_isTap = false;
			}
		}
		
		/// <summary>
		/// Likewise, any assignment clears the touch flag.
		/// </summary>
		public bool isTouch { get { return m_isTouch; } set { m_isTouch = false; } }

		public cMateriaAction getTapAction() {
			return m_tapAction;
		}

		void updateDelta(float deltaTime) {
			if( m_MateriaDisableCount > 0.0f )
			{
				m_MateriaDisableCount -= deltaTime;
				
				// Fraction of the countdown that has elapsed, clamped to 0 to 1. With a maximum of
				// 4 and 3 left, it is 0.25; once the time left drops to zero or below, it is 1.
				float cg = Mathf.Clamp01(
					(m_MateriaDisableCountMax - m_MateriaDisableCount) / m_MateriaDisableCountMax);

				m_disableMarkCount += deltaTime;

				// 発光
				float argVal = m_disableMarkCount * DISABLE_MARK_BLINK_SCALE;
				// Alpha runs between 0 and 1 and starts at 1 when the countdown begins.
				float alpha = Mathf.Cos(argVal) * 0.5f + 0.5f;

				for( int i = 0; i < m_materiaAction.Length; i ++ )
				{
					this.setCharge(i, cg);

					Renderer[] renderers = m_disableMark[ i ].GetComponentsInChildren<Renderer>();
					foreach( Renderer rend in renderers )
					{
						Material[] mat = rend.materials;
						foreach ( Material mate in mat )
						{
							mate.SetColor( "_Color", new Color(1.0f, 1.0f, 1.0f, alpha) );
						}
					}

					// 完了
					if( cg == 1.0f )
					{
						cMateriaAction materiaAction = m_materiaAction[ i ];

						m_disableMark[ i ].SetActive( false );

						if( m_active[ i ] )
						{
							// Only active slots regain full charge; the others stay empty.
							materiaAction.charge = 1.0f;
						}
					}
				}

				// The sound plays once, because the time left is no longer positive on the next
				// frame, so this branch is not entered again.
				if( cg == 1.0f )
				{
					// 再生
					cSe.PlayOneShot( m_seRecharge );
				}
			} else
			{
				// Charge grows only for an action whose index matches its slot, and a gauge is
				// redrawn only when its stored rate differs from the action's charge.
				for (int i = 0; i < m_materiaAction.Length; i++) {
					cMateriaAction action = m_materiaAction[i];
					if (action.index == i) {
						action.addCharge(deltaTime);
					}
					if (w_chargeRate[i] != action.charge) {
						this.setCharge(i, action.charge);
						this.setBlink(i, action.isFullCharge());
					}
				}
			}
			if(m_ReserveIndex != null)
			{
				if( m_ReserveIndex.Count > 0 )
				{
					// One queued tap is replayed per frame. If a tap is still pending,
					// setTapAction puts this index back at the end of the queue.
					int MateriaIndex = m_ReserveIndex[ 0 ];
					m_ReserveIndex.Remove(MateriaIndex);
					this.setTapAction( MateriaIndex );
				}
			}
		}

		public void update() {
			this.updateDelta(Time.deltaTime);
		}

		/// <summary>
		/// Feeding the remaining time into updateDelta sets the elapsed fraction to 1, so the
		/// countdown finishes in one step: marks are hidden, active slots are refilled and the
		/// sound plays.
		/// </summary>
		public void fullCharge() {
			if (m_MateriaDisableCount > 0.0f) {
				// ゲージ再生中の場合、強制完了
				updateDelta(m_MateriaDisableCount);
			}
			for (int i = 0; i < m_materiaAction.Length; i++) {
				cMateriaAction action = m_materiaAction[i];
				if (action.index == i) {
					action.charge = 1.0f;
				}
				if (w_chargeRate[i] != action.charge) {
					this.setCharge(i, action.charge);
					this.setBlink(i, action.isFullCharge());
				}
			}
		}

		/// <summary>
		/// Runs before the prefabs are built; setCharge reuses this spec, a 130-pixel fan in black
		/// at 0.8 alpha.
		/// </summary>
		void initCharge() {
			Color ccol = new Color(0f, 0f, 0f, 0.8f);
			this.m_chargeSpec = new cAtlasMeshSpec("white", ccol, eOriginIs.CENTER, CHARGE_WID, CHARGE_HEI, false);
			this.m_chargeSpec.SetFan(CHARGE_FROM, 0.0f, CHARGE_STEP);
		}

		void setCharge(int idx, float rate) {
			if (m_active[idx] == false) {
				rate = 0f; // ソケットに装着されていない場合は引数に依らずゲージを空にする
			}
			rate = Mathf.Clamp01(rate);
			Mesh mesh = cMisc.GetMesh(m_charge[idx]);
			if (mesh != null) {
				// The end angle is π/2 + 2π(1 − rate). Rate 1 gives π/2, no sweep past the start;
				// rate 0.25 gives 2π, three quarters of a turn.
				this.m_chargeSpec.fanTo = CHARGE_FROM + Mathf.PI * 2.0f * (1.0f - rate);
				cChaseDuelAtlas.instance.ModifyMesh(mesh, this.m_chargeSpec);
			}
			// Stores the clamped rate so the update loops can skip gauges that have not changed.
			w_chargeRate[idx] = rate;
		}

		/// <summary>
		/// Only hides the push effect when the slot is full; false, or an inactive slot, changes
		/// nothing.
		/// </summary>
		void setBlink(int idx, bool f) {
			if (m_active[idx] == false) return;
			if (f) {
				if (m_pushEff[idx] != null) {
					m_pushEff[idx].SetActive(false);
				}
			}
		}

		/// <summary>
		/// Each call overwrites m_seRecharge, so the right prefab's clip is the one kept.
		/// </summary>
		GameObject genObj(string prefabPath, int copyIdx, int jointIdx) {
			GameObject root = cMisc.CreateObj(prefabPath);
			mbMateriaMountPanel script = root.GetComponent<mbMateriaMountPanel>();
			cDebug.Assert(script != null, "no script");
			if (script.m_item != null) script.m_item.CopyTo(m_item, copyIdx);
			if (script.m_hole != null) script.m_hole.CopyTo(m_hole, copyIdx);
			if (script.m_charge != null) script.m_charge.CopyTo(m_charge, copyIdx);
			if (script.m_pushEff != null) {
				script.m_pushEff.CopyTo(m_pushEff, copyIdx);
				mbAnimMaterial.ChangeToAnimMeshColor(script.m_pushEff);
			}
			if (script.m_disableMark != null) script.m_disableMark.CopyTo(m_disableMark, copyIdx);
			m_joint[jointIdx] = script.m_joint;
			m_seRecharge = script.m_seRecharge;

			// Ensures the layout is computed before screenWidth is read.
			if (!cLayout.instance.avail) cLayout.instance.Update();
			float x;
			float unit_width = cLayout.screenWidth;
			// With a screen width of 1136, per_spacing is (1136 − 224) / 2 = 456, so the left root
			// sits at x 228 and the right at 908.
			float per_spacing = (unit_width - 128 - 96) / 2;
			if (copyIdx == 0) {
				x = per_spacing/2;
			} else {
				x = unit_width - per_spacing / 2;
			}
			cLayout.SetPosition(root.transform, eLayout.LEFT, x, 568, -105);
			cLayout.SetScale(root.transform);
			return root;
		}

		/// <summary>
		/// Joint 0 shows for OnePairA or TwoPairs with at least 2 pits; joint 1 shows for OnePairB
		/// or TwoPairs with at least 4 pits. A joint whose connection is unavailable is tinted dark
		/// gray even when hidden.
		/// </summary>
		void setJoint(eMateriaConnect mc, int pit_num, bool a, bool b) {
			bool c = false;
			bool d = false;
			switch (mc) {
			case eMateriaConnect.None:
			default:
				break;
			case eMateriaConnect.OnePairA:
				c = true;
				break;
			case eMateriaConnect.OnePairB:
				d = true;
				break;
			case eMateriaConnect.TwoPairs:
				c = d = true;
				break;
			}
			if (pit_num < 4) d = false;
			if (pit_num < 2) c = false;
			m_joint[0].SetActive(c);
			m_joint[1].SetActive(d);
			Color col = new Color(0.25f, 0.25f, 0.25f, 1f);
			if (a == false) cMisc.SetMeshColor(m_joint[0], col);
			if (b == false) cMisc.SetMeshColor(m_joint[1], col);
		}

		//************************************************************************
		//外部用UI操作
		/// <summary>
		/// タップアクションのセッター
		/// </summary>
		/// <param name="index"></param>
		/// マテリアのインデックス
		public void setTapAction(int index)
		{
			// Unlike a touch, this requires an active slot, skips the map operation check, and
			// does not notify the text box.
			if (m_materiaAction == null) return;
			if (index >= m_materiaAction.Length) return;
			cMateriaAction action = m_materiaAction[index];
			if( m_active[ index ] && action.isFullCharge() )
			{
				//受付中の場合、バッファに入れる。
				if (m_isTap)
				{
					m_ReserveIndex.Add(index);
					return;
				}
				//マテリアをセット
				action.charge = 0.0f;
				m_tapAction = action;
				m_tapIndex = index;
				m_isTap = true;
			}
		}
		/// <summary>
		/// マテリアスロット位置取得
		/// </summary>
		/// <param name="index"></param>
		/// <returns>X座標</returns>
		public float getSlotX(int index)
		{
			// Returns the hole's world x, or 0 when there are no actions or the index is at or
			// beyond the action count.
			if( m_materiaAction == null ) return 0.0f;
			if (index >= m_materiaAction.Length) return 0.0f;
			return m_hole[index].transform.position.x;
		}
	}
}
