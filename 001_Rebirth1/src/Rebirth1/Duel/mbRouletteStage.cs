/*
 * Drives the look of a ten-slot roulette stage. scan looks up the scene objects by name once and
 * stores them in fields, and the other public methods then toggle, move or animate those stored
 * objects. Each slot has an on and an off saucer and an on and an off pipe, and a selection is
 * shown by switching which of each pair renders. m_ChargeMode decides the starting on/off
 * rendering, which neon animator parameter is used, and whether the get-effect, spotlight,
 * directional light and background fields are looked up at all. scan must run before the other
 * methods, because most of them use its fields without a null check.
 */
namespace Rebirth1.Duel
{
	using UnityEngine;

	public class mbRouletteStage : MonoBehaviour
	{
		/// <summary>
		/// Read by scan and switchNeon; when true, off saucers and off pipes start visible and the
		/// extra charge-mode objects are looked up.
		/// </summary>
		public bool m_ChargeMode;

		public Camera m_Camera;
		public GameObject m_StopButtonOn;
		public GameObject m_StopButtonOff;
		public GameObject m_StartButtonDummy;
		public GameObject[] m_OnSaucers;
		public GameObject[] m_OffSaucers;
		public GameObject[] m_OnPipes;
		public GameObject[] m_OffPipes;
		public GameObject m_CursorEffect;
		public GameObject m_BonusCursor;
		public GameObject m_BonusFlash;
		public GameObject m_GaugeBreak;
		public GameObject m_GaugeFlash;
		public GameObject m_WispEffect;
		public GameObject m_TurnTable;
		public GameObject m_RareDropFlash;	// レアドロップカットイン

		public GameObject m_GetEffectRed_Top;
		public GameObject m_GetEffectRed_Flash;
		public GameObject m_GetEffectRed_LV1;
		public GameObject m_GetEffectRed_LV3;
		public GameObject m_GetEffectRed_LV6;

		public GameObject m_GetEffectYellow_Top;
		public GameObject m_GetEffectYellow_Flash;
		public GameObject m_GetEffectYellow_LV1;
		public GameObject m_GetEffectYellow_LV3;
		public GameObject m_GetEffectYellow_LV6;

		public GameObject m_ChargeSpotLight;
		public GameObject m_ChargeSpotLightEffect;
		public GameObject m_ChargeSpotLightEffect00;
		public GameObject m_ChargeSpotLightEffect01;
		public GameObject m_ChargeSpotLightEffect02;

		public GameObject m_DirectionalLight;

		public Eff_MaterialColor m_BG_Color;

		public mbRouletteStage()
		{
		}

		#region initialize

