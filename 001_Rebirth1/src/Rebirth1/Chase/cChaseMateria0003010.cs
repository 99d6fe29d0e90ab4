/*
 * Creates and runs a prefab instance for a cure-type heal; cChaseMateria0003Beh constructs it and
 * then calls EntryDirect. The prefab sits in static fields that every instance shares. preload
 * fills them, and the constructor calls preload. EntryDirect instantiates the prefab under a
 * parent and sets the appear state. UpdateEnemy then moves the object through a two-state machine
 * on each call. While it is active, its stored coordinates follow the player or the boss,
 * depending on the constructor's type, and after five seconds of summed frame time the object is
 * destroyed.
 */
using UnityEngine;
using Rebirth1.Sys;
// <summary>
// cChaseMateria0003010.cs
// <para>チェイス用弾混ぜ弾</para>
// <para>プレイヤー　→　バトル敵</para>
// </summary>

namespace Rebirth1.Chase
{
    // <summary>
    // チェイス用弾クラス
    // </summary>
    public class cChaseMateria0003010 : cChaseEnemy
    {
        private const float LIFE_TIME = 5.0f;       // 生存時間
        private const float HORMING_RATE = 1.0f;    // ホーミングレート

        private const float BULLET_SPEED1 = 30.0f;  // 弾初速

        private const float ANGLE_RANGE = 60f;      // ホーミング角度

        private const float WALL_LIMIT = 2.70f;     // 壁限界座標

        private const float BULLET_CYCLE = 1.0f;    // 弾を撃つまでのサイクル

        private const float BULLET_SCALE_WAIT = 1.0f;   // 弾のスケールが変わるまでの待機時間

        private const float EARTH_Y = 0.5f;         // プレイヤー位置より低い時の座標

        private float BULLET_SCALE_X = 2.6f;    // 弾のスケールX
        private float BULLET_SCALE_Y = 1.0f;    // 弾のスケールY
        private float BULLET_SCALE_Z = 0.3f;    // 弾のスケールZ

        /// <summary>
        /// This prefab is shared by all instances of the class; preload fills it and unload clears
        /// it.
        /// </summary>
        private static GameObject m_BulletOrg = null;
        private static bool m_Loaded = false;       // ロード完了フラグ

        private float m_BulletSpeed;
        private float m_AddX;
        private float m_AddY;
        private float m_AddZ;
        private bool m_TargetIsBoss;
        private cChaseEnemy m_Target;
        private float m_TargetX;
        private float m_TargetY;
        private float m_TargetZ;
        private float m_TargetYOfs;
        /// <summary>
        /// This sets what UpdateEnemy follows: 0 follows the player, and any other value follows
        /// the boss.
        /// </summary>
        private int m_Type;

        // <summary>
        // オブジェクトロード
        // </summary>
        public static void preload()
        {
            // The static flag makes repeated constructor calls load only once, until unload resets
            // the flag.
            if (m_Loaded == false)
            {
                // リソースのロード
				m_BulletOrg = (GameObject)cResources.Load ("Assets/ABResources/Chase/Effect/Player/Magic/Support/Cure01/Cure01.prefab", typeof( GameObject ));

                m_Loaded = true;
            }
        }

        // <summary>
        // リソースアンロード
        // </summary>
        public static void unload()
        {
            // Both fields are cleared, so the next constructor call loads the prefab again instead
            // of keeping a null prefab.
            m_BulletOrg = null;

            m_Loaded = false;
        }

        // <summary>
        // クラスコンストラクタ
        // </summary>
        public cChaseMateria0003010(GameObject obj, int type):base(obj)
        {
            m_Type = type;
            // The prefab must be loaded before EntryDirect instantiates it.
            preload();
            // This replaces the 2.6 default with the lane size that the map reports.
            BULLET_SCALE_X = m_MakeMap.GetLaneSize();
            BULLET_SCALE_Z = 0.3f;
        }

        // <summary>
        // デストラクタ
        // </summary>
        ~cChaseMateria0003010()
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
            SetCollisionSingleHit(true);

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
            bool b;

            switch (m_State)
            {
                // 初期状態
                case eAIState.AI_STATE_APPEAR:
                    // The first update after EntryDirect only sets the counter, so the countdown
                    // starts on the second call.
                    m_State = eAIState.AI_STATE_ACCEL1;
                    avs = 5.0f;
                    break;
                // 加速状態(モード1)
                case eAIState.AI_STATE_ACCEL1:
                    if (m_Type == 0)
                    {
                        // px comes from the caller, and Y and Z are read from the map on every
                        // frame, so the stored position stays with the player.
                        m_X = px;
                        m_Y = m_MakeMap.GetPlayerY();
                        m_Z = m_MakeMap.GetPlayerZ();
                    }
                    else
                    {
                        // This path leaves m_Y alone, so it keeps the y passed to EntryDirect.
                        m_X = m_MakeMap.GetBoss().m_X;
                        m_Z = m_MakeMap.GetBoss().m_Z + m_MakeMap.GetBossZ();
                    }

                    // 寿命更新
                    if (avs > 0f)
                    {
                        // At 60 frames per second each call subtracts about 0.0167, so the 5.0 set
                        // on appear runs out after about 300 updates.
                        avs -= deltaTime;
                    }
                    // 寿命が尽きたら消滅する
                    if (avs <= 0f)
                    {
                        avs = 0.0f;
                        UnityEngine.Object.Destroy(m_Object);
                        m_Object = null;
                        m_ObjControl = null;
                        // No case handles NONE, so calls made after destruction do nothing.
                        m_State = eAIState.AI_STATE_NONE;
                    }
                    break;
            }
        }
    }
}
