/*
 * Moves a homing bullet through lane coordinates for up to three seconds. If it stops early, it
 * spawns a cChaseMateria0002010 effect where it stopped. Stored x is multiplied by the lane size,
 * y by 1 and z by 0.3 to get world distance, so every direction and speed passes through these
 * factors. EntryDirect chooses straight flight, the boss or an enemy by index and aims at it.
 * UpdateEnemy then turns the heading toward the target at up to one radian per second. The
 * effect's attack data comes from m_ExplosionInfo, which the creator fills after EntryDirect.
 */
using UnityEngine;
using System;

using Rebirth1.GM;
using Rebirth1.Sys;

using Object = UnityEngine.Object;

namespace Rebirth1.Chase {
public class cChaseMateria0002014 : cChaseEnemy {
    /// <summary>
    /// These per-axis factors convert stored coordinates to world distance. The constructor
    /// overwrites X with the map's lane size, so 2.6 is only the initial value.
    /// </summary>
    private float BULLET_SCALE_X = 2.6f;
    private float BULLET_SCALE_Y = 1.0f;
    private float BULLET_SCALE_Z = 0.3f;

    private const float LIFE_TIME      = 3.0f;
    /// <summary>
    /// HORMING_RATE is the maximum turn per second in radians. The speed is world units per second
    /// divided by each axis scale, so flying straight ahead, z grows by 30 / 0.3 = 100 per second.
    /// </summary>
    private const float HORMING_RATE   = 1.0f;
    private const float BULLET_SPEED1  = 30.0f;
    private const float ANGLE_RANGE    = 60.0f;
    private const float WALL_LIMIT     = 2.7f;
    private const float BULLET_CYCLE   = 1.0f;
    private const float BULLET_SCALE_WAIT = 1.0f;
    
    private const float EARTH_Y = 0.5f;
    
    private eMateriaBranch m_MateriaBranch;
    
    // 弾のスピード
    private float m_BulletSpeed;
    
    // 進行方向
    private float m_AddX;
    /// <summary>
    /// The heading is a unit vector in world-scaled space and is normalized again after every turn.
    /// </summary>
    private float m_AddY;
    private float m_AddZ;
    
    // ターゲットの情報
    private bool        m_TargetIsBoss;
    /// <summary>
    /// A null target means straight flight. While a target is set, its position is read again every
    /// frame.
    /// </summary>
    private cChaseEnemy m_Target;
    private float       m_TargetX;
    private float       m_TargetY;
    private float       m_TargetZ;
    /// <summary>
    /// The gap between the target's emitter or bounds centre and its control object. It is measured
    /// once at entry and added to the target's y every frame.
    /// </summary>
    private float       m_TargetYOfs;
    
    /// <summary>
    /// Imported into the effect that spawns when the bullet stops early. cChaseMateria0002Beh fills
    /// it after EntryDirect.
    /// </summary>
    public cChaseAttackInfo m_ExplosionInfo = null;

    /// <summary>
    /// branch picks both the path and the cache slot; only that branch is preloaded.
    /// </summary>
    public cChaseMateria0002014(GameObject obj, eMateriaBranch branch) : base(obj) {
        m_MateriaBranch = branch;
        preload(m_MateriaBranch);

        BULLET_SCALE_X = m_MakeMap.GetLaneSize();
        BULLET_SCALE_Z = 0.3f;
    }

    // ------------------------------------------

    private static GameObject[] s_BulletOrgs = null;
    
    /// <summary>
    /// One path per branch, indexed by (int)eMateriaBranch. All nine entries name the same prefab.
    /// </summary>
    private static String[] s_Paths = new String[] {
        "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_bullet.prefab",
        "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_bullet.prefab",
        "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_bullet.prefab",
        "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_bullet.prefab",
        "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_bullet.prefab",
        "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_bullet.prefab",
        "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_bullet.prefab",
        "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_bullet.prefab",
        "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_bullet.prefab",
    };

    // モデルのプレロード
    static public void preload(eMateriaBranch branch) {
        cChaseMateriaMisc.loadPrefab(ref s_BulletOrgs, s_Paths, (int)branch);
    }