		/// <summary>
		/// Finds every stage part by name and leaves each in its starting state; the
		/// charge-dependent setup happens only here, not when m_ChargeMode is read later.
		/// </summary>
		public void scan()
		{
			this.m_Camera = GetComponentInChildren<Camera>();

			this.m_StopButtonOn = Common.FindOffspring(this.gameObject, "Eff_Roulette_buttonON");
			this.m_StopButtonOff = Common.FindOffspring(this.gameObject, "Eff_Roulette_buttonOFF");
			this.m_StartButtonDummy = Common.FindOffspring(this.gameObject, "dummy_button");

			// Places the off button exactly where the on button is, so the two states overlap on
			// screen.
			this.m_StopButtonOff.transform.position = this.m_StopButtonOn.transform.position;

			//---- 回転ルーレット.
			GameObject on_roulette = Common.FindOffspring(this.gameObject, "pos_Roulette_pillar_00");
			// Both saucer arrays hold ten entries, found by the two-digit suffixes 00 to 09; the
			// index checks in the methods below assume this length of ten.
			this.m_OnSaucers = new GameObject[10];
			for (int i = 0; i < 10; i++) {
				this.m_OnSaucers[i] = Common.FindOffspring(on_roulette, "Eff_Roulette_pillar" + i.ToString("d2"));
			}

			//---- 選択候補ルーレット.
			GameObject off_roulette = Common.FindOffspring(this.gameObject, "pos_Roulette_pillar_OFF_00");
			this.m_OffSaucers = new GameObject[10];
			for (int i = 0; i < 10; i++) {
				this.m_OffSaucers[i] = Common.FindOffspring(off_roulette, "Eff_Roulette_pillar" + i.ToString("d2"));

				// Off saucers render only in charge mode; the on saucers are left as found.
				SetEnableRenderSingle(this.m_OffSaucers[i], this.m_ChargeMode);
			}

			//---- パイプの有効/無効.
			GameObject pipe_parent = Common.FindOffspring(this.gameObject, "pos_Roulette_Link_ON_ALL_00");
			pipe_parent.SetActive(true);
			GameObject pipe_parent_off = Common.FindOffspring(this.gameObject, "pos_Roulette_Link_OFF_ALL_00");
			this.m_OnPipes = new GameObject[10];
			this.m_OffPipes = new GameObject[10];
			for (int i = 0; i < 10; i++) {
				this.m_OnPipes[i] = Common.FindOffspring(pipe_parent, "Eff_Roulette_Link_" + i.ToString("d2"));
				this.m_OffPipes[i] = Common.FindOffspring(pipe_parent_off, "Eff_Roulette_Link_" + i.ToString("d2"));
				// Outside charge mode the on pipes render and the off pipes are hidden; in charge
				// mode it is the reverse.
				Rebirth1.Sys.cMisc.SetEnableRenderer(this.m_OnPipes[i], !this.m_ChargeMode);
				Rebirth1.Sys.cMisc.SetEnableRenderer(this.m_OffPipes[i], this.m_ChargeMode);
			}
			pipe_parent_off.SetActive(true);

			//---- カーソルエフェクトの確保.
			this.m_CursorEffect = Common.FindOffspring(this.gameObject, "pos_Roulette_Cursor_00");
			// The cursor stays inactive and serves as the template that createSelectLight clones;
			// each clone is activated on its own.
			this.m_CursorEffect.SetActive(false);

			//---- ボーナスアイテムの初期化.
			GameObject bonus_ball = Common.FindOffspring(this.gameObject, "BonusItem");
			bonus_ball.SetActive(true);
			this.m_BonusFlash = Common.FindOffspring(this.gameObject, "pos_bonusItem_Hide_00");
			this.m_BonusFlash.SetActive(false);
			this.m_BonusCursor = Common.FindOffspring(this.gameObject, "pos_Roulette_bonuslight_01");
			this.m_BonusCursor.SetActive(false);

			//---- 突破ゲージの初期化.
			GameObject gauge_parent = Common.FindOffspring(this.gameObject, "point");
			gauge_parent.SetActive(true);
			this.m_GaugeBreak = Common.FindOffspring(gauge_parent, "pos_point_00");
			this.m_GaugeBreak.SetActive(false);
			this.m_GaugeFlash = Common.FindOffspring(gauge_parent, "pos_Gauge added_00");
			this.m_GaugeFlash.SetActive(false);

			//---- 気配エフェクトの初期化
			GameObject work_object = GameObject.Find("mbRouletteManager");
			// The wisp effect is searched under a scene object found by name rather than under
			// this stage, so it depends on that object being present in the loaded scene.
			this.m_WispEffect = Common.FindOffspring(work_object, "Eff_particle2D");
			this.m_WispEffect.SetActive(false);

			//---- テーブルの確保.
			this.m_TurnTable = Common.FindOffspring(this.gameObject, "RouletteTurnTable");

			//---- レアドロップ演出.
			this.m_RareDropFlash = Common.FindOffspring(this.gameObject, "RareDropBonusItem");

			// The get effects, spotlight objects, directional light and background color are
			// assigned here and nowhere else in this class, so outside charge mode these fields
			// keep their serialized values.
			if (this.m_ChargeMode) {
				// 獲得モード設定.
				GameObject root_obj = Common.FindOffspring(this.gameObject, "Eff_mako");
				root_obj.SetActive(true);

				// 獲得(赤).
				this.m_GetEffectRed_Top = Common.FindOffspring(root_obj, "mako_red");
				// Each effect root is activated while its flash and level children start inactive;
				// startGetEffect and stopGetEffect later switch those children.
				if (this.m_GetEffectRed_Top != null) {
					this.m_GetEffectRed_Top.SetActive(true);
					this.m_GetEffectRed_Flash = Common.FindOffspring(this.m_GetEffectRed_Top, "Class1_only");
					if (this.m_GetEffectRed_Flash != null) {
						this.m_GetEffectRed_Flash.SetActive(false);
					}
					this.m_GetEffectRed_LV1 = Common.FindOffspring(this.m_GetEffectRed_Top, "Class1_or_more");
					if (this.m_GetEffectRed_LV1 != null) {
						this.m_GetEffectRed_LV1.SetActive(false);
					}
					this.m_GetEffectRed_LV3 = Common.FindOffspring(this.m_GetEffectRed_Top, "Class3_or_more");
					if (this.m_GetEffectRed_LV3 != null) {
						this.m_GetEffectRed_LV3.SetActive(false);
					}
					this.m_GetEffectRed_LV6 = Common.FindOffspring(this.m_GetEffectRed_Top, "Class6_or_more");
					if (this.m_GetEffectRed_LV6 != null) {
						this.m_GetEffectRed_LV6.SetActive(false);
					}
				}

				// 獲得(黄).
				this.m_GetEffectYellow_Top = Common.FindOffspring(root_obj, "mako_yerrow");
				if (this.m_GetEffectYellow_Top != null) {
					this.m_GetEffectYellow_Top.SetActive(true);
					this.m_GetEffectYellow_Flash = Common.FindOffspring(this.m_GetEffectYellow_Top, "ALL");
					if (this.m_GetEffectYellow_Flash != null) {
						this.m_GetEffectYellow_Flash.SetActive(false);
					}
					this.m_GetEffectYellow_LV1 = Common.FindOffspring(this.m_GetEffectYellow_Top, "Class1_or_more");
					if (this.m_GetEffectYellow_LV1 != null) {
						this.m_GetEffectYellow_LV1.SetActive(false);
					}
					this.m_GetEffectYellow_LV3 = Common.FindOffspring(this.m_GetEffectYellow_Top, "Class3_or_more");
					if (this.m_GetEffectYellow_LV3 != null) {
						this.m_GetEffectYellow_LV3.SetActive(false);
					}
					this.m_GetEffectYellow_LV6 = Common.FindOffspring(this.m_GetEffectYellow_Top, "Class6_or_more");
					if (this.m_GetEffectYellow_LV6 != null) {
						this.m_GetEffectYellow_LV6.SetActive(false);
					}
				}

				// スポットライト.

				// 通常のやつを殺す.
				GameObject obj = Common.FindOffspring(this.gameObject, "spotlight_rot");
				if (obj != null) {
					obj.SetActive(false);
					this.m_ChargeSpotLight = obj;
				}

				GameObject obj_top = Common.FindOffspring(this.gameObject, "Eff_spotlight_rot");
				if (obj_top != null) {
					obj_top.SetActive(true);

					this.m_ChargeSpotLightEffect = Common.FindOffspring(obj_top, "Eff_spotlight_pos");
					if (this.m_ChargeSpotLightEffect != null) {
						this.m_ChargeSpotLightEffect.SetActive(true);
						this.m_ChargeSpotLightEffect00 = Common.FindOffspring(this.m_ChargeSpotLightEffect, "Eff_spotlight_00");
						this.m_ChargeSpotLightEffect01 = Common.FindOffspring(this.m_ChargeSpotLightEffect, "Eff_spotlight_01");
						this.m_ChargeSpotLightEffect02 = Common.FindOffspring(this.m_ChargeSpotLightEffect, "Eff_spotlight_02");
					}
				}

				// Level 0 deactivates the rotating spotlight and moves the three spotlight effects
				// down to y = -1000.
				this.switchSpotLight(0);

				this.m_DirectionalLight = Common.FindOffspring(this.gameObject, "Directional light");
				if (this.m_DirectionalLight != null) {
					this.m_DirectionalLight.SetActive(true);
				}

				// 背景の色.
				GameObject bg_obj = Common.FindOffspring(this.gameObject, "Eff_Roulette_BG_00");
				if (bg_obj != null) {
					this.m_BG_Color = bg_obj.GetComponent<Eff_MaterialColor>();
				}
			}
		}

