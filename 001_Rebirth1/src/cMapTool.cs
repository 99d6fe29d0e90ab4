/*
 * Builds a preview course from the road part kinds listed in m_PartsIdx and rebuilds it whenever
 * that list changes. On the first Start in a process, FloorSetup loads one template per part kind
 * and registers each template's animation clip. It then samples those clips at 60 frames per
 * second to fill cMakeMap.m_FloorInfo with camera poses and per-lane floor heights. UpdateMapAll
 * clones the templates in list order, and UpdateMapTrans chains each clone onto the previous one
 * joint to joint. EnergySetup then walks the cChaseItem data in 30-frame steps and places entries
 * along the course. Update rebuilds everything when the list length changes; otherwise it replaces
 * only the changed slots and redoes chaining and placement from the first change.
 */
using System;
using System.Collections;

using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class cMapTool : MonoBehaviour {

	/// <summary>
	/// Item X values pack two numbers: bx = m_X / 100 and bk = the remainder. For example, 203
	/// splits into bx 2 and bk 3.
	/// </summary>
	private const int   LANE_MASK					= 100;
	/// <summary>
	/// Must equal the row count of partsName; kind values index m_Parts, m_Clips and
	/// cMakeMap.m_FloorInfo.
	/// </summary>
	private const int   MAP_PARTS_KIND				= 26;
	private const int   MAP_PARTS_NUM				= 50;
	private const int   MAP_KIND_JUMP				= 4;

	/// <summary>
	/// Lateral spacing between the five sampled lanes. Lane index minus 2, times 2.5, gives offsets
	/// of -5, -2.5, 0, 2.5 and 5.
	/// </summary>
	private const float LANE_SIZE					= 2.5f;

	const string CHASE = "Assets/ABResources/Chase/";

	private string    m_CourceName = "map001";
	private string    m_EntryName = "entry0001";
	private string    m_BossAIName = "bossai0001";
	private string    m_SettingsName = "set0001";
	
	private mbChaseGimicEntry	m_EntryGimic;

	private int       m_MapPartsNum;
	/// <summary>
	/// This is the course as a list of part kinds. Update compares it slot by slot with
	/// m_PartsIdxOld to detect edits.
	/// </summary>
	public cChaseMapPartsID.eMAPID[] m_PartsIdx  = new cChaseMapPartsID.eMAPID[MAP_PARTS_NUM];
	private cChaseMapPartsID.eMAPID[] m_PartsIdxOld = new cChaseMapPartsID.eMAPID[MAP_PARTS_NUM];

	/// <summary>
	/// One active template clone per kind, null where the prefab failed to load. These are static
	/// and kept with DontDestroyOnLoad, so they outlive the scene together with m_Setuped.
	/// </summary>
	private static GameObject[]         m_Parts  = new GameObject[MAP_PARTS_KIND];
	public static AnimationClip[]       m_Clips  = new AnimationClip[MAP_PARTS_KIND];

	private GameObject[]                m_Maps;

	private static string  COURCE_PATH   = "/ABResources/Chase/MapParts/Road/Course";
	private static string  ENTRY_PATH    = "/ABResources/Chase/MapParts/Road/Entry";
	private static string  BOSS_AI_PATH  = "/ABResources/Chase/MapParts/Road/BossAI";
	private static string  SETTING_PATH  = "/ABResources/Chase/MapParts/Road/Settings";

	/// <summary>
	/// Column 0 is the prefab file name that FloorSetup loads for the kind equal to the row index.
	/// </summary>
	private static string[][] partsName = new string[][] {
		new string[] { "RoadStraight00" , "Straight00_BG00" , "Straight00x2_BG00" },
		new string[] { "RoadStraight01" , "Straight01_BG00" },
		new string[] { "RoadR140L"      , "R140L_BG00" },
		new string[] { "RoadR140R"      , "R140R_BG00" },
		new string[] { "RoadJump01"     , "Jump_BG00" },
		new string[] { "RoadDownStart00", "" },
		new string[] { "RoadDownMid00"  , "" },
		new string[] { "RoadDownEnd00"  , "" },
		new string[] { "RoadUpStart00"  , "" },
		new string[] { "RoadUpMid00"    , "" },
		new string[] { "RoadUpEnd00"    , "" },
		new string[] { "RoadLJuncStart00"    , "" },
		new string[] { "RoadLJuncMid00"      , "" },
		new string[] { "RoadLJuncMid00"      , "" },
		new string[] { "RoadRBankStart00"    , "" },
		new string[] { "RoadRBankMid00"      , "" },
		new string[] { "RoadRBankEnd00"      , "" },
		new string[] { "RoadLBankStart00"    , "" },
		new string[] { "RoadLBankMid00"      , "" },
		new string[] { "RoadLBankEnd00"      , "" },
		new string[] { "RoadTunnelStart00"   , "" },
		new string[] { "RoadTunnelMid00"     , "" },
		new string[] { "RoadTunnelL00"       , "" },
		new string[] { "RoadTunnelR00"       , "" },
		new string[] { "RoadTunnelEnd00"     , "" },
		new string[] { "RoadStraight02"      , "Straight02_BG00" , "Straight02_BG01" },
	};									  

	private static GameObject m_MapRoot = null;
	private static GameObject m_MapRootItem = null;
	private static GameObject m_RootCamera = null;
	private static GameObject m_RailCamera = null;
	public static Animation   m_CameraAnim = null;
	private static Animation  m_DummyAnim = null;

	private static GameObject m_Boss01From = null;
	private static GameObject m_Boss02From = null;
	private static GameObject m_Boss03From = null;

	public GUISkin m_GUISkin;
	private bool m_is1stTurn = false;
	
	private ArrayList m_Item = new ArrayList();

	/// <summary>
	/// Set only at the end of a complete FloorSetup. Once true, later Starts skip the expensive
	/// sampling and reuse the static templates and floor data.
	/// </summary>
	public static bool m_Setuped = false;
	/// <summary>
	/// Destroys every placed part and empties its slot; callers then rebuild m_Maps through
	/// UpdateMapAll.
	/// </summary>
	private void ClearMap()
	{
		int num = m_Maps.Length;
		int i;
		for (i = 0; i < num; i++) {
			UnityEngine.Object.Destroy(m_Maps[i]);
			m_Maps[i] = null;
		}
	}
	
	/// <summary>
	/// Processes parts from startIdx to the end. Each part's visible geometry is enabled, because
	/// the template had those renderers switched off. Each part is then moved so that its
	/// joint_start_00 lands on the previous part's joint_end_00. Every part after a change must be
	/// redone, since each pose depends on its predecessor.
	/// </summary>
	private void UpdateMapTrans(int startIdx)
	{
		int i;
		for (i = startIdx; i < m_MapPartsNum; i++) {
			Transform[] tfWork = m_Maps[i].GetComponentsInChildren<Transform>();
			Transform joint_start = null;
			foreach(Transform tf in tfWork) {
				// Names starting with Camera, floor or joint are helper objects and keep whatever
				// state the template gave them.
				if(tf.name.Length >= 6 && tf.name.Substring(0,6) == "Camera") {
					continue;
				}else
				if(tf.name.Length >= 5 && tf.name.Substring(0,5) == "floor") {
					continue;
				}else
				if(tf.name.Length >= 5 && tf.name.Substring(0,5) == "joint") {
					if(tf.name == "joint_start_00") {
						joint_start = tf;
					}
					continue;
				} else {
					GameObject work = tf.gameObject;
					Renderer r = work.renderer;
					if(r != null) {
						r.enabled = true;
					}
				}
			}
			// Part 0 keeps its prefab pose; a later part moves only when both joints are found.
			if(i > 0) {
				Transform[] tfWork2 = m_Maps[i-1].GetComponentsInChildren<Transform>();
				Transform joint_end = null;
				foreach(Transform tf in tfWork2) {
					if(tf.name == "joint_end_00") {
						joint_end = tf;
						break;
					}
				}
				if(joint_end != null && joint_start != null) {
					// joint_start is a descendant of the part, so it is lifted to the root first.
					// Parenting the part under its own child would otherwise form a cycle.
					joint_start.parent = this.transform;
					m_Maps[i].transform.parent = joint_start;
				
					// Setting Transform.parent keeps world pose. Snapping joint_start to identity
					// under joint_end therefore carries the part along, so the start joint sits
					// exactly on the previous end joint.
					joint_start.parent = joint_end;
				
					joint_start.localPosition = new Vector3(0, 0, 0);
					joint_start.localRotation = Quaternion.identity;
					joint_start.localScale    = new Vector3(1, 1, 1);

					// This undoes the temporary hierarchy. The joint returns to the root, its
					// children go to the root with their new world pose, and the joint is
					// re-attached under the part so that later chaining can find it again.
					joint_start.parent = this.transform;

					int num = joint_start.childCount;
					int j;
					for(j = 0; j < num; j++) {
						Transform tf = joint_start.GetChild(j);
						tf.parent = this.transform;
					}
					joint_start.parent = m_Maps[i].transform;
					
				}
			}
		}
	}

	/// <summary>
	/// Resizes every per-part array to match m_PartsIdx, snapshots the current kinds into
	/// m_PartsIdxOld, and clones one template per slot. The first slot whose kind has no template
	/// stops the loop, which leaves the remaining m_Maps entries null.
	/// </summary>
	private void UpdateMapAll()
	{

		GameObject partsWork = null;
		m_MapPartsNum = m_PartsIdx.Length;
		m_PartsIdxOld = new cChaseMapPartsID.eMAPID[m_MapPartsNum];
		cMakeMap.m_PartsIdx = new Int32[m_MapPartsNum];
		m_Maps = new GameObject[m_MapPartsNum];

		int i;
		for (i = 0; i < m_MapPartsNum; i++) {
			m_PartsIdxOld[i] = m_PartsIdx[i];
			int kind = (int)m_PartsIdx[i];
			cMakeMap.m_PartsIdx[i] = kind;
			partsWork = m_Parts[kind];
			if (partsWork == null) {
				break;
			}
			m_Maps[i] = UnityEngine.Object.Instantiate(partsWork, partsWork.transform.position, partsWork.transform.rotation) as GameObject;
			m_Maps[i].name = "road" + i.ToString();
			m_Maps[i].transform.parent = transform;
			m_Maps[i].SetActive(true);
			// The clones copy the floor MeshColliders that FloorSetup added to the templates, and
			// those colliders are turned off here.
			MeshCollider[] mc = m_Maps[i].GetComponentsInChildren<MeshCollider>();
			foreach(MeshCollider mcWork in mc) {
				mcWork.enabled = false;
			}
		}

		UpdateMapTrans(0);
	}

	private static bool isJunction(int kind)
	{
		if (kind == 11
		    || kind == 12
		    || kind == 13) {
			return(true);
		} else {
			return(false);
		}
	}
	private static bool isJump(int kind)
	{
		if (kind == 4) {
			return(true);
		} else {
			return(false);
		}
	}
	/// <summary>
	/// Kinds 4 and 11 to 13 get two courses in the floor data. These are sampled from floor_00 with
	/// Camera_00 and from floor_01 with Camera_01.
	/// </summary>
	private static bool isDoubleCourse(int kind)
	{
		if (kind == 4
		    || kind == 11
		    || kind == 12
		    || kind == 13) {
			return(true);
		} else {
			return(false);
		}
	}
	
	/// <summary>
	/// The first call loads templates, clips, cameras and boss prefabs, then builds
	/// cMakeMap.m_FloorInfo[kind][course][frame]. A later call only reactivates the templates so
	/// they can be cloned again.
	/// </summary>
	private static void FloorSetup()
	{
		if (m_Setuped) {
			int k;
			for (k = 0; k < MAP_PARTS_KIND; k++) {
				m_Parts[k].SetActive(true);
			}
			return;
		}
		Logger.info("========== FloorSetup A");

		string ABResourcePath = "Assets/Scene/Tool/TestRoad/";
		m_Boss01From = cResources.Load(ABResourcePath + "Item/Boss01.prefab", typeof(GameObject)) as GameObject;
		m_Boss02From = cResources.Load(ABResourcePath + "Item/Boss02.prefab", typeof(GameObject)) as GameObject;
		m_Boss03From = cResources.Load(ABResourcePath + "Item/Boss03.prefab", typeof(GameObject)) as GameObject;

		m_MapRoot = GameObject.Find("MapRoot");
		m_MapRootItem = GameObject.Find("MapRoot/item");
		
		MeshCollider mc = null;
		GameObject dummy = GameObject.Find("Dummy");
		GameObject cameraInit = GameObject.Find("Dummy/Camera");
		GameObject cameraL0 = GameObject.Find("Dummy/Camera_00");
		GameObject cameraL1 = GameObject.Find("Dummy/Camera_01");
		
		// The Dummy object's Animation replays each clip so its child cameras can be read frame by
		// frame during the height sampling below.
		m_DummyAnim   = dummy.GetComponent<Animation>();
		if (m_DummyAnim == null) {
			Logger.info("DummyAnim null");
			m_DummyAnim = dummy.AddComponent<Animation>();
			if (m_DummyAnim == null) {
				Logger.info("DummyAnim null");
			}
		}

		// ルートカメラ追加
		GameObject cameraPrefabWork = cResources.Load(CHASE + "Camera/RootCamera.prefab") as GameObject;
		m_RootCamera = UnityEngine.Object.Instantiate(cameraPrefabWork, cameraPrefabWork.transform.position, cameraPrefabWork.transform.rotation) as GameObject;
		m_RootCamera.name = "RootCamera";
		m_RootCamera.transform.parent = m_MapRoot.transform.parent;
		
		// rail camera
		m_RailCamera = GameObject.Find("RailCamera");
		// The rail camera receives the same clips under the same "clip" + kind names as the dummy.
		m_CameraAnim = m_RailCamera.AddComponent<Animation>();

		int i;
		for (i = 0; i < MAP_PARTS_KIND; i++) {
			// 大元データ
			GameObject partsPrefabWork = cResources.Load(ABResourcePath + partsName[i][0] + ".prefab") as GameObject;
			if (partsPrefabWork == null) {
				m_Parts[i] = null;
				continue;
			}
			m_Parts[i] = UnityEngine.Object.Instantiate(partsPrefabWork, partsPrefabWork.transform.position, partsPrefabWork.transform.rotation) as GameObject;
			if (m_Parts[i] == null) {
				Logger.info("parts " + i.ToString() + " error");
				continue;
			}
			// リソース再読み込み時対策
			UnityEngine.Object.DontDestroyOnLoad(m_Parts[i]);

			// 大元データからクリップを引っこ抜く
			Animation anim = m_Parts[i].GetComponent<Animation>();
			if (anim != null) {
				m_Clips[i] = anim.clip;
				// Both components register the clip as "clip" + kind. The floor loop below looks
				// up exactly that name to skip kinds that have no clip.
				m_DummyAnim.AddClip(m_Clips[i], "clip" + i.ToString());
				m_CameraAnim.AddClip(m_Clips[i], "clip" + i.ToString());
			}
			
			Transform[] tfWork = m_Parts[i].GetComponentsInChildren<Transform>();
			foreach(Transform tf in tfWork) {
				GameObject work = tf.gameObject;
				if(tf.name.Length >= 6 && tf.name.Substring(0,6) == "Camera") {
					work.SetActive(false);
				}else
				if(tf.name.Length >= 5 && tf.name.Substring(0,5) == "floor") {
					// Each floor mesh gets a non-convex MeshCollider, which gives the exact
					// surface for the per-lane raycasts below.
					mc = (MeshCollider)work.AddComponent(typeof(MeshCollider));
					MeshFilter mf = work.GetComponent<MeshFilter>();
					mc.sharedMesh = mf.mesh;
					mc.convex = false;
				}else
				if(tf.name.Length >= 5 && tf.name.Substring(0,5) == "joint") {
					continue;
				} else {
					Renderer r = work.renderer;
					if(r != null) {
						r.enabled = false;
					}
				}
			}
		}

		// フロアの高さ情報セットアップ
		cMakeMap.m_FloorInfo = new cFloorInfo[MAP_PARTS_KIND][][];

		int floor;
		for (floor = 0; floor < MAP_PARTS_KIND; floor++) {
			if (m_Parts[floor] == null || m_DummyAnim["clip" + floor.ToString()] == null) {
				continue;
			}
			int courceNum = 1;
			if (isDoubleCourse(floor)) {
				courceNum = 2;
				cMakeMap.m_FloorInfo[floor] = new cFloorInfo[courceNum][];
			} else {
				cMakeMap.m_FloorInfo[floor] = new cFloorInfo[courceNum][];
			}

			int courceIdx;
			for (courceIdx = 0; courceIdx < courceNum; courceIdx++) {
				string clipName = "clip" + floor.ToString();
				float clipTime = m_DummyAnim[clipName].length;
				// The clip length is rounded to whole 60 fps frames, and the array holds frames 0
				// through floorNum inclusive. For example, a 2.5 s clip gives 150.5, which becomes
				// 150 and an array of 151 entries.
				int floorNum = (int)(clipTime * 60.0f + 0.5f);
				cMakeMap.m_FloorInfo[floor][courceIdx] = new cFloorInfo[floorNum + 1];

				Transform[] tfWork = m_Parts[floor].GetComponentsInChildren<Transform>();
				mc = null;
				if (courceNum == 2) {
					foreach(Transform tf in tfWork) {
						if(tf.name == "floor_00" && courceIdx == 0) {
							mc = (MeshCollider)tf.gameObject.GetComponent(typeof(MeshCollider));
							break;
						}else
						if(tf.name == "floor_01" && courceIdx == 1) {
							mc = (MeshCollider)tf.gameObject.GetComponent(typeof(MeshCollider));
							break;
						}
					}
				} else {
					foreach(Transform tf in tfWork) {
						if(tf.name.Length >= 5 && tf.name.Substring(0,5) == "floor") {
							mc = (MeshCollider)tf.gameObject.GetComponent(typeof(MeshCollider));
							break;
						}
					}
				}
				if (mc == null) {
					Logger.info("MC NULL " + floor.ToString() + " " + courceIdx.ToString());
				}
				// クリップアニメついでに高さを取る
				Vector3 cPos = new Vector3(0.0f, 0.0f, 0.0f);
				Vector3 cDir = new Vector3(0.0f, 0.0f, 1.0f);
				Transform camTrans = null;
				int frame;
				for (frame = 0; frame <= floorNum; frame++) {
					cMakeMap.m_FloorInfo[floor][courceIdx][frame] = new cFloorInfo();
					// Posing the dummy at this frame time moves its cameras, so their transforms
					// now give the course position and orientation at this frame.
					dummy.SampleAnimation(m_Clips[floor], (float)frame / 60.0f );
					if (courceNum == 2) {
						if (courceIdx == 0) {
							cPos = cameraL0.transform.position;
							// The negated right vector is stored as the forward direction of
							// travel.
							cDir = -cameraL0.transform.right;
							camTrans = cameraL0.transform;
						} else if (courceIdx == 1) {
							cPos = cameraL1.transform.position;
							cDir = -cameraL1.transform.right;
							camTrans = cameraL1.transform;
						}
					} else {
						cPos = cameraInit.transform.position;
						cDir = -cameraInit.transform.right;
						camTrans = cameraInit.transform;
					}

					cMakeMap.m_FloorInfo[floor][courceIdx][frame].cameraPos = cPos;
					cMakeMap.m_FloorInfo[floor][courceIdx][frame].direction = cDir;
					cMakeMap.m_FloorInfo[floor][courceIdx][frame].camRot = camTrans.rotation;

					Vector3 cTmp;
					Vector3 cPosTmp;
					Ray r = new Ray();
					int lane;

					// 高さ計算(仮)
					cTmp = cPos + camTrans.up * 3.0f;
					for (lane = 0; lane < 5; lane++) {
						float laneMove = LANE_SIZE * (float)(lane - 2);
						// The offset is the forward direction rotated a quarter turn in the XZ
						// plane. For direction (0,0,1), lane 0 with laneMove -5 shifts by
						// (-5,0,0).
						cPosTmp = cPos + new Vector3(cDir.z * laneMove, 0.0f, -cDir.x * laneMove);
						// The ray starts 5 units above the lane point and points straight down. If
						// it misses the floor, the closest point on the collider bounds supplies
						// the height instead.
						r.origin = cPosTmp + Vector3.up * 5.0f;
						r.direction = -Vector3.up;
						
						RaycastHit hitInfo;
						if (mc.Raycast(r, out hitInfo, Mathf.Infinity))
						{
							cTmp = hitInfo.point;
						}
						else
						{
							cTmp = mc.ClosestPointOnBounds(new Vector3(cPosTmp.x, cPosTmp.y, cPosTmp.z));
						}
						cMakeMap.m_FloorInfo[floor][courceIdx][frame].laneY[lane] = cTmp.y;
						if(lane == 2) {
							// The centre lane also stores its full hit point as the frame's floor
							// position.
							cMakeMap.m_FloorInfo[floor][courceIdx][frame].pos = cTmp;
						}
					}
				}
			}
		}

		m_Setuped = true;

		Logger.info("FloorSetup Done");
	}

	/// <summary>
	/// Places item data along the built course. Row bz of the data is consumed every 30 frames of
	/// floor data, with the frame counter carried across part boundaries. When the row number
	/// passes zMax, the data restarts from row 0 and item 0, so it repeats along a longer course.
	/// </summary>
	private void EnergySetup()
	{
		m_EntryGimic = gameObject.GetComponent<mbChaseGimicEntry>();
		if (m_EntryGimic == null) {
			m_EntryGimic = gameObject.AddComponent<mbChaseGimicEntry>();
		}
		m_EntryGimic.m_BossAppearPoint = 0.0f;

		float offsetPosZ = 0.0f;
		float offsetFrame = 0.0f;

		m_EntryGimic.Setup(m_Maps);
		
		bool      first = false;
		int       bz = 0;
		cChaseItem.eEntryKind kind = cChaseItem.eEntryKind.NORMAL;
		int       offsetSum = 0;
		int       item_sum = 0;
		int       itemIdx = 0;
		int       itemIdx2 = 0;
		int       courceIdx = 1;
		int       zMax = cChaseItem.GetMaxZ(cChaseItem.eEntryKind.NORMAL, courceIdx);
		int		  offsetSum2 = 0;

		for (int i = 0; i < m_MapPartsNum; i++) {
			int mapKind = cMakeMap.m_PartsIdx[i];
			Transform tfMap = m_Maps[i].GetComponent<Transform>();

			m_EntryGimic.SetTransform(tfMap);

			// A part's length is the frame count of course 0 for its kind, which is floorNum + 1.
			int mapLength = cMakeMap.m_FloorInfo[mapKind][0].Length;

			int z;
			for (z = offsetSum2; z < mapLength; z += 30) {
				int dataLength = cChaseItem.GetDataLength(cChaseItem.eEntryKind.NORMAL, courceIdx);

				// This loop consumes every item whose m_Z equals the current row. An item whose
				// m_Z is above bz stops the loop and waits for a later row. An item whose m_Z is
				// below bz is skipped and also ends this row.
				while (itemIdx < dataLength) {
					cChaseItem item = cChaseItem.GetData(cChaseItem.eEntryKind.NORMAL, courceIdx, itemIdx);

					bool rt = false;
					rt = m_EntryGimic.SkipGroup(cChaseItem.eEntryKind.NORMAL, courceIdx, ref itemIdx, dataLength,
												cChaseItem.eItemKind.GROUP2_START, cChaseItem.eItemKind.GROUP2_END);
					// SkipGroup may advance itemIdx past a grouped block; when it returns true,
					// the loop re-reads from the new index.
					if (rt) {
						continue;
					}
					rt = m_EntryGimic.SkipGroup(cChaseItem.eEntryKind.NORMAL, courceIdx, ref itemIdx, dataLength,
												cChaseItem.eItemKind.GIMIC_START, cChaseItem.eItemKind.GIMIC_END);
					if (rt) {
						continue;
					}

					int bx = item.m_X / LANE_MASK;
					int bk = item.m_X - bx * LANE_MASK;
					
					if (item.m_Z < bz) {
						itemIdx++;
						break;
					}
					if (item.m_Z == bz) {
						float EnergyScale = 0.0f;
						m_EntryGimic.ResetInfo();
						cChaseItem.eItemKind itemKind = item.m_ItemKind;
						GameObject goWork = null;
						// 絶壁通行の場合は特殊ケア
						if (bx == 1 && cMakeMap.m_FloorInfo[mapKind].Length == 1) {
							itemKind = cChaseItem.eItemKind.NONE;
						}
						bool itemOk = m_EntryGimic.SetEntry(ref EnergyScale, ref goWork, item.m_ItemKind, bz, false);
						// When SetEntry rejects an item, ENEMY_ groups get no object. The three
						// boss groups each clone their boss prefab, are marked as placed, and use
						// scale 1.
						if (!itemOk) {
							cChaseItem.eItemGroup group = cChaseItem.GetItemGroup(item.m_ItemKind);
							string groupName = group.ToString();
							if (groupName.Length >= 6 && groupName.Substring(0,6) == "ENEMY_") {
								goWork = null;
							} else {
								switch (cChaseItem.GetItemGroup(item.m_ItemKind)) {
								case cChaseItem.eItemGroup.BOSS_APPEAR:
									goWork = UnityEngine.Object.Instantiate(m_Boss01From, m_Boss01From.transform.position, m_Boss01From.transform.rotation) as GameObject;
									m_EntryGimic.m_doRotation = true;
									m_EntryGimic.m_itemOk = true;
									EnergyScale = 1.0f;
									break;
								case cChaseItem.eItemGroup.BOSS_MOVE:
									goWork = UnityEngine.Object.Instantiate(m_Boss02From, m_Boss02From.transform.position, m_Boss02From.transform.rotation) as GameObject;
									m_EntryGimic.m_doRotation = true;
									m_EntryGimic.m_itemOk = true;
									EnergyScale = 1.0f;
									break;
								case cChaseItem.eItemGroup.BOSS_ATK:
									goWork = UnityEngine.Object.Instantiate(m_Boss03From, m_Boss03From.transform.position, m_Boss03From.transform.rotation) as GameObject;
									m_EntryGimic.m_doRotation = true;
									m_EntryGimic.m_itemOk = true;
									EnergyScale = 1.0f;
									break;
								}
							}
						}

						if (m_EntryGimic.m_itemOk) {
							cItemTrans cItemTransWork = new cItemTrans();
							// return値 TRUE エネルギー定義されている。EnergyScale有効
							// return値 FALSE エネルギー定義されていない。スルー

							if (goWork != null) {
								m_EntryGimic.EntryObject(goWork, item, bx, mapKind, bz, z, bk, EnergyScale, item_sum);
							}

							if (goWork != null) {
								cItemTransWork.visible = true;
							} else {
								cItemTransWork.visible = false;
							}
							if(goWork != null) {
								// Prefixes the running item count padded to width 3, so count 7
								// gives "  7_" followed by the kind name.
								goWork.name = string.Format("{0,3}_", itemIdx2) + item.m_ItemKind.ToString();
							}
							
							cItemTransWork.Object = goWork;
							cItemTransWork.mapIdx = i;
							cItemTransWork.frame = z;
							// sum is the absolute frame along the whole course: the frames of all
							// earlier parts plus the frame inside this part.
							cItemTransWork.sum = offsetSum + z;
							cItemTransWork.lane = item.m_X;
							cItemTransWork.kind = item.m_ItemKind;
							
							cItemTransWork.target = new int[] { item.m_Target };
							cItemTransWork.group = -1;
							cItemTransWork.delay = item.m_Delay;
							cItemTransWork.done = false;
							m_Item.Add(cItemTransWork);
							item_sum++;
						}

						itemIdx++;
						itemIdx2++;
					} else {
						break;
					}
				}
				bz++;
				if (bz > zMax) {
					bz = 0;
					itemIdx = 0;
					courceIdx = 1;
					zMax = cChaseItem.GetMaxZ(kind, courceIdx);
				}
			}
			offsetSum += mapLength;
			// This carries the overshoot of the 30-frame step into the next part. For example,
			// with mapLength 151, z stops at 180, so the next part starts at frame 180 - 151 + 1 =
			// 30.
			offsetSum2 = z - mapLength + 1;
		}
	}

	/// <summary>
	/// Destroys every placed item object and rebuilds the list. The parts must already be in their
	/// final positions, because EnergySetup reads each part's Transform.
	/// </summary>
	private void UpdateEnergyTransform()
	{
		int num = m_Item.Count;
		for (int i = 0; i < num; i++) {
			cItemTrans work = m_Item[i] as cItemTrans;
			UnityEngine.Object.Destroy(work.Object);
		}
			
		m_Item.Clear();
		EnergySetup();
	}


	// Use this for initialization
	void Start () {
		// The templates are built once per process, then the course is cloned from them and the
		// items are placed. Finally, the templates are hidden so only the clones show.
		cMakeMap.m_PartsIdx = new Int32[m_PartsIdx.Length];
		if (!m_Setuped) {
			FloorSetup();
		}
		
		// Sets the ambient light to a neutral grey of 80/255 per channel and switches fog off.
		RenderSettings.ambientLight = new Color(0.3137255f, 0.3137255f, 0.3137255f, 1.0f);
		RenderSettings.fog = false;

		UpdateMapAll();
		EnergySetup();
		for (int i = 0; i < MAP_PARTS_KIND; i++) {
			if (m_Parts[i] == null) {
				continue;
			}
			m_Parts[i].SetActive(false);
		}
	}

	private cChaseMapPartsID.eMAPID GetMapId(cChaseMapPartsID.eMAPID mapid)
	{
		return(mapid);
	}

	// Update is called once per frame
	void Update () {
		// A length change replaces the whole course, and UpdateMapAll reallocates m_PartsIdxOld at
		// the new size. Otherwise only the slots whose kind changed are re-cloned.
		if (m_PartsIdx.Length != m_PartsIdxOld.Length) {
			m_PartsIdxOld = null;
			ClearMap();
			UpdateMapAll();
			
			UpdateEnergyTransform();
		} else {
			int partsUpdated = -1;
			for (int i = 0; i < m_PartsIdx.Length; i++) {
				cChaseMapPartsID.eMAPID mapId = GetMapId(m_PartsIdx[i]);
				if (mapId != m_PartsIdxOld[i]) {
					if (partsUpdated < 0) {
						// Only the first changed index is recorded. Chaining from that point also
						// moves every later part, because each part's pose is derived from its
						// predecessor.
						partsUpdated = i;
					}
					cMakeMap.m_PartsIdx[i] = (int)mapId;
					m_PartsIdxOld[i] = mapId;

					int kind = (int)mapId;
					GameObject partsWork = m_Parts[kind];

					UnityEngine.Object.Destroy(m_Maps[i]);
					m_Maps[i] = null;
					m_Maps[i] = UnityEngine.Object.Instantiate(partsWork, partsWork.transform.position, partsWork.transform.rotation) as GameObject;
					m_Maps[i].name = "road" + i.ToString();
					m_Maps[i].transform.parent = transform;
					m_Maps[i].SetActive(true);
				}
			}
			if (partsUpdated >= 0) {
				// Entries are cleared before re-chaining and re-placement, because items are
				// positioned relative to the parts that just moved.
				m_EntryGimic.DestroyAllEntry();
				UpdateMapTrans(partsUpdated);
				UpdateEnergyTransform();
			}
		}
	}
	
	void Awake() {
	}

}
