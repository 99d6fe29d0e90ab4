/*
 * Creates a fixed instance from one prefab for a thunder attack, without following any target.
 * cChaseMateria0004010 creates and registers this instance in its own EntryDirect. The prefab is
 * loaded once into static fields that all instances share. EntryDirect instantiates it and sets
 * the appear state. UpdateEnemy then counts down ten seconds and destroys the object when the time
 * is used up.
 */
using UnityEngine;
using Rebirth1.Sys;

// <summary>
// cChaseMateria0004011.cs
// <para>チェイス用ビームマテリア</para>
// <para>プレイヤー　→　バトル敵</para>
// </summary>

namespace Rebirth1.Chase
{
    // <summary>
    // チェイス用弾クラス
    // </summary>
    public class cChaseMateria0004011 : cChaseEnemy
    {
        /// <summary>
        /// This lifetime is longer than any cChaseMateria0004010 lifetime, so this instance
        /// outlasts the attack that spawned it.
        /// </summary>
        private const float LIFE_TIME = 10.0f;      // 生存時間

        private const float WALL_LIMIT = 2.70f;     // 壁限界座標

        private static GameObject m_BulletOrg = null;
        private static bool m_Loaded = false;       // ロード完了フラグ

        public static void preload()
        {
            // The static flag means only the first construction after start-up or unload loads the
            // prefab.
            if (m_Loaded == false)
            {
                // リソースのロード
				m_BulletOrg = (GameObject)cResources.Load ("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Thunder01/Thunder01_01_ShootOut.prefab", typeof( GameObject ));

                m_Loaded = true;
            }
        }

        // <summary>
        // リソースアンロード
        // </summary>
        public static void unload()
        {
            // Clearing the flag lets a later construction load again.
            m_BulletOrg = null;

            m_Loaded = false;
        }

        // <summary>
        // クラスコンストラクタ
        // </summary>
        public cChaseMateria0004011(GameObject obj):base(obj)
        {
            // The prefab must be present before EntryDirect instantiates it.
            preload();
        }

        // <summary>
        // デストラクタ
        // </summary>
        ~cChaseMateria0004011()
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
                    // The ten seconds start counting from the second update after EntryDirect.
                    avs = LIFE_TIME;
                    break;
                // 加速状態(モード1)
                case eAIState.AI_STATE_ACCEL1:

                    // 寿命更新
                    if (avs > 0f)
                    {
                        // m_X, m_Y and m_Z are never updated here, so the stored position stays
                        // where EntryDirect put it.
                        avs -= deltaTime;
                    }
                    // 寿命が尽きたら消滅する
                    if (avs <= 0f)
                    {
                        // No case handles NONE, so later calls have no effect.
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
