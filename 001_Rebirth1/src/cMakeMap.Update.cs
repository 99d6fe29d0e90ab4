/*
 * Runs one chase stage frame by frame: it loads the stage parameter table, handles limit and
 * materia actions, checks each mission goal, steps the road camera clip, and places every moving
 * object on the road. Update first handles GUI actions and super-slow. It then advances the chase
 * timer, camera speeds and input, tests win and loss for the mission goal, and plays the next map
 * clip when the current one ends. Last, it positions the boss, enemies, bullets, player and wheels
 * through ObjectUpdate, all using the same clip time for the frame. AddEnergy and SetLimitGauge
 * keep battle energy, the gauge and m_LimitLevel in step. Awake caches the battle parameters and
 * creates the input object that Update and OnGUISub rely on.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class cMakeMap : MonoBehaviour {
	/// <summary>
	/// Builds a new cChaseStageParams component on go from the .bytes asset named by
	/// m_DefaultStageParam, and drops the reference to any earlier table. If the asset is missing,
	/// the method returns early and the previous m_StageParam stays in place.
	/// </summary>
	private static void readStageParamFromMasterDB(GameObject go) {
		Logger.info("========= Load mission =========");
		
		string strFileURL = m_DefaultStageParam;
		TextAsset handle = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/MapParts/Road/StageParam/" + strFileURL + ".bytes") as TextAsset;

		if ((handle == null)) {
			Logger.info("========= mission null ========= " + strFileURL);
			return;
		}

		// Load mission
		cChaseStageParamsBinary tmpdata;
		// The deserialized object gives the entry count (m_Size) and, for each entry, a kind
		// string and a value; only the first m_Size entries are read from it.
		tmpdata = Rebirth1.Sys.cSerializeUtil.Load(handle.bytes, false) as cChaseStageParamsBinary;

		Logger.info("mission " + strFileURL + " size " + tmpdata.m_Size);

		// The old entries and array are nulled before the reference is replaced, so nothing here
		// keeps the previous table's data reachable.
		if (m_StageParam != null) {
			for (int i = 0; i < m_StageParam.m_Data.Length; i++) {
				m_StageParam.m_Data[i] = null;
			}
			m_StageParam.m_Data = null;
			m_StageParam = null;
		}
		m_StageParam = go.AddComponent(typeof(cChaseStageParams)) as cChaseStageParams;
		// Every entry in the file is loaded, with its kind parsed by name. Entries past the end of
		// the file take the enum value equal to their index and a value of 0.
		m_StageParam.m_Size = Math.Max(2179, tmpdata.m_Size);
		m_StageParam.m_Data = new cChaseStageParam[m_StageParam.m_Size];
		for (int i=0; i<m_StageParam.m_Size; i++) {
			if (i < tmpdata.m_Size) {
				// Enum.Parse throws if the kind string names no eStageParamKind member, so one bad
				// entry aborts the whole load.
				cChaseStageParam.eStageParamKind kind = 
					(cChaseStageParam.eStageParamKind)System.Enum.Parse(typeof(cChaseStageParam.eStageParamKind), 
																		tmpdata.m_Data[i].m_Kind);
				m_StageParam.m_Data[i] = new cChaseStageParam();
				m_StageParam.m_Data[i].m_Kind  = cChaseStageParam.GetParamKind(kind);
				m_StageParam.m_Data[i].m_Value = tmpdata.m_Data[i].m_Value;
			} else {
				cChaseStageParam.eStageParamKind ekind = (cChaseStageParam.eStageParamKind)i;
				m_StageParam.m_Data[i] = new cChaseStageParam();
				m_StageParam.m_Data[i].m_Kind  = ekind;
				m_StageParam.m_Data[i].m_Value = 0.0f;
			}
		}
	}

	/// <summary>
	/// Records the current map index as the checkpoint the first time the boss comes inside its
	/// visibility range, but only when the entry is MissionStart or None. A non-zero m_CheckPoint
	/// blocks later updates. If m_animIdx is 0 at that moment, the checkpoint stays 0 and the test
	/// repeats on later frames.
	/// </summary>
	void SetupBoss() {
		bool setupReserve = 
			(EntryReservation == Rebirth1.Chase.eChaseEntry.MissionStart) ||
			(EntryReservation == Rebirth1.Chase.eChaseEntry.None);

		if ((m_CheckPoint == 0) && setupReserve) {
			if (m_BossBehaviour != null) {
				if (DistanceToBoss < m_BossBehaviour.m_VisibilityOutRange) {
					m_CheckPoint = m_animIdx;
				}
			}
		}
	}

	/// <summary>
	/// When the race view reports a handled GUI event, it is treated in order as a limit break,
	/// then a limit burst, then a materia action. Only when the view handles nothing does raw touch
	/// input go to m_input.
	/// </summary>
	void OnGUISub() {
		// limit break
		if ((m_raceView != null) && !m_Pause && PlayerOperationOk()) {
			if (m_raceView.OnGUI()) {
				if(m_raceView.isPlayerLimitBreak){
					if (0 < LimitLevel) {
						m_btlParam.bossCauseOfDeath = Rebirth1.Chase.cChaseEnemy.eCauseOfDeath.HIT_TO_LIMIT_BREAK;
						m_btlParam.limitBreakCount++;
						// The slot is read from the energy before the energy is zeroed; reversing
						// these two lines would always store slot 0.
						m_btlPlayer.slot = (int)GetSlot(m_btlPlayer.energy);
						m_btlPlayer.energy = 0;
						m_LastDuel = 0;
						if(m_BossAI!=null){
							m_BossAI.SaveParameter();
						}
						m_btlParam.clearTime = m_ChaseTime;
						// The damage rate counts healed HP as damage taken. For example, with
						// hpMax 1000, hp 600 and HealSum 200, the rate is (200 + 1000 - 600) /
						// 1000 = 0.6.
						m_btlParam.damagedRate = (float)
							(ChasePlayer.HealSum + m_btlPlayer.hpMax - m_btlPlayer.hp)/(float)m_btlPlayer.hpMax;
						m_EnergyNum = 0;
						// AddEnergy(0) adds nothing. It refreshes the energy display and
						// recomputes the gauge and m_LimitLevel from the zeroed energy.
						AddEnergy(0);
						StartCoroutine(ASAPSceneSeq(Rebirth1.Duel.eDuelScene.PlayerAttack));
					}
				} else if(m_raceView.isPlayerLimitBurst) {
					if (0 < LimitLevel) {
						m_btlParam.limitBurstCount++;
						m_btlPlayer.slot = (int)GetSlot(m_btlPlayer.energy);
						m_btlPlayer.energy = 0;
						m_LastDuel = 0;
						m_FireLimitBurst = true;
						ChasePlayer.InvincibleCount = 1.0f;
						// LimitLevel is passed here before AddEnergy(0) on the next lines resets
						// m_LimitLevel, so the burst fires at the level reached before spending.
						Rebirth1.Chase.cChaseEnemy.FireLimitBurst(LimitLevel, gameObject);
						m_EnergyNum = 0;
						AddEnergy(0);
					}
				} else {
					Rebirth1.GM.cMateriaAction materiaAction; 
					if( m_raceView.IsMateriaAction( out materiaAction ) ){
						m_btlParam.useMateriaCount++;
						Rebirth1.Chase.cChaseMateriaMisc.FireMateria( materiaAction, gameObject );
					}
				}
			} else {
				if (!m_Pause && PlayerOperationOk()) {
					m_input.OnGUI();
				}
			}
		} else if (!m_Pause && PlayerOperationOk()) {
			m_input.OnGUI();
		}
	}

	/// <summary>
	/// Counts val down by scaled frame time, and returns true only on the frame it crosses zero.
	/// For example, val 0.01 with deltaTime 0.016 and scale 1 becomes 0 and returns true; the next
	/// call sees 0 and returns false.
	/// </summary>
	public bool ReduceTime(ref float val, float scale)
	{
		if (0 < val) {
			val -= Time.deltaTime * scale;
			if (val < 0) {
				val = 0;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the counted-down value without changing the argument. Any input at or below zero
	/// gives 0.
	/// </summary>
	public float DecreaseTime(float val, float scale)
	{
		if (0 < val) {
			float ret = val - Time.deltaTime * scale;
			if (ret < 0) {
				return 0; 
			}
			return ret;
		}
		return 0;
	}

	/// <summary>
	/// Places obj on the road. CalcObjectTrans gives the path point, the floor segment, the map
	/// matrix and a tilt for the given z offset, clip time and course blend. posX is then a lateral
	/// lane offset, and posY becomes the height of the optional ctrl child.
	/// </summary>
	private void ObjectUpdate(GameObject obj, GameObject ctrl, float posX, float posY, float offsetFrame, float ctime, float junc, bool isPlayer=false)
	{
		cFloorInfo floorInfo = null;
		Matrix4x4 mat = Matrix4x4.identity;

		if (obj == null) {
			Logger.info("ObjectUpdate null");
			return;
		}
		
		Vector3 degree = Vector3.zero;
		Vector3 trans = CalcObjectTrans(ref floorInfo, ref mat, ref degree, offsetFrame, ctime, junc, posX);

		if (isPlayer) {
			// Only the player's placement updates m_PlayerMapIdx, taking m_LastMapIdx as it stands
			// after CalcObjectTrans.
			m_PlayerMapIdx = m_LastMapIdx;
		}

		// The lane offset is applied along (direction.z, -direction.x), a right angle to the floor
		// direction in the XZ plane. With direction (0,0,1), posX 1 moves the object LANE_SIZE
		// along +x. floorInfo must be filled in by CalcObjectTrans for this to work.
		float offsetX = LANE_SIZE * posX;
		if (ctrl != null) {
			obj.transform.position = mat.MultiplyPoint(new Vector3(
				trans.x + floorInfo.direction.z * offsetX, 
				trans.y, 
				trans.z - floorInfo.direction.x * offsetX));
			// With a control child, the root follows the road and the child alone carries the
			// vertical offset posY.
			Vector3 pos = ctrl.transform.localPosition;
			pos.y = posY;
			ctrl.transform.localPosition = pos;
		} else {
			obj.transform.position = mat.MultiplyPoint(new Vector3(
				trans.x + floorInfo.direction.z * offsetX, 
				trans.y, 
				trans.z - floorInfo.direction.x * offsetX));
		}
		
		Vector3 pos1 = mat.MultiplyPoint(floorInfo.pos);
		Vector3 pos2 = mat.MultiplyPoint(floorInfo.pos + floorInfo.direction);
		// The heading is measured after the map matrix is applied. A floor direction that ends up
		// as world +z gives atan2(1, 0) = 90 degrees, so the yaw is 90 - 90 = 0.
		float jun1 = Mathf.Atan2(pos2.z-pos1.z, pos2.x-pos1.x) * Mathf.Rad2Deg;
		Quaternion quat = Quaternion.Euler(degree.z, 90.0f - jun1, -degree.x);
		
		obj.transform.rotation = quat;
	}

	/// <summary>
	/// Moves val toward target by ITEMBOX_ICON_X * step * deltaTime and clamps at target, so val
	/// lands on target exactly. Callers that loop until val == target rely on this.
	/// </summary>
	public static void ApproximateValue(ref float val, float target, float step)
	{
		if (val < target) {
			val += ITEMBOX_ICON_X * step * Time.deltaTime;
			if (val > target) {
				val = target;
			}
		} else if (val > target) {
			val -= ITEMBOX_ICON_X * step * Time.deltaTime;
			if (val < target) {
				val = target;
			}
		}
	}

	private float GetSlot(int num)
	{
		return Rebirth1.GM.cBattlePlayerParam.GetSlot(num);
	}

	/// <summary>
	/// The gauge gets the fractional slot value, while m_LimitLevel keeps only its whole part,
	/// because the cast to int truncates.
	/// </summary>
	public void SetLimitGauge()
	{
		float slot = GetSlot(m_EnergyNum);
		m_raceView.SetPlayerLimitGauge( slot );
		m_LimitLevel = (int)slot;
	}

	/// <summary>
	/// The only place here that changes battle energy. It mirrors the total into m_EnergyNum,
	/// refreshes the energy display for the player, and recomputes the gauge and limit level.
	/// </summary>
	public void AddEnergy(int num)
	{
		m_btlPlayer.energy += num;
		m_EnergyNum = m_btlPlayer.energy;

		EnergyNumUpdate(GetPlayer());

		SetLimitGauge();
	}

	/// <summary>
	/// Counts bullets whose game object is gone. Update uses this count to bound how many removal
	/// passes it makes.
	/// </summary>
	private int CountNullBullet()
	{
		int ret = 0;
		for (int i = 0; i < m_Bullets.Count; i++) {
			Rebirth1.Chase.cChaseEnemy enmBullet = m_Bullets[i] as Rebirth1.Chase.cChaseEnemy;
			GameObject obj = enmBullet.GetObject();
			if (obj == null) {
				ret++;
			}
		}
		return ret;
	}

	/// <summary>
	/// Eases m_PlayerCourse toward target by one step per frame. m_CourseChanging stays true until
	/// the target is reached, so Update does not start a second change at the same time.
	/// </summary>
	private IEnumerator ChangeCourse(float target)
	{
		m_CourseChanging = true;
		while (m_PlayerCourse != target) {
			ApproximateValue(ref m_PlayerCourse, target, WINNING_TIME_SCALE_START);
			yield return 0; 
		}
		m_CourseChanging = false;
	}

	/// <summary>
	/// A waitCount of 0 or less is ignored. Otherwise the time scale changes at once and is
	/// restored after waitCount calls to UpdateSuperSlow, counted in frames rather than seconds.
	/// </summary>
	public void SetSuperSlow(float scale, int waitCount)
	{
		if (0 < waitCount) {
			m_SuperSlowCount = waitCount;
			m_SuperSlow = true;
			Time.timeScale = scale;
		}
	}

	/// <summary>
	/// This runs every Update before the start-up and pause returns, so slow motion still ends
	/// while the game is paused.
	/// </summary>
	private void UpdateSuperSlow()
	{
		if (m_SuperSlow && 0 < m_SuperSlowCount) {
			m_SuperSlowCount--;
			if (m_SuperSlowCount == 0) {
				Time.timeScale = 1.0f;
				m_SuperSlow = false;
			}
		}
	}

	/// <summary>
	/// Caps the score time at TIME_LIMIT. Otherwise it truncates the time after scaling by
	/// ITEMBOX_ICON_SIZE2 and 0.01. It then moves to CLOSING, which stops the timers in Update, and
	/// starts the win sequence.
	/// </summary>
	private void StopTimeWin()
	{
		if (TIME_LIMIT < m_ChaseTime) {
			m_ChaseTime = TIME_LIMIT;
		} else {
			m_ChaseTime = Mathf.Floor(m_ChaseTime * ITEMBOX_ICON_SIZE2) * 0.01f;
		}
		m_raceStat = eRaceStat.CLOSING;
		StartCoroutine(ChangeSceneWin());
	}

	/// <summary>
	/// Returns false without changing anything while paused or closing. Otherwise it spends the
	/// boss gauge and starts the enemy-attack duel scene, with m_LastDuel set to 1, where the
	/// player's limit break sets 0.
	/// </summary>
	public bool BossLimitBreakAction() {
		if (Rebirth1.Sys.cPauseManager.isPause) {
			return false;
		}
		if (IsRaceStatClosing()) {
			return false;
		}
		m_btlEnemy.slot = (int)m_btlEnemy.limitBreak;	// the level its full gauge reached (the duel's attack), as the player's limit break keeps its slot
		m_btlEnemy.limitBreak = 0.0f;	// zero
		m_LastDuel = 1;
		if(m_BossAI!=null){
			m_BossAI.SaveParameter();
		}
		StartCoroutine(ChangeSceneSeq(Rebirth1.Duel.eDuelScene.EnemyAttack));
		return true;
	}

	/// <summary>
	/// The order of steps matters here. Each mission goal check that starts a scene change returns
	/// at once, so timers, clip advance and object placement are skipped on that frame.
	/// </summary>
	private void Update()
	{
		OnGUISub();
		UpdateSuperSlow();
		m_updateCount++;
		// The first call stops here, after only GUI handling and super-slow.
		if (m_updateCount < 2) {
			return;
		}

		ChainUpdate ();

		// Saved before the clip advance below, so later code can tell whether m_animIdx moved
		// during this frame.
		m_animIdxOld = m_animIdx;

		if ((m_raceView != null) && !m_Pause) {
			updateRaceView();
		}

		// lastPause detects the moment pause starts and the moment it ends. Sounds are paused once
		// on entry, and resumed once on exit, where the chase timer is told the pause has ended
		// before it updates again.
		if (Rebirth1.Sys.cPauseManager.isPause) {
			if (!lastPause) {
				if (m_ChasePlayer != null) {
					m_ChasePlayer.PauseSe();
				}
				mbChaseAudioPause.PauseSeAll(m_MapRoot);
				lastPause = true;
			}
			return;
		} else {
			if (lastPause) {
				mbChaseAudioPause.ResumeSeAll(m_MapRoot);
				lastPause = false;
				Rebirth1.Chase.cChaseTimer.EndPause();
			}
		}
		Rebirth1.Chase.cChaseTimer.Update();

		// A zero time scale stops the simulation after the chase timer update. GUI, super-slow and
		// race view work has already run.
		if (Time.timeScale <= 0.0f) {	// pause
			return;
		}

		SetupBoss();

		if (!m_CircuitCource && !m_GameTimeStop) {
			if ((ChaseBoss != null) && (m_MissionGoal == Rebirth1.GM.eMissionGoal.BOSS)) {
				m_btlEnemy.addLimitBreak(Time.deltaTime);
			}
		}

		m_ChaseCamera.UpdateFromMakeMap();

		m_ChaseCamera.UpdateGear();

		// The camera speeds up at m_CameraSpeedStep and slows down ten times faster.
		if (m_CameraSpeed != m_CameraSpeedTarget) {
			ApproximateValue(ref m_CameraSpeed, m_CameraSpeedTarget, (m_CameraSpeed < m_CameraSpeedTarget)? 
				m_CameraSpeedStep: m_CameraSpeedStep * 10.0f);
		}
		if (m_DuelBossDistanceOld != m_DuelBossDistance) {
			float step = m_DuelBossDistanceStep;
			// The boss gap closes at a fixed step of 10 while the boss has no 2D collision or is
			// escaping, instead of at m_DuelBossDistanceStep.
			if (BossNotCollision2D || (0.0f < m_BossBehaviour.EscapeLength)) {
				step = 10.0f;
			}
			ApproximateValue(ref m_DuelBossDistanceOld, m_DuelBossDistance, step);
		}

		if (m_Pause) {
			return;
		}

		// One-time camera and shadow setup on the third call. It runs only if that frame gets past
		// the pause checks above.
		if (m_updateCount == 3) {
			m_ChaseCamera.StartCamera();
			if (m_MissionGoal == Rebirth1.GM.eMissionGoal.BOSS) {
				// under rebirth
				if (!m_is1stTurn) {
					m_ChaseCamera.StartRestartCamera();
				}
			} else if ((EntryReservation == Rebirth1.Chase.eChaseEntry.MissionStart) 
			           && (GetStageParam(cChaseStageParam.eStageParamKind.START_CAMERA_MODE) > 0)) {
				m_ChaseCamera.StartStartCamera2();
			}
			JumpParamSetup();

			
			if (m_SkyBox != null) {
				cChaseShadow shadow = m_SkyBox.GetComponent<cChaseShadow>();
				shadow.m_ReferObject = GetPlayer();
				shadow.m_PosReferObject = GetPlayer();
			}

			AddEnergy(0);
		}

		if (PlayerOperationOk() && !m_raceView.isTouch) {
			// Dividing by the time scale turns scaled frame time back into roughly real time, so
			// input keeps its speed in slow motion. The WALL_ATTACK_LIMIT floor keeps the divisor
			// from reaching zero.
			m_input.Update(Time.deltaTime / Mathf.Max(Time.timeScale, WALL_ATTACK_LIMIT));
			bool slide = m_input.isSlide;
			bool jump  = m_input.isJump;
			
			if (!Rebirth1_Debug.cDebugSetting.isVirtualPad) {
				m_ChaseCamera.UpdateTap(ref jump, ref slide, Time.deltaTime);
			}

			// Input flags are latched with |=, so a press is kept until something else clears it.
			// New slide input is ignored while sliding.
			if (IsSliding()) {
			} else {
				InputSlide |= slide;
			}

			if (IsJumping()) {
				bool autoJump = false;
				// While jumping, only auto attack can request another jump, and only when the
				// enemy has HP left and at least one target is locked on.
				if (m_AutoAttack) {	// autoattack
					long enmHp = Rebirth1.GM.cBattleParam.instance.enemy.hp;
					if ((enmHp > 0) && (m_LockOnNum > 0)) {
						autoJump = true;
					}
				}
				if (autoJump) {
					InputJump = true;
				}
			} else {
				InputJump |= jump;
			}
		}
		
		float vertical = Input.GetAxis("Vertical");
		vertical /= Mathf.Max(Time.timeScale, WALL_ATTACK_LIMIT);
		
		// With the true camera disabled, all latched and analogue player input is dropped for this
		// frame.
		if (!TrueCamera.camera.enabled) {
			InputJump = false;
			InputSlide = false;
			vertical = 0.0f;
		}

		// The sub camera's pose is taken before the player and camera update, so on a clip-switch
		// frame the main camera can be held at this pose.
		Vector3 pos = SubCamera.transform.position;
		float forward = 0.0f;
		
		if (m_raceStat == eRaceStat.CLOSING) {
			StopSe_BikeWallHit();
		} else {
			forward = m_ChasePlayer.UpdatePlayerAction(vertical);
		}
		
		bool dummyCut = false;
		Quaternion quat = SubCamera.transform.rotation;
		
		m_TotalTime += Time.deltaTime;

		Rebirth1.GM.cBattleParam l_btlParam = Rebirth1.GM.cBattleParam.instance;
		// During the opening and closing, the debug invincible flag refills HP; win and loss are
		// not checked in these states.
		if ((m_raceStat == eRaceStat.OPENING) || (m_raceStat == eRaceStat.CLOSING)) {
			if (m_PlayerInvincible && (l_btlParam.player.hp < l_btlParam.player.hpMax)) {
				l_btlParam.player.hp = l_btlParam.player.hpMax;
				m_raceView.HealPlayerHp(l_btlParam.player.hp, 
										l_btlParam.player.hpMax);
			}
		} else {
			// Each goal checks in the same order: HP loss first, then its win condition, then the
			// time limit where there is one. So a frame that meets both a loss and a win counts as
			// a loss.
			switch (m_MissionGoal) {
			case Rebirth1.GM.eMissionGoal.ENEMY:
				if (l_btlParam.player.hp < 1) {
					if(m_BossAI!=null){
						m_BossAI.SaveParameter();
					}
					StartCoroutine(ASAPSceneSeq(Rebirth1.Duel.eDuelScene.Lose));
					return;
				} else if (m_EnemyGoal) {
					StopTimeWin();
					return;
				} else if (m_ChaseTime > TIME_LIMIT) {
					StartCoroutine(ASAPSceneSeq(Rebirth1.Duel.eDuelScene.Lose));
					return;
				}
				break;
			case Rebirth1.GM.eMissionGoal.BOSS:
				if (l_btlParam.player.hp < 1) {
					if(m_BossAI!=null){
						m_BossAI.SaveParameter();
					}
					StartCoroutine(ASAPSceneSeq(Rebirth1.Duel.eDuelScene.Lose));
					return;
				} else if (l_btlParam.enemy.hp <= 0) {
					StopTimeWin();
					return;
				} else if ((m_ChaseTime > TIME_LIMIT) && !Rebirth1.GM.cBattleParam.IsTutorialForce()) {
					StartCoroutine(ASAPSceneSeq(Rebirth1.Duel.eDuelScene.Lose));
					return;
				}
				break;
			case Rebirth1.GM.eMissionGoal.CONVOY:
				if (l_btlParam.player.hp < 1) {
					if(m_BossAI!=null){
						m_BossAI.SaveParameter();
					}
					StartCoroutine(ASAPSceneSeq(Rebirth1.Duel.eDuelScene.Lose));
					return;
				} else if (l_btlParam.enemy.hp <= 0) {
					// In CONVOY, the enemy's HP reaching zero is a loss, not a win.
					StartCoroutine(ChangeSceneV(Rebirth1.Duel.eDuelScene.Lose, 0.0f));
					return;
				} else if (ChaseBoss != null) {
					// The goal distance is reduced by the boss's lead over the player, scaled by
					// 0.3 like the other distances. For example, 50 to the goal with a lead of 100
					// gives 50 - 30 = 20, so no win yet.
					float a = m_DistanceToGoal - ((m_DuelBossDistanceOld + ChaseBoss.m_Z) - 
						GetPlayerZ()) * 0.3f;
					if ((l_btlParam.player.hp > 0) && (m_GoalLine > 0.0f) && (a <= 0.0f)) {
						StartCoroutine(ChangeSceneWin());
						return;
					}
				}
				break;
			case Rebirth1.GM.eMissionGoal.ARRIVAL2:
				if (l_btlParam.player.hp < 1) {
					StartCoroutine(ASAPSceneSeq(Rebirth1.Duel.eDuelScene.Lose));
					return;
				} else if ((l_btlParam.player.hp > 0) && (m_GoalLine > 0.0f) && 
				           (m_DistanceToGoal <= 0.0f)) {
					StartCoroutine(ChangeSceneWin());
					return;
				}
				break;
			case Rebirth1.GM.eMissionGoal.ARRIVAL:
				if (l_btlParam.player.hp < 1) {
					StartCoroutine(ASAPSceneSeq(Rebirth1.Duel.eDuelScene.Lose));
					return;
				} else if ((l_btlParam.player.hp > 0) && (m_GoalLine > 0.0f) && 
				           (m_DistanceToGoal <= 0.0f)) {
					StartCoroutine(ChangeSceneWin());
					return;
				}
				break;
			case Rebirth1.GM.eMissionGoal.TIMELIMIT:
				if (l_btlParam.player.hp < 1) {
					StartCoroutine(ASAPSceneSeq(Rebirth1.Duel.eDuelScene.Lose));
					return;
				} else if ((m_DistanceToGoal <= 0.0f) && (l_btlParam.player.hp > 0) && 
				           (m_GoalLine > 0.0f)) {
					StopTimeWin();
					return;
				} else if (m_ChaseTime > TIME_LIMIT) {
					StartCoroutine(ASAPSceneSeq(Rebirth1.Duel.eDuelScene.Lose));
					return;
				}
				break;
			case Rebirth1.GM.eMissionGoal.SURVIVAL:
				if (l_btlParam.player.hp < 1) {
					StartCoroutine(ASAPSceneSeq(Rebirth1.Duel.eDuelScene.Lose));
					return;
				} else if ((l_btlParam.player.hp > 0) && (m_GoalLine > 0.0f) && 
				           (m_DistanceToGoal <= 0.0f)) {
					StartCoroutine(ChangeSceneWin());
					return;
				}
				break;
			case Rebirth1.GM.eMissionGoal.COLLECT:
				Logger.info("XXX GOAL " + m_MissionGoal.ToString());
				break;
			default:
				Logger.info("XXX GOAL " + m_MissionGoal.ToString());
				break;
			}
		}

		// The score and game timers stand still during the opening and closing, which freezes the
		// time set by StopTimeWin.
		if ((m_raceStat != eRaceStat.OPENING) && (m_raceStat != eRaceStat.CLOSING)) {
			m_GameTime += Time.deltaTime;
			m_ChaseTime += Time.deltaTime;	// score timer
		}
		
		// Clip time moves at the camera speed, so speeding up the camera moves the whole road
		// animation faster.
		float deltaFrame = Time.deltaTime * m_CameraSpeed * CAMERA_SPEED;
		m_ClipTime += deltaFrame;
		float ctime = m_ClipTime;

		// While a clip plays, the frame time comes from the first enabled animation state, clamped
		// so it never goes below 0.
		if (m_CameraAnim.isPlaying) {
			foreach (AnimationState aState in m_CameraAnim.animation) {
				if (aState.enabled) {
					aState.speed = m_CameraSpeed * CAMERA_SPEED;
					ctime = aState.time;
					break;
				}
			}
			if (ctime < 0) {
				ctime = 0.0f;
			}
		} else {
			// When a clip has finished, the finished length is subtracted from the accumulated
			// clip time and the remainder carries into the next clip. For example, a time of 5.2
			// on a 5.0 clip starts the next clip at 0.2.
			m_FrameSum += m_ClipLength + Time.deltaTime;
			m_ClipTime -= m_ClipLength;
			m_ClipLengthOld = m_ClipLength;
			ctime = m_ClipTime;
			// The next clip is chosen through m_PartsIdx for the current map index, and its speed
			// is set before Play so it starts at the right rate.
			m_CameraAnim["clip" + m_PartsIdx[m_animIdx]].speed = m_CameraSpeed * CAMERA_SPEED;
			m_CameraAnim.Play("clip" + m_PartsIdx[m_animIdx]);
			foreach (AnimationState aState in m_CameraAnim.animation) {
				if (aState.enabled) {
					m_ClipLength = aState.length;
					aState.time = m_ClipTime;
					dummyCut = true;
					break;
				}
			}
			
			// The camera root jumps to the new map piece, so that piece's clip plays in its own
			// space.
			m_RootCamera.transform.position = m_Maps[m_animIdx].transform.position;
			m_RootCamera.transform.rotation = m_Maps[m_animIdx].transform.rotation;
			
			// Finds the map half the ring behind the current one and links it to the map before
			// it. With 8 maps, index 2 gives u = 6 and v = 5, and index 4 gives u = 0 with v
			// wrapping to 7.
			int t = m_Maps.Length / 2;
			int u = (((m_animIdx < t)? m_animIdx + m_Maps.Length: m_animIdx) - t);
			int v = ((u == 0)? m_Maps.Length - 1: u - 1);
			cChaseLink link = m_Maps[u].GetComponent<cChaseLink>();
			link.m_Parent = m_Maps[v];

			// clear trigger-items-enabled
			Transform parent = m_Maps[u].transform;
			for (int i=0, iLen=parent.childCount; i<iLen; i++) {
				Transform t1 = parent.transform.GetChild(i);
				cChaseID cID = t1.gameObject.GetComponent<cChaseID>();
				if (cID != null) {
					// Child IDs at or past the item list's end are skipped rather than indexed.
					if (m_Item.Count <= cID.m_ID) {
						continue;
					}
					cItemTrans enmItem = m_Item[cID.m_ID] as cItemTrans;
					switch (Rebirth1.Chase.cChaseItem.GetItemGroup(enmItem.kind)) {
					case Rebirth1.Chase.cChaseItem.eItemGroup.ENERGY:
						if (enmItem.Object != null) {
							enmItem.Object.SetActive(false);
						}
						enmItem.done = true;
						enmItem.visible = false;
						enmItem.kind = Rebirth1.Chase.cChaseItem.eItemKind.NONE;
						break;
					case Rebirth1.Chase.cChaseItem.eItemGroup.ITEMBOX:
						if (enmItem.Object != null) {
							enmItem.Object.SetActive(false);
						}
						enmItem.done = true;
						enmItem.visible = false;
						enmItem.kind = Rebirth1.Chase.cChaseItem.eItemKind.NONE;
						break;
					// Energy items and item boxes on the recycled map are hidden, marked done and
					// set to NONE. Fences are only reset to not done and not visible.
					case Rebirth1.Chase.cChaseItem.eItemGroup.FENCE:
						enmItem.done = false;
						enmItem.visible = false;
						break;
					default:
						break;
					}
				}
			}
			
			// The map index moves on only on a clip-switch frame, and CheckMapRound is called
			// right after it.
			m_animIdx++;
			CheckMapRound();
		}

		// On a clip-switch frame, everything below is placed at clip time 0 of the new clip.
		if (dummyCut) {
			ctime = 0.0f;
		}
		EnergyUpdate(ctime);

		m_Ctime = ctime;
		int mapIndex = 0, z = 0;
		float dist = 0.0f;
		int kind = GetMapKind(PLAYER_DEFAULT_Z, ctime, ref mapIndex, ref z, ref dist);

		bool doubleRoad = isDoubleCourse(kind);
		if (doubleRoad) {
			// The player may cross to the other road only on fence-layer double roads whose lanes
			// are more than 0.5 and less than 10 apart in x. Standing at x -1.8 or less eases to
			// course 1, and at 1.8 or more to course 0.
			if (kind == LAYER_HIT_FENCE) {
				cFloorInfo floorL = m_FloorInfo[kind][0][z];
				cFloorInfo floorR = m_FloorInfo[kind][1][z];
				float distL = Mathf.Abs(floorL.pos.x - floorR.pos.x);
				if ((0.5f < distL) && (distL < 10.0f)) {
					if (!m_CourseChanging) {
						float posPlayerX = GetPlayerX();
						if (posPlayerX <= -1.8f) {	// isChangeable
							StartCoroutine(ChangeCourse(1.0f));
						} else if (posPlayerX >= 1.8f) {	// isChangeable
							StartCoroutine(ChangeCourse(0.0f));
						}
					}
				}
			}
		}
		
		// The previous clip's length is added when the map index changed this frame. When the
		// index has just become 1, the time is reset to 0 instead of added.
		if (m_animIdxOld == m_animIdx) {
		} else if (m_animIdx == 1) {	// first map did not counted 
			m_MapPartsTime = 0.0f;
		} else {
			m_MapPartsTime += m_ClipLengthOld;
		}
		// Road distance is clip time times 60 plus the player's z, scaled by 0.3. For example,
		// ctime 1.5 with 10 seconds of earlier clips and z 0 gives 690, that is 207.
		float playerZ = (m_Ctime + m_MapPartsTime) * 60 + GetPlayerZ();
		m_TotalDistance = playerZ*0.3f;
		m_OdoMeter = m_TotalDistance;

		if (m_GoalLine > 0.0f) {
			// The distance to the goal is floored at 0. A goal line of 1000 with playerZ 900 gives
			// 30.
			float a = ((m_GoalLine - playerZ) * 0.3f);
			m_DistanceToGoal = (a >= 0.0f)? a: 0.0f;
			m_DistanceToGoalCopy = m_DistanceToGoal;
		}

		// add boss position
		if (ChaseBoss != null) {
			GameObject bossObj = ChaseBoss.GetObject();
			if (bossObj != null) {
				ChaseBoss.UpdateEnemy(GetPlayerX(), PLAYER_DEFAULT_Z);
			    ObjectUpdate(bossObj, ChaseBoss.GetControlObject(), ChaseBoss.m_X, ChaseBoss.m_Y, m_DuelBossDistanceOld + ChaseBoss.m_Z, ctime, m_BossCourse);
			}
			// The boss base is placed even when the boss object is gone, using the same eased gap
			// m_DuelBossDistanceOld plus the boss's own z.
			ObjectUpdate(m_BossBase, null, 0.0f, 0.0f, m_DuelBossDistanceOld + ChaseBoss.m_Z, ctime, m_BossCourse);
			m_BossBehaviour.UpdateBoss();
			if(m_MissionGoal == Rebirth1.GM.eMissionGoal.BOSS){
				m_raceView.playerLimitIsBreak = PlayerLimitIsBreak;
			}

			// add second boss position
			for (int i=1; i<ChaseBosses.Length; i++) {
				// This loop starts at index 1, so ChaseBosses[0] is not placed here. Null entries
				// and bosses without an object are skipped.
				Rebirth1.Chase.cChaseEnemy enmBoss = ChaseBosses[i];
				if (enmBoss == null) {
					continue;
				}
				GameObject subBossObj = enmBoss.GetObject();
				if (subBossObj == null) {
					continue;
				}
				enmBoss.UpdateEnemy(GetPlayerX(), PLAYER_DEFAULT_Z);
				ObjectUpdate(subBossObj, enmBoss.GetControlObject(), enmBoss.m_X, enmBoss.m_Y, m_DuelBossDistanceOld + enmBoss.m_Z, ctime, m_BossCourse);
			}
		}

		// remove a lost enemy
		for (int i=0; i<m_ChaseEnemies.Count; i++) {
			Rebirth1.Chase.cChaseEnemy enm = m_ChaseEnemies[i] as Rebirth1.Chase.cChaseEnemy;
			GameObject enmObj = enm.GetObject();
			if (enmObj == null) {
				if (enm.Targeted) {
					ChasePlayer.TappedEnemy = null;
				}
				// At most one enemy with a missing object is removed per frame. The break stops
				// the loop from using shifted indices after RemoveAt.
				m_ChaseEnemies.RemoveAt(i);
				break;
			}
		}

		// add enemy position
		for (int i=0; i<m_ChaseEnemies.Count; i++) {
			Rebirth1.Chase.cChaseEnemy enm = m_ChaseEnemies[i] as Rebirth1.Chase.cChaseEnemy;
			GameObject enmObj = enm.GetObject();
			if (enmObj == null) {
				continue;
			}
			enm.UpdateEnemy(GetPlayerX(), PLAYER_DEFAULT_Z);
			// Enemies killed by hitting a fence still run their update but are no longer moved
			// along the road.
			if (enm.m_CauseOfDeath == Rebirth1.Chase.cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE) {
				continue;
			}
			ObjectUpdate(enmObj, enm.GetControlObject(), enm.m_X, enm.m_Y, enm.m_Z, ctime, enm.m_Course);
		}

		// remove lost bullets
		int nullBullets = CountNullBullet();
		// Each pass rescans from the start and removes the first bullet with a missing object,
		// because RemoveAt shifts the later indices. It stops when the count runs out or a pass
		// finds nothing.
		while (nullBullets > 0) {
			bool removed = false;
			for (int i=0; i<m_Bullets.Count; i++) {
				Rebirth1.Chase.cChaseEnemy enmBullet = m_Bullets[i] as Rebirth1.Chase.cChaseEnemy;
				GameObject bulletObj = enmBullet.GetObject();
				if (bulletObj == null) {
					m_Bullets.RemoveAt(i);
					removed = true;
					break;
				}
			}
			if (removed) {
				nullBullets--;
			}
			if (!removed) {
				break;
			}
		}

		// add bullet position
		for (int i=0; i<m_Bullets.Count; i++) {
			Rebirth1.Chase.cChaseEnemy enmBullet = m_Bullets[i] as Rebirth1.Chase.cChaseEnemy;
			GameObject bulletObj = enmBullet.GetObject();
			if (bulletObj == null) {
				continue;
			}
			enmBullet.UpdateEnemy(GetPlayerX(), PLAYER_DEFAULT_Z);
			// Bullets with a negative enemy ID are updated but not positioned on the road here.
			if (enmBullet.m_EnemyId >= 0) {
				ObjectUpdate(bulletObj, enmBullet.GetControlObject(), enmBullet.m_X, enmBullet.m_Y, enmBullet.m_Z, ctime, enmBullet.m_Course);
			}
		}
		
		// The player's course blend is 1 while super jumping and PlayerCourse otherwise, and it is
		// forced to 0 on a single road.
		float gradateJunc = SuperJumping? 1.0f: PlayerCourse;
		if (!doubleRoad) {
			gradateJunc = 0.0f;
		}
		ObjectUpdate(GetPlayer(), null, GetPlayerX(), 0.0f, GetPlayerZ(), ctime, gradateJunc, true);
		
		m_ChasePlayer.UpdatePlayer(forward);

			// wheel
			for (int i=0; i<4; i++) {
				// The four bike bases follow the player's course blend at z offsets 0, 4, 8 and 12
				// from PLAYER_DEFAULT_Z.
				ObjectUpdate(m_BikeBase[i], null, 0.0f, 0.0f, PLAYER_DEFAULT_Z + (i * 4.0f), ctime, gradateJunc + 0.0f);
			}

		// progress display
		if (IsMissionGoalTimeOnly()) {
			// For time-only missions, progress is the share of time used. For example, 30 against
			// a divisor of 60 shows 0.5, and the value never goes past 1.
			float timeRate = Mathf.Clamp01(m_ChaseTime / Mathf.Max(TIME_LIMIT, WINNING_TIME_SCALE_START));
			m_raceView.SetPlayerLocation(timeRate);
		} else if (m_GoalLine > 0.0f) {
			if (m_MissionGoal == Rebirth1.GM.eMissionGoal.CONVOY) {
				if (ChaseBoss != null) {
					float convoyDist = m_DistanceToGoal - ((m_DuelBossDistanceOld + ChaseBoss.m_Z) - 
						GetPlayerZ()) * 0.3f;
					m_raceView.SetPlayerLocation(convoyDist, m_DistanceMax);
				}
			} else {
				m_raceView.SetPlayerLocation(m_DistanceToGoal, m_DistanceMax);
			}
			if (ChaseBoss == null) {
				m_raceView.SetBossLocation(0.0f, false);
			} else {
				// The boss marker is its share of the whole course: the distance the player has
				// covered plus the boss's scaled lead, divided by m_DistanceMax.
				float bossDist = m_DistanceMax - m_DistanceToGoal + ((m_DuelBossDistanceOld + ChaseBoss.m_Z) - 
					GetPlayerZ()) * 0.3f;
				m_raceView.SetBossLocation(bossDist / m_DistanceMax, true);
			}
		}
		
		m_NearestEnemy = SearchEnemy();

		// On a clip-switch frame, the main camera keeps the sub camera pose saved earlier in the
		// frame; otherwise it copies the sub camera's current pose.
		if (dummyCut) {
			MainCamera.transform.position = pos;
			MainCamera.transform.rotation = quat;
		} else {
			MainCamera.transform.position = SubCamera.transform.position;
			MainCamera.transform.rotation = SubCamera.transform.rotation;
		}
		m_ChaseCamera.AddCameraX();
	}

	private void LateUpdate()
	{
		// The boss late update and the hit clears run after this frame's Update has finished.
		if (m_BossBehaviour != null) {
			m_BossBehaviour.LateUpdateBoss();
		}

		ClearItemPlayerHit();
		ClearEnemyPlayerHit();
		ClearEnemyPlayerWepHit();
		ClearEnemyFenceHit();
		ClearEnemyEnemyHit();
		ClearBossFenceHit();
	}

	private void Awake()
	{
		// The two debug flags are read once here, so changing them later has no effect on this
		// stage.
		m_PlayerInvincible = Rebirth1_Debug.cDebugSetting.isChasePlayerInvincible;
		m_GameTimeStop = Rebirth1_Debug.cDebugSetting.isChaseTimeStop;
		m_btlParam = Rebirth1.GM.cBattleParam.instance;
		m_btlPlayer = m_btlParam.player;
		m_btlEnemy = m_btlParam.enemy;

		// Without a MapRoot object, the input object and the preloads below are skipped.
		GameObject damageNum = GameObject.Find("MapRoot");
		if (damageNum == null) { // error
			Logger.info("============= NUll Awake =============");
			return;
		}

		Logger.info ("============= cMakeMap Awake =============");
		float tStart = Time.realtimeSinceStartup;
		// Only the input creation and the two preloads are timed; the time in seconds goes to the
		// log.
		m_input = new Rebirth1.Chase.cChaseInput();
		cChaseCamera.preload();
		Rebirth1.Chase.cChaseEnemy.preloadCommon();
		float tEnd = Time.realtimeSinceStartup;
		Logger.info ("========== Awake time " + (tEnd - tStart));
	}
}