		#endregion

		#region externalInterfaces

		//----------------------------------------------------------------
		/// <summary>パネル選択エフェクト生成.</summary>
		public void createSelectLight(int index, float time)
		{
			// Indexes outside 0 to 9 are ignored.
			if (index < 0 || index >= 10) {
				return;
			}

			GameObject work_object = GameObject.Instantiate(this.m_CursorEffect) as GameObject;
			// The clone is parented to the chosen on saucer and reset to its origin at unit scale,
			// so it follows that saucer.
			work_object.transform.parent = this.m_OnSaucers[index].transform;
			work_object.transform.localPosition = Vector3.zero;
			work_object.transform.localScale = Vector3.one;
			ParticleSystem[] particleList = work_object.GetComponentsInChildren<ParticleSystem>();
			if (particleList != null) {
				foreach (ParticleSystem ps in particleList) {
					if (ps == null) {
						// psの中がnullとかありえないと思われる警告の回避.
						continue;
					}
				}
			}
			cChaseAutoKill auto_kill = work_object.AddComponent<cChaseAutoKill>();
			// The kill time is the given time plus five seconds; for a time of 1.5 the component
			// gets 6.5.
			auto_kill.m_KillTime = time + 5.0f;	// 終わりにチラツキがでるため念のため遅めに.
			work_object.SetActive(true);
		}

