/*
 * Builds a frame-ordered list of item, gimmick, enemy and boss entries when the map is set up,
 * then triggers those entries as the player's frame count reaches them. EnergySetup walks the map
 * parts in steps of ITEM_INTERVAL frames and matches each step to a Z index in the cChaseItem
 * data. For each entry it appends a cItemTrans to m_Item, whose `sum` is the frame counted from
 * the start of the course. EnergyUpdate then moves several cursors over m_Item to re-show objects,
 * swap energy visuals, and (through EnergyUpdateSub) spawn enemies or send boss actions.
 * GetMapKind turns a time and a frame offset into a map part and a frame within it, which
 * CalcObjectTrans and CalcFloor use to interpolate floor positions and rotations.
 */
using UnityEngine;
using Rebirth1.Chase;

public partial class cMakeMap : MonoBehaviour
{
	/// <summary>
	/// Must run before EnergyUpdate because it fills m_Item and resets the cursors, timers and goal
	/// distance. startZ goes up by one for each ITEM_INTERVAL frames. When startZ passes endZ, the
	/// data wraps back to Z 0 and `loop` counts the repeat, so a long map reuses the same entry
	/// data.
	/// </summary>
	void EnergySetup()
	{
		m_EntryEnemy =gameObject.GetComponent<mbChaseEnemyEntry>();
		if (m_EntryEnemy == null) {
			m_EntryEnemy = gameObject.AddComponent<mbChaseEnemyEntry>();
		}
		// Any read method other than Local or MasterDB leaves the entry component without a Setup
		// call.
		switch( cMissionStartBridge.s_ReadMethod ){
		case cMissionStartBridge.eReadMethod.Local: m_EntryEnemy.Setup(); break;
		case cMissionStartBridge.eReadMethod.MasterDB: m_EntryEnemy.SetupFromMasterDB(); break;
		default:break;
		}

		m_EntryGimic =gameObject.GetComponent<mbChaseGimicEntry>();
		if (m_EntryGimic == null) {
			m_EntryGimic = gameObject.AddComponent<mbChaseGimicEntry>();
		}
		m_EntryGimic.m_BossAppearPoint = 0;
		// The boss window starts as the empty range [0,0), so the test against myz removes nothing
		// until a BOSS_APPEAR entry sets it.
		float bossPointS = 0, bossPointE = 0;
		m_GoalLine = -1;
		switch( cMissionStartBridge.s_ReadMethod ){
		case cMissionStartBridge.eReadMethod.Local: m_EntryGimic.Setup(m_Maps); break;
		case cMissionStartBridge.eReadMethod.MasterDB: m_EntryGimic.SetupFromMasterDB(m_Maps); break;
		default:break;
		}

		int eIdx = 0, fIdx = 0;
		bool bLastKind = false;
		int  loop = 0;
		int  startZ = 0,t;
		cChaseItem.eEntryKind entry_kind = cChaseItem.eEntryKind.NORMAL;
		// `it` adds up the frame counts of the parts already finished, so `it + frame` is a frame
		// count from the start of the whole course. `nit` indexes the data rows inside the current
		// segment.
		int it = 0, nit = 0;
		int cnt = 0;
		int seg = 1, endZ = cChaseItem.GetMaxZ(cChaseItem.eEntryKind.NORMAL, seg);
		// pyClip carries the overshoot of one part into the next. For example, with an interval of
		// 4 and a part of 10 frames, frames 0, 4 and 8 are visited and the loop ends at 12. pyClip
		// is then 12-10+1 = 3, so the next part starts at frame 3.
		int pyClip=0;
		m_ItemMiddle = 0;
		m_ItemFar = 0;
		for(int partIdx=0;partIdx < m_MapPartsNum;partIdx++) {
			int fIdx2 = m_PartsIdx[partIdx];
			Transform mapMat = m_Maps[partIdx].GetComponent<Transform>();
			m_EntryGimic.SetTransform(mapMat);
			// The length of lane set 0 of this part's floor info is taken as the part's frame
			// count.
			int max = m_FloorInfo[fIdx2][0].Length;
			int frame = pyClip;
			for(;frame < max;frame+=ITEM_INTERVAL) {
				int n=0, ndata = cChaseItem.GetDataLength(entry_kind,seg);
				// Rows are read in order and compared with startZ. A row with Z equal to startZ is
				// placed. A larger Z ends this step and waits for startZ to catch up. A smaller Z
				// is stepped over by one row, and that also ends the step.
				while(nit < ndata) {
					cChaseItem data = cChaseItem.GetData(entry_kind,seg,nit);
					bool skip;
					// SkipGroup can move nit forward by ref past group or gimmick marker rows.
					// When it returns true, the loop starts over and reads the row at the new nit.
					skip = m_EntryGimic.SkipGroup( entry_kind, seg, ref nit, ndata, cChaseItem.eItemKind.GROUP2_START, cChaseItem.eItemKind.GROUP2_END);
					if (skip == true) continue;
					skip = m_EntryGimic.SkipGroup( entry_kind, seg, ref nit, ndata, cChaseItem.eItemKind.GIMIC_START, cChaseItem.eItemKind.GIMIC_END);
					if (skip == true) continue;
					// m_X holds two values. The quotient t picks the course and the remainder n is
					// the lane within it. For example, with a LANE_MASK of 10, an m_X of 13 gives
					// t = 1 and n = 3.
					t = data.m_X / LANE_MASK;
					n = data.m_X - (t * LANE_MASK);

					if(data.m_Z < startZ) {
						nit++;
						break;
					}

					if(data.m_Z == startZ) {
						float	junc = 0;
						m_EntryGimic.ResetInfo();
						GameObject obj = null;
						cChaseItem.eItemKind kind = data.m_ItemKind;
						cChaseItem.eItemGroup group = cChaseItem.GetItemGroup(kind);
						// After the first round, energy and item-box entries become NONE so they
						// are not placed again.
						if (m_is1stRound == false) {
							switch(group) {
							case cChaseItem.eItemGroup.ENERGY:
							case cChaseItem.eItemGroup.ITEMBOX:
								kind = cChaseItem.eItemKind.NONE;
								break;
							}
						}
						// A BOSS_APPEAR row with a positive target sets the window [target minus
						// visibility range, target). Later entries whose myz falls inside that
						// window become NONE.
						if (group == cChaseItem.eItemGroup.BOSS_APPEAR) {
							m_EntryGimic.m_BossAppearPoint = data.m_Target;
							if (m_EntryGimic.m_BossAppearPoint > 0) {
								bossPointS = m_EntryGimic.m_BossAppearPoint-m_BossBehaviour.m_VisibilityOutRange; //So'sς
								bossPointE = m_EntryGimic.m_BossAppearPoint;
							}
						}

						// myz scales startZ by ITEMBOX_ICON_X and 0.3 so it can be compared with
						// the boss points.
						float myz = startZ * ITEMBOX_ICON_X*0.3f;
						if (myz >= bossPointS && myz < bossPointE) { // Ύ±έ 
							kind = cChaseItem.eItemKind.NONE;
						}
						// An entry for course 1 is dropped when this part has only one set of
						// floor-info lanes.
						if ((t == 1) && m_FloorInfo[fIdx2].Length == 1) { // έΜΠ³
							kind = cChaseItem.eItemKind.NONE;
						}
						// Text boxes are placed only on the first pass through the data (loop 0).
						if (kind == cChaseItem.eItemKind.TEXT_BOX) { //Me[WͺXLbv
							if (loop > 0) kind = cChaseItem.eItemKind.NONE; //o³ΘΆΆππ©Κ³
						}
						// Real entries on the four parts starting at m_animIdx are marked banned.
						// They are recorded hidden, and EnergyUpdate clears the ban on its first
						// visit instead of showing the object.
						if (kind != cChaseItem.eItemKind.NONE && group != cChaseItem.eItemGroup.BOSS_APPEAR) {
							if ((partIdx >= m_animIdx && partIdx < m_animIdx + 4)) m_EntryGimic.m_ban = true;
						}
						// When SetEntry reports no entry, kinds named ENEMY_ keep no object
						// because EnergyUpdateSub spawns them later. Kinds named BOSS_ are forced
						// through as enemy records, with no object, only when m_BossAI is missing
						// or not available.
						bool bEntryKind = m_EntryGimic.SetEntry(ref junc, ref obj, kind, startZ,false);
						if (!bEntryKind)
						{
							string	purpose= kind.ToString();
							int		purposeLen = purpose.Length;
							if(purposeLen >= 6 && purpose.Substring(0,6) == "ENEMY_") {
								obj = null;
							} else if(purposeLen >= 5 && purpose.Substring(0,5) == "BOSS_") {
								obj = null;
								if(m_BossAI != null && m_BossAI.IsAvailable()) {}
								else {
									m_EntryGimic.m_itemOk = true;
									m_EntryGimic.m_isEnemy = true;
								}
							}
						}
						// Only entries with m_itemOk become records. cnt counts the records and is
						// passed to EntryObject.
						if (m_EntryGimic.m_itemOk == true) {
							cItemTrans trans = new cItemTrans();
							if (obj != null) {
								m_EntryGimic.EntryObject(obj,data,t,fIdx2,startZ,frame,n,junc,cnt);
							}
							// Entries beyond FRAME_FAR_COUNT are visible only if they have an
							// object. Nearer entries are counted into m_ItemFar, and nearer energy
							// entries inside FRAME_MID_COUNT into m_ItemMiddle, so the update
							// cursors start past the entries already shown here.
							if (it + frame > FRAME_FAR_COUNT) {
								if (obj != null) {
									trans.visible = true;
								} else {
									trans.visible = false;
								}
							} else {
								if (m_EntryGimic.m_isEnergy) {
									if (it + frame > FRAME_MID_COUNT) {
										// Energy between the middle and far ranges gets visual 1,
										// and energy inside the middle range gets visual 0.
										setEnergyVisual(obj,1);
									} else {
										setEnergyVisual(obj,0);
										m_ItemMiddle++; 
									}
								}
								m_ItemFar++;
								if (m_EntryGimic.m_ban) {
									if (obj != null) obj.SetActive(false);
									trans.visible = false;
								} else {
									if (obj != null) {
									trans.visible = true;
									} else {
									trans.visible = false;
									}
								}
							}
							trans.Object = obj;
							trans.mapIdx = partIdx;
							trans.frame = frame;
							trans.sum = it + frame;
							trans.lane = data.m_X;
							trans.kind = kind;
							// The target is wrapped in a one-element array because EntryEnemy
							// takes an array.
							trans.target = new int[1]; trans.target[0] = data.m_Target;
							// A group of -1 marks a standalone entry. EnergyUpdateSub handles
							// other group values as a set.
							trans.group = -1;
							trans.delay = data.m_Delay;
							trans.done = false;
							trans.ban = m_EntryGimic.m_ban;
							// dataIdx numbers fences in order with fIdx, and groups whose name
							// starts with ENEMY_ with eIdx. All other groups get -1. The value
							// later becomes enemy.DataIndex.
							if (group == cChaseItem.eItemGroup.FENCE) {
								trans.dataIdx = fIdx;
						 		fIdx ++;
							}else{
								string	defaultName = group.ToString();
								if(defaultName.Length >= 6 && defaultName.Substring(0,6) == "ENEMY_"){
									trans.dataIdx = eIdx;
		 							eIdx++;
								}else{
									trans.dataIdx = -1;
								}
							}
							m_Item.Add(trans);
							cnt++;
						}
						nit++;
					}else {
						break;
					}
				}
				startZ ++;
				// On wrap, seg is reset to 1 and endZ is recomputed. entry_kind stays NORMAL
				// throughout.
				if (startZ > endZ) {
					loop ++;
					startZ = 0;
					nit = 0;
					seg = 1;
					endZ = cChaseItem.GetMaxZ(entry_kind, seg);
				}
			}
			it += max;
			// The leftover frames pass to the next part, as traced at pyClip.
			pyClip = frame - max + 1;
		}
		m_ItemMiddleOrg=m_ItemMiddle;
		m_ItemGone = 0;
		m_ItemIdx = 0;
		m_ItemLastIdx = 0;
		m_GameTime = 0;
		m_TotalTime = 0;
		// A time-only mission drops the goal line, and the distance display is shown only when
		// m_GoalLine is positive.
		if(IsMissionGoalTimeOnly() == true) {// Byρ[hͺΈέΔΜΘηίZΐΤΰO·η
			m_GoalLine = -1;
		}
		m_raceView.SetDistanceNumberActive( 0<m_GoalLine );
		if(m_GoalLine>0) {
			// Uses the same 0.3 scale as myz.
			m_DistanceToGoal = m_GoalLine*0.3f;
			m_DistanceMax = m_DistanceToGoal;
		}else {
			m_DistanceToGoal = 0;
			m_DistanceMax = 0;
		}
	}

