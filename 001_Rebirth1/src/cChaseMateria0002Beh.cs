/*
 * Launches one straight cChaseMateria0002014 bullet from the player and places a
 * cChaseMateria0002011 at the player, then removes itself within Start. When m_MateriaAction is
 * connected with ALLAIZE as action2, it first spawns a cChaseMateria0002013 15 units ahead at half
 * attack. The bullet's attack info is copied into its m_ExplosionInfo, so the effect it spawns on
 * an early stop carries the same data. Each spawn is passed to AddBullets only when its
 * EntryDirect returns an object.
 */
using UnityEngine;

using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Chase;

public class cChaseMateria0002Beh : MonoBehaviour {
    public      cMateriaAction  m_MateriaAction;

    public      cMakeMap        mm;

    /// <summary>
    /// The z distance ahead of the player at which the ALLAIZE effect is placed.
    /// </summary>
    private const float OFFSET_POSZ = 15.0f;


    // ----------------------------------------------------

    void Start () {
        // cMakeMap must sit on the same GameObject; it supplies the player position and
        // AddBullets.
        mm = this.gameObject.GetComponent<cMakeMap>();

        if (m_MateriaAction.isConnect) {
            if (m_MateriaAction.action2 == eMateriaAction.ALLAIZE) {
                cChaseEnemy fire;
                fire = new cChaseMateria0002013(gameObject);
                if (fire != null) {
                    GameObject obj = fire.EntryDirect(gameObject.transform, mm.GetPlayerX(), 1, mm.GetPlayerZ() + OFFSET_POSZ);
                    if (obj != null) {
                        cChaseAttackInfo info = obj.AddComponent<cChaseAttackInfo>();
                        info.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
                        info.materiaAct = m_MateriaAction;
                        info.m_MateriaAction  = m_MateriaAction.action1;
                        info.m_MateriaAction2 = m_MateriaAction.action2;
                        info.m_Element = m_MateriaAction.element;
                        // Half the connected attack, with m_Allaize marking this spawn.
                        info.m_Attack  = m_MateriaAction.attack / 2;
                        info.m_Allaize = true;
                        info.m_NoHit   = false;

                        mm.AddBullets(fire);
                    }
                }
            }
        }
        
        // Bullet生成
        cChaseMateria0002014 bullet;
        bullet = new cChaseMateria0002014(gameObject, eMateriaBranch.Base01);
        // -2 makes the bullet fly straight forward without a target.
        int target = -2;
        if (bullet != null) {
            GameObject obj = bullet.EntryDirect(gameObject.transform, mm.GetPlayerX(), 1, mm.GetPlayerZ(), target);
            if (obj == null) {
                bullet = null;
            }
            else {
                cChaseAttackInfo info = obj.AddComponent<cChaseAttackInfo>();
                info.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
                info.materiaAct = m_MateriaAction;
                info.m_MateriaAction  = m_MateriaAction.action1;
                info.m_MateriaAction2 = m_MateriaAction.action2;
                info.m_Element = m_MateriaAction.element;
                info.m_Attack  = m_MateriaAction.attack;
                info.m_NoHit   = false;
                info.m_ID      = m_MateriaAction.action1ID;

                cChaseMateria0002014 m0002014Bullet = bullet;
                // Created after info is fully filled, so it copies the final values. The bullet
                // imports this into the effect it spawns on an early stop.
                m0002014Bullet.m_ExplosionInfo = new cChaseAttackInfo();
                m0002014Bullet.m_ExplosionInfo.Import(info);

                mm.AddBullets(bullet);
            }
        }
        
        cChaseEnemy e = new cChaseMateria0002011(gameObject);
        if (e != null) {
            GameObject aaa = e.EntryDirect(gameObject.transform, mm.GetPlayerX(), 1, mm.GetPlayerZ());
            if (aaa != null) {
                mm.AddBullets(e);
            }
        }
        // Destroys only this component; the spawned objects stay registered with the map.
        Destroy(this);
    }
	
	// 更新
	void Update () {
	}
}