		/// <summary>未選択のエフェクにする.</summary>
		public void unselectAll()
		{
			// Resets all ten slots to the unselected look: on pipe and on saucer hidden, off pipe
			// and off saucer shown. selectSaucer switches only one slot on and never turns another
			// off, so this is what clears earlier selections.
			for (int i = 0; i < 10; i++) {
				Rebirth1.Sys.cMisc.SetEnableRenderer(this.m_OnPipes[i], false);
				SetEnableRenderSingle(this.m_OnSaucers[i], false);
				Rebirth1.Sys.cMisc.SetEnableRenderer(this.m_OffPipes[i], true);
				SetEnableRenderSingle(this.m_OffSaucers[i], true);
			}
		}

		/// <summary>指定したパネルを選択アイテムにする.</summary>
		public void selectSaucer(int index)
		{
			if (index < 0 || index >= 10) {
				return;
			}
			// Previous slot, wrapping round: index 0 gives 9, index 4 gives 3. That slot's pipe is
			// also shown as on, while its saucer is left as it was.
			int old_select = (index + 10 - 1) % 10;
			SetEnableRenderSingle(this.m_OnSaucers[index], true);
			SetEnableRenderSingle(this.m_OffSaucers[index], false);
			Rebirth1.Sys.cMisc.SetEnableRenderer(this.m_OnPipes[index], true);
			Rebirth1.Sys.cMisc.SetEnableRenderer(this.m_OffPipes[index], false);

			// 文字がちらつくため特殊.
			Rebirth1.Sys.cMisc.SetEnableRenderer(this.m_OnPipes[old_select], true);
			Rebirth1.Sys.cMisc.SetEnableRenderer(this.m_OffPipes[old_select], false);
		}

		//----------------------------------------------------------------
		/// <summary>単体オブジェの表示設定.</summary>
		public static void SetEnableRenderSingle(GameObject obj, bool flag)
		{
			// A null object is a no-op. Only Renderer components on the object itself are
			// switched, not those on its children.
			if (obj == null) { return; }
			Renderer[] list = obj.GetComponents<Renderer>();
			if (list != null) {
				foreach(Renderer lr in list) {
					if (lr == null) {
						// 中がnullとかありえないと思われる警告の回避.
						continue;
					}
					lr.enabled = flag;
				}
			}
		}