	/// <summary>
	/// Copies the count to the battle player. A sound plays only when seObj is non-null and the
	/// count went up. The pitch is 1.0 + (count % 35) × 0.3 / 35. For example, 52 gives 17, so the
	/// pitch is about 1.146, while 70 gives 1.0. The old count is updated on every call so the next
	/// call can compare.
	/// </summary>
	public void EnergyNumUpdate( GameObject seObj ){
		m_btlPlayer.energy = m_EnergyNum;
		if( seObj != null ){
			if( m_EnergyNumOld < m_EnergyNum ){
				int	pitch = m_EnergyNum % 35;
				cChaseSe.PlayAtObj( seObj, m_AudioClip.m_AudioClip[0], false, 1.0f + (float)pitch*0.3f/35.0f );
			}
		}
		m_EnergyNumOld = m_EnergyNum;
	}

	// ½έΜGΜbSύntϋ
	void			UpdateEnemyAlive() {
		// Counts only enemies that still have an object and whose age is below their lifetime.
		int	alive = 0;
		for( int i=0;i<m_ChaseEnemies.Count;i++ ){
			cChaseEnemy	enemy = m_ChaseEnemies[i] as cChaseEnemy;
			GameObject obj = enemy.GetObject();
			if( obj == null ){
				continue;
			}
			if( enemy.m_Age >= enemy.ENEMY_LIFE_TIME ){
				continue;
			}
			alive ++ ;
		}
		m_EnemyAlive = alive;
	}

