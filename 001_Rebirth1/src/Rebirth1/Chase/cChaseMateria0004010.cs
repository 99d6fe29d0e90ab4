/*
 * Runs the main instance of a thunder attack. The constructor maps the materia id to one of five
 * prefabs and a lifetime, and loads only that prefab into a static array shared by all instances.
 * EntryDirect instantiates the selected prefab turned like the player. It also creates a
 * cChaseMateria0004011 at the same coordinates and registers it with the map. UpdateEnemy keeps
 * the instance on the player and turned with it until the lifetime runs out. Then it destroys the
 * object and sets m_Done on the cChaseMateria0004Beh passed in, which is how that behaviour learns
 * the attack has finished.
 */
using UnityEngine;
using Rebirth1.Sys;

// <summary>
// cChaseMateria0004010.cs
// <para>チェイス用ビームマテリア</para>
// <para>プレイヤー　→　バトル敵</para>
// </summary>

namespace Rebirth1.Chase
{
    // <summary>
    // チェイス用弾クラス
    // </summary>
    public class cChaseMateria0004010 : cChaseEnemy
    {
        /// <summary>
        /// This is a default; the constructor overwrites it for every id it recognises.
        /// </summary>
        private float m_LifeTime = 3.0f;       // 生存時間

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

        private Rebirth1.Duel.eMateria m_ID;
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
        /// This is the owning behaviour, whose m_Done flag is set when the lifetime expires.
        /// </summary>
        private cChaseMateria0004Beh m_Beh;
        /// <summary>
        /// This is the index into s_Paths and s_BulletOrgs; -1 means the id matched no case.
        /// </summary>
        private int m_PrefabIndex = -1;

        private static GameObject m_BulletOrg = null;

        /// <summary>
        /// This static array is filled slot by slot by loadPrefab and is shared by every instance
        /// of the class.
        /// </summary>
        private static GameObject[]         s_BulletOrgs    =   null;
        private static string[]             s_Paths =   new string[]
        {
            "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Thunder01/Thunder01_01.prefab"
            ,"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Thunder01/Thunder01_02.prefab"
            ,"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Thunder01/Thunder01_03.prefab"
            ,"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Thunder01/Thunder01_04.prefab"
            ,"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Thunder01/Thunder01_05.prefab"
        };

        public static void preload( int index )
        {
            // The array is passed by ref, so the helper can create or replace it as well as fill
            // the requested slot.
            cChaseMateriaMisc.loadPrefab( ref s_BulletOrgs, s_Paths, index );
        }

        // <summary>
        // リソースアンロード
        // </summary>
        public static void unload()
        {
            // The helper gets the array by ref, so it can clear the shared field itself.
            cChaseMateriaMisc.unloadPrefab( ref s_BulletOrgs );
        }

        // <summary>
        // クラスコンストラクタ
        // </summary>
        public cChaseMateria0004010(GameObject obj, Rebirth1.Duel.eMateria id,  cChaseMateria0004Beh beh):base(obj)
        {
            m_Beh = beh;
            m_ID    =   id;
            m_PrefabIndex   =   -1;
            
            // Each family uses prefab indices 0 to 4 in order. The lifetime rises by 0.5 seconds
            // per step.
            switch ( m_ID )
            {
                // Thunder01 starts at 3.5 seconds, so Thunder01_05 lasts 5.5.
                case Rebirth1.Duel.eMateria.Thunder01:
                    m_PrefabIndex = 0;
                    m_LifeTime  =   3.5f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder01_02:
                    m_PrefabIndex = 1;
                    m_LifeTime  =   4.0f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder01_03:
                    m_PrefabIndex = 2;
                    m_LifeTime  =   4.5f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder01_04:
                    m_PrefabIndex = 3;
                    m_LifeTime  =   5.0f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder01_05:
                    m_PrefabIndex = 4;
                    m_LifeTime  =   5.5f;
                    break;

                // Thunder02 and Thunder03 share one table that starts at 3.0 seconds, so their
                // fifth entries last 5.0.
                case Rebirth1.Duel.eMateria.Thunder02:
                    m_PrefabIndex = 0;
                    m_LifeTime  =   3.0f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder02_02:
                    m_PrefabIndex = 1;
                    m_LifeTime  =   3.5f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder02_03:
                    m_PrefabIndex = 2;
                    m_LifeTime  =   4.0f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder02_04:
                    m_PrefabIndex = 3;
                    m_LifeTime  =   4.5f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder02_05:
                    m_PrefabIndex = 4;
                    m_LifeTime  =   5.0f;
                    break;

                case Rebirth1.Duel.eMateria.Thunder03:
                    m_PrefabIndex = 0;
                    m_LifeTime  =   3.0f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder03_02:
                    m_PrefabIndex = 1;
                    m_LifeTime  =   3.5f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder03_03:
                    m_PrefabIndex = 2;
                    m_LifeTime  =   4.0f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder03_04:
                    m_PrefabIndex = 3;
                    m_LifeTime  =   4.5f;
                    break;
                case Rebirth1.Duel.eMateria.Thunder03_05:
                    m_PrefabIndex = 4;
                    m_LifeTime  =   5.0f;
                    break;
            }
            // An id that is not listed leaves the index at -1, and nothing is loaded.
            if ( m_PrefabIndex >= 0 )
            {
                preload( m_PrefabIndex );
            }

            // The lane size replaces the default X scale; UpdateBossPos divides by it.
            BULLET_SCALE_X = m_MakeMap.GetLaneSize();
            BULLET_SCALE_Z = 0.3f;
        }