		//----------------------------------------------------------------
		/// <summary>停止ボタンの表示</summary>
		public void setStoptButtonActive(bool flag)
		{
			// アニメーション化してOn/Offを見ない.
			Animator animator = this.m_StopButtonOn.GetComponent<Animator>();
			// Everything goes through the on button's Animator; without one the call does nothing.
			if (animator != null) {
				if (flag) {
					// 最初のアニメーション部分をスキップする.
					animator.SetBool("Start", true);
				} else {
					// そのままだとボタンがボタンの絵になるので抜ける直前に停止させる.
					animator.StopPlayback();
					// ForceEnd is set after stopping playback; only setStopButtonReStart clears it
					// again.
					animator.SetBool("ForceEnd", true);
				}
			}
		}

		/// <summary>停止ボタンを点滅させる.</summary>
		public void startStopButtonBlink()
		{
			Animator animator = this.m_StopButtonOn.GetComponent<Animator>();
			if (animator != null) {
				// Stop stays true until setStopButtonReStart clears it.
				animator.SetBool("Stop", true);
			}
		}

		/// <summary>ボタンは停止しているか？.</summary>
		public bool isButtonStop()
		{
			Animator animator = this.m_StopButtonOn.GetComponent<Animator>();
			if (animator != null) {
				// The button counts as stopped when layer 0 is currently in the state named End.
				return (animator.GetCurrentAnimatorStateInfo(0).IsName("End"));
			}

			// とりあえず停止したとみなす.
			return true;
		}

		/// <summary>リスタートパラメータを可動させる.</summary>
		public void setStopButtonReStart()
		{
			Animator animator = this.m_StopButtonOn.GetComponent<Animator>();
			if (animator != null) {
				// Returns ForceEnd, Start and Stop to false, which none of the other button
				// methods do.
				animator.SetBool("ForceEnd", false);
				animator.SetBool("Start", false);
				animator.SetBool("Stop", false);
			}
		}

		//----------------------------------------------------------------
		/// <summary>テーブルの回転.</summary>
		public void setTableTurn(float rot_y)
		{
			// Only the yaw is replaced; the table's world x and z angles are kept.
			Vector3 angle = this.m_TurnTable.transform.eulerAngles;
			angle.y = rot_y;
			this.m_TurnTable.transform.eulerAngles = angle;

			// 球体はかぶってるっぽいので再設定しないと可笑しくなる.
			Vector3 bang = new Vector3(-90, 0.0f, 0.0f);
			// Every saucer's world rotation is then forced to (-90, 0, 0), so turning the table
			// does not tilt or spin them. The count comes from m_OnSaucers and also indexes
			// m_OffSaucers, relying on both being ten long.
			for (int i = 0; i < this.m_OnSaucers.Length; i++) {
				this.m_OnSaucers[i].transform.eulerAngles = bang;
				this.m_OffSaucers[i].transform.eulerAngles = bang;
			}
		}

		/// <summary>現在の回転を取得する.</summary>
		public float getTableTurn()
		{
			return this.m_TurnTable.transform.eulerAngles.y;
		}

		/// <summary>指定のインデックスの球を取得する.</summary>
		public GameObject getOnSaucer(int index)
		{
			// No range check: an index outside the array throws IndexOutOfRangeException.
			return this.m_OnSaucers[index];
		}

