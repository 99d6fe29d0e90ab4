/*
 * Tracks per-frame hits and enemy targeting for a chase map, and builds and tears down the map's
 * collision and asset setup. Collision callbacks push objects into hit lists through the Add
 * methods, and game logic reads them with the Get methods and empties them with the Clear methods.
 * SearchEnemy rebuilds the per-side lock-on counts, nearest enemies and wall-attack target from
 * the enemy list and, in boss missions, the boss array. ChainKill and ChainUpdate share m_Chain
 * and m_ChainTime to run a kill-combo window. The static DestroyAll stops every behaviour under
 * the map root before it destroys parts and resets the shared static state.
 */
using UnityEngine;
using System.Collections;

using Rebirth1.Sys;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Duel;

public partial class cMakeMap : MonoBehaviour
{
    public static string WeaponName { get { return m_WeaponName; } }

    public static GameObject MapRoot { get { return m_MapRoot; } }

    /// <summary>
    /// Returns false when there is no map root or it has no cMakeMap; otherwise true while the
    /// player's NoOpWaitCount is above zero.
    /// </summary>
    public static bool PlayerNoOp()
    {
        var root = MapRoot;
        if (root != null)
        {
            var cMap = root.GetComponent<cMakeMap>();
            if (cMap != null)
            {
                return cMap.ChasePlayer.NoOpWaitCount > 0.0f;
            }
        }
        return false;
    }

    /// <summary>
    /// Boss missions leave these markers as they are; other missions hide them.
    /// </summary>
    public void SetCool(GameObject obj)
    {
        if (m_MissionGoal != eMissionGoal.BOSS)
        {
            // The generic GetComponentsInChildren call includes obj itself but skips inactive
            // children, so markers that are already hidden are passed over.
            Transform[] cChildren = obj.GetComponentsInChildren<Transform>();
            foreach (Transform ct in cChildren)
            {
                if (ct.name == "hitCool0" ||
                    ct.name == "hitCool1" ||
                    ct.name == "hitCool2")
                {
                    ct.gameObject.SetActive(false);
                }
            }
        }
    }

