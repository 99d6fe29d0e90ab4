/*
 * Spawns and runs a second kind of chase-stage enemy with two configurable attack variants.
 * preload caches the enemy prefab, a hit effect and three bullet classes once, and EntryEnemy
 * instantiates the model and tunes its mbChaseEnemy046 behaviour from the target array. Each
 * frame, UpdateEnemy waits out the appearance delay, checks fence and gimmick deaths, dispatches
 * by m_Type to UpdateA, and takes the final position from the behaviour. The damage reaction and
 * the death fade are delegated to the behaviour through Damage and FadeOutEffect.
 */
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1.Chase;
using System.Collections;

namespace Rebirth1.Chase {
	public class cChaseEnemy046 : cChaseEnemy {

		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_002/";
		
		/// <summary>
		/// Assigned in EntryEnemy and dereferenced by most other methods, including the STATE_ and
		/// POS_Z_LIMIT properties.
		/// </summary>
		private mbChaseEnemy046 m_Beh;
		// static.
		private static GameObject m_EnemyOrg = null;
		/// <summary>
		/// Static like the prefab, so all instances share one copy until unload clears it.
		/// </summary>
		private static GameObject m_HitEffect02Org;
		private Animator m_Anim = null;
		private float m_Drop = 0.0f;

		//----
		public cChaseEnemy046(GameObject obj) : base(obj) {
			preload();
			m_Anim = null;
			m_EnemyId = 46;
			IllSize = 1;
		}
		private static bool m_Loaded = false;

		//パラメータへの参照
		private string STATE_DEATH {get {return (m_Beh.STATE_DEATH);}}
		private string STATE_DAMAGE {get {return (m_Beh.STATE_DAMAGE);}}
		private float POS_Z_LIMIT {get {return (m_Beh.POS_Z_LIMIT);}}