		/// <summary>ネオンの設定を行う.</summary>
		public void switchNeon(bool flag)
		{
			// 電飾/サークルの色変え.
			GameObject neon_pos = Common.FindOffspring(this.gameObject, "pos_neon_All");
			// flag true lights the stage and false dims it; every target is looked up by name on
			// each call rather than taken from fields set by scan.
			if (neon_pos != null) {
				// Without the include-inactive argument, Animators on inactive objects are
				// skipped, so those are not updated here.
				Animator[] animlist = neon_pos.GetComponentsInChildren<Animator>();
				foreach (Animator a in animlist) {
					if (a == null) {
						continue;
					}
					// Animators named pos are paused at speed 0 when dimmed and run at speed 1
					// when lit.
					if (a.name == "pos") {
						// とりあえずとめる.
						a.speed = (flag)? 1: 0;
					}
					// 灰色のアニメーションで対応.
					a.SetBool((this.m_ChargeMode)? "charge_gray": "gray", !flag);
				}

				// 魔方陣のON/OFFは別にしたほうがいい.
				ParticleSystem[] particlelist = neon_pos.GetComponentsInChildren<ParticleSystem>(true);
				// Particles are gathered including inactive ones so that objects switched off by
				// an earlier dim can be reactivated; each particle's GameObject is toggled.
				foreach (ParticleSystem p in particlelist) {
					if (p == null) {
						// 中がnullとかありえないと思われる警告の回避.
						continue;
					}
					p.gameObject.SetActive(flag);
				}
			}

			// 陸地魔法ON/OFF.
			for (int i = 0, i_max = this.gameObject.transform.childCount; i < i_max; i++) {
				// Only direct children named Eff_LaunchPad_01 are toggled; deeper descendants with
				// that name are untouched.
				Transform chlid_tr = this.transform.GetChild(i);
				if (chlid_tr == null) {
					continue;
				}
				if (chlid_tr.name != "Eff_LaunchPad_01") {
					continue;
				}
				chlid_tr.gameObject.SetActive(flag);
			}

			// サーチライトのON/OFF.
			GameObject searchlight = Common.FindOffspring(this.gameObject, "pos_Serchlight_ALL_00");
			if (searchlight != null) {
				searchlight.SetActive(flag);
			}

			// 雲のライトON/OFF.
			GameObject cloud_root = Common.FindOffspring(this.gameObject, "cloud");
			if (cloud_root != null) {
				Animator[] cloudlist = cloud_root.GetComponentsInChildren<Animator>();
				foreach (Animator a in cloudlist) {
					if (a == null) {
						continue;
					}
					// Cloud animators always use the gray parameter, while the neon animators use
					// charge_gray in charge mode.
					a.SetBool("gray", !flag);	// 暗転はパラメータで行う
				}
			}
		}

		//----------------------------------------------------------------
		/// <summary>ゲット演出のスタート.</summary>
		public void startGetEffect(int rarity)
		{
			// Only the red set is shown: flash and level 1 always, level 3 when rarity is above 0,
			// level 6 when above 1. So rarity 0 shows two objects, 1 shows three, and 2 or more
			// shows four; missing objects are skipped.
			if (this.m_GetEffectRed_Flash != null) {
				this.m_GetEffectRed_Flash.SetActive(true);
			}
			if (this.m_GetEffectRed_LV1 != null) {
				this.m_GetEffectRed_LV1.SetActive(true);
			}
			if (rarity > 0 && this.m_GetEffectRed_LV3 != null) {
				this.m_GetEffectRed_LV3.SetActive(true);
			}
			if (rarity > 1 && this.m_GetEffectRed_LV6 != null) {
				this.m_GetEffectRed_LV6.SetActive(true);
			}
		}

		/// <summary>
		/// Deactivates the flash and every level object of both the red and yellow sets, skipping
		/// null ones; the two top objects stay active.
		/// </summary>
		public void stopGetEffect()
		{
			if (this.m_GetEffectRed_Flash != null) {
				this.m_GetEffectRed_Flash.SetActive(false);
			}
			if (this.m_GetEffectRed_LV1 != null) {
				this.m_GetEffectRed_LV1.SetActive(false);
			}
			if (this.m_GetEffectRed_LV3 != null) {
				this.m_GetEffectRed_LV3.SetActive(false);
			}
			if (this.m_GetEffectRed_LV6 != null) {
				this.m_GetEffectRed_LV6.SetActive(false);
			}
			if (this.m_GetEffectYellow_Flash != null) {
				this.m_GetEffectYellow_Flash.SetActive(false);
			}
			if (this.m_GetEffectYellow_LV1 != null) {
				this.m_GetEffectYellow_LV1.SetActive(false);
			}
			if (this.m_GetEffectYellow_LV3 != null) {
				this.m_GetEffectYellow_LV3.SetActive(false);
			}
			if (this.m_GetEffectYellow_LV6 != null) {
				this.m_GetEffectYellow_LV6.SetActive(false);
			}
		}

