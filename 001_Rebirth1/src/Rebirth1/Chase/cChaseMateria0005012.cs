/*
 * Shows a fire hit effect for a fixed time and plays one hit sound. EntryDirect spawns one of two
 * hit prefabs at the parent's pose and parents it there. On the first update, PlayHit is called on
 * an mbChaseLoadAudio found on the spawned root, with the attribute value given to the
 * constructor. The object is then destroyed once LIFE_TIME has run out.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseMateria0005012 : cChaseEnemy
	{
		const float			LIFE_TIME = 10.0f;
		const float			WALL_LIMIT = 2.7f;

		//	初期化
		static GameObject		m_Bullet01Org = null;
		static GameObject		m_Bullet02Org;

		static bool 			m_Loaded = false;

		/// <summary>
		/// Passed unchanged to PlayHit; it is 1 until the constructor overwrites it.
		/// </summary>
		float					m_AttributeEffect = 1.0f;

		public cChaseMateria0005012( GameObject obj, float AttributeEffect ) : base(obj)
		{
			preload();
			m_AttributeEffect = AttributeEffect;
		}

		/// <summary>
		/// Looks only on the root of the spawned object, not its children, and does nothing when
		/// there is no object or no component.
		/// </summary>
		void PlayAttributeEffect()
		{
			if (m_Object == null) {
				return;
			}
			mbChaseLoadAudio mb = m_Object.GetComponent<mbChaseLoadAudio>();
			if (mb != null) {
				mb.PlayHit (m_AttributeEffect);
			}
		}

		public static void preload()
		{
			if (!m_Loaded) {
				m_Bullet01Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_01_hit.prefab" , typeof(GameObject)) as GameObject;
				m_Bullet02Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_02_hit.prefab" , typeof(GameObject)) as GameObject;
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
	
		//デストラクタ
		~cChaseMateria0005012()
		{
		}
		
		//	発射処理
		public GameObject EntryDirect( Transform parent, float x, float y, float z, int level )
		{
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			// Level 1 or below picks the first hit prefab; any higher level picks the second.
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
				// Runs once, in the APPEAR frame, after EntryDirect has created the object.
				PlayAttributeEffect();
				break;
			case eAIState.AI_STATE_ACCEL1:
				//---------------------------------------------------
				//	薙ぎ払い中
				if (avs > 0) {
					avs -= delta_time;
				}
				// When the countdown reaches zero, the object is destroyed and the state becomes
				// NONE.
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