		/// <summary>
		/// Runs once until unload resets m_Loaded, and also preloads the behaviour and all three
		/// bullet classes.
		/// </summary>
		public static void preload(){
			if(!m_Loaded){
				//モデルロード&システムにアタッチ
				string path = "Assets/ABResources/Chase/";
				
				m_EnemyOrg = cResources.Load(path + "Enemy/enemy046.prefab") as GameObject;
				m_HitEffect02Org = cResources.Load(path + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				
				mbChaseEnemy046.preload();
				cChaseBulletE0461.preload();
				cChaseBulletE0462.preload();
				cChaseBulletE0463.preload();

				m_Loaded = true;
			}
		}
		public static void unload(){
			m_EnemyOrg = null;
			m_HitEffect02Org = null;
			
			mbChaseEnemy046.unload();
			cChaseBulletE0461.unload();
			cChaseBulletE0462.unload();
			cChaseBulletE0463.unload();

			m_Loaded = false;
		}
		~cChaseEnemy046(){
			
		}
		/// <summary>
		/// Returns null when there is no map or no floor at 10.0; otherwise it returns the
		/// instantiated model.
		/// </summary>
		public override GameObject EntryEnemy (Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target) {
			//登録中のモデルデータが無い場合は終了
			if (m_MakeMap == null) {
				return null;
			}
			if (m_MakeMap.ExistFloor(10.0f) == false) {
				return null;
			}

			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_046_DEFENSE);
			m_IsGroup = group;
			m_X = posX - 2.0f;
			m_Z = 0.0f;
			m_Object = null;
			m_Kind = kind;
			m_Type = eAIType.AI_NONE;
			
			// Load.
			m_Object = GameObject.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy046>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;
			
			switch (kind) {
			case cChaseItem.eItemKind.ENEMY_046_01:
				// Example for ENEMY_046_01: posX 30 gives X = (30 - 20) * 0.1 = 1.0, and target[0]
				// = 6 gives Z = player offset + 6 * 0.1 / 0.3 = offset + 2.0.
				float __posX = (posX - 20.0f) * 0.1f;
				float __posZ = m_MakeMap.GetPlayerOffset() + (float)(target[0]) * 0.1f / 0.3f;
				m_X = __posX;
				m_Z = __posZ;
				m_Object.transform.parent = parent;
				m_Object.name = "enemy046_01";
				m_State = eAIState.AI_STATE_RUN;
				// Each tuning value falls back to 1 when target[n] is zero or negative before
				// scaling; target[2] = 0 gives a wait of 0.01, and target[2] = 50 gives 0.5.
				m_Beh.ATK01_WAIT1 = (float)((target[2] <= 0) ? 1.0f : target[2]) * 0.01f;
				m_Beh.ATK01_MOVE_SPD1 = (float)((target[3] <= 0) ? 1.0f : target[3]) * 0.05f;
				// Any non-zero target[1] flips the speed's sign after the fallback, so target[3] =
				// 0 with target[1] = 1 gives -0.05.
				if(target[1]!=0)//方向フラグ
					m_Beh.ATK01_MOVE_SPD1 *= -1.0f;
				m_Beh.ATK01_ATTACK_Z    = (float)((target[4] <= 0) ? 1.0f : target[4]) * 0.1f;
				m_Beh.ATK01_MOVE_SPD2   = (float)((target[5] <= 0) ? 1.0f : target[5]) * 0.2f;
				m_Beh.ATK01_POS_LEN     = (float)((target[6] <= 0) ? 1.0f : target[6]) * 0.1f;
				break;
			case cChaseItem.eItemKind.ENEMY_046_02:
				float __posXe = (posX - 20.0f) * 0.1f;
				float __posZe = m_MakeMap.GetPlayerOffset() + (float)(target[0]) * 0.1f / 0.3f;
				m_X = __posXe;
				m_Z = __posZe;
				m_Object.transform.parent = parent;
				m_Object.name = "enemy046_02";
				m_State = eAIState.AI_STATE_RUN;
				// ENEMY_046_02 needs at least eight target entries. Only target[7] has no
				// fallback, so 0 gives a 0-degree range and 450 gives 45.
				m_Beh.ATK02_WAIT2          = (float)((target[2] <= 0) ? 1.0f : target[2]) * 0.01f;
				m_Beh.ATK02_MOVE_SPD2      = (float)((target[3] <= 0) ? 1.0f : target[3]) * 1.0f;
				m_Beh.ATK02_BULLET_SPD     = (float)((target[4] <= 0) ? 1.0f : target[4]) * 1.0f;
				m_Beh.ATK02_BULLET_SCALE   = (float)((target[5] <= 0) ? 1.0f : target[5]) * 0.1f;
				m_Beh.ATK02_WAIT3          = (float)((target[6] <= 0) ? 1.0f : target[6]) * 0.01f;
				m_Beh.ATK02_RANGE_DEGREE   = (float)(target[7]) * 0.1f;
				if(target[1]!=0)//方向フラグ
					m_Beh.ATK02_MOVE_SPD2 *= -1.0f;
				break;
			case cChaseItem.eItemKind.ENEMY_046_03:
			case cChaseItem.eItemKind.ENEMY_046_04:
				// Variants 03 and 04 are not supported and return null, destroying the instantiated
				// object again.
				GameObject.Destroy(m_Object);
				return null;
			}
			if (m_Object) {
				m_Anim = m_Object.GetComponentInChildren<Animator> ();
				// Scans the whole hierarchy: the last Transform named "Hips" becomes the emitter,
				// and each "Head" gets a new "signal" child raised SIGNAL_POSY above it.
				Transform[] _trans = m_Object.GetComponentsInChildren<Transform>();
				foreach(var _f in _trans)
				{
					if(_f.name == "Hips"){
						m_Emitter = _f.gameObject;
					}else if(_f.name == "Head"){
						m_Signal = new GameObject("signal");
						m_Signal.transform.parent = _f;
						m_Signal.transform.localScale = Vector3.one;
						m_Signal.transform.localRotation = Quaternion.identity;
						m_Signal.transform.localPosition = new Vector3(0,m_Beh.SIGNAL_POSY,0);
					}
				}

				//モデルが出来たら以下の処理は共通
				//モーションエントリー設定
				SetEntry(0, "Hips", new Vector3(0.0f, 0.5f, 0.0f), 0.6f, 0.65f, false);
				m_Rigidbody2D.mass = 1.0f;

				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

				// Lane units are scaled into collision space here, and UpdateA divides the scaling
				// back out.
				m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
				m_Collision2D.layer = 18;

				//レンズ戻し処理用のシェーダー保存
				SetupAlphaShader("dummy", m_Beh.BODY_ROOT);
				m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				//レンダーレイヤーの設定
				m_MakeMap.SetModelLayer(m_Object, 16);

				GetObjControl();

				//モデルのパラメータ設定(Chase用)
				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;
			}
			return m_Object;
		}

