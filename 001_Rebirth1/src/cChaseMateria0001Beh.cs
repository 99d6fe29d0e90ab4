/*
 * Fires one to three cChaseMateria0001010 shots from the player's position, one after another,
 * then removes itself. Start reads m_MateriaAction, which must be assigned before Start runs, and
 * picks the shot count from action2. For ALLAIZE it also spawns a cChaseMateria0001013 with attack
 * data. FireAction spawns each shot and waits for m_Done plus a 0.3-second gap before the next
 * one. At the end it destroys only this component, leaving the GameObject and its cMakeMap in
 * place.
 */
using UnityEngine;
using System.Collections;

using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Chase;

public class cChaseMateria0001Beh : MonoBehaviour {
    private const float INTERVAL_TIME = 0.3f;

    public cMateriaAction m_MateriaAction;

    public      eMateria        m_ID;
    /// <summary>
    /// Cleared before each shot; FireAction waits for it to become true before firing again. This
    /// class only ever sets it to false, so the wait depends on outside code such as the bullet
    /// that receives this behaviour.
    /// </summary>
    public      bool            m_Done;
    public      int             m_FireNum;                          // 弾の数
    public      int             m_FireCount;


    public      cMakeMap            mm;


    // ----------------------------------------------------

    IEnumerator FireAction() {
        int fireIdx = 0;
        while(fireIdx < m_FireNum) {
            m_Done = false;
            cChaseMateria0001010 bullet = new cChaseMateria0001010(gameObject, m_ID, m_MateriaAction, this);
            if (bullet != null) {
                GameObject objX;
                objX = bullet.EntryDirect(gameObject.transform, mm.GetPlayerX(), 0, mm.GetPlayerZ());
                if (objX == null) {
                    bullet = null;
                }
                else {
                    // 装填
                    mm.AddBullets(bullet);
                }
            }
            
            // The last shot leaves the loop at once, so no wait follows it. Example with TRIPLE:
            // shot 1, wait for m_Done and 0.3 s, shot 2, wait again, shot 3, exit.
            if (fireIdx == m_FireNum - 1) {
                break;
            }
            while (m_Done == false) {
                yield return 0;
            }
            yield return new WaitForSeconds(INTERVAL_TIME);
            fireIdx++;
        }
        // One more frame passes before the component removes itself.
        yield return 0;
        Destroy(this);            // 終了
    }

    // 開始
    void Start () {
        // cMakeMap must be on the same GameObject, because every spawn here uses it for the player
        // position and AddBullets.
        mm = this.gameObject.GetComponent<cMakeMap>();
        m_FireNum = 1;

        // The shot count changes only when isConnect is true; any other action2 keeps a single
        // shot.
        if (m_MateriaAction.isConnect) {
            switch (m_MateriaAction.action2) {
                case eMateriaAction.DOUBLE:
                    m_FireNum = 2;
                    break;
                case eMateriaAction.TRIPLE:
                    m_FireNum = 3;
                    break;
            }
        }
        m_FireCount = 0;
        
        if (m_MateriaAction.isConnect) {
            if (m_MateriaAction.action2 == eMateriaAction.ALLAIZE) {
                cChaseEnemy fire;
                fire = new cChaseMateria0001013(gameObject);
                if (fire != null) {
                    // Spawned at y 0 like the shots. Its attack data is attached only when the
                    // spawn succeeds.
                    GameObject obj = fire.EntryDirect(gameObject.transform, mm.GetPlayerX(), 0, mm.GetPlayerZ());
                    if (obj == null) {
                        fire = null;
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
                        info.m_ID      = m_ID;

                        // 装填
                        mm.AddBullets(fire);
                    }
                }
            }
        }
        
        StartCoroutine( FireAction() );
    }
	
	// 更新
	void Update () {
	}
}