    private void SetupName()
    {
        // Zero-pads the player ID to three digits, e.g. 7 becomes "007", which is used both as a
        // folder name and inside the prefab file name.
        string strID = string.Format("{0:D3}", m_PlayerID);
        string strBikeID = m_BikeID.ToString();
        // Characters 1 to 3 of the bike ID give the bike type, e.g. bike ID 10020 gives "002",
        // which is 2; an ID shorter than four digits makes Substring throw.
        int iBikeType = int.Parse(strBikeID.Substring(1, 3));
        if (iBikeType == 2)
        {
            // For bike type 2 the costume number is offset by iBikeType * LANE_MASK before
            // padding, so that bike type selects a different character prefab.
            m_PlayerName = "Char/" + strID + "/char" + strID + string.Format("{0:D3}", m_CostumeID + iBikeType * LANE_MASK) + ".prefab";
        }
        else
        {
            m_PlayerName = "Char/" + strID + "/char" + strID + string.Format("{0:D3}", m_CostumeID) + ".prefab";
        }

        // With no current weapon the previous weapon ID, combo and speed values stay as they were.
        if (cPlayerWealth.Instance.CurrentWeapon != null)
        {
            m_WeaponID = cPlayerWealth.Instance.CurrentWeapon.getID();
            m_WeaponAttackMax = cPlayerWealth.Instance.CurrentWeapon.getMaxCombo();
            m_WeaponAttackSpeed = cPlayerWealth.Instance.CurrentWeapon.getSpeed();
        }
        // Keeps the combo count at one or more, even when the weapon reports zero or less.
        if (m_WeaponAttackMax < 1)
        {
            m_WeaponAttackMax = 1;
        }
        string strWepID = m_WeaponID.ToString();
        // Uses six digits of the weapon ID starting at the second character, so the ID needs at
        // least seven digits or Substring throws.
        m_WeaponName = "Weapon/" + strID + "/wep" + strWepID.Substring(1, 6) + ".prefab";

        // This voice object is created on every setup, while the narration object below is only
        // created when the entry is a mission start.
        GameObject voicePrefab = cResources.Load("Assets/ABResources/Chase/Char/" + strID + "/voice004.prefab", typeof(GameObject)) as GameObject;
        m_PlayerVoice = Instantiate(voicePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        m_PlayerVoice.name = "PlayerVoice";
        m_PlayerVoice.transform.parent = this.transform;

        if (EntryReservation == eChaseEntry.MissionStart)
        {
            GameObject narrationPrefab = cResources.Load("Assets/ABResources/Chase/Char/" + strID + "/voice001.prefab", typeof(GameObject)) as GameObject;
            m_PlayerNarration = Instantiate(narrationPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            m_PlayerNarration.name = "PlayerNarration";
            m_PlayerNarration.transform.parent = this.transform;
        }

        // m_BikeAudioClip is only assigned when the bike audio prefab loads; otherwise it keeps
        // its previous value.
        m_BikeAudio = cResources.Load( "Assets/ABResources/Chase/Bike/AudioClip001.prefab", typeof( GameObject ) ) as GameObject;
        if( m_BikeAudio != null )
        {
            m_BikeAudioClip = m_BikeAudio.GetComponent<cChaseAudioClip>();
        }

        // Splits the map ID into a four-digit and a three-digit folder, e.g. 1234567 gives
        // "MapParts/BG/1234/567/"; fewer than seven digits makes Substring throw.
        strID = m_MapID.ToString();
        m_MapPath = "MapParts/BG/" + strID.Substring(0, 4) + "/" + strID.Substring(4, 3) + "/";
    }

    public GameObject GetGuiRoot()
    {
        return m_GuiRootObj;
    }

    public GameObject GetCollision2D()
    {
        return m_Collision2DObj;
    }

    /// <summary>
    /// The hit lists below follow one pattern: collision code adds objects during a frame, a
    /// consumer reads them through the matching getter, then empties the list with the matching
    /// Clear call.
    /// </summary>
    public void AddItemPlayerHit(GameObject obj)
    {
        m_ItemPlayerHit.Add(obj);
    }

    public void AddPlayerFenceHit(GameObject obj)
    {
        m_PlayerFenceHit.Add(obj);
    }

    public void AddPlayerFenceOut(GameObject obj)
    {
        m_PlayerFenceOut.Add(obj);
    }

    public void AddEnemyFenceHit(GameObject obj)
    {
        m_EnemyFenceHit.Add(obj);
    }

    public void AddEnemyPlayerHit(GameObject obj)
    {
        m_EnemyPlayerHit.Add(obj);
    }

    public void AddEnemyPlayerWepHit(GameObject obj)
    {
        m_EnemyPlayerWepHit.Add(obj);
    }

    public void AddBossFenceHit(GameObject obj)
    {
        m_BossFenceHit.Add(obj);
    }

    public void AddEnemyEnemyHit(GameObject obj)
    {
        m_EnemyEnemyHit.Add(obj);
    }

    /// <summary>
    /// Returns the list itself and not a copy, so callers see and can change its live contents.
    /// </summary>
    public System.Collections.ArrayList GetPlayerFenceHit()
    {
        return m_PlayerFenceHit;
    }

    public System.Collections.ArrayList GetPlayerFenceOut()
    {
        return m_PlayerFenceOut;
    }

    public System.Collections.ArrayList GetEnemyPlayerHit()
    {
        return m_EnemyPlayerHit;
    }

    public System.Collections.ArrayList GetEnemyPlayerWepHit()
    {
        return m_EnemyPlayerWepHit;
    }

    public System.Collections.ArrayList GetEnemyFenceHit()
    {
        return m_EnemyFenceHit;
    }

    public System.Collections.ArrayList GetBossFenceHit()
    {
        return m_BossFenceHit;
    }

    public System.Collections.ArrayList GetEnemyEnemyHit()
    {
        return m_EnemyEnemyHit;
    }

    public void ClearItemPlayerHit()
    {
        m_ItemPlayerHit.Clear();
    }

    public void ClearPlayerFenceHit()
    {
        m_PlayerFenceHit.Clear();
    }

    public void ClearPlayerFenceOut()
    {
        m_PlayerFenceOut.Clear();
    }

    public void ClearEnemyPlayerHit()
    {
        m_EnemyPlayerHit.Clear();
    }

    public void ClearEnemyPlayerWepHit()
    {
        m_EnemyPlayerWepHit.Clear();
    }

    public void ClearEnemyFenceHit()
    {
        m_EnemyFenceHit.Clear();
    }

    public void ClearBossFenceHit()
    {
        m_BossFenceHit.Clear();
    }

    public void ClearEnemyEnemyHit()
    {
        m_EnemyEnemyHit.Clear();
    }

    public void AddBullets(cChaseEnemy enemy)
    {
        m_Bullets.Add(enemy);
    }

    public System.Collections.ArrayList GetBullets()
    {
        return m_Bullets;
    }

    /// <summary>
    /// Reads the player behaviour each call; ChasePlayer must already be set.
    /// </summary>
    public bool IsJumping()
    {
        return ChasePlayer.GetPlayerBehavior().IsJump;
    }

    public bool IsSliding()
    {
        return ChasePlayer.GetPlayerBehavior().IsSlide;
    }

    /// <summary>
    /// Every kill adds camera speed and raises the total count, even after the enemy goal is
    /// reached or when no goal exists.
    /// </summary>
    public void CountDead( int enemyId )
    {
        m_ChaseCamera.AddSpeedBySecond(1.0f);

        ++m_TotalDeadCount;
        if (m_GoalEnemy == null || m_EnemyGoal != false)
        {
            return;
        }

        // A single goal entry with enemyId 0 counts any kill, e.g. goalCount 5 is met on the fifth
        // kill of any type.
        if (m_GoalEnemy.Length == 1 && m_GoalEnemy[0].enemyId == 0)
        {
            m_GoalEnemy[0].defeatedCount++;
            if (m_GoalEnemy[0].defeatedCount >= m_GoalEnemy[0].goalCount)
            {
                m_EnemyGoal = true;
            }
        }
        else
        {
            // Otherwise each entry counts only kills with its own ID, and the goal is met once
            // every entry has reached its goalCount in the same pass.
            int iSum = 0;
            for (int i = 0; i < m_GoalEnemy.Length; i++)
            {
                if (m_GoalEnemy[i].enemyId == enemyId)
                {
                    m_GoalEnemy[i].defeatedCount++;
                }
                if (m_GoalEnemy[i].defeatedCount >= m_GoalEnemy[i].goalCount)
                {
                    iSum++;
                }
            }
            if (iSum >= m_GoalEnemy.Length)
            {
                m_EnemyGoal = true;
            }
        }
    }

    /// <summary>
    /// Every kill reopens a two-second window, and the chain only grows when the window was still
    /// open. For example, the first kill opens it and returns 0, and a second kill 1.5 seconds
    /// later makes m_Chain 1.
    /// </summary>
    public int ChainKill()
    {
        float fTmpTime = m_ChainTime;

        // チェイン確認時間延長
        m_ChainTime = 2.0f;

        // 加算
        if (fTmpTime > 0.0f)
        {
            m_Chain++;
            // The view maps the chain count to a combo level, and that level picks the return
            // value.
            eComboLevel eLv = m_raceView.SetChain(m_Chain);
            switch (eLv)
            {
            case eComboLevel._0:
                return 0;
            case eComboLevel._1:
                return 1;
            case eComboLevel._2:
                return 2;
            case eComboLevel._3:
                return 3;
            case eComboLevel._4:
                return 4;
            case eComboLevel._5:
                return 5;
            case eComboLevel._6:
                return LAYER_HIT_ENEMY;
            }
        }
        return 0;
    }

    /// <summary>
    /// Must run each frame so the window counts down; when it runs out the chain drops to 0 and the
    /// view is updated to match.
    /// </summary>
    private void ChainUpdate()
    {
        if (m_ChainTime > 0.0f)
        {
            m_ChainTime -= Time.deltaTime;
            if (m_ChainTime <= 0.0f)
            {
                // リセット
                m_Chain = 0;
                m_raceView.SetChain(m_Chain);
            }
        }
    }

    /// <summary>
    /// Returns true on the first cChaseWillRender under the boss object that reports m_Visible
    /// above zero.
    /// </summary>
    public bool IsBossVisible()
    {
        if (ChaseBoss == null)
        {
            return false;
        }

        GameObject ob = GetBossObj();

        cChaseWillRender[] cVisible = ob.GetComponentsInChildren<cChaseWillRender>();
        foreach (cChaseWillRender cv in cVisible)
        {
            if (cv.m_Visible > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Updates the lock-on data for one enemy. Only locked-on, living, present enemies count; a
    /// boss is judged by the duel HP in cBattleParam instead of its own CurrentHP.
    /// </summary>
    private void CheckEnemyOne(ref float wallMin, cChaseEnemy enemy, bool boss)
    {
        if (enemy.IsLockOn() == false)
        {
            return;
        }

        if (boss)
        {
            // ボスはケース着て0になったら判定外
            if (cBattleParam.instance.enemy.hp == 0)
            {
                return;
            }
        }
        else
        {
            // 敵
            if (enemy.CurrentHP == 0 ||
                enemy.Disappear != false)
            {
                return;
            }
        }

        float plx = GetPlayerX();
        float plz = GetPlayerZ();
        // A boss's Z is offset by m_DuelBossDistanceOld so it is compared in the same space as the
        // player.
        float b = (boss ? m_DuelBossDistanceOld : 0.0f) + enemy.m_Z;
        float dz = Mathf.Abs(b - plz);

        // The lane gap is scaled by LANE_SIZE and the depth gap by 0.3, so lane offsets weigh more
        // than distance ahead or behind when picking the nearest enemy.
        Vector2 v = new Vector2((plx - enemy.m_X) * LANE_SIZE, (b - plz) * 0.3f);
        float m = v.magnitude;

        // Enemies with a smaller X than the player go to slot 0 and all others to slot 1; each
        // slot keeps its own count, nearest enemy and flying count.
        if (enemy.m_X < plx) // x座標が小さい
        {
            // 前方の壁攻撃
            if (plx < -0.4f &&
                dz <= 8.0f &&
                enemy.m_WallAttackLimit >= WALL_ATTACK_LIMIT)
            {
                if (dz < wallMin)
                {
                    wallMin = dz;
                    m_WallEnemy = enemy;
                }
            }

            ++m_LockOnNums[0];
            if (m_EnemyDistance[0] > m)
            {
                m_EnemyDistance[0] = m;
                m_NearEnemy[0] = enemy;
            }
            if (enemy.IsFlyType())
            {
                ++m_LockOnFly[0];
            }
        }
        else // x座標が大きい
        {
            // 前方の壁攻撃
            if (plx > 0.4f &&
                dz <= 8.0f &&
                enemy.m_WallAttackLimit >= WALL_ATTACK_LIMIT)
            {
                if (dz < wallMin)
                {
                    wallMin = dz;
                    m_WallEnemy = enemy;
                }
            }

            ++m_LockOnNums[1];
            if (m_EnemyDistance[1] > m)
            {
                m_EnemyDistance[1] = m;
                m_NearEnemy[1] = enemy;
            }
            if (enemy.IsFlyType())
            {
                ++m_LockOnFly[1];
            }
        }
    }

    /// <summary>
    /// Records the nearest enemy by world-space distance from pos, storing its i and j alongside
    /// the distance through the ref arguments.
    /// </summary>
    private void CheckEnemySub(ref float minMag, ref int minIdx, ref int minSlot, Vector3 pos, cChaseEnemy enemy, int i, int j)
    {
        GameObject tgt = enemy.GetObject();
        if (tgt != null)
        {
            Vector3 tgtPos = tgt.transform.position;
            Vector3 dir = pos - tgtPos;
            float mag = dir.magnitude;
            if (mag < minMag)
            {
                minMag = mag;
                minIdx = i;
                minSlot = j;
            }
        }
    }

    /// <summary>
    /// Unlike IsBossVisible, this sums m_Visible over all cChaseWillRender components and reports
    /// visible when the sum is positive.
    /// </summary>
    private bool IsEnemyVisible(cChaseEnemy enemy)
    {
        if (enemy == null)
        {
            return false;
        }

        GameObject ob = enemy.GetObject();
        if (ob == null)
        {
            return false;
        }

        cChaseWillRender[] cVisible = ob.GetComponentsInChildren<cChaseWillRender>();
        int ivsb = 0;
        foreach (cChaseWillRender cv in cVisible)
        {
            ivsb += cv.m_Visible;
        }
        return (ivsb > 0 ? true : false);
    }

    public GameObject GetCameraGUI3D()
    {
        return m_CameraGUI3d;
    }

    /// <summary>
    /// Rebuilds all lock-on state from scratch each call. It returns the list index of the nearest
    /// visible enemy, -1 when that is a boss, or -2 when none is found.
    /// </summary>
    public int SearchEnemy()
    {
        // ターゲットロック 敵 -> ボスの順で優先
        float minMag = 1e+09f;
        int minIdx = -1;
        int minSlot = -2;
        int currentEnemySlot = -2;

        Vector2 pl = new Vector2(GetPlayerX(), GetPlayerZ());

        Vector3 playerPos = GetPlayerBody().transform.position;

        // 一番近い敵を探す(重複処理を避け、ワンタイムで下順に検査）
        // （１）選択済みの敵（指定可能なら固定）
        // （２）前後のlockon中の一番近い敵、
        // （３）ラスボスの前後LockOnの一番近い位置

        float wallAttackMin = WALL_ATTACK_MIN_INIT;
        m_WallEnemy = null;

        // The two-element arrays are reset here because CheckEnemyOne only ever increments or
        // lowers them.
        for (int i = 0; i < 2; i++)
        {
            m_LockOnNums[i] = 0;
        }
        for (int i = 0; i < 2; i++)
        {
            m_LockOnFly[i] = 0;
        }
        for (int i = 0; i < 2; i++)
        {
            m_EnemyDistance[i] = 1e+09f;
            m_NearEnemy[i] = null;
        }

        // 敵
        for (int i = 0; i < m_ChaseEnemies.Count; i++)
        {
            // Dead, vanished or unseen enemies are skipped before any lock-on or distance check.
            cChaseEnemy cEne = m_ChaseEnemies[i] as cChaseEnemy;
            if (cEne == null)
            {
                continue;
            }

            if (cEne.CurrentHP == 0 ||
               cEne.Disappear != false)
            {
                continue;
            }

            if (IsEnemyVisible(cEne) == false)
            {
                continue;
            }

            CheckEnemyOne(ref wallAttackMin, cEne, false);
            // The ref arguments are given in this order, so local minSlot receives the list index
            // i and local minIdx receives the slot j, which is 0 for normal enemies.
            CheckEnemySub(ref minMag, ref minSlot, ref minIdx, playerPos, cEne, i, 0);
        }

        if (m_MissionGoal == eMissionGoal.BOSS)
        {
            // Bosses skip the HP check here; CheckEnemyOne does it through the duel HP, but
            // CheckEnemySub still counts them for the nearest distance.
            for (int i = 0; i < ChaseBosses.Length; i++)
            {
                cChaseEnemy cEne = ChaseBosses[i];
                if (cEne == null)
                {
                    continue;
                }

                GameObject ob = cEne.GetObject();
                if (ob != null)
                {
                    if (IsEnemyVisible(cEne) == false)
                    {
                        continue;
                    }

                    CheckEnemyOne(ref wallAttackMin, cEne, true);
                    // For a boss, minSlot becomes -1 and minIdx becomes the boss's index in
                    // ChaseBosses.
                    CheckEnemySub(ref minMag, ref minSlot, ref minIdx, playerPos, cEne, -1, i);
                }
            }
        }

        // When no enemy passed the wall-attack test the minimum keeps its initial value, and no
        // wall target is kept.
        if (wallAttackMin == WALL_ATTACK_MIN_INIT)
        {
            m_WallEnemy = null;
        }

        currentEnemySlot = minSlot;
        // ユーザー指定があれば、無視して固定
        if (ChasePlayer.TappedEnemy != null)
        {
            cChaseEnemy cEnemy = ChasePlayer.TappedEnemy;

            // A tapped boss aims at slot -1 with its boss index and returns at once.
            for (int i = 0; i < ChaseBosses.Length; i++)
            {
                if (cEnemy == ChaseBosses[i])
                {
                    currentEnemySlot = -1;
                    m_AimedEnemy = currentEnemySlot;
                    m_AimedSlot = i;
                    return minSlot;
                }
            }

            // A tapped normal enemy takes its list index; if it is no longer in the list the
            // nearest enemy stays aimed.
            for (int i = 0; i < m_ChaseEnemies.Count; i++)
            {
                cChaseEnemy en = m_ChaseEnemies[i] as cChaseEnemy;
                if (cEnemy == en)
                {
                    currentEnemySlot = i;
                    break;
                }
            }
        }

        m_AimedEnemy = currentEnemySlot;
        m_AimedSlot = minIdx;

        return minSlot;
    }

    /// <summary>
    /// Returns true only when tgt is in m_ChaseEnemies with HP above zero; objects not in that list
    /// give false.
    /// </summary>
    public bool CheckEnemy( cChaseEnemy tgt )
    {
        for (int i = 0; i < m_ChaseEnemies.Count; i++)
	    {
            cChaseEnemy cEnemy = m_ChaseEnemies[i] as cChaseEnemy;
            if (tgt == cEnemy)
            {
                return (cEnemy.CurrentHP > 0);
            }
	    }
        return false;
    }

    /// <summary>
    /// Type 0 shows every renderer, type 1 shows only the "energy_01" renderers and hides the rest,
    /// type 2 deactivates the object, and other values change nothing.
    /// </summary>
    private void setEnergyVisual( GameObject obj, int type )
    {
        switch(type)
        {
            case 0:
                obj.SetActive(true);
                Transform[] ts = obj.GetComponentsInChildren<Transform>();
                foreach (Transform t in ts)
                {
                    if(t.renderer != null)
                    {
                        t.renderer.enabled = true;
                    }
                }
                break;
            case 1:
                obj.SetActive(true);
                Transform[] ts2 = obj.GetComponentsInChildren<Transform>();
                foreach (Transform t in ts2)
                {
                    if (t.name == "energy_01")
                    {
                        if (t.renderer != null)
                        {
                            t.renderer.enabled = true;
                        }
                    }
                    else
                    {
                        if (t.renderer != null)
                        {
                            t.renderer.enabled = false;
                        }
                    }
                }
                break;
            case 2:
                obj.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Points every cChaseCollision under obj at this map; a negative layer leaves their layers
    /// unchanged, and the rigidbody settings are applied either way.
    /// </summary>
    public void SetCollisionLayer( GameObject obj, int layer,
                                   RigidbodyInterpolation ri = RigidbodyInterpolation.Interpolate,
                                   CollisionDetectionMode cdm = CollisionDetectionMode.Continuous )
    {
        cChaseCollision[] cs = obj.GetComponentsInChildren<cChaseCollision>();
        foreach (cChaseCollision c in cs)
        {
            c.Setup( this.gameObject, Vector3.zero );
            if( layer >= 0 )
            {
                c.gameObject.layer = layer;
            }
        }

        SetRigidbodySetting( obj, ri, cdm );
    }

    /// <summary>
    /// Only objects that carry a Renderer are moved to the layer.
    /// </summary>
    public void SetModelLayer(GameObject obj, int layer)
    {
        Renderer[] rs = obj.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rs)
        {
            r.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Creates a physics object under the 2D collision root and returns its rigidbody, colliders
    /// and mover through the ref arguments. A gravity scale of zero means gravity does not pull it,
    /// and NeverSleep keeps it simulated while still.
    /// </summary>
    public GameObject AddCollision2D(ref Rigidbody2D rigid2d, ref Collider2D[] cc2d, ref cChaseMove2D cm2d,
        float radius, float height, string objName)
    {
        GameObject CollisionObj = new GameObject();
        CollisionObj.transform.parent = this.m_Collision2DObj.transform;
        CollisionObj.name = objName;
        rigid2d = CollisionObj.AddComponent<Rigidbody2D>();
        rigid2d.mass = 1.0f;
        rigid2d.drag = 1.0f;
        rigid2d.angularDrag = 1.0f;
        rigid2d.gravityScale = 0.0f;
        rigid2d.fixedAngle = false;
        rigid2d.isKinematic = false;
        rigid2d.interpolation = RigidbodyInterpolation2D.Interpolate;
        rigid2d.sleepMode = RigidbodySleepMode2D.NeverSleep;
        rigid2d.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

        // A positive height builds a capsule from two circles and a box. For example, radius 0.5
        // and height 2 put circles at y -1 and y 1 around a 1 by 2 box.
        if( height > 0.0f )
        {
            cc2d = new Collider2D[3];
            CircleCollider2D circle0 = CollisionObj.AddComponent<CircleCollider2D>();
            circle0.center = new Vector2( 0, -height * 0.5f );
            circle0.radius = radius;
            BoxCollider2D box = CollisionObj.AddComponent<BoxCollider2D>();
            box.center = new Vector2( 0, 0 );
            box.size = new Vector2( radius * 2.0f, height );
            CircleCollider2D circle1 = CollisionObj.AddComponent<CircleCollider2D>();
            circle1.center = new Vector2( 0, height * 0.5f );
            circle1.radius = radius;

            cc2d[0] = circle0;
            cc2d[1] = box;
            cc2d[2] = circle1;

            cm2d = CollisionObj.AddComponent<cChaseMove2D>();
            // Only the capsule shape locks rotation; the single-circle body leaves m_LockRot at
            // its default.
            cm2d.m_LockRot = true;
            cm2d.m_MakeMap = this;
        }
        else
        {
            cc2d = new Collider2D[1];
            CircleCollider2D circle = CollisionObj.AddComponent<CircleCollider2D>();
            circle.center = new Vector2( 0, 0 );
            circle.radius = radius;
            cc2d[0] = circle;

            cm2d = CollisionObj.AddComponent<cChaseMove2D>();
            cm2d.m_MakeMap = this;
        }

        return CollisionObj;
    }

    public static void SetRigidbodySetting(GameObject obj, RigidbodyInterpolation ri, CollisionDetectionMode cdm)
    {
        Rigidbody[] rbs = obj.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rb in rbs)
        {
            rb.interpolation = ri;
            rb.collisionDetectionMode = cdm;
        }
    }

    /// <summary>
    /// Applies the same values that SetCollisionLayer uses by default.
    /// </summary>
    public static void SetRigidContinuous(GameObject obj)
    {
        Rigidbody[] rbs = obj.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rb in rbs)
        {
            rb.interpolation = RigidbodyInterpolation.Interpolate;
            rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
        }
    }

    public void SceneEnd()
    {
        // Stops the chase timer first, then moves StandCamera under MainCamera before the root
        // camera is deactivated.
        cChaseTimer.EndChase();

        StandCamera.transform.parent = MainCamera.transform;
        m_RootCamera.SetActive(false);
    }

    /// <summary>
    /// Wins white out over 0.125 seconds, and the two attack scenes open a limit-break caption with
    /// a sound effect, passing true for the player's attack and false for the enemy's. Any other
    /// scene fades out over 0.125 seconds.
    /// </summary>
    public void StartFadeOut(eDuelScene scene)
    {
        switch (scene)
        {
            case eDuelScene.Win:
            case eDuelScene.LiteWin:
                cScreen.WhiteOut(0.125f);
                break;

            case eDuelScene.EnemyAttack:
                mbLimitBreakCaption.Instance = mbLimitBreakCaption.createLimitBreakCaption(false);
                mbLimitBreakCaption.Instance.open();
                cChaseSe.PlaySlot(GetAC(cMakeMap.eACID.SE_INTO_LIMIT_BREAK), false);
                break;

            case eDuelScene.PlayerAttack:
                mbLimitBreakCaption.Instance = mbLimitBreakCaption.createLimitBreakCaption(true);
                mbLimitBreakCaption.Instance.open();
                cChaseSe.PlaySlot(GetAC(cMakeMap.eACID.SE_INTO_LIMIT_BREAK), false);
                break;

            default:
                cScreen.FadeOut(0.125f);
                break;
        }
    }

    /// <summary>
    /// Only clears the caller's reference; no Unity object is destroyed here.
    /// </summary>
    private static void DestroyObject( ref GameObject obj )
    {
        if( obj != null )
        {
            obj = null;
        }
    }

    /// <summary>
    /// Static teardown of the whole map.
    /// </summary>
    public static void DestroyAll()
    {
        if (m_MapRoot != null)
        {
            // Disables every behaviour and stops its coroutines before anything is destroyed, so
            // no Update or coroutine runs against half-destroyed objects.
            MonoBehaviour[] mbs = m_MapRoot.GetComponentsInChildren<MonoBehaviour>();
            foreach (MonoBehaviour beh in mbs)
            {
                if (beh == null)
                {
                    Logger.warning("beh is null");
                    continue;
                }

                beh.enabled = false;
                beh.StopAllCoroutines();
            }
            mbChaseJudge[] jds = m_MapRoot.GetComponentsInChildren<mbChaseJudge>();
            foreach (mbChaseJudge jg in jds)
            {
                jg.m_Stop = true;
            }
        }

        // Walks the 26 part slots. A slot's middle backgrounds, up to its name count minus one,
        // are only destroyed when the part itself is present.
        for (int i = 0; i < 26; i++)
        {
            if (m_Parts[i] == null)
            {
                continue;
            }

            DestroyImmediate(m_Parts[i]);
            m_Parts[i] = null;
            int num = partsName[i].Length - 1;
            for (int j = 0; j < num; j++)
            {
                if (m_MiddleBG[i][j] == null)
                {
                    continue;
                }

                DestroyImmediate(m_MiddleBG[i][j]);
                m_MiddleBG[i][j] = null;
            }
        }
        m_PartsIdx = null;
        m_Prevent = null;

        Destroy(m_RootCamera);
        m_RootCamera = null;

        DestroyImmediate(s_PartsParent);
        s_PartsParent = null;
        m_MapRoot = null;
        m_RailCamera = null;
        m_CameraAnim = null;
        
        m_FloorInfo = null;

        // After the objects are gone, the enemy, player and camera statics are unloaded and the
        // setup flag and binaries are cleared, so the next setup starts from empty state.
        cChaseEnemy.unloadAll();
        cChasePlayer.unloadAll();
        cChaseCamera.unload();

        m_Setuped = false;

        m_MissionBinary = null;
        m_StageBinary = null;

        m_BossKind = cChaseItem.eItemKind.NONE;
        m_RaidBoss = false;

        m_BossIllParams = null;
    }

    /// <summary>
    /// When the animation index passes the last map, the course wraps to a later round: frame, item
    /// and clip counters restart, and m_ItemLastIdx keeps where the item cursor stopped.
    /// </summary>
    private void CheckMapRound()
    {
        if (m_animIdx >= m_Maps.Length)
        {
            m_is1stRound = false;
            m_animIdx = 0;
            m_FrameSum = 0;
            m_ItemMiddle = m_ItemMiddleOrg;
            m_ItemGone = 0;
            m_ItemLastIdx = m_ItemIdx;
            m_ItemIdx = 0;
            m_ClipTime = 0;

            m_EntryGimic.ClearActionGuide();
            for (int i = 0; i < m_Item.Count; i++)
            {
                cItemTrans item = m_Item[i] as cItemTrans;
                // Items that give an action are marked not done, so they show again even if the
                // first round never reached them; energy, item boxes and NONE keep their state.
                switch (cChaseItem.GetItemGroup(item.kind))
                {
                    case cChaseItem.eItemGroup.NONE:
                    case cChaseItem.eItemGroup.ENERGY:
                    case cChaseItem.eItemGroup.ITEMBOX:
                        break;
                    default:        // 行動指定がされるアイテムは１周目に通過してな場合でも表示を戻す
                        item.done = false;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Adds a new cChaseAttackInfo on every call, so calling twice for one object leaves two
    /// components; a null object is ignored.
    /// </summary>
    public void SetAttackInfo(GameObject obj, cChaseStageParam.eStageParamKind kind, float decval)
    {
        if (obj != null)
        {
            cChaseAttackInfo cStageInfo = obj.AddComponent<cChaseAttackInfo>();
            cStageInfo.m_Kind = kind;
            cStageInfo.m_SpeedDeceleration = decval;
        }
    }
}
