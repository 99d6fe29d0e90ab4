/*
 * Runs a cure-type heal during a chase, as a component placed on the map's GameObject. Start finds
 * the cMakeMap on the same GameObject. It sets the shot count from a linked DOUBLE or TRIPLE
 * action. For a linked ALLAIZE in a CONVOY mission, it also places one boss-following instance and
 * heals the boss. The coroutine then creates one player-following instance per shot, one second
 * apart, and heals the player each time an instance is created. After the last wait and one more
 * frame, the component removes itself.
 */
using Rebirth1.Chase;
using UnityEngine;
using System.Collections;

// <summary>
// cChaseMateria0003Beh.cs
// <para>チェイス中 回復系魔法の発動</para>
// </summary>

public class cChaseMateria0003Beh : MonoBehaviour
{
    private const float INTERVAL_TIME = 1.0f;   // 弾の間隔

    /// <summary>
    /// This must be assigned before Start runs, because Start and the coroutine read it without a
    /// null check.
    /// </summary>
    public Rebirth1.GM.cMateriaAction m_MateriaAction = null;   // 実行中マテリアのデータ
    public int m_FireNum;                                       // 弾発射数
    public int m_FireCount;                                     // 弾発射カウント
    public cMakeMap mm = null;                                  // 自分のマップオブジェクトのMonoBehaviour
    /// <summary>
    /// When true, each player heal uses m_SSHealVal instead of the action's attack value.
    /// </summary>
    public bool m_SupportSkill = false;                         // 支援スキルのエフェクトを発射する
    public long m_SSHealVal = 0;                                // 支援スキルのHP加算値

    // 1発射目
    IEnumerator FireActionOne()
    {
        int fireIdx = 0;

        // For example, a TRIPLE link runs three times, with a one-second wait after each, so the
        // component lasts about three seconds.
        while ( fireIdx < m_FireNum )
        {
            // エフェクトクラスのインスタンス生成
            cChaseEnemy
            enemy       = null;
            switch ( m_MateriaAction.action1 )
            {
                case Rebirth1.GM.eMateriaAction.CURE:
                    // マテリアアクション・CURE
                            enemy   = new Rebirth1.Chase.cChaseMateria0003010( mm.gameObject, 0 );
                    break;
                case Rebirth1.GM.eMateriaAction.CURA:
                    // マテリアアクション・CURA
                            enemy   = new Rebirth1.Chase.cChaseMateria0003020( mm.gameObject, 0 );
                    break;
                case Rebirth1.GM.eMateriaAction.CURAGA:
                    // マテリアアクション・CURAGA
                            enemy   = new Rebirth1.Chase.cChaseMateria0003030( mm.gameObject, 0 );
                    break;
            }
            if ( enemy != null ){
                    GameObject  objEffect    =   null;
                    // Each instance enters at the player's X and Z with y 1.0, and type 0 keeps it
                    // following the player.
                    objEffect = enemy.EntryDirect( mm.gameObject.transform, mm.GetPlayerX(), 1.0f, mm.GetPlayerZ() );
                    if ( objEffect == null ){
                        enemy   = null;
                    } else {
                        // HP加算
                        long healVal = (m_SupportSkill == true ) ? m_SSHealVal : m_MateriaAction.attack;
                        mm.ChasePlayer.HealHP( healVal );
                        // 作成した弾の管理クラスをマップコントロールオブジェクトに登録
                        mm.AddBullets( enemy );

                    }

            }
            // 待機
            yield return new WaitForSeconds(INTERVAL_TIME);

            fireIdx++;
        
        }

        // One more frame passes before Destroy removes this component; the GameObject it sits on
        // stays.
        yield return 0;

        // このコンポーネント解放
        Destroy( this );
        
    }

    // Use this for initialization
    void Start()
    {
        // The map component is read from the GameObject this behaviour is attached to.
        mm = this.gameObject.GetComponent<cMakeMap>();

        // 発射数
        m_FireNum = 1;
        // Only DOUBLE and TRIPLE change the count, so ALLAIZE still fires one player instance.
        if ( m_MateriaAction.isConnect == true ){
            // 連結マテリア
            switch ( m_MateriaAction.action2 )
            {
                case Rebirth1.GM.eMateriaAction.DOUBLE:
                    // ダブル
                    m_FireNum = 2;
                    break;
                case Rebirth1.GM.eMateriaAction.TRIPLE:
                    // トリプル
                    m_FireNum = 3;
                    break;
            }
        }

        m_FireCount = 0;
        if ( m_MateriaAction.isConnect == true ){
            // The boss heal needs all three conditions: a linked materia, ALLAIZE as the second
            // action and a CONVOY mission goal.
            if ( m_MateriaAction.action2 == Rebirth1.GM.eMateriaAction.ALLAIZE ){
                if ( cMakeMap.m_MissionGoal == Rebirth1.GM.eMissionGoal.CONVOY ){
                    // 連結マテリア
                    // オールエイズ・護送戦
                    cChaseEnemy enemyAA     =   null;
                    switch ( m_MateriaAction.action1 )
                    {
                    case Rebirth1.GM.eMateriaAction.CURE:
                        // マテリアアクション・CURE
                        enemyAA   = new Rebirth1.Chase.cChaseMateria0003010( mm.gameObject, 1 );
                        break;
                    case Rebirth1.GM.eMateriaAction.CURA:
                        // マテリアアクション・CURA
                        enemyAA   = new Rebirth1.Chase.cChaseMateria0003020( mm.gameObject, 1 );
                        break;
                    case Rebirth1.GM.eMateriaAction.CURAGA:
                        // マテリアアクション・CURAGA
                        enemyAA   = new Rebirth1.Chase.cChaseMateria0003030( mm.gameObject, 1 );
                        break;
                    }
                    if ( enemyAA != null ){
                        GameObject  objEffectAA =   null;
                        // y is 0, and because type 1 never updates m_Y, the instance keeps that
                        // height while it follows the boss.
                        objEffectAA = enemyAA.EntryDirect( mm.gameObject.transform, mm.GetBoss().m_X, 0, mm.GetBoss().m_Z + (float)mm.GetBossZ()  );
                        if ( objEffectAA == null ){
                            enemyAA   = null;
                        } else {
                            // HP加算
                            long healVal = m_MateriaAction.attack;
                            // The boss is healed by the attack value even when m_SupportSkill is
                            // set, unlike the player heal.
                            mm.GetBossBehaviour().HealHP( healVal );
                        }

                    }
                }
            }
        }
        // The boss heal above has already happened before the first player shot starts.
        StartCoroutine(FireActionOne());
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