    // モデルのアンロード
    static public void unload() {
        cChaseMateriaMisc.unloadPrefab(ref s_BulletOrgs);
    }

    ~cChaseMateria0002014() {
    }
    
    // ボスのx,zを更新
    void UpdateBossPos() {
        // Converts the boss emitter's world position into the local space of player base 0, then
        // into lane units. Example with lane size 2.6: the local point (5.2, 1, 3) gives x 2, y 1,
        // and z equal to the player z plus 10.
        if (m_Target == null) {
            return;
        }
        GameObject chest = m_Target.GetEmitter();
        if (chest != null) {
            Vector3 v = chest.transform.position;
            GameObject pb = m_MakeMap.GetPlayerBase(0);
            Vector3 conv1 = pb.transform.InverseTransformPoint(v);
            m_TargetX = conv1.x / BULLET_SCALE_X;
            m_TargetY = conv1.y / BULLET_SCALE_Y;
            m_TargetZ = m_MakeMap.GetPlayerZ() + conv1.z / BULLET_SCALE_Z;
        }
    }
    
    // ------------------------------------------

    // 直接投入
    public GameObject EntryDirect(Transform parent, float x, float y, float z, int target) {
        // -2 flies straight with no target, -1 aims at the boss, and any other value indexes
        // ChaseEnemies. For -2, m_TargetIsBoss keeps its default of false.
        if (target == -2) {
            // 前方に飛ぶ
            m_AddX = 0;
            m_AddY = 0;
            m_AddZ = 1;
            m_Target = null;
        }
        else if (target == -1) {
            m_Target = m_MakeMap.GetBoss();
            m_TargetIsBoss = true;
            // The boss z is held relative to GetBossZ, so the two are added. An ordinary enemy's
            // m_Z is used directly.
            m_TargetZ = m_MakeMap.GetBossZ() + m_Target.m_Z;
        }
        else {
            m_Target = m_MakeMap.ChaseEnemies[target] as cChaseEnemy;
            m_TargetIsBoss = false;
            m_TargetZ = m_Target.m_Z;
        }

        if (m_Target != null) {
            GameObject chest = m_Target.GetEmitter();
            // A boss with an emitter goes through UpdateBossPos. Another enemy with an emitter
            // measures the emitter's height above its control object. Without an emitter, the
            // centre of the bounds is used.
            if (chest != null && m_TargetIsBoss) {
                UpdateBossPos();
            }
            else if (chest != null) {
                m_TargetYOfs = (chest.transform.position.y - m_Target.GetControlObject().transform.position.y);
                m_TargetX = m_Target.m_X;
                m_TargetY = m_Target.m_Y + m_TargetYOfs;
            }
            else {
                Vector3 min = Vector3.zero;
                Vector3 max = Vector3.zero;
                float prevCenterY = m_Target.GetControlObject().transform.position.y;
                m_Target.GetBounds(ref min, ref max);
                m_TargetX = m_Target.m_X;
                m_TargetYOfs = (min.y + max.y) * 0.5f - prevCenterY;
                m_TargetY = m_Target.m_Y + m_TargetYOfs;
            }
            // Example: from x 0, z 0 to a target at x 1, z 10 at the same height, with lane size
            // 2.6, dir is (2.6, 0, 3). After normalizing it is about (0.655, 0, 0.756).
            Vector3 dir = new Vector3((m_TargetX - x) * BULLET_SCALE_X, (m_TargetY - y) * BULLET_SCALE_Y, (m_TargetZ - z) * BULLET_SCALE_Z);
            dir.Normalize();
            m_AddX = dir.x;
            m_AddY = dir.y;
            m_AddZ = dir.z;
        }
        
        m_X = x;
        m_Y = y;
        m_Z = z;

        // The prefab comes from this branch's slot, which the constructor preloaded.
        GameObject bulletOrg = s_BulletOrgs[(int)m_MateriaBranch];

        m_Object = Object.Instantiate(bulletOrg, bulletOrg.transform.position, bulletOrg.transform.rotation) as GameObject;
        m_Object.transform.parent = parent;
        SetCollisionSingleHit(true);

        GetObjControl();

        m_State = eAIState.AI_STATE_APPEAR;
        return m_Object;
        
    }
	
