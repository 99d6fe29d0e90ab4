/*
 * Shows a fire shoot-out effect for a fixed time without moving it. EntryDirect spawns one of two
 * prefabs at the parent's position and rotation and parents it there. UpdateEnemy enters ACCEL1 on
 * its first call, counts LIFE_TIME down, then destroys the object and sets the state to NONE.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseMateria0005011 : cChaseEnemy
	{
		const float			LIFE_TIME = 10.0f;
		const float			WALL_LIMIT = 2.7f;

		//	初期化
		static GameObject		m_Bullet01Org = null;
		static GameObject		m_Bullet02Org;

		static bool 			m_Loaded = false;

		/// <summary>
		/// Loads both prefabs once; unload clears them and the flag, so the next preload loads them
		/// again.
		/// </summary>
		public static void preload()
		{
			if (!m_Loaded) {
				m_Bullet01Org = Rebirth1.Sys.cResources.Load ("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_01_ShootOut.prefab",
				                                                 typeof(GameObject)) as GameObject;
				m_Bullet02Org = Rebirth1.Sys.cResources.Load ("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_02_ShootOut.prefab",
				                                                 typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Bullet01Org = null;
			m_Bullet02Org = null;
			m_Loaded = false;
		}
		
		//------------------ コンストラクタ＆デストラクタ
		public cChaseMateria0005011( GameObject obj ) : base(obj)
		{
			preload();
		}
		
		//デストラクタ
		~cChaseMateria0005011()
		{
		}
		
		//	発射処理
		public GameObject EntryDirect( Transform parent, float x, float y, float z, int level )
		{
			m_X = x;
			m_Y = y;
			m_Z = z;

			// Level 1 or below, including zero and negatives, selects the first prefab; any higher
			// level selects the second.
			if (level <= 1) {
				m_Object = UnityEngine.Object.Instantiate (m_Bullet01Org, parent.position, parent.rotation) as GameObject;
			} else {
				m_Object = UnityEngine.Object.Instantiate (m_Bullet02Org, parent.position, parent.rotation) as GameObject;
			}
			m_Object.transform.parent = parent;
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			return m_Object;
		}
		
		
		//------------------ 敵の毎フレームの処理
		public override void UpdateEnemy( float px, float pz )
		{
			float		delta_time = Time.deltaTime;

			switch (m_State) {

			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;
				break;
			case eAIState.AI_STATE_ACCEL1:
				//---------------------------------------------------
				//	薙ぎ払い中
				if (avs > 0) {
					avs -= delta_time;
				}
				// About 10 seconds after the first update, the object is destroyed and the state
				// becomes NONE.
				if (avs <= 0) {
					Object.Destroy (m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}

		}
	}
}
