/*
 * Builds a chase stage when the component starts. It loads mission, stage, enemy entry, boss AI,
 * course and stage-parameter data from serialized byte assets into static fields, or takes the
 * course from master data. It then instantiates the skybox, settings, player bike, a ring of road
 * parts chained end joint to start joint, and the boss. The read methods switch on
 * cMissionStartBridge.s_ReadMethod and depend on order: the mission binary names the stages, and
 * the stage binary names the entry, boss AI, course and parameter files. Start2 then picks where
 * the camera animation resumes and sets up distance, tunnel and HUD state from that point.
 */
using UnityEngine;
using System;
using Rebirth1;
using Rebirth1.Chase;
using Rebirth1.Sys;
using Rebirth1.Map;
using Rebirth1.GM;
using Rebirth1_Debug;

public partial class cMakeMap : MonoBehaviour
{
	/// <summary>
	/// Runs the whole setup in one pass. The read calls must come before FloorSetup and the road
	/// loop, because m_CourseBinary decides which parts exist and how many are placed. m_animIdx
	/// must be settled before the ring layout and the camera placement near the end.
	/// </summary>
	void Start2(){
		// Enemy serial numbering restarts at 1 for every stage setup.
		cChaseEnemy.m_SerialID = 1;
		m_LockOnNums = new int[2];
		m_LockOnNums[0] = 0;		m_LockOnNums[1] = 0;
		m_LockOnFly = new int[2];
		m_LockOnFly[0] = 0;		m_LockOnFly[1] = 0;
		m_MapPartsTime = 0.0f;
		if(cPlayerWealth.Instance.CurrentBike!=null){
			// An id already set through m_SetBike is kept; otherwise the player's current bike
			// supplies it.
			if(!m_SetBike){
				m_BikeID = cPlayerWealth.Instance.CurrentBike.getID();
			}
		}
		SetupName();
		cChaseBike.preload(m_BikeID);	
		cChaseSe.m_MakeMap = this;
		cChaseVoice.m_MakeMap = this;
		m_AudioClip = this.gameObject.GetComponentInChildren<cChaseAudioClip>();
		m_ChaseCamera = (cChaseCamera)(gameObject.GetComponent(typeof(cChaseCamera)));
		m_ChaseCamera.mm = this;
		// Start timestamp for the load-time log written at the end of Start2.
		float time = Time.realtimeSinceStartup;
		//////////////// skybox
		GameObject skyboxObj = (GameObject)cResources.Load(CHASE+m_MapPath+"skybox.prefab",typeof(GameObject));
		if(skyboxObj!=null){
			m_SkyBox = GameObject.Instantiate(skyboxObj,skyboxObj.transform.position,skyboxObj.transform.rotation) as GameObject;
			if(m_SkyBox){
				m_SkyBox.transform.parent = transform;
				m_SkyBox.name = "skybox";
			}

		}
		//////////////// setting
		GameObject settingObj = (GameObject)cResources.Load(CHASE+m_MapPath+"setting.prefab",typeof(GameObject));
		if(settingObj!=null){
			m_SettingObj = GameObject.Instantiate(settingObj,Vector3.zero,Quaternion.identity) as GameObject;
			if(m_SettingObj!=null){
				m_SettingObj.transform.parent = transform;
				m_SettingObj.name = "setting";
				Transform tr = m_SettingObj.transform;
				int tn = tr.childCount;
				m_SettingSeObj = null;
				// Only direct children of the setting object are searched, and only the first one
				// named "se" gets an audio clip component.
				for(int ti=0;ti<tn;ti++){
					Transform tr2 = tr.GetChild(ti);
					if(tr2.name=="se"){
						m_SettingSeObj = tr2.gameObject;
						m_SettingAC = m_SettingSeObj.AddComponent<cChaseAudioClip>();
						m_SettingAC.m_ReferAudioObj = m_SettingSeObj;
						break;
					}
				}
			}
		}
		// turnIdx is zero-based and later decides between a fresh start, a resume and a continue;
		// the one-based stage from cBattleParam is turned into an index and clamped at 0.
		int turnIdx = readMission(this.gameObject);
		int stageIdx = cBattleParam.GetStage()-1;
		if(stageIdx < 0){
			stageIdx = 0;
		}
		readStage(stageIdx);
		readEntry();
		readBossAI();
		readCourse();
		//--------------------------
		bool[] ft = new bool[26];
		for(int fi=0;fi<26;fi++){
			ft[fi] = false;
		}
		for(int fi=0;m_CourseBinary!=null && fi<m_CourseBinary.m_PartsIdx.Length;fi++){
			ft[(int)m_CourseBinary.m_PartsIdx[fi]] = true;
		}
		for(int fi=0;fi<26;fi++){
			if(ft[fi]){
				Logger.info("MAP:"+fi.ToString());
			}
		}
		FloorSetup(ft);
		readStageParam(this.gameObject);
		float tlimit = GetStageParam(cChaseStageParam.eStageParamKind.STAGE_TIME_LIMIT);
		// Only a stage limit above 1.0 replaces TIME_LIMIT; values of 1.0 or less keep the current
		// one.
		if(tlimit > 1.0f){
			TIME_LIMIT = tlimit;
		}
		UpdateSpeedRate();
		m_CameraGUI3d = GameObject.Find("CameraGUI3D");
		//////////////
		m_EnergyNum = cBattleParam.instance.player.energy;
		cPauseManager.enable = true;
		m_raceView = null;
		setupRaceView();

		// With the debug entry flag set, the opening sequence is skipped and the race state is set
		// at once.
		if(!cDebugSetting.isEntryChase){
			StartCoroutine(OpeningSeq());
		}else{
			setRaceStat();
		}
		m_Collision2DObj = GameObject.Find("Collision2D");
		// The player is added as a cChaseBike and used through cChasePlayer. The static
		// m_ChasePlayer is assigned before basePreload and Init, so both can reach the new
		// instance.
		m_ChasePlayer = (cChasePlayer)this.gameObject.AddComponent(typeof(cChaseBike));
		m_ChasePlayer.m_Ill = this.gameObject.AddComponent<mbChaseIll>();
		m_ChasePlayer.m_Buff = this.gameObject.AddComponent<mbChaseBuff>();
		cChasePlayer.m_ChasePlayer = m_ChasePlayer;
		cChasePlayer.basePreload();
		m_ChasePlayer.Init(this.gameObject);
		m_ChasePlayer.EntryPlayer(this.transform);
		m_ChasePlayer.m_input = m_input;
		// The heal total is reset only on the first turn, so later turns carry it over.
		if(m_is1stTurn){
			m_ChasePlayer.HealSum = 0;
		}
		for(int i=0;i<4;i++){
			m_BikeBase[i] = new GameObject();
			m_BikeBase[i].transform.parent = this.transform;
			m_BikeBase[i].name = "BikeBase"+i.ToString();
		}
		m_ChasePlayer.setSkill(cBattleParam.bikeSkillFlag);
		m_ChasePlayer.setHandling(cBattleParam.bikeHandling);
		m_ChasePlayer.setAccel(cBattleParam.bikeAccel);
		//////////////
		m_RootCamera.SetActive(true);
		m_ChaseCamera.Start2();
		WallHitCameraCount = 0.0f;		DamageCameraCountW = 0.0f;
		int partsIdx;
		int partsSum = 0;
		// pobgOn marks that the previous part took the reserved last background, so the next part
		// gets no background at all.
		int pobgOn = 0;
		GameObject parts;
		float pobgOff = 0.0f;
		pobgOff = GetStageParam(cChaseStageParam.eStageParamKind.MID_BG_OFF);
		// Without a course, MAP_PARTS_NUM parts are drawn at random from ids 0 to 4 and the arrays
		// are not reallocated. With a course, one part is placed per course entry and the arrays
		// are sized to match.
		if(m_CourseBinary == null){
			m_MapPartsNum = MAP_PARTS_NUM;
		}else{
			m_MapPartsNum = m_CourseBinary.m_PartsIdx.Length;
			m_Maps = new GameObject[m_MapPartsNum];
			m_PartsIdx = new int[m_MapPartsNum];
			m_MapFrameSum = new int[m_MapPartsNum];
		}
		for(int i=0;i<m_MapPartsNum;i++){
			if(m_CourseBinary!=null){
				partsIdx = (int)m_CourseBinary.m_PartsIdx[i%m_CourseBinary.m_PartsIdx.Length];
			}else{
				partsIdx = UnityEngine.Random.Range(0,5);
			}
			// An id with no prefab falls back to part 0. If part 0 is missing too, the loop stops
			// and later slots stay empty.
			if(m_Parts[partsIdx] == null){
				partsIdx = 0;
			}
			m_PartsIdx[i] = partsIdx;
			parts = m_Parts[partsIdx];
			if(parts==null){
				break;
			}
			m_Maps[i] = GameObject.Instantiate(parts,parts.transform.position,parts.transform.rotation) as GameObject;   
			m_Maps[i].name = "road"+i.ToString();
			m_Maps[i].transform.parent = this.transform;
			m_Maps[i].AddComponent(typeof(cChaseLink));
			if(pobgOn>0){
				pobgOn = 0;
			}else{
				// For part 0, the last middle background is reserved. It is used when the next
				// course part is TUNNEL_START00, or, without a course, on a 2-in-7 roll, since
				// Range(0,7) yields 0 to 6. Otherwise Range(0,imax-1) picks from the others. With
				// imax 4, normal picks are 0 to 2 and 3 is reserved. Other parts may use any
				// entry.
				int bgi = 0;
				int imax = m_MiddleBG[partsIdx].Length;
				if(partsIdx==0){
					if(m_CourseBinary!=null){
						if(i<m_MapPartsNum-1 && (int)m_CourseBinary.m_PartsIdx[i+1]==(int)cChaseMapPartsID.eMAPID.TUNNEL_START00){
							pobgOn = 1;
							bgi = imax-1;
						}else{
							bgi = UnityEngine.Random.Range(0,imax-1);
						}
					}else{
						if(UnityEngine.Random.Range(0,7)<2){
							pobgOn = 1;
							bgi = imax-1;
						}else{
							bgi = UnityEngine.Random.Range(0,imax-1);
						}
					}
				}else{
					bgi = UnityEngine.Random.Range(0,imax);
				}
				// A nonzero MID_BG_OFF stage parameter suppresses the background instance, but the
				// pobgOn skip still advances.
				if(pobgOff == 0.0f){
					GameObject originBg = m_MiddleBG[partsIdx][bgi];
					if(originBg!=null){
						GameObject bg = GameObject.Instantiate(originBg,originBg.transform.position,originBg.transform.rotation) as GameObject;
						bg.transform.parent = m_Maps[i].transform;
						bg.SetActive(true);
					}
				}
			}
			// Makes renderers visible on every descendant except names starting with Camera, floor
			// or joint, and records this part's joint_start_00 for chaining.
			Transform[] ts = m_Maps[i].GetComponentsInChildren<Transform>();
			Transform joint = null;
			foreach(var t in ts){
				if(t.name.Length>=6 && t.name.Substring(0,6) == "Camera"){
					continue;
				}
				if(t.name.Length>=5 && t.name.Substring(0,5) == "floor"){
					continue;
				}
				if(t.name.Length>=5 && t.name.Substring(0,5) == "joint"){
					if(t.name == "joint_start_00"){
						joint = t;
					}
				}else{
					Renderer rd = t.gameObject.renderer;
					if(rd!=null){
						rd.enabled = true;
					}
				}
			}
			// This first chaining uses the placement order. The ring is laid out again below
			// around the resume point.
			if(i>0){
				Transform[] ts2 = m_Maps[i-1].GetComponentsInChildren<Transform>();
				Transform endJoint = null;
				foreach(var t in ts2){
					if(t.name == "joint_end_00"){	
						endJoint = t;
						break;
					}
				}
				if(endJoint!=null && joint!=null){
					joint.parent = endJoint;
					m_Maps[i].transform.parent = joint;
					joint.localPosition = new Vector3(0,0,0);
					joint.localRotation = Quaternion.identity;
					joint.localScale = Vector3.one;
					joint.localRotation = Quaternion.identity;
					m_Maps[i].transform.parent = this.transform;
					joint.parent = m_Maps[i].transform;
				}
			}
			// m_MapFrameSum[i] is the floor frame count before part i. For example, floor rows of
			// length 11 and 21 give 0, 10, 30, because each part adds its length minus one.
			m_MapFrameSum[i] = partsSum;
			partsSum += m_FloorInfo[partsIdx][0].Length-1;
		}
		EnergyNumUpdate(null);
		m_CameraSpeed = m_CameraSpeedTarget;
		m_ClipTime = 0.0f;
		/// Boss ///
		ChaseBoss = cChaseEnemy.CreateBoss(m_BossKind,this.gameObject);
		if(ChaseBoss!=null){
			m_DuelBossDistanceOld = m_DuelBossDistance;
			ChaseBoss.EntryEnemy(this.transform,m_BossKind,2,false,0,0);
			GameObject bossObj = ChaseBoss.GetObject();
			if(bossObj!=null){
				m_BossBehaviour = bossObj.GetComponentInChildren<cBossBehaviour>();
				m_BossBehaviour.SetMakeMap(this);
			}
			m_BossBase = new GameObject();
			m_BossBase.transform.parent = this.transform;
			m_BossBase.name = "BossBase";
			// An AI component already on this object is reused rather than duplicated.
			m_BossAI = this.gameObject.GetComponent<mbChaseBossAI>();
			if(m_BossAI==null){
				m_BossAI = this.gameObject.AddComponent<mbChaseBossAI>();
			}
			m_BossAI.Setup();
		}
		/// -Boss ///
		EnergySetup();

		// oldf is the offset into the current part's camera clip used when resuming mid-part.
		float oldf = 0.0f;
		// On a continue after HP 0, the saved remaining distance is turned back into a track
		// position. Dividing by 0.3 gives z, PLAYER_DEFAULT_Z and 5 are subtracted, and dividing
		// by 60 gives seconds of camera animation. The clips are then walked to find the part
		// containing that time. For clips of 2.0 and 3.0 and tnow 3.5, part 1 is chosen with oldf
		// 1.5. A tnow of 0 or less matches nothing, so m_animIdx is left unchanged.
		if(EntryReservation==eChaseEntry.Continue_HP0){
			Logger.info("CONTINUE START "+m_animIdx.ToString()+" "+turnIdx.ToString());
			switch(m_MissionGoal){
			case eMissionGoal.CONVOY:
			case eMissionGoal.ARRIVAL2:
			case eMissionGoal.ARRIVAL:		case eMissionGoal.TIMELIMIT:		case eMissionGoal.SURVIVAL:
				float tnow = m_GoalLine - m_DistanceToGoalCopy/0.3f - PLAYER_DEFAULT_Z - 5.0f;
				tnow = tnow/60.0f;
				float tsum = 0.0f;
				for(int buf=0;buf<m_PartsIdx.Length;buf++){
					float t = m_CameraAnim["clip"+m_PartsIdx[buf].ToString()].length;
					if(tsum < tnow && tsum+t>= tnow){
						m_animIdx = buf;
						oldf = tnow-tsum;
						break;
					}
					tsum += t;
				}
				break;
			}
			if(m_MissionGoal == eMissionGoal.CONVOY && m_BossBehaviour!=null){
				m_BossBehaviour.HealSum = 0;
			}
			cChasePlayer.ResetIll();
			m_ChasePlayer.HealSum = 0;
			m_CheckPoint = 0;
			m_PlayerMapIdx = 0;
			m_ChaseTime = 0;
		}else if(turnIdx==0){
			// On the first turn the course starts at part 0. Boss ill parameters are created once
			// as 5 rows of LAYER_MDL_ENEMY zeros and kept if they already exist.
			m_animIdx = 0;
			m_CheckPoint = 0;
			m_PlayerMapIdx = 0;
			if(m_MissionGoal == eMissionGoal.BOSS && m_BossIllParams==null){
				m_BossIllParams = new float[5][];
				for(int i=0;i<5;i++){
					m_BossIllParams[i] = new float[LAYER_MDL_ENEMY];
					for(int j=0;j<LAYER_MDL_ENEMY;j++){
						m_BossIllParams[i][j] = 0.0f;
					}
				}
			}
		}else{
			// On later turns the restart point moves back four parts, wrapping around. With 10
			// maps, index 2 becomes 8.
			m_animIdx -= 4;
			if(m_animIdx < 0){
				m_animIdx += m_Maps.Length;
			}
			m_PlayerMapIdx = 0;
		}
		m_updateCount = 0;
		m_Pause = false;
		m_CurrentAnim = null;
		m_FrameSum = 0.0f;
		// The template parts and backgrounds are hidden once their copies exist, so only the
		// placed instances are visible.
		for(int i=0;i<26;i++){
			if(m_Parts[i]==null){
				continue;	
			}
			m_Parts[i].SetActive(false);
			if(m_MiddleBG[i]!=null){
				for(int j=0;j<m_MiddleBG[i].Length;j++){
					if(m_MiddleBG[i][j]!=null){
						m_MiddleBG[i][j].SetActive(false);
					}
				}
			}
		}
		m_GuiRootObj = GameObject.Find("GuiRoot");
	
		// The current part's clip plays at m_CameraSpeed*CAMERA_SPEED. On a resume, the first
		// enabled state is moved to oldf and the clip clocks follow.
		m_ClipLength = m_CameraAnim["clip"+m_PartsIdx[m_animIdx].ToString()].length;
		m_ClipLengthOld = m_ClipLength;
		m_CameraAnim["clip"+m_PartsIdx[m_animIdx].ToString()].speed = m_CameraSpeed*CAMERA_SPEED;
		m_CameraAnim.Play("clip"+m_PartsIdx[m_animIdx].ToString());
		if(oldf>0.0f){
			foreach(AnimationState s in m_CameraAnim.animation){
				if(s.enabled){
					s.time = oldf;
					break;
				}
			}
			m_ClipTime = m_Ctime = oldf;
		}
		// The entry reservation chooses the opening move. A player attack starts the boss rolling.
		// An enemy attack starts the player rolling, counts a deathblow, fires the restart
		// animation trigger and plays the crash sound.
		switch(EntryReservation){
		case eChaseEntry.MissionStart:
			break;
		case eChaseEntry.PlayerAttack:
			StartCoroutine(BossRolling());
			break;
		case eChaseEntry.EnemyAttack:
			StartCoroutine(PlayerRolling());
			m_btlParam.deathblowCount++;
			Animator[] ans = GetPlayer().GetComponentsInChildren<Animator>();
			foreach(Animator a in ans){
				a.SetTrigger("Chase_Restart_Player");
			}
			cChaseSe.PlaySlot(GetBikeAC(eACIDbike.SE_BIKE_CRASH),false);
			break;
		}
		//読み込んだcourseから必要な情報のみ抽出いまは合計フレームだけ
		{
			// Total course length in frames, taking 60 frames per second of camera clip.
			m_FrameSumAll = 0.0f;
			for(int i=0;i<m_Maps.Length;i++){
				m_FrameSumAll += m_CameraAnim["clip"+m_PartsIdx[i].ToString()].length;
			}
			m_FrameSumAll *= 60.0f;
		}
		{
			// m_ItemIdx becomes the first item whose mapIdx is not before the current part; if
			// none qualifies, it keeps its previous value.
			int ct = m_Item.Count;
			for(int i=0;i<ct;i++){
				cItemTrans item = m_Item[i] as cItemTrans;
				if(item.mapIdx <  m_animIdx){
					continue;
				}else{
					m_ItemIdx = i;
					break;
				}
			}
		}
		// m_FrameSum is the clip time in seconds of all parts before the current one.
		for(int i=0;i<m_animIdx;i++){
			m_FrameSum += m_CameraAnim["clip"+m_PartsIdx[i].ToString()].length;
		}
		// The ring starts half a ring minus one part behind the current part, so the current part
		// sits near the middle. With 10 maps and m_animIdx 3, x is -1, wrapped to 9, giving the
		// order 9, 0, 1 … 8. Part 9 sits at the origin and part 3 is placed fifth.
		int x = m_animIdx-(m_Maps.Length/2-1);
		if(x<0){	x += m_Maps.Length;	}
		for(int i=0;i<m_Maps.Length;i++){
			int j = x+i;
			if(j>=m_Maps.Length){j-=m_Maps.Length;}
			if(i==0){
				m_Maps[j].transform.localPosition = Vector3.zero;
				m_Maps[j].transform.localRotation = Quaternion.identity;
				m_Maps[j].transform.localScale = Vector3.one;
			}else{
				int k = j-1;	if(k<0){	k += m_Maps.Length;	}
				Transform endJoint = null;
				Transform joint = null;
				Transform[] ts2 = m_Maps[k].GetComponentsInChildren<Transform>();
				foreach(var t in ts2){
					if(t.name == "joint_end_00"){	
						endJoint = t;
						break;
					}
				}
				Transform[] ts = m_Maps[j].GetComponentsInChildren<Transform>();
				foreach(var t in ts){
					if(t.name == "joint_start_00"){	
						joint = t;
						break;
					}
				}
				// Parenting this part's start joint to the previous part's end joint and zeroing
				// it snaps the part onto the end. The part is then reparented under this object
				// and the joint is put back under the part, so the placed pose stays without
				// leaving a nested hierarchy. When either joint is missing, the part keeps its position.
				if(endJoint!=null && joint!=null){
					joint.parent = endJoint;
					m_Maps[j].transform.parent = joint;
					joint.localPosition = Vector3.zero;
					joint.localRotation = Quaternion.identity;
					joint.localScale = Vector3.one;
					m_Maps[j].transform.parent = this.transform;
					joint.parent = m_Maps[j].transform;
				}
			}
		}
		// The camera root takes the current part's pose, then m_animIdx moves on to the next part
		// before the round check.
		m_RootCamera.transform.position = m_Maps[m_animIdx].transform.position;
		m_RootCamera.transform.rotation = m_Maps[m_animIdx].transform.rotation;
		m_animIdx++;
		CheckMapRound();
		/////
		if(m_MissionGoal == eMissionGoal.CONVOY){
			m_raceView.ChangeProgressIconBoss2Guest();
		}else{
			m_raceView.SetBossLocation(0,false);
		}
		// When resuming past the first part, the distance to the goal is recomputed. z is
		// (m_Ctime+m_MapPartsTime)*60+PLAYER_DEFAULT_Z and the distance is (m_GoalLine-z)*0.3,
		// held at 0 once past the goal. This reverses the conversion used for the continue.
		if(m_animIdx>1){
			m_MapPartsTime = m_FrameSum;
			if(m_GoalLine > 0.0f){
				float nowz = (m_Ctime+m_MapPartsTime)*60.0f + PLAYER_DEFAULT_Z;
				float goaly = (m_GoalLine-nowz)* 0.3f;
				m_DistanceToGoal = (goaly >= 0)? goaly : 0;
			}
		}
		int mapNo = 0;
		int frameNo = 0;
		float frameRate = 0.0f;
		// The tunnel state is sampled at the player's default z on the starting clip time.
		int mapKind = GetMapKind(PLAYER_DEFAULT_Z,m_Ctime,ref mapNo,ref frameNo,ref frameRate);
		if(isInTunnel(mapKind)){
			TunnelSwitch(true);
		}else{
			TunnelSwitch(false);
		}
		if(!m_CircuitCource){
			cRaidAnnounceMessage.CreateRaidAnnounce(this);
		}
		SetLimitGauge();
		float timef = Time.realtimeSinceStartup;
		Logger.info("========== Start time "+ (timef-time));
	}
	/// <summary>
	/// The MasterDB route reads stage parameters first and reports turn 0; any other read method
	/// also returns 0.
	/// </summary>
	public static int readMission(GameObject go){
		switch(cMissionStartBridge.s_ReadMethod){
		case cMissionStartBridge.eReadMethod.Local:
			return readMissionFromLocal();
		case cMissionStartBridge.eReadMethod.MasterDB:
			readStageParamFromMasterDB(go);
			return readMissionFromMasterDB();
		}
		return 0;
	}
	private static int readMissionFromLocal(){
		// Converts the one-based turn to zero-based and clamps it at 0. The mission binary is
		// cached in a static field, so later calls only recompute the turn.
		int turnIdx = cBattleParam.GetTurn()-1;
		if(turnIdx<0){
			turnIdx = 0;
		}
		if(m_MissionBinary==null){
			TextAsset txt = (TextAsset)cResources.Load("Assets/ABResources/Chase/MapParts/Road/Mission/"+m_MissionName+".bytes");
			if(txt==null){
				Logger.info("========= mission tables null");
			}else{
				m_MissionBinary = cSerializeUtil.Load(txt.bytes,false) as cChaseMissionBinary;
				Logger.info("readMission:"+m_MissionName);
			}
		}
		return turnIdx;
	}
	private static int readMissionFromMasterDB(){
		return 0;
	}
	public static void readStage(int idx){
		switch(cMissionStartBridge.s_ReadMethod){
		case cMissionStartBridge.eReadMethod.Local:
			readStageFromLocal(idx);
			break;
		case cMissionStartBridge.eReadMethod.MasterDB:
			readStageFromMasterDB(idx);
			break;
		}
	}
	private static void readStageFromLocal(int idx){
		// The stage loads only once and only after a mission exists. Its index is clamped to the
		// mission's stage list, so idx 5 with 3 names reads the last one.
		if(m_StageBinary==null && m_MissionBinary!=null){
			idx = Mathf.Clamp(idx,0,m_MissionBinary.m_StageNames.Length-1);
			string stgname = m_MissionBinary.m_StageNames[idx];
			TextAsset txt = (TextAsset)cResources.Load("Assets/ABResources/Chase/MapParts/Road/Stage/"+stgname+".bytes");
			if(txt==null){
				Logger.info("========= mission tables null");
			}else{
				m_StageBinary = cSerializeUtil.Load(txt.bytes,false) as cChaseStageBinary;
				Logger.info("readStage:"+stgname);
			}
		}
	}
	private static void readStageFromMasterDB(int idx){
	}
	public static void readEntry(){
		switch(cMissionStartBridge.s_ReadMethod){
		case cMissionStartBridge.eReadMethod.Local:
			readEntryFromLocal();
			break;
		case cMissionStartBridge.eReadMethod.MasterDB:
			readEntryFromMasterDB();
			break;
		}
	}
	private static void readEntryFromLocal(){
		//ファイル読み込み
		cChaseMapEntryBinary entry = null;
		// The stage's first entry name replaces the default, and its first boss AI name, if
		// present, becomes m_DefaultBossAI for readBossAI.
		string enename = m_DefaultEntryName;
		if(m_StageBinary!=null){
			enename = m_StageBinary.m_EntryNames[0];
			if(m_StageBinary.m_BossaiNames!=null && m_StageBinary.m_BossaiNames.Length>0){
				m_DefaultBossAI = m_StageBinary.m_BossaiNames[0];
			}
		}
		{
			// An empty entry name uses the built-in normal lineup, with the first item of lineup 1 as the boss
			// kind.
			if(enename == string.Empty){
				cChaseItem wk = cChaseItem.GetData(cChaseItem.eEntryKind.NORMAL,1,0);
				m_BossKind = wk.m_ItemKind;
				cChaseItem.VersionUp(ref cChaseItem._data[1]);
			}else{
				TextAsset txt = (TextAsset)cResources.Load("Assets/ABResources/Chase/MapParts/Road/Entry/"+enename+".bytes");
				if(txt==null){
					Logger.info("========= entry null ========");
				}else{
					entry = cSerializeUtil.Load(txt.bytes,false) as cChaseMapEntryBinary;
					// Lineup 1 is rebuilt from the file. Boss or escort appearance rows become
					// NONE placeholders and set m_BossKind, so the last such row wins. Enum.Parse
					// throws on an item name the enum lacks.
					cChaseItem._data[1] = new cChaseItem[entry.m_Data.Length];
					for(int i=0;i<entry.m_Data.Length;i++){
						cChaseItem.eItemKind t = (cChaseItem.eItemKind)Enum.Parse(typeof(cChaseItem.eItemKind),entry.m_Data[i].m_ItemKind);
						t = cChaseItem.GetItemKind(t);
						cChaseItem.eItemGroup group = cChaseItem.GetItemGroup(t);
						if(group==cChaseItem.eItemGroup.BOSS_APPEAR || group==cChaseItem.eItemGroup.ESCORT_APPEAR){
							cChaseItem._data[1][i] = new cChaseItem(cChaseItem.eItemKind.NONE,2,0,0,0);
							m_BossKind = t;
						}else{
							cChaseItem._data[1][i] = new cChaseItem(t,entry.m_Data[i].m_X,entry.m_Data[i].m_Z,entry.m_Data[i].m_Delay,entry.m_Data[i].m_Target);
						}
					}
				}
			}
		}
		// The raid flag follows the final boss kind from either branch.
		m_RaidBoss = cChaseItem.IsRaidBoss(cChaseItem.GetBossId(m_BossKind));
	}
	private static void readEntryFromMasterDB(){
	}
	private void readBossAI(){
		switch(cMissionStartBridge.s_ReadMethod){
		case cMissionStartBridge.eReadMethod.Local:
			readBossAIFromLocal();
			break;
		case cMissionStartBridge.eReadMethod.MasterDB:
			break;
		}
	}
	private void readBossAIFromLocal(){
		//ファイル読み込み
		string name = m_DefaultBossAI;
		// An empty AI name leaves the current boss entry table untouched; a loaded file replaces
		// the whole table.
		if(name == string.Empty){
			return;
		}
		TextAsset txt = (TextAsset)cResources.Load("Assets/ABResources/Chase/MapParts/Road/BossAI/"+name+".bytes");
		if(txt==null){
			Logger.info("========= entry null ========");
		}else{
			cChaseBossEntryBinary tmpData = cSerializeUtil.Load(txt.bytes,false) as cChaseBossEntryBinary;
			cChaseBossEntry._data = new cChaseBossEntry[tmpData.m_Data.Length];
			for(int i=0;i<tmpData.m_Data.Length;i++){
				cChaseBossEntry._data[i] = new cChaseBossEntry(tmpData.m_Data[i]);
			}
		}
	}
	private void readCourse(){
		switch(cMissionStartBridge.s_ReadMethod){
		case cMissionStartBridge.eReadMethod.Local:
			readCourseFromLocal();
			break;
		case cMissionStartBridge.eReadMethod.MasterDB:
			readCourseFromMasterDB();
			break;
		}
	}
	private void readCourseFromLocal(){
		//ファイル読み込み
		string name = m_DefaultMapName;
		// The stage's first map name overrides m_DefaultMapName when a stage is loaded.
		if(m_StageBinary!=null){
			name = m_StageBinary.m_MapNames[0];
		}
		TextAsset txt = (TextAsset)cResources.Load("Assets/ABResources/Chase/MapParts/Road/Course/"+name+".bytes");
		if(txt==null){
			Logger.info("========= course null =========");
		}else{
			m_CourseBinary = cSerializeUtil.Load(txt.bytes,false) as cChaseMapCourseBinary;
		}
	}
	private void readCourseFromMasterDB(){
		// Each CourseGroup unit value is cast directly to a map part id, in list order.
		int num = UniqueComponent<gv>.Instance.MissionData.CourseGroup.Count;
		m_CourseBinary = new cChaseMapCourseBinary();
		m_CourseBinary.m_PartsIdx = new cChaseMapPartsID.eMAPID[num];
		for(int i=0;i<num;i++){
			m_CourseBinary.m_PartsIdx[i] = (cChaseMapPartsID.eMAPID)UniqueComponent<gv>.Instance.MissionData.CourseGroup[i].Unit;
		}
	}
	public static void readStageParam(GameObject go){
		switch(cMissionStartBridge.s_ReadMethod){
		case cMissionStartBridge.eReadMethod.Local:
			readStageParamFromLocal(go);
			break;
		case cMissionStartBridge.eReadMethod.MasterDB:
			break;
		}
	}
	/// <summary>
	/// Loads a named parameter file through a temporary stage binary, then sets m_StageBinary to
	/// null, dropping any stage loaded before. This only loads when the read method is Local.
	/// </summary>
	public static void readStageParam(GameObject go,string fileName){
		m_StageBinary = new cChaseStageBinary();
		m_StageBinary.m_StageParam = fileName;
		readStageParam(go);
		m_StageBinary = null;
	}
	private static void readStageParamFromLocal(GameObject go){
		Logger.info("========= Load mission =========");
		string paramName = (m_StageBinary==null)? m_DefaultStageParam : m_StageBinary.m_StageParam;
		TextAsset txt = (TextAsset)cResources.Load("Assets/ABResources/Chase/MapParts/Road/StageParam/"+paramName+".bytes");
		if(txt==null){
			Logger.info("========= mission null ========= "+paramName);
		}else{
			cChaseStageParamsBinary t = cSerializeUtil.Load(txt.bytes,false) as cChaseStageParamsBinary;
			Logger.info("mission "+paramName + " size "+t.m_Size);
			// Data from earlier parameters is cleared before a new cChaseStageParams component is
			// added to go and filled from the binary.
			if(m_StageParam != null){
				for(int i=0;i<m_StageParam.m_Data.Length;i++){
					m_StageParam.m_Data[i] = null;
				}
				m_StageParam.m_Data = null;
				m_StageParam = null;
			}
			m_StageParam = (cChaseStageParams)(go.AddComponent(typeof(cChaseStageParams)));
			m_StageParam.import(t);
		}
	}
}