	public override void UpdateEnemy(float px, float pz) {
        float dt = Time.deltaTime;
        bool wall = false;

        switch (m_State) {
            case eAIState.AI_STATE_APPEAR:
                m_State = eAIState.AI_STATE_ACCEL1;
                avs = LIFE_TIME;		// 生存時間をセット
                break;
            
            case eAIState.AI_STATE_ACCEL1:

                // Read before moving. A true result ends the bullet this frame, just like the
                // timer and side-limit checks.
                wall = CheckCollisionOff();
            	// A non-boss target that CheckEnemy no longer accepts is dropped, and the bullet
            	// keeps its last heading. A boss target is never dropped here.
            	if (!m_TargetIsBoss && m_Target != null && !m_MakeMap.CheckEnemy(m_Target)) {
            	    m_Target = null;
            	}
                if (m_Target == null) {
                    m_X += m_AddX * (BULLET_SPEED1 / BULLET_SCALE_X) * dt;
                    m_Y += m_AddY * (BULLET_SPEED1 / BULLET_SCALE_Y) * dt;
                    m_Z += m_AddZ * (BULLET_SPEED1 / BULLET_SCALE_Z) * dt;
                }
                else {
                    Vector3 add = new Vector3(m_AddX, m_AddY, m_AddZ);
                    if (m_TargetIsBoss) {
                        GameObject chest = m_Target.GetEmitter();
                        if (chest != null) {
                            UpdateBossPos();
                        }
                        else {
                            m_TargetX = m_Target.m_X;
                            m_TargetY = m_Target.m_Y + m_TargetYOfs;
                            m_TargetZ = m_MakeMap.GetBossZ() + m_Target.m_Z;
                        }
                    }
                    else {
                        m_TargetX = m_Target.m_X;
                        m_TargetY = m_Target.m_Y + m_TargetYOfs;
                        m_TargetZ = m_Target.m_Z;
                    }
                    Vector3 dir = new Vector3((m_TargetX - m_X) * BULLET_SCALE_X, (m_TargetY - m_Y) * BULLET_SCALE_Y, (m_TargetZ - m_Z) * BULLET_SCALE_Z);
                    dir.Normalize();
                    // RotateTowards turns the heading by at most HORMING_RATE * dt radians without
                    // changing its length; at 60 fps that is about 0.017 rad per frame.
                    // Normalizing again keeps the speed constant.
                    add = Vector3.RotateTowards(add, dir, HORMING_RATE * dt, 0.0f);
                    add.Normalize();
                    m_AddX = add.x;
                    m_AddY = add.y;
                    m_AddZ = add.z;
                    m_X += m_AddX * (BULLET_SPEED1 / BULLET_SCALE_X) * dt;
                    m_Y += m_AddY * (BULLET_SPEED1 / BULLET_SCALE_Y) * dt;
                    m_Z += m_AddZ * (BULLET_SPEED1 / BULLET_SCALE_Z) * dt;
                }

                if (avs > 0.0f) {
                    avs -= dt;
                }
                // If avs is still positive here, the bullet hit a side limit or the collision
                // check before its life ran out. Only then is the effect spawned, at the bullet's
                // x and z with y 1.0, carrying a copy of m_ExplosionInfo.
                if (avs <= 0.0f || m_X > WALL_LIMIT || m_X < -WALL_LIMIT || wall) {
                    if (avs > 0.0f) {
                        cChaseEnemy e = new cChaseMateria0002010(m_MakeMap.gameObject);
                        if (e != null) {
                            GameObject aaa = e.EntryDirect(m_MakeMap.gameObject.transform, m_X, 1.0f, m_Z);
                            if (aaa != null) {
                                cChaseAttackInfo exp = aaa.AddComponent<cChaseAttackInfo>();
                                exp.Import(m_ExplosionInfo);
                                m_MakeMap.AddBullets(e);
                            }
                        }
                    }
                    avs = 0.0f;
                    Object.Destroy(m_Object);
                    m_Object = null;
                    m_ObjControl = null;
                    m_State = eAIState.AI_STATE_NONE;
                }
                break;
        }
    }
}
}