	/// <summary>
	/// Scans m_Item from index while entries are less than ITEM_INTERVAL frames ahead of frameNow,
	/// and triggers hidden entries that are not done. It returns retryIndex, which moves forward
	/// only past entries that are already due and either visible or standalone, so pending grouped
	/// or later entries are scanned again next call. When index is at or past Count-1, index is
	/// returned unchanged, and this includes an empty list.
	/// </summary>
	int EnergyUpdateSub(int index, int frameNow, float ctime) {
		int targetGroup = -1;
		bool groupEntry = false;
		UpdateEnemyAlive();	// GΜΗή
		bool bBattle = (EnemyAlive == 0);
		// Enemies spawn only when EnemyAlive reports zero and at least 3 seconds of m_TotalTime
		// have passed.
		if( m_TotalTime < 3.0f ){// XPRELo[ljs
			bBattle = false;
		}

		if (index < (m_Item.Count-1)) {
			int retryIndex = index;
			for (; index < m_Item.Count; index++) {
				cItemTrans trans = m_Item[index] as cItemTrans;

				if (trans.sum >= frameNow+ITEM_INTERVAL) {	//suΜΘΆΝ©΅IΉ(Θι/BOSS/G/t@)
					break;
				}
				if (trans.visible == false) {
					bool	process = false;
					// Done entries are skipped. The first grouped entry found fixes targetGroup,
					// so one call handles only that group's members.
					if (trans.done) {		//Mo[Zbgͺ€ΉΎΐηΘ’
					} else if (trans.group == -1) {	//PΖIs
						process = true;
					} else if (targetGroup == -1) {//Gsηͺ
						process = true;
						targetGroup = trans.group;
					} else if (targetGroup == trans.group) {//GsΥτΘηοθΤ¦esΘη
						process = true;
					}
					// A text box shows its message once for 5.0 and is then marked done without
					// being processed further.
					if (trans.kind == cChaseItem.eItemKind.TEXT_BOX) {
						if (trans.done == false) {		//C³(0.5bΐζ¬r[=60*0.5)
							launchMessage(trans.target[0],5.0f);
							trans.done = true;
							process = false;
						}
					}
					if (process == true) {
						int enemyId = cChaseItem.GetEnemyId(trans.kind);
						if (enemyId > 0) {
							bool laneCheck = true;
							// Lane filter. When m_PlayerCourse is below 1, only lanes below
							// LANE_MASK spawn. When it equals 1, only lanes at or above LANE_MASK
							// spawn. Any other value lets every lane through.
							if( m_PlayerCourse < 1.0f )	{	// vC[«Perg
								if(	trans.lane >= LANE_MASK)	{	// »ΜG&ςΦ«ώϊͺΚPerg
									laneCheck = false;
								}
							}else if( m_PlayerCourse == 1.0f ){
								if(	trans.lane < LANE_MASK)	{	// ­PergΜδΆΜG&ςΦ«ώϊͺΚΜ»
									laneCheck = false;
								}
							}
							if ( bBattle && (laneCheck &&!groupEntry)) {	// f[^²Ζ
								// Every listed id, and any id not listed, leaves bias at 1.0. So
								// IsMapJump always checks one frame ahead.
								float bias = 1.0f;
								switch(enemyId ){
								case 1:	//SMALL
								case 2:
								case 3:
									bias = 1.0f;
									break;
								case 4:	//BIG
								case 5:
								case 6:
									bias = 1.0f;
									break;
								case 7:	//NINJA
								case 8:
								case 9:
								case 10:
									bias = 1.0f;
									break;
								case 11:	//ROBO
								case 12:
								case 13:
									bias = 1.0f;
									break;
								case 14:	//BALLOON
								case 15:
								case 16:
									bias = 1.0f;
									break;
								case 17:	//THUNDER
								case 18:
								case 19:
									bias = 1.0f;
									break;
								case 20:	//TANK
								case 21:
									bias = 1.0f;
									break;
								case 22:	//SHAKE
								case 23:
									bias = 1.0f;
									break;
								case 24:	//CHIBICAR
								case 25:
									bias = 1.0f;
									break;
								case 26:	//VO
								case 27:
									bias = 1.0f;
									break;
								}
								// The spawn happens only when the part one bias-frame ahead is not
								// kind 4. Otherwise the entry stays not done and is retried while
								// it is inside the scan window.
								if (IsMapJump(bias,ctime)==true) {
									cChaseEnemy enemy = cChaseEnemy.CreateEnemy(enemyId, gameObject, m_AlwaysHitLottery);
									if (enemy != null) {
										GameObject obj = enemy.EntryEnemy(transform,trans.kind,trans.lane,(trans.group != -1)?(true):(false),trans.delay,trans.target);
										enemy.DataIndex = trans.dataIdx;
										// A null object means the spawn failed, so the entry is
										// not marked done and is retried on a later call.
										if (obj==null) {
											enemy = null;
										} else {
											AddChaseEnemies(enemy);
											trans.done = true;
										}
									}
								}
							}
						} else {
							cChaseItem.eItemGroup group = cChaseItem.GetItemGroup(trans.kind);
							switch (group) {
							// Each move or course kind maps to one boss action and is marked done.
							// Other kinds in this group stay pending.
							case cChaseItem.eItemGroup.BOSS_MOVE:								// bosscurvehim
								switch (trans.kind) {
								case cChaseItem.eItemKind.BOSS_MOVE_A:
									m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_MOVE_A);
									trans.done = true;
									break;

								case cChaseItem.eItemKind.BOSS_MOVE_B:
									m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_MOVE_B);
									trans.done = true;
									break;

								case cChaseItem.eItemKind.BOSS_MOVE_C:
									m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_MOVE_C);
									trans.done = true;
									break;

								case cChaseItem.eItemKind.BOSS_MOVE_D:
									m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_MOVE_D);
									trans.done = true;
									break;

								case cChaseItem.eItemKind.BOSS_MOVE_E:
									m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_MOVE_E);
									trans.done = true;
									break;

								case cChaseItem.eItemKind.BOSS_COURSE_A:
									m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_COURSE_A);
									trans.done = true;
									break;

								case cChaseItem.eItemKind.BOSS_COURSE_B:
									m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_COURSE_B);
									trans.done = true;
									break;
								}
								break;