        // <summary>
        // デストラクタ
        // </summary>
        ~cChaseMateria0004010()
        {
        }

        /// <summary>
        /// Converts the target emitter's world position into the local space of player base 0. Each
        /// axis is divided by its scale field. For example, with a lane size of 2.0 a local x of
        /// 4.0 gives m_TargetX 2.0, and a local z of 0.6 divided by 0.3 gives player Z plus 2.0.
        /// </summary>
        private void UpdateBossPos()
        {
            // With no target or no emitter, the earlier target values are left as they were.
            if ( m_Target == null ){
                return;
            }
            GameObject  goEmitter   =   m_Target.GetEmitter();
            if ( goEmitter != null ){

                Vector3 vLocal      =   goEmitter.transform.position;
                GameObject  go1     =   m_MakeMap.GetPlayerBase(0);
                Vector3 v1          =   go1.transform.InverseTransformPoint( vLocal );
                m_TargetX           =   v1.x / BULLET_SCALE_X;
                m_TargetY           =   v1.y / BULLET_SCALE_Y ;
                m_TargetZ           =   m_MakeMap.GetPlayerZ() + v1.z / BULLET_SCALE_Z;
            }
        }

        // <summary>
        // エネミー登録(直接位置指定)
        // </summary>
        // <param name="parent">親</param>
        // <param name="x">X座標</param>
        // <param name="y">Y座標</param>
        // <param name="z">Z座標</param>
        // <returns>登録したObject</returns>
        public GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_X = x;
            m_Y = y;
            m_Z = z;
            // オブジェクト生成
            GameObject  goWk    =   s_BulletOrgs[ m_PrefabIndex ];
            m_Object = UnityEngine.Object.Instantiate(goWk, goWk.transform.position, goWk.transform.rotation) as GameObject;
            m_Object.transform.parent = parent;
            // The instance is turned like the player here, and UpdateEnemy turns it again on every
            // frame.
            m_Object.transform.rotation = m_MakeMap.GetPlayer().transform.rotation;
            // This is set to false here, while the cure classes pass true.
            SetCollisionSingleHit( false );

            // 再生オブジェクトコントロール
            GetObjControl();

            // 当たり判定効果のインスタンス生成
            cChaseMateria0004011    enemy    = new cChaseMateria0004011( m_MakeMap.gameObject );
            if ( enemy != null ){
                GameObject  objEffect    =   null;
                objEffect = enemy.EntryDirect( m_MakeMap.gameObject.transform, x, y, z );
                // A null result just drops the companion, and this instance is still returned.
                if ( objEffect == null ){
                    enemy   = null;
                } else {
                    m_MakeMap.AddBullets( enemy );
                }

            }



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
                    m_State = eAIState.AI_STATE_ACCEL1;
                    // The id-dependent lifetime is set on the first update, so the countdown
                    // starts on the next call.
                    avs = m_LifeTime;
                    break;
                // 加速状態(モード1)
                case eAIState.AI_STATE_ACCEL1:
                    b   =   CheckCollisionOff();

                    m_X = px;
                    // The height is never below 1.0; for example, a player Y of 0.4 gives m_Y 1.0.
                    m_Y = Mathf.Max(m_MakeMap.GetPlayerY(),1.0f);
                    m_Z = m_MakeMap.GetPlayerZ();
                    // The rotation is copied again on every frame, so the instance keeps turning
                    // with the player.
                    m_Object.transform.rotation = m_MakeMap.GetPlayer().transform.rotation;

                    // 寿命更新
                    if (avs > 0f)
                    {
                        avs -= deltaTime;
                    }
                    // 寿命が尽きたら消滅する
                    if (avs <= 0f)
                    {
                        avs = 0.0f;
                        UnityEngine.Object.Destroy(m_Object);
                        m_Object = null;
                        m_ObjControl = null;
                        m_State = eAIState.AI_STATE_NONE;
                        // This flag is the only completion signal this class sends to its owner.
                        m_Beh.m_Done    =   true;
                    }
                    break;
            }
        }
    }
}
