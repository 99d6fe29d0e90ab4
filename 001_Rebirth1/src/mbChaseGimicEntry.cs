/*
 * Reads the gimmick entries from the NORMAL item table (select index 1) and turns each item found
 * between a GIMIC_START and a GIMIC_END marker into a scene object placed on a map part. Setup
 * drives the flow: preload fetches the prefabs, FixMapIndex turns each item's part and frame
 * offset into a valid part and frame, SetEntry picks what to spawn and raises per-item flags, and
 * EntryObject reads those flags to add display components and to place and orient the object. The
 * flags, m_ActionIdx and the cached part transform are state shared across these calls, so
 * ResetInfo must run before each SetEntry. Spawned objects are tracked in m_Gimic for
 * ClearActionGuide and DestroyAllEntry. mbChaseIgnoreScale copies another object's position and
 * rotation every frame.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Chase;
using Rebirth1.GM;

public class mbChaseGimicEntry : MonoBehaviour
{
    /// <summary>
    /// Root path prefix; preload appends cMakeMap.m_MapPath and a "gimic/" file name to it.
    /// </summary>
    const string CHASE = "Assets/ABResources/Chase/";

    /// <summary>
    /// Passed as m_CheckLength and m_AddTime to every mbChaseActionGuide that EntryObject creates.
    /// </summary>
    const int ACTION_GUIDE_LENGTH = 20;
    const float ACTION_GUIDE_ADDTIME = -1.0f;

    /// <summary>
    /// Threshold on an item's m_Target for text items: 100003 yields a charge gauge with id 3,
    /// while 42 yields a text box with text id 42.
    /// </summary>
    const int CHARGE_GAUGE_ID = 100000;

    /// <summary>
    /// Offset added to the running spawn counter to form object ids: the first spawned gimmick gets
    /// 10000, the second 10001.
    /// </summary>
    public const int GIMIC_GETA = 10000;

    /// <summary>
    /// Action guide kind for the current item, with -1 meaning none; SetEntry sets it for fences
    /// and EntryObject reads it.
    /// </summary>
    public int m_ActionIdx = -1;

    /// <summary>
    /// Map builder on the same GameObject, fetched in Setup; when it is null, map-dependent
    /// components are skipped and frame sums are computed locally.
    /// </summary>
    cMakeMap m_MakeMap = null;
    /// <summary>
    /// Every object SetEntry spawned in Setup, in spawn order; DestroyAllEntry destroys them.
    /// </summary>
    ArrayList m_Gimic = null;

    /// <summary>
    /// Prefab templates loaded by preload and cloned by SetEntry for each entry.
    /// </summary>
    GameObject m_Fence01From;
    GameObject m_Fence02From;
    GameObject m_Fence03From;
    GameObject m_Fence04From;
    GameObject m_Fence05From;
    GameObject m_Fence06From;
    GameObject m_Fence07From;
    GameObject m_Fence08From;
    GameObject m_Goal01From;
    /// <summary>
    /// Subtracted from the scaled goal line to give DistanceGoalBoss.
    /// </summary>
    public float m_BossAppearPoint = 0;

	/// <summary>
	/// Per-item flags: SetEntry only sets them to true, EntryObject reads them, and ResetInfo
	/// clears them; in this class only ResetInfo writes m_isEnemy, m_isSuperHigh and m_isEnergy.
	/// </summary>
	public bool m_isEnemy = false;
	public bool m_isSuperHigh = false;
	public bool m_isEnergy = false;
	public bool m_itemOk = false;
    /// <summary>
    /// m_doRotation turns the object to face along the course; m_doPitch also tilts it to the
    /// slope.
    /// </summary>
    public bool m_doRotation = false;
    public bool m_doPitch = false;
    public bool m_ban = false;
    /// <summary>
    /// m_isTextBox selects a text box or charge gauge in EntryObject; m_isTextBoxPause is copied
    /// into the text box's m_Pause.
    /// </summary>
    public bool m_isTextBox = false;
    public bool m_isTextBoxPause = false;
    public bool m_isFinger = false;

    /// <summary>
    /// Exactly one of these is raised per tutorial item, and it picks the tutorial finger's
    /// reserved gesture.
    /// </summary>
    public bool m_isTutorialSwipeUp = false;
    public bool m_isTutorialSwipeDown = false;
    public bool m_isTutorialTap = false;

    public bool m_isCharge = false;

	/// <summary>
	/// SetEntry only raises flags and never lowers them, so without this reset before each item the
	/// previous item's components and rotation would carry over into the next EntryObject.
	/// </summary>
	public void ResetInfo()
	{
		m_isSuperHigh = false;
		m_isEnergy = false;
		m_isEnemy = false;
		m_itemOk = false;
        m_doRotation = false;
        m_doPitch = false;
        m_ban = false;

        m_isTextBox = false;
        m_isTextBoxPause = false;

        m_isFinger = false;

        m_isTutorialTap = m_isTutorialSwipeUp = m_isTutorialSwipeDown = false;

        m_isCharge = false;

        // A negative index stops EntryObject from adding an action guide.
        m_ActionIdx = -1;
    }

	/// <summary>
	/// The paths depend on cMakeMap.m_MapPath at the time of the call, so that path must already be
	/// set when Setup runs; a failed load leaves a field null, and SetEntry skips null fence
	/// templates.
	/// </summary>
	private void preload()
	{
        m_Fence01From = Rebirth1.Sys.cResources.Load(CHASE + cMakeMap.m_MapPath + "gimic/fence01.prefab", typeof(GameObject)) as GameObject;
        m_Fence02From = Rebirth1.Sys.cResources.Load(CHASE + cMakeMap.m_MapPath + "gimic/fence02.prefab", typeof(GameObject)) as GameObject;
        m_Fence03From = Rebirth1.Sys.cResources.Load(CHASE + cMakeMap.m_MapPath + "gimic/fence03.prefab", typeof(GameObject)) as GameObject;
        m_Fence04From = Rebirth1.Sys.cResources.Load(CHASE + cMakeMap.m_MapPath + "gimic/fence04.prefab", typeof(GameObject)) as GameObject;
        m_Fence05From = Rebirth1.Sys.cResources.Load(CHASE + cMakeMap.m_MapPath + "gimic/fence05.prefab", typeof(GameObject)) as GameObject;
        m_Fence06From = Rebirth1.Sys.cResources.Load(CHASE + cMakeMap.m_MapPath + "gimic/fence06.prefab", typeof(GameObject)) as GameObject;
        m_Fence07From = Rebirth1.Sys.cResources.Load(CHASE + cMakeMap.m_MapPath + "gimic/fence07.prefab", typeof(GameObject)) as GameObject;
        m_Fence08From = Rebirth1.Sys.cResources.Load(CHASE + cMakeMap.m_MapPath + "gimic/fence08.prefab", typeof(GameObject)) as GameObject;
        m_Goal01From = Rebirth1.Sys.cResources.Load(CHASE + cMakeMap.m_MapPath + "gimic/Eff_GoalLine_00.prefab", typeof(GameObject)) as GameObject;
    }

    /// <summary>
    /// Only drops the reference held in the field; it does not call Destroy on the object.
    /// </summary>
    static void DestroyObject(ref GameObject obj)
    {
        if (obj != null)
        {
            obj = null;
        }
    }

    /// <summary>
    /// Releases the prefab template references; OnDestroy calls it after the spawned instances are
    /// destroyed.
    /// </summary>
    public void DestroyAll()
    {
        DestroyObject(ref m_Fence01From);
        DestroyObject(ref m_Fence02From);
        DestroyObject(ref m_Fence03From);
        DestroyObject(ref m_Fence04From);
        DestroyObject(ref m_Fence05From);
        DestroyObject(ref m_Fence06From);
        DestroyObject(ref m_Fence07From);
        DestroyObject(ref m_Fence08From);
        DestroyObject(ref m_Goal01From);
    }

	// setup transform
	Transform m_Trans;
	/// <summary>
	/// Local-to-world matrix of the current map part; EntryObject computes positions in the part's
	/// local space and maps them through it.
	/// </summary>
	Matrix4x4 m_LWM;

	/// <summary>
	/// Start frame of each part, used only when there is no map builder; otherwise it stays null
	/// and GetMapFrameSum is used.
	/// </summary>
	int[] m_MapFrameSum = null;

	/// <summary>
	/// The matrix is a snapshot taken at call time; Setup calls this only when the item's part
	/// differs from the previous one.
	/// </summary>
	public void SetTransform(Transform trans)
	{
		m_Trans = trans;
		m_LWM = trans.localToWorldMatrix;
	}

    /// <summary>
    /// When the item at idata is kind1, moves idata to one past the next kind2 and returns true:
    /// with kinds [kind1, A, kind2, B] and idata 0, idata ends at 3. If no kind2 follows, idata
    /// ends at dataLen. Any other kind returns false and leaves idata unchanged.
    /// </summary>
    public bool SkipGroup(cChaseItem.eEntryKind entryKind, int selectIdx, ref int idata, int dataLen, cChaseItem.eItemKind kind1, cChaseItem.eItemKind kind2)
    {
        
        Rebirth1.Chase.cChaseItem data = Rebirth1.Chase.cChaseItem.GetData(entryKind, selectIdx, idata);
        if (data.m_ItemKind == kind1)
        {
            bool find = false;
            int kind1Idx = idata;
            // The scan starts at the kind1 entry itself, so when kind1 equals kind2 it stops at
            // once and idata advances by one.
            while (idata < dataLen)
            {
                Rebirth1.Chase.cChaseItem d2 = Rebirth1.Chase.cChaseItem.GetData(entryKind, selectIdx, idata);
                if (d2.m_ItemKind == kind2)
                {
                    find = true;
                    break;
                }
                idata++;
            }
            // Steps past the closing kind2 so the caller resumes after the group.
            if (find == true)
            {
                idata++;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Forwards to the map builder with interpolation and continuous collision detection; without a
    /// map builder it does nothing.
    /// </summary>
    void SetCollisionLayer(GameObject obj, int layer)
    {
        if (m_MakeMap != null)
        {
            m_MakeMap.SetCollisionLayer(obj, layer, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
        }
    }

    /// <summary>
    /// Attaches hit parameters of the given kind and value through the map builder; without a map
    /// builder it does nothing.
    /// </summary>
    void SetAttackInfo(GameObject obj, cChaseStageParam.eStageParamKind kind, float decval)
    {
        if (m_MakeMap != null)
        {
            m_MakeMap.SetAttackInfo(obj, kind, decval);
        }
    }

    /// <summary>
    /// Returns 0 when no battle parameters exist; the text and finger items in SetEntry spawn only
    /// when this is 0.
    /// </summary>
    int GetClearCount()
    {
        cBattleParam CBP = cBattleParam.instance;
        if (CBP == null)
        {
            return 0;
        }
        return CBP.missionData.clearCount;
    }

	/// <summary>
	/// Chooses what to spawn for one item kind and sets the per-item flags. It returns false for
	/// unhandled kinds and for a goal in a time-only mission, and true otherwise, even when nothing
	/// spawns. i0 is the entry time in seconds; when gimic is false, no text, finger or tutorial
	/// marker is made.
	/// </summary>
	public bool SetEntry(ref float y, ref GameObject ene, cChaseItem.eItemKind kind, float i0, bool gimic)
    {
        switch (kind)
        {
            // These kinds spawn nothing: ene keeps the value the caller passed in, and the method
            // returns true.
            case cChaseItem.eItemKind.NONE:
                break;
            case cChaseItem.eItemKind.ENERGY00:
                break;
            case cChaseItem.eItemKind.ENERGY01:
                break;
            case cChaseItem.eItemKind.ENERGY01H:
                break;
            case cChaseItem.eItemKind.ITEMBOX01:
                break;
            case cChaseItem.eItemKind.ITEMBOX02:
                break;
            case cChaseItem.eItemKind.ITEMBOX03:
                break;
            // FENCE01 hits for 150, gets a SLIDE guide and yaw only, and each cChaseShutter inside
            // it is given the player as its reference object.
            case cChaseItem.eItemKind.FENCE01:
                if(m_Fence01From != null)
                {
                    ene = Instantiate(m_Fence01From, m_Fence01From.transform.position, m_Fence01From.transform.rotation) as GameObject;
                    SetAttackInfo(ene, cChaseStageParam.eStageParamKind.FENCE_HIT, 150);
                    m_doRotation = true;
                    m_itemOk = true;
                    m_ActionIdx = (int)eActionGuide.SLIDE;

                    if (m_MakeMap != null)
                    {
                        cChaseShutter[] components = ene.GetComponentsInChildren<cChaseShutter>();
                        foreach (cChaseShutter shutter in components)
                        {
                            shutter.m_ReferObject = m_MakeMap.GetPlayer();
                        }
                    }
                }
                break;
            case cChaseItem.eItemKind.FENCE02:
                // FENCE02 hits for 100, gets a JUMP guide, and is both turned and tilted to the
                // slope.
                if(m_Fence02From != null)
                {
                    ene = Instantiate(m_Fence02From, m_Fence02From.transform.position, m_Fence02From.transform.rotation) as GameObject;
                    SetAttackInfo(ene, cChaseStageParam.eStageParamKind.FENCE_HIT, 100);
                    m_doRotation = true;
                    m_doPitch = true;
                    m_itemOk = true;
                    m_ActionIdx = (int)eActionGuide.JUMP;
                }
                break;
            case cChaseItem.eItemKind.FENCE03:
                if(m_Fence03From != null)
                {
                    ene = Instantiate(m_Fence03From, m_Fence03From.transform.position, m_Fence03From.transform.rotation) as GameObject;
                    SetAttackInfo(ene, cChaseStageParam.eStageParamKind.FENCE_HIT, 50);
                    m_doRotation = true;
                    m_doPitch = true;
                    m_itemOk = true;
                    m_ActionIdx = (int)eActionGuide.JUMP;
                }
                break;
            // FENCE04, FENCE07 and FENCE08 are turned but not tilted as a whole; EntryObject tilts
            // only their "GoodWalls" child.
            case cChaseItem.eItemKind.FENCE04:
                if(m_Fence04From != null)
                {
                    ene = Instantiate(m_Fence04From, m_Fence04From.transform.position, m_Fence04From.transform.rotation) as GameObject;
                    SetAttackInfo(ene, cChaseStageParam.eStageParamKind.FENCE_HIT, 50);
                    m_doRotation = true;
                    m_itemOk = true;
                    m_ActionIdx = (int)eActionGuide.JUMP;
                }
                break;
            case cChaseItem.eItemKind.FENCE05:
                if(m_Fence05From != null)
                {
                    ene = Instantiate(m_Fence05From, m_Fence05From.transform.position, m_Fence05From.transform.rotation) as GameObject;
                    SetAttackInfo(ene, cChaseStageParam.eStageParamKind.FENCE_HIT, 50);
                    m_doRotation = true;
                    m_doPitch = true;
                    m_itemOk = true;
                    m_ActionIdx = (int)eActionGuide.JUMP;
                }
                break;
            case cChaseItem.eItemKind.FENCE06:
                if(m_Fence06From != null)
                {
                    ene = Instantiate(m_Fence06From, m_Fence06From.transform.position, m_Fence06From.transform.rotation) as GameObject;
                    SetAttackInfo(ene, cChaseStageParam.eStageParamKind.FENCE_HIT, 50);
                    m_doRotation = true;
                    m_doPitch = true;
                    m_itemOk = true;
                    m_ActionIdx = (int)eActionGuide.JUMP;
                }
                break;
            case cChaseItem.eItemKind.FENCE07:
                if(m_Fence07From != null)
                {
                    ene = Instantiate(m_Fence07From, m_Fence07From.transform.position, m_Fence07From.transform.rotation) as GameObject;
                    SetAttackInfo(ene, cChaseStageParam.eStageParamKind.FENCE_HIT, 50);
                    m_doRotation = true;
                    m_itemOk = true;
                    m_ActionIdx = (int)eActionGuide.JUMP;

                    // Each animation trigger inside the fence is given the player as its reference
                    // object so it can react to the player.
                    if(m_MakeMap != null)
                    {
                        mbChaseAnimTrigger[] components = ene.GetComponentsInChildren<mbChaseAnimTrigger>();
                        foreach(mbChaseAnimTrigger trig in components)
                        {
                            trig.m_ReferObject = m_MakeMap.GetPlayer();
                        }
                    }
                }
                break;
            case cChaseItem.eItemKind.FENCE08:
                if(m_Fence08From != null)
                {
                    ene = Instantiate(m_Fence08From, m_Fence08From.transform.position, m_Fence08From.transform.rotation) as GameObject;
                    SetAttackInfo(ene, cChaseStageParam.eStageParamKind.FENCE_HIT, 50);
                    m_doRotation = true;
                    m_itemOk = true;
                    m_ActionIdx = (int)eActionGuide.JUMP;

                    if (m_MakeMap != null)
                    {
                        mbChaseAnimTrigger[] components = ene.GetComponentsInChildren<mbChaseAnimTrigger>();
                        foreach (mbChaseAnimTrigger trig in components)
                        {
                            trig.m_ReferObject = m_MakeMap.GetPlayer();
                        }
                    }
                }
                break;
            // A goal entry spawns nothing when the mission goal is time only; the false result
            // reaches Setup, which does not use it.
            case cChaseItem.eItemKind.GOAL01:

                if (m_MakeMap != null && m_MakeMap.IsMissionGoalTimeOnly())
                {
                    return false;
                }

                m_ban = false;
                ene = Instantiate(m_Goal01From, m_Goal01From.transform.position, m_Goal01From.transform.rotation) as GameObject;
                m_doRotation = true;
                m_doPitch = true;
                m_itemOk = true;
                // Puts the goal line on collision layer 11 through the map builder.
                SetCollisionLayer(ene, 11);
                if (m_MakeMap != null)
                {
                    // Only the first goal sets GoalLine, since a negative value means unset; i0 *
                    // 30 turns seconds into frames, so an entry time of 23 gives 690.
                    if (m_MakeMap.GoalLine < 0)
                    {
                        m_MakeMap.GoalLine = i0 * 30;
                    }
                    // Uses the same 0.3 scale as EntryObject's distance: GoalLine 690 gives 207,
                    // and with a boss appear point of 50 the result is 157.
                    m_MakeMap.DistanceGoalBoss = (m_MakeMap.GoalLine * 0.3f) - m_BossAppearPoint;
                }
                break;
            case cChaseItem.eItemKind.GROUP_START:
                break;
            case cChaseItem.eItemKind.GROUP_END:
                break;
            // Text items spawn only an empty marker named after the kind, and only when the clear
            // count is 0; m_itemOk is set either way.
            case cChaseItem.eItemKind.TEXT_BOX:
                int kind_text = GetClearCount();
                if (kind_text == 0 && gimic)
                {
                    ene = new GameObject();
                    ene.name = kind.ToString();
                    m_isTextBox = true;
                    m_isTextBoxPause = false;
                }
                else
                {
                    ene = null;
                }
                m_itemOk = true;
                break;
            case cChaseItem.eItemKind.TEXT_BOX_WAIT:
                int kind_text_wait = GetClearCount();
                if (kind_text_wait == 0 && gimic)
                {
                    ene = new GameObject();
                    ene.name = kind.ToString();
                    m_isTextBox = true;
                    // Same as TEXT_BOX, except the text box is told to pause.
                    m_isTextBoxPause = true;
                }
                else
                {
                    ene = null;
                }
                m_itemOk = true;
                break;
            case cChaseItem.eItemKind.FINGER_ICON:
                int kind_text_fin = GetClearCount();
                if (kind_text_fin == 0 && gimic)
                {
                    ene = new GameObject();
                    ene.name = kind.ToString();
                    m_isFinger = true;
                }
                else
                {
                    ene = null;
                }
                m_itemOk = true;
                break;
            // The three tutorial kinds share one case and spawn a marker only while the tutorial
            // is forced.
            case cChaseItem.eItemKind.TUTORIAL_SWIPE_UP:
            case cChaseItem.eItemKind.TUTORIAL_SWIPE_DOWN:
            case cChaseItem.eItemKind.TUTORIAL_TAP:
                if (gimic && cBattleParam.IsTutorialForce() == true)
                {
                    ene = new GameObject();
                    ene.name = kind.ToString();
                    if (kind == cChaseItem.eItemKind.TUTORIAL_SWIPE_UP) m_isTutorialSwipeUp = true;
                    if (kind == cChaseItem.eItemKind.TUTORIAL_SWIPE_DOWN) m_isTutorialSwipeDown = true;
                    if (kind == cChaseItem.eItemKind.TUTORIAL_TAP) m_isTutorialTap = true;
                }
                else
                {
                    ene = null;
                }
                m_itemOk = true;
                break;
            // Other kinds spawn nothing and report false.
            default:
                return false;
        }
        return true;
    }

	/// <summary>
	/// Attaches id, display and tutorial components to a spawned object, then parents and places
	/// it. As Setup calls it, courseId is the hundreds digit of s.m_X, j is the part's id, i0 is
	/// the entry time in seconds, i1 is the frame within the part, smx is the lane (s.m_X mod 100),
	/// and y is a height offset.
	/// </summary>
	public void EntryObject(GameObject ene, cChaseItem s, int courseId, int j, float i0, int i1, int smx, float y, int objId)
    {
        float ssx;

		// A super-high item always uses course 1, whatever its m_X says.
		if (m_isSuperHigh) {
			courseId = 1;
		}
        // Floor info is indexed [part id][course][frame]; FixMapIndex keeps i1 below the part's
        // frame count.
        cFloorInfo info = cMakeMap.m_FloorInfo[j][courseId][i1];
		Vector3 campos = info.cameraPos;
		Vector3 direction = info.direction;

        // Tags the object with its gimmick id and item kind.
        cChaseID chaseId = ene.AddComponent<cChaseID>();

        chaseId.m_ID = objId;
        chaseId.m_Kind = (int)s.m_ItemKind;

        if (m_MakeMap != null)
        {
            // Seconds to frames to world distance: 23 seconds gives 23 * 30 * 0.30 = 207.
            float distance = i0 * 30 * 0.30f;

            // A delay greater than zero adds a distance-triggered display component, unless the
            // item is flagged as an enemy.
            if(s.m_Delay>0 && m_isEnemy==false)
            {
                mbChaseDisp disp = ene.AddComponent<mbChaseDisp>();
                disp.m_MakeMap = m_MakeMap;
                disp.m_Distance = distance;
                disp.m_CheckLength = s.m_Delay;
            }

            if(m_ActionIdx >= 0)
            {
                mbChaseActionGuide guide = ene.AddComponent<mbChaseActionGuide>();
                guide.m_MakeMap = m_MakeMap;
                guide.m_Distance = distance;
                guide.m_CheckLength = (float)ACTION_GUIDE_LENGTH;
                guide.m_AddTime = ACTION_GUIDE_ADDTIME;
                guide.m_Id = (eActionGuide)m_ActionIdx;
            }

            if(m_isTextBox)
            {
                // Targets at or above CHARGE_GAUGE_ID make a charge gauge; lower targets make a
                // text box that shows text m_Target.
                if(s.m_Target >= CHARGE_GAUGE_ID)
                {
                    mbChaseChargeGauge charge = ene.AddComponent<mbChaseChargeGauge>();
                    charge.m_MakeMap = m_MakeMap;
                    charge.m_Distance = distance;
                    charge.m_CheckLength = s.m_Delay;
                    charge.m_ChargeId = s.m_Target - CHARGE_GAUGE_ID;
                    // An m_Z of 0 means 5 seconds; otherwise m_Z is in hundredths of a second, so
                    // 250 gives 2.5.
                    charge.m_LifeTime = (s.m_Z == 0 ? 5.0f : 0.01f * s.m_Z);
                }
                else
                {
                    mbChaseTextBox txtbox = ene.AddComponent<mbChaseTextBox>();
                    txtbox.m_MakeMap = m_MakeMap;
                    txtbox.m_Distance = distance;
                    txtbox.m_CheckLength = s.m_Delay;
                    txtbox.m_TextId = s.m_Target;
                    txtbox.m_LifeTime = (s.m_Z == 0 ? 5.0f : 0.01f * s.m_Z);
                    txtbox.m_Pause = m_isTextBoxPause;
                }
            }

            if(m_isFinger)
            {
                mbChaseFinger fingerIcon = ene.AddComponent<mbChaseFinger>();
                fingerIcon.m_MakeMap = m_MakeMap;
                fingerIcon.m_Distance = distance;
                fingerIcon.m_CheckLength = s.m_Delay;
                fingerIcon.m_Id = s.m_X;
                // There is no 5-second default here: an m_Z of 0 gives a lifetime of 0.
                fingerIcon.m_LifeTime = 0.01f * s.m_Z;
            }

            if (m_isTutorialTap || m_isTutorialSwipeUp || m_isTutorialSwipeDown)
            {
                // The tutorial finger is a separate instance of mbTutorialFinger.PrefabPath; it is
                // neither parented to ene nor added to m_Gimic.
                GameObject obj = Rebirth1.Sys.cResources.Load(mbTutorialFinger.PrefabPath) as GameObject;
                GameObject inst = Instantiate(obj) as GameObject;
                mbTutorialFinger finger = inst.GetComponent<mbTutorialFinger>();
                finger.m_MakeMap = m_MakeMap;
                finger.m_Distance = distance;
                finger.m_CheckLength = s.m_Delay;
                finger.m_Position = s.m_X;
                finger.m_LifeTime = 0.01f * s.m_Z;
                // If several flags were set, the last assignment wins (Tap over SwipeDown over
                // SwipeUp); after ResetInfo, SetEntry raises only one of them.
                if (m_isTutorialSwipeUp) finger.m_ReserveType = Rebirth1.Chase.mbTutorialFinger.eFingerType.SwipeUp;
                if (m_isTutorialSwipeDown) finger.m_ReserveType = Rebirth1.Chase.mbTutorialFinger.eFingerType.SwipeDown;
                if (m_isTutorialTap) finger.m_ReserveType = Rebirth1.Chase.mbTutorialFinger.eFingerType.Tap;
            }
        }

		// Parents the object to the current map part.
		ene.transform.parent = m_Trans;
		// Lanes sit 2.6 apart around lane 2: lane 0 gives -5.2, lane 4 gives 5.2.
		ssx = 2.6f * ((float)smx - 2);
		// Adds the lane's height relative to the centre lane.
		y += info.laneY[smx] - info.laneY[2];
        // The sideways offset runs along (direction.z, -direction.x), the course direction turned
        // 90 degrees in XZ: with direction (0,0,1) and ssx 2.6, x grows by 2.6.
        ene.transform.position = m_LWM.MultiplyPoint(new Vector3(campos.x + direction.z * ssx, campos.y + y, campos.z - direction.x * ssx));

        if (m_doRotation)
        {
            // Both points are taken at y 0 so that only the horizontal course direction sets the
            // yaw.
            Vector3 vec4 = m_LWM.MultiplyPoint(new Vector3(campos.x, 0f, campos.z));
            Vector3 vec5 = m_LWM.MultiplyPoint(new Vector3(campos.x + direction.x, 0f, campos.z + direction.z));
            // Atan2 measures the angle from +X toward +Z, and 90 - AngleY turns it into a Unity
            // yaw from +Z: a course along +Z gives AngleY 90, so yaw 0.
            float AngleY = Mathf.Atan2(vec5.z - vec4.z, vec5.x - vec4.x) * Mathf.Rad2Deg;

            // These fences are not tilted as a whole, but their first child named "GoodWalls"
            // still gets the slope pitch.
            if (s.m_ItemKind == cChaseItem.eItemKind.FENCE01 ||
                s.m_ItemKind == cChaseItem.eItemKind.FENCE04 ||
                s.m_ItemKind == cChaseItem.eItemKind.FENCE07 ||
                s.m_ItemKind == cChaseItem.eItemKind.FENCE08)
            {
                Transform[] components = ene.GetComponentsInChildren<Transform>();
                foreach(Transform trans in components)
                {
                    if(trans.name == "GoodWalls")
                    {
                        Vector3 fenceVec = m_LWM.MultiplyVector(direction);
                        Vector2 dirV2 = new Vector2(fenceVec.x, fenceVec.z);
                        // Elevation of the course direction, negated, because a positive Euler X
                        // turns the forward axis downward: an uphill course gives a negative X,
                        // which tilts the object up.
                        float fenceX = -Mathf.Atan2(fenceVec.y, dirV2.magnitude) * Mathf.Rad2Deg;
                        trans.localRotation = Quaternion.Euler(fenceX, 0f, 0f);
                        break;
                    }
                }
            }

            if (m_doPitch)
            {
                Vector3 entryVec = m_LWM.MultiplyVector(direction);
                Vector2 dirV2 = new Vector2(entryVec.x, entryVec.z);
                float dirX = -Mathf.Atan2(entryVec.y, dirV2.magnitude) * Mathf.Rad2Deg;
                // Roll is the negated X angle of the camera rotation at that frame.
                ene.transform.rotation = Quaternion.Euler(dirX, 90.0f - AngleY, -info.camRot.eulerAngles.x);
            }
            else
            {
                ene.transform.rotation = Quaternion.Euler(0.0f, 90.0f - AngleY, -info.camRot.eulerAngles.x);
            }
        }

        // Every collision component in the hierarchy gets the object id, so a hit can be traced
        // back to this entry.
        cChaseCollision[] hitComp = ene.GetComponentsInChildren<cChaseCollision>();
        foreach (cChaseCollision comp in hitComp)
        {
            comp.m_ObjectID = objId;
            // Without a map maker (editor use) no map object is set.
            comp.m_MakeMapObject = (m_MakeMap != null) ? m_MakeMap.gameObject : null;
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// First wraps mapidx into [0, part count). It then moves objFrame into [0, frames of the part)
    /// by stepping forward or back through the parts, wrapping at the ends; each part counts
    /// Length-1 frames of course 0. With parts of 300 frames, (0, 450) becomes (1, 150) and (0,
    /// -30) becomes (last, 270). Each part needs at least two floor entries, or the loops make no
    /// progress.
    /// </summary>
    public void FixMapIndex(ref int mapidx, ref int objFrame)
    {
        if(mapidx < 0)
        {
            // Adding repeatedly handles any negative value: -1 with 5 parts gives 4.
            while(mapidx<0)
            {
                mapidx += cMakeMap.m_PartsIdx.Length;
            }
        }
        else
        if(mapidx >= cMakeMap.m_PartsIdx.Length)
        {
            while(mapidx>=cMakeMap.m_PartsIdx.Length)
            {
                mapidx -= cMakeMap.m_PartsIdx.Length;
            }
        }

        int bid = cMakeMap.m_PartsIdx[mapidx];
        int mapnum = cMakeMap.m_PartsIdx.Length;
        if(objFrame > 0)
        {
            // A frame equal to the part's frame count already belongs to the next part, which is
            // why the test is >=.
            while(objFrame >= (cMakeMap.m_FloorInfo[bid][0].Length-1))
            {
                mapidx++;
                if(mapidx >= mapnum)
                {
                    mapidx -= mapnum;
                }
                // Subtracts the frames of the part being left before moving to the next part.
                objFrame -= (cMakeMap.m_FloorInfo[bid][0].Length-1);
                bid = cMakeMap.m_PartsIdx[mapidx];
            }
        }
        else
        if(objFrame < 0)
        {
            while(objFrame < 0)
            {
                mapidx--;
                if(mapidx < 0)
                {
                    mapidx = mapnum-1;
                }
                bid = cMakeMap.m_PartsIdx[mapidx];
                // Adds the frames of the part just entered, since a negative offset counts back
                // from its end.
                objFrame += (cMakeMap.m_FloorInfo[bid][0].Length-1);
            }
        }
    }

    /// <summary>
    /// maps must be indexed by position in cMakeMap.m_PartsIdx, because the fixed part index is
    /// used directly on it.
    /// </summary>
    public void Setup(GameObject[] maps)
    {
        if (m_MakeMap == null)
        {
            m_MakeMap = gameObject.GetComponent<cMakeMap>();
        }

        m_Gimic = new ArrayList();
        preload();

        // 0 in the first round, the part count in later rounds; since FixMapIndex keeps indices
        // below the part count, tutorial items never spawn after the first round.
        int roundOffset = 0;
        if (m_MakeMap == null)
        {
            // for editor use
            int sumCnt = cMakeMap.m_PartsIdx.Length;
            // Start frame of each part: parts of 301 and 201 floor entries give [0, 300].
            m_MapFrameSum = new int[sumCnt];
            int frmsum = 0;
            for (int m = 0; m < sumCnt; m++)
            {
                m_MapFrameSum[m] = frmsum;
                int bid2 = cMakeMap.m_PartsIdx[m];
                frmsum += cMakeMap.m_FloorInfo[bid2][0].Length - 1;
            }
        }
        else
        {
            roundOffset = m_MakeMap.is1stRound ? 0 : cMakeMap.m_PartsIdx.Length;
        }

		// kind_next is true between GIMIC_START and GIMIC_END; items outside such a block are
		// ignored.
		bool kind_next = false;
		int frm0 = 0;
		// Part index taken from the m_X of the latest GIMIC_START, used as the base part for the
		// following items.
		int opse = 0;
        // bid starts at -1, so the first item fetches the frame sum and transform of its part,
        // part 0 included.
        int bid = -1;
        bool entry_only_1R = false;
        int gimicFrame = 0;

        int idata = 0;
        cChaseItem.eEntryKind entryKind = cChaseItem.eEntryKind.NORMAL;
        int selectIdx = 1;
        for (int datalen = cChaseItem.GetDataLength(entryKind, selectIdx); idata < datalen; idata++)
		{
            cChaseItem s = cChaseItem.GetData(entryKind, selectIdx, idata);
			cChaseItem.eItemKind S = s.m_ItemKind;
			// m_X packs course and lane: 103 gives course 1, lane 3.
			int i2 = s.m_X / 100;
			int s_depth = s.m_X - i2 * 100;
            switch (S)
            {
                case cChaseItem.eItemKind.GIMIC_START:
                    kind_next = true;
                    opse = s.m_X;
                    // Tutorial items in this block are allowed when the start marker's m_Z is 0 or
                    // the tutorial is forced.
                    entry_only_1R = (s.m_Z == 0 || cBattleParam.IsTutorialForce());
                    break;
                case cChaseItem.eItemKind.GIMIC_END:
                    kind_next = false;
                    break;
				default:
					if(kind_next)
                    {
                        float info_y = 0.0f;
                        ResetInfo();

                        // m_Z is in seconds here: 3 gives frame offset 90, which may run past the
                        // part and is wrapped by FixMapIndex.
                        int z3 = s.m_Z * 30;

                        // A start part out of range ends only the switch, so the item is skipped
                        // and the loop goes on.
                        if(opse >= cMakeMap.m_PartsIdx.Length)
                        {
                            break;
                        }

                        int mapidx_fix = opse;
                        FixMapIndex(ref mapidx_fix, ref z3);

                        // The frame sum and transform are fetched only when the fixed part
                        // changes.
                        if(mapidx_fix != bid)
                        {
                            if(m_MapFrameSum == null)
                            {
                                frm0 = m_MakeMap.GetMapFrameSum(mapidx_fix);
                            }
                            else
                            {
                                frm0 = m_MapFrameSum[mapidx_fix];
                            }

                            Transform trans = maps[mapidx_fix].GetComponent<Transform>();
                            SetTransform(trans);
                            bid = mapidx_fix;
                        }

                        GameObject ene = null;
                        // entryTime is the absolute position in seconds at 30 frames per second: e.g.
                        // frm0 = 600 and z3 = 90 give 20 + 3 = 23.
                        float zTime = (float)z3 / 30.0f;
                        float entryTime = ((float)frm0 / 30.0f) + zTime;

                        // Tutorial kinds also need the round and block checks; other kinds are
                        // always offered to SetEntry.
                        if(checkTutorialItem(S))
                        {
                            if (mapidx_fix >= roundOffset && entry_only_1R) {
                                SetEntry(ref info_y, ref ene, S, entryTime, true);
                            }
                        }else{
                            SetEntry(ref info_y, ref ene, S, entryTime, true);
                        }

                        // ene is still null when SetEntry spawned nothing, so such items take no
                        // id.
                        if(ene != null)
                        {
                            // EntryObject takes the part's id, not its position, to index floor
                            // info.
                            int bidx0 = cMakeMap.m_PartsIdx[mapidx_fix];
                            m_Gimic.Add(ene);
                            EntryObject(ene, s, i2, bidx0, entryTime, z3, s_depth, info_y, gimicFrame + GIMIC_GETA);
                            // The counter grows only for spawned objects, so ids stay consecutive.
                            gimicFrame++;
                        }
                    }
					break;
            }
        }
    }

    public void SetupFromMasterDB(GameObject[] maps)
    {
    }

    void Update()
    {
    }

	/// <summary>
	/// Destroys every tracked object and empties the list; m_Gimic exists only after Setup has run.
	/// </summary>
	public void DestroyAllEntry()
	{
		for (int i = 0; i < m_Gimic.Count; ++i) {
			GameObject hit = m_Gimic[i] as GameObject;
			Destroy (hit);
		}
		m_Gimic.Clear ();
	}

	/// <summary>
	/// Clears m_DispDone on each action guide so the guides can be shown again; objects without a
	/// guide are skipped.
	/// </summary>
	public void ClearActionGuide()
	{
		for (int i = 0; i < m_Gimic.Count; ++i) {
			GameObject hit = m_Gimic[i] as GameObject;
            mbChaseActionGuide hitActionGuide = hit.GetComponent<mbChaseActionGuide>();
            if(hitActionGuide != null)
            {
                hitActionGuide.m_DispDone = false;
            }
		}
	}

    /// <summary>
    /// Spawned instances go first, then the template references are released.
    /// </summary>
    void OnDestroy()
    {
		DestroyAllEntry ();
        DestroyAll();
    }

    /// <summary>
    /// Lists the same six kinds that SetEntry gates on clear count or forced tutorial; Setup uses
    /// it to apply the first-round check.
    /// </summary>
    static public bool checkTutorialItem(cChaseItem.eItemKind item)
    {
        switch (item)
        {
            case cChaseItem.eItemKind.TEXT_BOX:
            case cChaseItem.eItemKind.TEXT_BOX_WAIT:
            case cChaseItem.eItemKind.FINGER_ICON:
            case cChaseItem.eItemKind.TUTORIAL_SWIPE_UP:
            case cChaseItem.eItemKind.TUTORIAL_SWIPE_DOWN:
            case cChaseItem.eItemKind.TUTORIAL_TAP:
                return true;
        }
        return false;
    }
}

/// <summary>
/// Each LateUpdate, after the Update calls, copies the world rotation and position of m_ReferObj
/// but not its scale; with no reference it does nothing.
/// </summary>
public class mbChaseIgnoreScale : MonoBehaviour {

    public GameObject m_ReferObj;

    void Start () {
	}
	
	void LateUpdate ()
    {
	    if(m_ReferObj == null)
        {
            return;
        }
        transform.rotation = m_ReferObj.transform.rotation;
        transform.position = m_ReferObj.transform.position;
    }
}
