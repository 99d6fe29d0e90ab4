/*
 * Builds the chase map and starts a chase round. FloorSetup loads the root camera and, for each of
 * 26 part slots enabled in useTable, instantiates the part prefab and its middle background pieces
 * and keeps them across scene loads. It then samples each part's animation clip on the Dummy
 * object at 60 frames per second to build per-frame floor tables of camera pose and five lane
 * heights, and sets m_Setuped when done. Start reads auto-play settings, resets chase state on the
 * first turn, adds support-skill components and then calls Start2. The rolling coroutines wait for
 * ChaseBoss before setting the duel boss distance and action, and UpdateSpeedRate derives the
 * speed range from the speed table.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Chase;

public partial class cMakeMap : MonoBehaviour {

	/// <summary>
	/// useTable must hold at least 26 entries; a false entry leaves that slot with no part, no
	/// background pieces and null floor info.
	/// </summary>
	static void FloorSetup(bool[] useTable) {
		Logger.info("========== FloorSetup A " + m_MapPath);
		m_MapRoot = GameObject.Find("MapRoot");
		MeshCollider l_meshCollier = null;
		var obj_Dummy = GameObject.Find("Dummy");
		var obj_Dummy_Camera = GameObject.Find("Dummy/Camera");
		var obj_Dummy_Camera_00 = GameObject.Find("Dummy/Camera_00");
		var obj_Dummy_Camera_01 = GameObject.Find("Dummy/Camera_01");
		
		// The Dummy object must exist in the scene; each part clip is later added to this
		// Animation so it can be sampled and found by the name "clip" plus the slot index.
		m_DummyAnim = obj_Dummy.GetComponent<Animation> ();
		if ( m_DummyAnim == null ) {
			Logger.info("DummyAnim null");
			m_DummyAnim = obj_Dummy.AddComponent<Animation> ();
			if ( m_DummyAnim == null ) {
				Logger.info("DummyAnim null");
			}
		}
		
		
		// make rootCamera
		var rootCameraPrefab = cResources.Load ("Assets/ABResources/Chase/Camera/RootCamera.prefab") as GameObject;
		m_RootCamera = Object.Instantiate( rootCameraPrefab, rootCameraPrefab.transform.position, rootCameraPrefab.transform.rotation ) as GameObject;
		cMisc.enableFastBloom (m_RootCamera);
		m_RootCamera.name = "RootCamera";
		m_RootCamera.transform.parent = m_MapRoot.transform.parent;
		m_RailCamera = GameObject.Find("RailCamera");
		
		// prevent
		m_Prevent = m_RootCamera.GetComponentInChildren<mbChasePrevent>();
		PreventEnable(false);
		
		// The parent is created only once and shared by later calls, so parts parented to it
		// survive scene loads.
		if ( s_PartsParent == null ) {
			s_PartsParent = new GameObject ( "part, middleBG Parent" );
			Object.DontDestroyOnLoad( s_PartsParent );
		}
		
		m_CameraAnim = m_RailCamera.GetComponent<Animation>();
		if ( m_CameraAnim == null ) {
			m_CameraAnim = m_RailCamera.AddComponent<Animation>();
		}
		Object.DontDestroyOnLoad(m_RootCamera);
		
		m_MiddleBG = new GameObject[ 26 ][];
		for(int i=0; i<m_MiddleBG.Length; i++) {
			if ( ! useTable[i] ) {
				continue;
			}
			
			// Entry 0 of each partsName row is the part prefab, and the rest are middle background
			// names. A row of 4 names gives 3 pieces, and a row with 1 name leaves m_MiddleBG[i]
			// null.
			int length = partsName[ i ].Length - 1;
			if ( 0 < length ) {
				m_MiddleBG[ i ] = new GameObject[ length ];
				for (int j=0; j<length; j++) {
					GameObject l_prefab = null;
					if ( ! string.IsNullOrEmpty( partsName[ i ][ j+1 ] ) ) {
						l_prefab = cResources.Load(CHASE + m_MapPath + "mid/" + partsName[ i ][ j+1 ] + ".prefab") as GameObject;
					}
					// An empty name or a failed load stores a null piece, and the loop moves on to
					// the next name.
					if ( l_prefab == null ) {
						Logger.info("parts " + partsName[ i ][ j+1 ] + " not found");
						m_MiddleBG[ i ][ j ] = null;
					} else {
						m_MiddleBG[ i ][ j ] = Instantiate( l_prefab, l_prefab.transform.position, l_prefab.transform.rotation ) as GameObject;
						SetAnimationInfo( m_MiddleBG[ i ][ j ], AnimationCullingType.BasedOnRenderers );
						Object.DontDestroyOnLoad( m_MiddleBG[ i ][ j ] );
						m_MiddleBG[ i ][ j ].transform.parent = s_PartsParent.transform;
					}
				}
			}
		}
		
		// instantiate
		for ( int i=0; i<26; i++ ) {
			if ( ! useTable[i] ) {
				m_Parts[ i ] = null;
				continue;
			}
			
			var prefab = cResources.Load(CHASE + m_MapPath + "parts/" + partsName[i][0] + ".prefab") as GameObject;
			if ( prefab == null ) {
				m_Parts[ i ] = null;
				continue;
			}
			m_Parts[ i ] = Instantiate( prefab, prefab.transform.position, prefab.transform.rotation ) as GameObject;
			m_Parts[ i ].transform.parent = s_PartsParent.transform;
			SetAnimationInfo( m_Parts[ i ], AnimationCullingType.BasedOnRenderers );
			if ( m_Parts[ i ] == null ) {
				Logger.info("parts " + i + " error");
				continue;
			}
			Object.DontDestroyOnLoad(m_Parts[ i ]);
			
			// set clip
			var l_anim = m_Parts[ i ].GetComponent<Animation>();
			if ( l_anim != null ) {
				// The same clip is registered on both the dummy and the rail camera under "clip"
				// plus the index, and the floor pass below looks it up by that name.
				m_Clips[ i ] = l_anim.clip;
				m_DummyAnim.AddClip(m_Clips[ i ], "clip" + i);
				m_CameraAnim.AddClip(m_Clips[ i ], "clip" + i);
			}
			
			// hierarchy manip
			Transform[] l_trans = m_Parts[ i ].GetComponentsInChildren<Transform>();
			foreach(var l_tran in l_trans) {
				var l_gameObject = l_tran.gameObject;
				// Children whose names start with "Camera" are deactivated. Those starting with
				// "floor" get a non-convex collider from their MeshFilter mesh on layer 8. Those
				// starting with "joint" are left as they are, and every other child's renderer is
				// hidden.
				if ( 6 <= l_tran.name.Length && l_tran.name.Substring(0,6) == "Camera" ) {
					l_gameObject.SetActive(false);
					
				} else if ( 5 <= l_tran.name.Length && l_tran.name.Substring(0,5) == "floor" ) {
					// マップの floor のcolliderのバーテックス数を減らす為にメッシュチェックはしない
					l_meshCollier  = (MeshCollider)l_gameObject.AddComponent(typeof(MeshCollider));
					var l_meshFilter = l_gameObject.GetComponent<MeshFilter>();
					l_meshCollier.sharedMesh =  l_meshFilter.sharedMesh;
					l_meshCollier.convex = false;
					l_gameObject.layer = 8;
					
				} else if ( 5 <= l_tran.name.Length && l_tran.name.Substring(0 ,5) == "joint" ) {
					continue;
					
				} else {
					var l_renderer = l_tran.gameObject.renderer;
					if ( l_renderer != null ) {
						l_renderer.enabled = false;
					}
				}
			}
			
			var l_lights = m_Parts[ i ].GetComponentsInChildren<Light>();
			foreach(var l_light in l_lights) {
				// Lights in the part only light objects in ROAD_LIGHT_LAYER.
				l_light.cullingMask = ROAD_LIGHT_LAYER;
			}
		}
		
		// calc floor info
		m_FloorInfo = new cFloorInfo[ 26 ][][];
		for ( int part_num=0; part_num<26; part_num++) {
			// Slots without a part or without a registered clip get null floor info, so readers
			// must check for null.
			if ( m_Parts[ part_num ] == null || m_DummyAnim[ "clip" + part_num ] == null ) {
				m_FloorInfo[ part_num ] = null;
				continue;
			}
			
			int l_course = 1;
			// Double-course parts have two tracks. Course 0 uses floor_00 and Dummy/Camera_00, and
			// course 1 uses floor_01 and Dummy/Camera_01.
			if ( isDoubleCourse(part_num) ) {
				l_course = 2;
				m_FloorInfo[ part_num ] = new cFloorInfo[ 2 ][];
			} else {
				m_FloorInfo[ part_num ] = new cFloorInfo[ 1 ][];
			}
			
			for ( int c=0; c<l_course; c++) {
				
				string name = "clip" + part_num;
				
				float time_length     = m_DummyAnim[ name ].length;
				// The clip length is rounded to the nearest 60 fps frame, and both ends are
				// included. For example, 2.51 s gives 150.6 + 0.5, which is 151 frames and a table
				// of 152 entries.
				int   frame_length    = (int)( time_length * 60.0f + 0.5f );
				m_FloorInfo[ part_num ][ c ] = new cFloorInfo[ frame_length+1 ];
				
				// マップの floor の MeshCollider の取得
				var transs = m_Parts[ part_num ].GetComponentsInChildren<Transform>();
				l_meshCollier = null;
				// With two courses, the last child with the matching name wins. With one course,
				// the first child whose name starts with "floor" is used.
				if ( l_course == 2 ) {
					foreach( var tr in transs ) {
						if ( tr.name == "floor_00" && c == 0 ) {
							l_meshCollier = (MeshCollider)tr.gameObject.GetComponent(typeof(MeshCollider));
						} else if ( tr.name == "floor_01" && c == 1 ) {
							l_meshCollier = (MeshCollider)tr.gameObject.GetComponent(typeof(MeshCollider));
						} else {
						}
					}
				} else {
					foreach( var tr in transs ) {
						if ( 5 <= tr.name.Length && tr.name.Substring(0,5) == "floor" ) {
							l_meshCollier = (MeshCollider)tr.gameObject.GetComponent(typeof(MeshCollider));
							break;
						}
					}
				}
				
				// なにかおかしいので
				Vector3    camera_pos  = new Vector3(0,0,0);
				Vector3    camera_dire = new Vector3(0,0,1);
				Quaternion camera_rot  = Quaternion.identity;
				Quaternion free_camera_rot  = Quaternion.identity;
				Transform  thiscam = null;
				Vector3    fwd = Vector3.zero;
				
				// process every frame
				for ( int frame=0; frame<=frame_length; frame++) {
					m_FloorInfo[ part_num ][ c ][frame] = new cFloorInfo();
					
					// sample animation
					obj_Dummy.SampleAnimation( m_Clips[ part_num ], frame / 60.0f );
					
					// obtain paramater and make table
					if ( l_course == 2 ) {
						if ( c == 0 ) {
							thiscam = obj_Dummy_Camera_00.transform;
						} else if ( c == 1 ) {
							thiscam = obj_Dummy_Camera_01.transform;
						}
					} else {
						thiscam = obj_Dummy_Camera.transform;
					}
					camera_pos  = thiscam.position;
					// The stored direction is the camera's negative right axis, not its forward
					// axis.
					camera_dire = - thiscam.right;
					camera_rot  = thiscam.rotation;
					
					m_FloorInfo[ part_num ][ c ][frame].cameraPos  = camera_pos;
					m_FloorInfo[ part_num ][ c ][frame].direction  = camera_dire;
					m_FloorInfo[ part_num ][ c ][frame].camRot     = camera_rot;
					
					// obtein floor height
					var hit_to = camera_pos + thiscam.up * 3;
					
					Ray ray;
					ray = new Ray();
					for ( int lane=0; lane<5; lane++) {
						// The lanes are spaced LANE_SIZE apart along the camera's local z, centred
						// on lane 2 (offsets from -2 to 2). Each ray starts 5 units up the
						// camera's local up axis and is cast straight down it.
						float target_x = LANE_SIZE * ( lane - 2 );
						Vector3 camera_worldpoint = thiscam.TransformPoint(new Vector3( 0, 0, target_x ));
						ray.origin = thiscam.TransformPoint(new Vector3( 0, 5, target_x ));
						ray.direction = -thiscam.up;
						RaycastHit hit;
						// 必ずヒットするので、ですが。
						if ( l_meshCollier.Raycast(ray, out hit, Mathf.Infinity) ) {
							hit_to = hit.point;
						} else {
							// On a miss, the height comes from the point on the collider bounds
							// closest to the lane point at camera height.
							hit_to = l_meshCollier.ClosestPointOnBounds(new Vector3( camera_worldpoint.x, camera_worldpoint.y, camera_worldpoint.z ));
						}
						m_FloorInfo[ part_num ][ c ][frame].laneY[ lane ] = hit_to.y;
						// The centre lane's hit point doubles as the frame's floor position.
						if ( lane == 2 ) {
							m_FloorInfo[ part_num ][ c ][frame].pos = hit_to;
						}
					}
				}
			}
		}
		
		// The flag marks the floor tables as filled.
		m_Setuped = true;
		Logger.info("FloorSetup Done");
	}
	
	// Use this for initialization
	void Start () {
		Logger.info("===cMakeMap#Start()===");
		
		// Auto-play is read only when both gv and its MissionData exist; otherwise the two flags
		// keep their earlier values.
		if( UniqueComponent<gv>.Instance != null && UniqueComponent<gv>.Instance.MissionData != null) {
			m_IsAutoPlayEnabled = GameSetting.IsAutoPlayEnabled(UniqueComponent<gv>.Instance.MissionData);
			if (m_IsAutoPlayEnabled) {
				m_IsAutoPlay = GameSetting.AutoPlay[UniqueComponent<gv>.Instance.MissionData];
			} else {
				m_IsAutoPlay = false;
			}
		}
		
		gameObject.AddComponent<mbChasePool>();
		
		// The first turn is any turn value of 1 or less.
		int l_turn = cBattleParam.GetTurn() - 1;
		m_is1stTurn = ( l_turn <= 0 );
		
		UniqueComponent<UI_Common>.Instance.enableAudioListener(false);
		
		// Only the first turn resets boss AI parameters, gear time, chase time and dead count, and
		// starts the mission timer.
		if ( m_is1stTurn ) {
			mbChaseBossAI.ResetParameter();
			m_is1stRound = true;
			
			cChaseCamera.GearTime = 0;
			m_ChaseTime = 0;
			m_TotalDeadCount = 0;
			cChaseTimer.StartMission();
		}
		
		var l_supports = cBattleParam.supportSkill;
		if ( cBattleParam.supportSkill != null ) {
			foreach ( var l_supportSkill in cBattleParam.supportSkill ) {
				switch ( l_supportSkill.id ) {
				case eSupportSkill.AutoRegene:
				{
					var l_MRegene = gameObject.AddComponent<mbChaseRegene>();
					l_MRegene.m_Timer = 0;
					// values[1] sets the heal interval, with a minimum of 0.5. values[0] is a
					// percentage, so 5 gives a heal value of 0.05.
					l_MRegene.m_TimerMax = Mathf.Max( l_supportSkill.values[ 1 ], 0.5f );
					l_MRegene.m_HealValue = 0.01f * l_supportSkill.values[ 0 ];
					
					if ( m_is1stTurn ) {
						// values[3] sets the duration, with a minimum of 2, and values[2] sets the
						// maximum HP, with a minimum of 1. Both are truncated to whole numbers.
						long a_duration = (long)Mathf.Max( l_supportSkill.values[ 3 ], 2 );
						long a_maxHP = (long)Mathf.Max( l_supportSkill.values[ 2 ], 1 );
						m_SSMateriaAction = new cMateriaAction[ 2 ];
						
						var l_materSrc1 = new cMateria();
						l_materSrc1.initialize( eMateria.Barrier, -1 );
						var l_materDst1 = new cMateria();
						// Both barrier actions share one destination materia. Their action, ID and
						// fire time are set as static fields on the behaviour classes, while the
						// duration and HP are set on each instance.
						m_SSMateriaAction[ 0 ] = new cMateriaAction( l_materSrc1, l_materDst1,
						                                            ITEMBOX_ICON_SIZE2, ITEMBOX_ICON_SIZE2, -1 );
						var l_barrier = gameObject.AddComponent<cChaseMateria0012Beh>();
						cChaseMateria0012Beh.m_MateriaAction = m_SSMateriaAction[ 0 ];
						cChaseMateria0012Beh.m_ID = eMateria.Barrier;
						cChaseMateria0012Beh.m_FireTime = Time.realtimeSinceStartup;
						l_barrier.m_SSDuration = a_duration;
						l_barrier.m_SSMaxHP = a_maxHP;
						
						var l_materSrc2 = new cMateria();
						l_materSrc2.initialize( eMateria.MBarrier, -1 );
						m_SSMateriaAction[ 1 ] = new cMateriaAction( l_materSrc2, l_materDst1,
						                                            ITEMBOX_ICON_SIZE2, ITEMBOX_ICON_SIZE2, -1 );
						var l_mBarrier = gameObject.AddComponent<cChaseMateria0013Beh>();
						cChaseMateria0013Beh.m_MateriaAction = m_SSMateriaAction[ 1 ];
						cChaseMateria0013Beh.m_ID = eMateria.MBarrier;
						cChaseMateria0013Beh.m_FireTime = Time.realtimeSinceStartup;
						l_mBarrier.m_SSDuration = a_duration;
						l_mBarrier.m_SSMaxHP = a_maxHP;
					}
				}
					break;
				default:
					break;
				}
			}
		}
		
		cChaseTimer.StartChase(this);
		
		// A pending next mission is applied once and then cleared, so the next Start does not
		// apply it again.
		if ( m_NextMission != string.Empty ) {
			cBattleParamSub.SetMission( m_NextMission );
			m_MissionName = m_NextMission;
			m_NextMission = string.Empty;
			m_EnemyGoal = false;
		}
		
		// makemap 参照登録
		cChaseAttackInfo.m_MakeMap = gameObject;
		
		// Start2 runs only after the timer, the mission and the attack-info reference are in
		// place.
		Start2();
	}

	IEnumerator PlayerRolling() {
		int count = 0;
		// The coroutine waits at most LANE_MASK + 1 frames for ChaseBoss and then stops without
		// doing anything.
		while (ChaseBoss == null) {
			yield return 0;
			count++;
			if ( LANE_MASK < count ) {
				yield break;
			}
		}
		yield return 0;
		
		// The player roll uses duel distance entry 0 and sets the distance step to
		// BOSS_ROLLING_TIME straight away.
		m_DuelBossDistanceOld  = GetPlayerOffset()  + cChaseCameraSpeedTable._duelDistance[ 0 ] + GetBoss().BossDistanceOffset;
		m_DuelBossDistance     = m_DuelBossDistanceOld;
		m_DuelBossDistanceStep = BOSS_ROLLING_TIME;
		m_BossBehaviour.SetAction( cBossBehaviour.eAction.ACTION_RESTART2 );
		
		yield return 0;
	}
	
	IEnumerator BossRolling() {
		int count = 0;
		while (ChaseBoss == null) {
			yield return 0;
			count++;
			if ( LANE_MASK < count ) {
				yield break;
			}
		}
		yield return 0;
		
		// The boss roll uses entry 1 and starts with a step of 0. It raises the step to
		// BOSS_ROLLING_TIME only after that many seconds have passed, then waits one more second.
		m_DuelBossDistanceOld = GetPlayerOffset() + cChaseCameraSpeedTable._duelDistance[ 1 ] + GetBoss().BossDistanceOffset;
		m_DuelBossDistance    = m_DuelBossDistanceOld;
		m_DuelBossDistanceStep = 0;
		m_BossBehaviour.SetAction( cBossBehaviour.eAction.ACTION_RESTART );
		
		yield return 0;
		
		float l_time = BOSS_ROLLING_TIME;
		while ( 0 < l_time ) {
			l_time -= Time.deltaTime;
			yield return 0;
		}
		
		m_DuelBossDistanceStep = BOSS_ROLLING_TIME;
		l_time = 1;
		while ( 0 < l_time ) {
			l_time -= Time.deltaTime;
			yield return 0;
		}
		
		yield return 0;
	}
	
	public void UpdateSpeedRate() {
		m_MinSpeed = cChaseCameraSpeedTable._jisoku[0] * 0.01f;
		m_MaxSpeed = cChaseCameraSpeedTable._jisoku[cChaseCameraSpeedTable._jisoku.Length-1] * 0.01f;
		// The rate is the reciprocal of the speed span. Table ends of 100 and 300 give a minimum
		// of 1, a maximum of 3 and a rate of 0.5.
		m_RateSpeed = 1.0f / ( m_MaxSpeed - m_MinSpeed );
		// An enemy-attack entry resets gear time before the camera speed is read.
		if ( EntryReservation == eChaseEntry.EnemyAttack ) {
			cChaseCamera.GearTime = 0;
		}
		m_CameraSpeedTarget = m_ChaseCamera.GetCameraSpeed();
		// The current speed snaps straight to the target, and the step is set to 0.02.
		m_CameraSpeed = m_CameraSpeedTarget;
		m_CameraSpeedStep = 0.02f;
	}
}
