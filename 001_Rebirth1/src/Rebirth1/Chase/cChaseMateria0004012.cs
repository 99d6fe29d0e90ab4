/*
 * Creates a hit instance that stays with a struck enemy for a short time. The constructor records
 * the enemy and whether it is the map's boss, and it keeps a strength value for the hit sound.
 * EntryDirect instantiates the statically loaded prefab. The first UpdateEnemy call plays the hit
 * sound, if the prefab has an mbChaseLoadAudio. Later calls copy the enemy's X and Z until that
 * enemy's object is gone; then fading is switched on and the enemy is dropped. After 3.5 seconds
 * the object is destroyed either way.
 */
using UnityEngine;
using Rebirth1.Sys;

// <summary>
// cChaseMateria0004012.cs
// <para>チェイス用ビームマテリア・HIT</para>
// <para>プレイヤー　→　バトル敵</para>
// </summary>

namespace Rebirth1.Chase
{
    // <summary>
    // チェイス用弾クラス
    // </summary>
    public class cChaseMateria0004012 : cChaseEnemy
    {
        private const float LIFE_TIME = 3.5f;       // 生存時間

        private const float WALL_LIMIT = 2.70f;     // 壁限界座標

        /// <summary>
        /// This is worked out once in the constructor, and it decides whether the boss Z offset is
        /// added while following.
        /// </summary>
        private bool m_TargetIsBoss;

        /// <summary>
        /// This is the enemy being followed; it is set to null once that enemy's object no longer
        /// exists.
        /// </summary>
        private cChaseEnemy m_AttachEnemy;

        private static GameObject m_BulletOrg = null;
        private static bool m_Loaded = false;       // ロード完了フラグ

        /// <summary>
        /// This value is passed to PlayHit; the constructor replaces the 1.0 default with its
        /// argument.
        /// </summary>
        private float m_AttributeEffect =   1.0f;

        // 効果音を鳴らす
        private void PlayAttributeEffect()
        {
            // Nothing plays when there is no instantiated object yet.
            if (m_Object == null)
            {
                return;
            }
            mbChaseLoadAudio loadAudio = m_Object.GetComponent<mbChaseLoadAudio>();
            if (loadAudio != null)
            {
                // The sound is played only when the prefab carries this component; otherwise
                // nothing happens.
                loadAudio.PlayHit( m_AttributeEffect );
            }
        }

        // <summary>
        // オブジェクトロード
        // </summary>
        public static void preload()
        {
            if (m_Loaded == false)
            {
				m_BulletOrg = (GameObject)cResources.Load ("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Thunder01/Thunder01_01_hit.prefab", typeof( GameObject ));

                m_Loaded = true;
            }
        }

        // <summary>
        // リソースアンロード
        // </summary>
        public static void unload()
        {
            m_BulletOrg = null;

            m_Loaded = false;
        }

        // <summary>
        // クラスコンストラクタ
        // </summary>
        public cChaseMateria0004012(GameObject obj, float AttributeEffect, cChaseEnemy attachEnemy):base(obj)
        {
            m_AttachEnemy   =   attachEnemy;
            // This uses reference equality with the map's current boss; a null enemy gives false
            // unless GetBoss also returns null.
            m_TargetIsBoss  =   ( m_AttachEnemy == m_MakeMap.GetBoss() );
            preload();

            m_AttributeEffect   =   AttributeEffect;
        }

        // <summary>
        // デストラクタ
        // </summary>
        ~cChaseMateria0004012()
        {
        }

        // <summary>
        // エネミー登録(直接位置指定)
        // </summary>
        // <param name="parent">親</param>
        // <param name="x">X座標</param>
        // <param name="y">Y座標</param>
        // <param name="z">Z座標</param>
        // <returns>登録したObject</returns>
        public override GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_X = x;
            m_Y = y;
            m_Z = z;
            // オブジェクト生成
            m_Object = UnityEngine.Object.Instantiate(m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation) as GameObject;
            m_Object.transform.parent = parent;

            // 再生オブジェクトコントロール
            GetObjControl();

            // 状態設定
            m_State = eAIState.AI_STATE_APPEAR;

            return m_Object;
        }

        // <summary>
        // 更新
        // </summary>
        public override void UpdateEnemy(float px, float pz)
        {
            float deltaTime = Time.deltaTime;

            switch (m_State)
            {
                // 初期状態
                case eAIState.AI_STATE_APPEAR:
                    m_State = eAIState.AI_STATE_ACCEL1;
                    avs = LIFE_TIME;
                    // The hit sound plays once, on the same call that arms the lifetime.
                    PlayAttributeEffect();
                    break;
                // 加速状態(モード1)
                case eAIState.AI_STATE_ACCEL1:
                    // ボスの動きに同期
                    if (m_AttachEnemy != null)
                    {
                        // Only X and Z follow the enemy, and m_Y keeps the y given to EntryDirect.
                        m_X = m_AttachEnemy.m_X;
                        if (m_TargetIsBoss)
                        {
                            // The boss's m_Z is combined with the map's boss Z offset, matching
                            // how the other classes place things on the boss.
                            m_Z = m_AttachEnemy.m_Z + m_MakeMap.GetBossZ();
                        }
                        else
                        {
                            m_Z = m_AttachEnemy.m_Z;
                        }
                        // 再生終了
                        if ( m_AttachEnemy.GetObject() == null ){
                            // Sceneから外れたObjではエフェクトが消えないので
                            // エフェクトのフェードがかかるように設定する
                            Eff_EnemyEffFade[]   effarray = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
                            foreach (Eff_EnemyEffFade effeff in effarray)
                            {
                                effeff.m_lightEff = true;
                            }
                            // Dropping the reference makes the fade setup run only once, and the
                            // last copied X and Z stay.
                            m_AttachEnemy = null;
                        }
                        
                    }

                    // 寿命更新
                    if (avs > 0f)
                    {
                        avs -= deltaTime;
                    }
                    // 寿命が尽きたら消滅する
                    if (avs <= 0f)
                    {
                        // The 3.5-second lifetime is counted on its own, so removal happens
                        // whether or not the enemy still exists.
                        UnityEngine.Object.Destroy(m_Object);
                        m_Object = null;
                        m_ObjControl = null;
                        m_State = eAIState.AI_STATE_NONE;
                    }
                    break;
            }
        }
    }
}