		//----------------------------------------------------------------
		/// <summary>スポットライトON/OFFの処理.</summary>
		public void switchSpotLight(int level)
		{
			// ON/OFF
			bool flag = (level > 0);
			// The rotating spotlight is active only for a level above 0.
			if (this.m_ChargeSpotLight != null) {
				this.m_ChargeSpotLight.SetActive(flag);
			}
			// Effects are hidden by moving them to y = -1000 rather than by deactivating them.
			// Level 0 hides all three, level 1 shows effect 00 only, and level 2 or any other
			// value shows all three at their parent's origin.
			switch (level) {
			case 0: {
				if (this.m_ChargeSpotLightEffect00 != null) {
					this.m_ChargeSpotLightEffect00.transform.localPosition = new Vector3(0, -1000, 0);
				}
				if (this.m_ChargeSpotLightEffect01 != null) {
					this.m_ChargeSpotLightEffect01.transform.localPosition = new Vector3(0, -1000, 0);
				}
				if (this.m_ChargeSpotLightEffect02 != null) {
					this.m_ChargeSpotLightEffect02.transform.localPosition = new Vector3(0, -1000, 0);
				}
				break;
			}
			case 1: {
				if (this.m_ChargeSpotLightEffect00 != null) {
					this.m_ChargeSpotLightEffect00.transform.localPosition = new Vector3(0, 0, 0);
				}
				if (this.m_ChargeSpotLightEffect01 != null) {
					this.m_ChargeSpotLightEffect01.transform.localPosition = new Vector3(0, -1000, 0);
				}
				if (this.m_ChargeSpotLightEffect02 != null) {
					this.m_ChargeSpotLightEffect02.transform.localPosition = new Vector3(0, -1000, 0);
				}
				break;
			}
			case 2:
			default: {
				if (this.m_ChargeSpotLightEffect00 != null) {
					this.m_ChargeSpotLightEffect00.transform.localPosition = new Vector3(0, 0, 0);
				}
				if (this.m_ChargeSpotLightEffect01 != null) {
					this.m_ChargeSpotLightEffect01.transform.localPosition = new Vector3(0, 0, 0);
				}
				if (this.m_ChargeSpotLightEffect02 != null) {
					this.m_ChargeSpotLightEffect02.transform.localPosition = new Vector3(0, 0, 0);
				}
				break;
			}
			}
		}
		/// <summary>スポットライトの角度.</summary>
		public void setSpotLightAngle(float angle)
		{
			// The light itself is turned about y by the angle in degrees.
			if (this.m_ChargeSpotLight != null) {
				// 回転.
				this.m_ChargeSpotLight.transform.localEulerAngles = new Vector3(0, angle, 0);
			}
			if (this.m_ChargeSpotLightEffect != null) {
				// エフェクトは位置だけ.
				Vector3 pos = this.m_ChargeSpotLightEffect.transform.localPosition;
				// The effect is moved round a circle of radius 1.2 instead of being rotated; the
				// negative length puts angle 0 at z = -1.2 and angle 90 at x = -1.2, z about 0.
				// The y position is kept.
				float rad = (angle * Mathf.PI) / 180.0f;
				float len = -1.2f;	// 安全圏で
				pos.x = Mathf.Sin(rad) * len;
				pos.z = Mathf.Cos(rad) * len;
				this.m_ChargeSpotLightEffect.transform.localPosition = pos;
			}
		}

		#endregion
	}
}