		/// <summary>
		/// Follows the order collision off, audio stopped, dead state, avt zeroed, then effects and
		/// ExecDead. The knock-hit effect is spawned unparented at the model's position, and the
		/// body fade is left to the behaviour.
		/// </summary>
		private void SetDead(cChaseEnemy.eCauseOfDeath deadType) {

			SetCollision2D(false);
			RemoveCollision();
			
			m_CauseOfDeath = deadType;
			//effect
			if(m_Running && m_ObjControl != null){
				if(m_ObjControl.audio != null){
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

			m_State = eAIState.AI_STATE_DEAD;

			m_Alpha = 1.0f;
			avt = 0L;
			
			//死亡演出
			if(deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON){
				GameObject.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation);
			}
			m_Beh.FadeOutEffect();
			if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE) {
				int param = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_046_PARTICLE);
				float limitPointOfEnemyDead = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z011002);
				this.EmitLifeStream(m_Object, 0, param, limitPointOfEnemyDead);
			}
			ExecDead();
		}

		//敵の攻撃力アップ
		private void SetAttackInfo(cChaseStageParam.eStageParamKind kind, float decval) {
			
			// Reuses an existing cChaseAttackInfo on the root or adds one, so repeated calls
			// update a single component instead of stacking copies.
			cChaseAttackInfo inf = m_Object.GetComponent<cChaseAttackInfo>();
			if(inf == null){
				inf = m_Object.AddComponent<cChaseAttackInfo>();
			}
			inf.m_Kind = kind;
			inf.m_SpeedDeceleration = decval;
		}

		//リミットの各ダメージ処理
		protected override void ExecDamage(long damageValue, int flag) {


			//ダメージ状態を確認
			if((m_State == eAIState.AI_STATE_DEAD)){
				return;
			}
			
			// Positive damage with avt at or below zero kills the enemy and sets the death
			// animator flag directly; otherwise the behaviour's Damage handles the reaction. A
			// call made after death returns without reaching the base class.
			if(damageValue > 0) {
				if(avt<=0) {
					avt = 0;
					if(flag == 0){
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					}
					m_State = eAIState.AI_STATE_DEAD;
					SetUniqueFadeIn(false);

					SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON);
					m_Anim.SetBool(STATE_DEATH, true);
					DestroyLockOn();
				} else {
					if(flag == 0){
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					}
					
					m_Beh.Damage();
				}
			}
			
			base.ExecDamage(damageValue, flag);
		}

		private void CheckDead() {
			
			if(m_MakeMap == null) {
				return;
			}
			
			if( m_Object == null || m_State != eAIState.AI_STATE_RUN ) {
				return;
			}
			// A matching fence hit kills the enemy and is removed from the map's list; returning
			// right after RemoveAt keeps the index valid.
			ArrayList list = m_MakeMap.GetEnemyFenceHit();
 			for (int i = 0; i < list.Count; i++) {
				GameObject obj = list[i] as GameObject;
				cChaseCollision coll = obj.GetComponentInChildren<cChaseCollision>();
				if(coll != null && IsChild(obj)) {
					setDeadByGimmick();
					// ギミックが持つオブジェクトリストから削除
					list.RemoveAt(i);
					return;
				}
			}
				
			if(checkThroughGimmicks()){
				setDeadByGimmick();
			}
		}

		/// <summary>
		/// Sets the dead state before SetDead, so CheckDead stops acting; avt is zeroed once more
		/// afterwards.
		/// </summary>
		private void setDeadByGimmick() {
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
			m_State = eAIState.AI_STATE_DEAD;
			SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE);
			DestroyLockOn();
			avt = 0L;
		}

		//--------------------------------------------
		//		パターン１（移動攻撃）
		//--------------------------------------------
		private void UpdateA(float px, float pz) {
			UpdateLockOn();

			float dt = GetDeltaTime();

			//--------------------------
			//落下するかチェックあれば
			//--------------------------
			if(m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL) {
				// A missing floor switches the enemy to FALL once, with collision off and a drop
				// of 0.25 per second.
				if(m_MakeMap.ExistFloor(m_Z) == false) {
					SetCollision2D(false);
					m_Move2D.SetDirection(0.0f, -1.0f);
					m_State = eAIState.AI_STATE_FALL;
					m_Drop = 0.25f;
				}
			}
			float size = m_MakeMap.GetLaneSize();
			float scaleY = m_MakeMap.GetCollision2DScaleY();
			// Re-derives lane-unit X and Z from the collision body, then clamps Z at POS_Z_LIMIT.
			m_X = m_Collision2D.transform.position.x / size;
			m_Z = m_Collision2D.transform.position.y / scaleY;
			if(m_Z < POS_Z_LIMIT) {	//処理上、少し奥まで進めてから補正
				m_Z = POS_Z_LIMIT;
			}

			switch(m_State) {
			case eAIState.AI_STATE_NONE:
				break;
			case eAIState.AI_STATE_RUN:
				CheckDead();
				break;
			case eAIState.AI_STATE_KILL:
				SeSuccession();
				DestroyLockOn();
				GameObject.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();
				m_State = eAIState.AI_STATE_NONE;
				break;
			case eAIState.AI_STATE_FALL:
				m_Y -= m_Drop * dt;
				Move2D.m_Dir = new Vector3(0.0f, -1.0f, 0.0f);
				Move2D.m_UseTarget = false;
				Move2D.SetDirection(0.0f, -1.0f);
				// Fall speed is set to 10 again on each frame while falling.
				Move2D.SetSpeed(10.0f);
				// Below Z = -5 the model is hidden, and the next frame destroys it through KILL.
				if(m_Z < -5.0f) {
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
				}
				break;
			default:
				break;
			}
		}


		public override void UpdateEnemy(float px, float pz) {
			
			if(m_MakeMap == null) {
				return;
			}

			base.UpdateEnemy(px, pz);
			
			CheckDead();
			//登場処理待機
			if(m_AppearWait > 0.0f) {
				// The delay counts down only during the race; the renderer appears once it passes
				// zero, and until then the frame ends here.
				if(m_MakeMap.IsRaceStatRace()){
					m_AppearWait -= Time.deltaTime;
				}
				if(m_AppearWait < 0.0f){
					m_AppearWait = 0.0f;
					SetRenderer(true);
				}else{
					return;
				}
			}

			// A zero avt keeps the AI updating outside the race too, so dead enemies still get
			// processed.
			if((m_MakeMap.IsRaceStatRace() && !Freezed) || avt == 0) {
				switch(m_Type) {
				case eAIType.AI_NONE:
					break;
				case eAIType.AI_PATTERN1:
				case eAIType.AI_PATTERN2:
				case eAIType.AI_PATTERN3:
				case eAIType.AI_PATTERN4:
					UpdateA(px, pz);
					break;
				}
			}
			
			// The behaviour's position replaces the values computed in UpdateA.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}

		/// <summary>
		/// Fades the body through SetFadeIn, then starts each Eff_EnemyFade2, reversed when val is
		/// false; there is no early return, so m_Object must exist.
		/// </summary>
		public void SetUniqueFadeIn(bool val)
		{
			// Bodyをフェード
			SetFadeIn(val);
			Eff_EnemyFade2[] ef2s = m_Object.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 ef2 in ef2s)
			{
				ef2.m_DoStart = true;
				ef2.reverse = !val;
			}
		}
	}
}