							case cChaseItem.eItemGroup.BOSS_ATK:								// bosscLbN
								// Attacks wait while the player and the boss are on different
								// courses, one below 1 and the other equal to 1.
								if (m_PlayerCourse < 1.0f && m_BossCourse == 1.0f
								||  m_PlayerCourse == 1.0f && m_BossCourse < 1.0f) { // Ί «ΜG öΜGOΉ έu
									break;
								}
								if (m_BossBehaviour != null  &&  m_updateCount > LAYER_HIT_ENEMY  &&  TrueCamera.camera.enabled) {
									// When all conditions hold, the entry is marked done even if
									// its kind matches none of the cases.
									if (IsMapJump(m_DuelBossDistanceOld+BOSS_ATTACK_ROOM,ctime)==true && m_DuelBossDistanceOld<BOSS_IS_NEAR) {
										switch (trans.kind) {
										case cChaseItem.eItemKind.BOSS_ATK_A:
											m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_ATTACK_A);
											break;
										case cChaseItem.eItemKind.BOSS_ATK_B:
											m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_ATTACK_B);
											break;
										case cChaseItem.eItemKind.BOSS_ATK_C:
											m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_ATTACK_C);
											break;
										case cChaseItem.eItemKind.BOSS_ATK_D:
											m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_ATTACK_D);
											break;
										case cChaseItem.eItemKind.BOSS_ATK_E:
											m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_ATTACK_E);
											break;
										case cChaseItem.eItemKind.BOSS_ATK_F:
											m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_ATTACK_F);
											break;
										case cChaseItem.eItemKind.BOSS_NEAR_ATK_A:
											m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_NEAR_ATTACK_A);
											break;
										case cChaseItem.eItemKind.BOSS_NEAR_ATK_B:
											m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_NEAR_ATTACK_B);
											break;
										case cChaseItem.eItemKind.BOSS_NEAR_ATK_C:
											m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_NEAR_ATTACK_C);
											break;
										case cChaseItem.eItemKind.BOSS_RESTART:
											m_BossBehaviour.SetAction(cBossBehaviour.eAction.ACTION_RESTART);
											break;
										}
										trans.done = true;
									}
								}
								break;
							}
						}
						if (trans.group == -1 && trans.sum <= frameNow) { //PΖΜote[uπXLbv
							retryIndex = index;
						}
					}
				} else {
					if (trans.sum <= frameNow) {
						retryIndex = index;
					}
				}
			}
			index = retryIndex;
		}
		return index;
	}

	/// <summary>
	/// Walks from t up through its parents and returns the first cChaseAttackInfo found. It stops
	/// at the map root without checking the root itself, and returns null when nothing is found.
	/// </summary>
	public static cChaseAttackInfo GetAttackInfo(Transform t) {
		Transform root = m_MapRoot.transform;
		for(; t!=null; t=t.parent) {
			if (t == root) {
				break;
			}
			cChaseAttackInfo attackInfo = t.gameObject.GetComponent<cChaseAttackInfo>();
			if (attackInfo != null) {
				return attackInfo;
			}
		}
		return null;
	}

	public static cChaseStageParam.eStageParamKind GetAttackKind(Transform t) {
		cChaseAttackInfo	attackInfo = GetAttackInfo(t);
		if (attackInfo != null) {
			return attackInfo.m_Kind;
		} else {
			return cChaseStageParam.eStageParamKind.NONE;
		}
	}

	/// <summary>
	/// Takes the nearest transform, t itself or a parent, whose name starts with "enemy" and parses
	/// the three characters after that prefix. A shorter name makes Substring throw, and non-digits
	/// make int.Parse throw. Returns 0 when no such name exists.
	/// </summary>
	public static int GetEnemyID(Transform t) {
		for(; t!=null; t=t.parent) {
			int len = t.name.Length;
			if (len >=5 && t.name.Substring(0,5)=="enemy") {
				return int.Parse(t.name.Substring(5,3));
			}
		}
		return 0;
	}

	public static bool IsParent(Transform t, string name) {
		// Unity adds "(Clone)" to the names of instantiated copies, so both forms of the name
		// match.
		string n2 = name+"(Clone)";
		for(; t!=null; t=t.parent) {
			if ((t.name==name)||(t.name==n2)) {
				return true;
			}
		}
		return false;
	}

	public	float	GetCurrentTime() {
		return m_Ctime;
	}
	public	float	GetPlayerOffset() {
		return PLAYER_DEFAULT_Z;
	}
	public	float	GetPlayerZ() {
		// The player's Z is the fixed default offset plus the player's current offset.
		return GetPlayerOffset() + ChasePlayer.PlayerOffsetZ;
	}
	public float GetPlayerX() { //As²bNST(XÁ½Θη0~3,PW¬K(W2,V3Θη3/5,T4Θη4/5,U5Θη1,U6Θη6/5,U7Θη7/5,U8Θη8/5
		// Scales the lane by 0.4. For example, lane 5 gives an X of 2.0.
		return ChasePlayer.LaneNow*2.0f/5.0f;
	}
	public	void	PlayVoice(eVoicePlayer id) {
		// Sets the request fields only if the component exists; otherwise the call does nothing.
		mbChasePlayVoice	playVoice = m_PlayerVoice.GetComponent<mbChasePlayVoice>();
		if (playVoice != null) {
			playVoice.m_PlaySet = (int)id;
			playVoice.m_Play = true;
		}
	}

	/// <summary>
	/// Wθf[^ΜXΟΚrbgΜ@πΎι©Μ»
	/// </summary>
	/// <param name="offsetFrame">Gl,I¬(+),Gκ(-)</param>
	/// <param name="ctime">ψ«RXgH±OΕ90ͺ}XΜό[v</param>
	/// <param name="mapidx">πΎι©(Βn­Ί -> BOSSfΤn­Ί -> ϊνη£τ}bv)</param>
	/// <param name="objFrame"></param>
	/// <param name="subFrame"></param>
	/// <returns></returns>
	public int GetMapKind(float offsetFrame, float ctime, ref int mapidx, ref int objFrame, ref float subFrame) {
		// Converts time to frames at 60 per second. For example, ctime 2.5 with an offset of 10.4
		// gives f = 160.4, so objFrame is 160 and subFrame about 0.4. The search starts at the
		// part before m_animIdx, wrapping to the last part.
		float f = ctime * 60.0f + offsetFrame;
		int i = (int)f;
		subFrame = f - i;
		objFrame = i;
		mapidx = (m_animIdx == 0)?(m_Maps.Length-1):(m_animIdx-1);
		int kind = m_PartsIdx[mapidx];

		// A forward offset walks through the parts, taking off each part's Length-1. For example,
		// with 101-entry parts, objFrame 250 becomes 150 and then 50, two parts later. A negative
		// frame steps back and adds each part's length.
		if (offsetFrame > 0) {
			while (objFrame >= m_FloorInfo[kind][0].Length-1) {
				mapidx++;
				if(mapidx >= m_MapPartsNum) {
					mapidx -= m_MapPartsNum;		// Ν΅½έ¦
				}
				objFrame = objFrame - (m_FloorInfo[kind][0].Length-1);
				kind = m_PartsIdx[mapidx];
			}
		} else if (objFrame < 0) {
			while( objFrame < 0) {
				mapidx--;
				if (mapidx < 0) {
					mapidx = m_Maps.Length-1;
				}
				kind = m_PartsIdx[mapidx];
				objFrame += (m_FloorInfo[kind][0].Length-1);
			}
		}
		// ΰνλwθύΜXΟΚrbgΜ@πΎι©Μ»
		return kind;
	}
	//wθΚuΓǫΑΘ’κΔΨΐ½·‘
	//χτθ·^=0,T½ΜΰΦθ·^=1
	public	bool	ExistFloor(float offsetFrame)
	{
		int mapidx = 0, objFrame = 0;
		float subFrame = 0;
		int kind = GetMapKind(offsetFrame, m_Ctime, 
			ref mapidx, ref objFrame, ref subFrame);
		// Every kind other than 4 counts as having floor. On kind 4, the height gap between the
		// two lane sets at objFrame is compared with BOSS_ROLLING_TIME.
		if(kind != 4)
		{
			return true;
		}

		cFloorInfo fi0 = m_FloorInfo[kind][0][objFrame];
		cFloorInfo fi1 = m_FloorInfo[kind][1][objFrame];
		return (Mathf.Abs(fi0.pos.y - fi1.pos.y) < BOSS_ROLLING_TIME);
	}
	//γϊΜΦθaͺιη^
	public	bool	IsMapJump(float offsetFrame,float ctime) {
		int mapidx = 0, objFrame = 0;
		float subFrame = 0;
		int kind = GetMapKind(offsetFrame,ctime, ref mapidx, ref objFrame, ref subFrame);
		// Returns true when the part at that offset is not kind 4.
		return !(kind == 4);
	}

	/// <summary>
	/// Linear lookup that extrapolates with the end slopes, so the table needs at least two
	/// entries. For example, with {0,100,200}, x = -0.5 gives -50, x = 2.5 gives 250, and x = 1.25
	/// gives 125.
	/// </summary>
	float GetLinearTbl(float[] tbl, float x) {
		if (x < 0) {
			float d = tbl[1] - tbl[0];	// XP 0,100,200,?,-50Έ½ηAdfray200
			return tbl[0] + d * x;		// VtgR€ΦfΨγΡεEVtEIC
		}
		if (tbl.Length-1 <= x) {
			float d = tbl[tbl.Length-1] - tbl[tbl.Length-2];
			return tbl[tbl.Length-1] + d * (x - (tbl.Length-1));
		}
		int idx = (int)x;
		float pow = x - idx;
		if (pow == 0) return tbl[idx];
		return Mathf.Lerp(tbl[idx],tbl[idx+1],pow);
	}

	public Vector3 CalcFloor(cFloorInfo	fi, ref Quaternion	qu,
		int		kind, int ki,
		int		objFrame, float		subframe, float		posX) {
			Vector3   ofs;
			// 1έΎ³Cϊ12om,fCU·§60om 300(5xρ°κ°)
			float	laneSubX = posX + 2;		// [ϊ:-2,Τ·:0,E:2
			// posX in the range -2 to 2 becomes a table index from 0 to 4. cur is the height at
			// that lane minus the height at index 2.
			float	cur=GetLinearTbl(fi.laneY, laneSubX)-fi.laneY[2]; // oΆvC[©ηΜqΨδέΕΜ·
			// On the last frame there is no next row, so the motion from the previous row is
			// extrapolated. Position runs toward 2·pos2 − pos, and rotation continues by the same
			// delta.
			if (objFrame+1 >= m_FloorInfo[kind][ki].Length) {
				cFloorInfo fi2 = m_FloorInfo[kind][ki][objFrame-1];
				float	cur2=GetLinearTbl(fi2.laneY, laneSubX)-fi2.laneY[2];
				qu = Quaternion.Lerp(fi.camRot, fi.camRot*(fi.camRot * Quaternion.Inverse(fi2.camRot)), subframe);
				// xΚπtΙΔ½έu[ΙθνΙWΦη¦
				Vector3   pos=new Vector3(fi2.pos.x,fi2.pos.y+cur2,fi2.pos.z);
				Vector3   pos2=new Vector3(fi.pos.x,fi.pos.y+cur,fi.pos.z);
				ofs = Vector3.Lerp(pos2, pos2*2-pos, subframe);
			}else {
				cFloorInfo fi2 = m_FloorInfo[kind][ki][objFrame+1];
				float	cur2=GetLinearTbl(fi2.laneY, laneSubX)-fi2.laneY[2];
				Vector3   pos=new Vector3(fi.pos.x,fi.pos.y+cur,fi.pos.z);	// PzI·ς·ηcurπήιΌ―yaCXπΕι
				Vector3   pos2=new Vector3(fi2.pos.x,fi2.pos.y+cur2,fi2.pos.z);
				ofs = Vector3.Lerp(pos, pos2, subframe);
				qu = Quaternion.Lerp(fi.camRot, fi2.camRot, subframe);
			}
			return	ofs;
	}

	/// <summary>
	///	objFrame(-^)πn_ΙtH[­΅Δόs³θΕΚ½·ι
	///	@ofs		ΚρHKxNgu
	/// </summary>
	public Vector3 CalcObjectTrans( ref cFloorInfo fi, ref Matrix4x4 m, ref Vector3 ang, float offsetFrame, float ctime, float junc, float posX=0.0f ) {
		Vector3	ofs;

		int mapidx = 0, objFrame = 0;
		float	subFrame = 0;
		int kind = GetMapKind(offsetFrame, ctime,	ref mapidx, ref objFrame, ref subFrame);

		float	laneSubX = posX + 2;		// [ϊ:-2,Τ·:0,E:2
		if(m_FloorInfo[kind].Length > 1) {
			//0for¦sκΦ½Wκ:junc 1:ueel±OΛπ«ΚΙwθ·ι
			if( junc <= 0 ){
				cFloorInfo fi2 = m_FloorInfo[kind][0][objFrame];
				Quaternion	qu = Quaternion.identity;
				ofs = CalcFloor(fi2, ref qu,
					kind, 0,
					objFrame, subFrame, posX);
				ang = qu.eulerAngles;
				fi = new cFloorInfo(fi2);
			} else if( junc >= 1 ){
				cFloorInfo fi2 = m_FloorInfo[kind][1][objFrame];
				Quaternion qu = Quaternion.identity;
				ofs = CalcFloor(fi2, ref qu,
					kind, 1,
					objFrame, subFrame, posX);
				ang = qu.eulerAngles;
				fi = new cFloorInfo(fi2);
			} else {
				cFloorInfo fi_0 = m_FloorInfo[kind][0][objFrame];
				cFloorInfo fi_1 = m_FloorInfo[kind][1][objFrame];
				Quaternion qu0 = Quaternion.identity;
				Quaternion qu1 = Quaternion.identity;
				Vector3	c0 = CalcFloor(fi_0, ref qu0,
					kind, 0,
					objFrame, subFrame, posX);
				Vector3	c1 = CalcFloor(fi_1, ref qu1,
					kind, 1,
					objFrame, subFrame, posX);

				ofs = Vector3.Lerp(c0, c1, junc);
				ang = Quaternion.Lerp(qu0,qu1, junc).eulerAngles;
				fi = new cFloorInfo(fi_0, fi_1, junc);
			}
		} else {
			// 1C¬??
			cFloorInfo fi2 = m_FloorInfo[kind][0][objFrame];
			Quaternion qu = Quaternion.identity;
			ofs = CalcFloor( fi2, ref qu,
				kind, 0,
				objFrame, subFrame, posX);
			ang = qu.eulerAngles;
			fi = new cFloorInfo(fi2);
		}

		// voίέΰΝΙ½u?
		m_LastMapIdx = mapidx;
		Transform mapMat = m_Maps[mapidx].GetComponent<Transform>();
		m = mapMat.localToWorldMatrix;

		return ofs;
	}

	// ^CrbgΜνΜνXVΙΝΚLbV
	private void	EnergyUpdate(float ctime) {
		// Counts the current frame at 60 per second from m_FrameSum plus m_ClipTime.
		int	frameNow = (int)((m_FrameSum + m_ClipTime)*60);

		//point 2010-03-02 t[[g¬Κ20,ϊΚ60 
		// ͺΦθͺN»θ©η60°γΔΐ(*bΦθ)
		if (m_ItemFar < m_Item.Count) {
			cItemTrans trans = m_Item[m_ItemFar] as cItemTrans;
			float frame = frameNow + FRAME_FAR_COUNT;
			if (frame >= m_FrameSumAll) {
				m_ItemFar ++;
				if (m_ItemFar >= m_Item.Count) {
					m_ItemFar -= m_Item.Count;
					trans = m_Item[m_ItemFar] as cItemTrans;
				}
				frame -= m_FrameSumAll;
			}
			if (trans.sum < frame) {
				// Objects are shown again only while m_GameTime is below TIME_LIMIT-10. A banned
				// entry uses up its ban on its first pass and is not shown.
				if (m_GameTime < (TIME_LIMIT-10) && trans.Object != null && trans.kind != cChaseItem.eItemKind.NONE) {//2010,10,02 αTc[5μ·e§δ ϊ »¬θέ ½ΰK
					//ΐiͺΙΙηΘΨκΐΙΜπAΖΙ_ρ­
					if (trans.ban) {
						trans.ban = false;
					} else {
						trans.Object.SetActive(true);		// 2ersκZbgAbv
						trans.visible = true;
					}
					// Collisions are reset so that an object hit earlier can be hit again after it
					// reappears.
					cChaseCollision[]	colls = trans.Object.GetComponentsInChildren<cChaseCollision>();
					foreach(cChaseCollision coll in colls){
						coll.m_Hit = false;
						coll.ResetPos();
					}
					if(trans.kind == cChaseItem.eItemKind.ENERGY00 || trans.kind == cChaseItem.eItemKind.ENERGY01) {
						setEnergyVisual(trans.Object,1);
					} else if (trans.kind == cChaseItem.eItemKind.FENCE01) {
						// FENCE01 sets m_DistanceMin to 10000 on every cChaseShutter under this
						// object.
						cChaseShutter[] shutters = gameObject.GetComponentsInChildren<cChaseShutter>();
						foreach(cChaseShutter shutter in shutters) {
							shutter.m_DistanceMin = 10000;
						}
					}
				}
				m_ItemFar ++;
				if (m_ItemFar >= m_Item.Count) {
					m_ItemFar = 0;
				}
			}
		}
		// The middle cursor switches visible energy objects to visual 0 as they come within
		// FRAME_MID_COUNT. It moves one entry per call and does not wrap.
		if (m_ItemMiddle < (m_Item.Count-1)) {
			cItemTrans trans = m_Item[m_ItemMiddle] as cItemTrans;
			if (trans.sum < frameNow + FRAME_MID_COUNT) {
				//ΐiͺΙΙηΘΨκΐΙΜπAΖΙ\¦
				if (trans.Object != null) {
					if (trans.visible == true) {
						if(trans.kind == cChaseItem.eItemKind.ENERGY00 || trans.kind == cChaseItem.eItemKind.ENERGY01) {
							setEnergyVisual(trans.Object,0);
						}
					}
				}
				m_ItemMiddle ++;
			}
		}

		// GΚΙn_ρρΜXV
		if (m_CircuitCource == false  &&  m_GameTimeStop == false) {
			m_ItemIdx = EnergyUpdateSub(m_ItemIdx, frameNow, ctime);
		} else {
			// [v}Ιuδpe[uπXLbv
			// item idxͺ~Βΐδ  έ¨θΕ·βΐδ΄τ Ήf BOSSl΅δΆδ
			if (m_ItemLastIdx > m_ItemIdx) {
				//jο₯ήΌΑΣ½°έΔΐθIgπIιηΕoP0}Δ¦ξ₯Α?impΜIgς(Έυ jvθaͺι©η)
				int frm = (int)((m_FrameLastSum + m_ClipTime)*60);
				m_ItemLastIdx = EnergyUpdateSub(m_ItemLastIdx, frm, ctime);

				m_ItemIdx = EnergyUpdateSub(m_ItemIdx, frameNow, ctime);
				//P
				if (m_ItemIdx > 0) {
					m_ItemLastIdx = 0;
					m_FrameLastSum = 0;
				}
			} else {
				m_ItemIdx = EnergyUpdateSub(m_ItemIdx, frameNow, ctime);
			}
		}

		// vC[ΖtF`FbN
		CollisionCheckPlayerFence(ctime);
	}


	//ΌΜWRC_[
	public static bool	isJunction(int kind) {
		return (LAYER_HIT_FENCE == kind || LAYER_HIT_PLAYER == kind || LAYER_HIT_PLAYER_WEP == kind);
	}

	//WvΜWRC_[
	public static bool	isJump(int kind) {
		return (4 == kind);
	}

	//WΌΜΝC_[
	public static bool	isDoubleCourse(int kind) {
		// True for kind 4 and for every layer that isJunction accepts.
		return (4 == kind || LAYER_HIT_FENCE == kind || LAYER_HIT_PLAYER == kind || LAYER_HIT_PLAYER_WEP == kind);
	}

	  /// <summary>
	  /// [πP/^CiΙό­©θ
	  /// </summary>
	  /// <param name="kind">ρCBBgaΜRC_[rbg</param>
	  /// <returns></returns>
	  public static bool  isInTunnel(int kind){
	    return (21 == kind || 22 == kind || 23 == kind || LAYER_HIT_COOL == kind );
	  }

	// AjZb^ή
	public static void SetAnimationInfo(GameObject obj, AnimationCullingType cullType) {
		Animation[] anims = obj.GetComponentsInChildren<Animation>();
		foreach(Animation a in anims) {
			a.cullingType = cullType;
		}
		// Animatorͺ Animation ©η°½έΜΕApcompute[gAjZcΖΰΙ
		AnimatorCullingMode cm = (cullType == AnimationCullingType.AlwaysAnimate)?AnimatorCullingMode.AlwaysAnimate:AnimatorCullingMode.CullUpdateTransforms;
		Animator[] animators = obj.GetComponentsInChildren<Animator>();
		foreach(Animator a in animators) {
			a.cullingMode = cm;
		}
	}

	public static void	PreventEnable(bool value) {
		// Does nothing when m_Prevent is null.
		if (m_Prevent != null) {
			m_Prevent.enabled = value;
		}
	}
}
