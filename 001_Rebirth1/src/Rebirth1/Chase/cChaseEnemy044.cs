/*
 * Spawns and runs one kind of chase-stage enemy. A static preload caches the enemy prefab and two
 * death-effect prefabs once, and EntryEnemy instantiates the prefab, links its mbChaseEnemy044
 * behaviour back to this object and tunes it from the target array. UpdateEnemy then drives it
 * each frame: it waits out the appearance delay, checks fence and gimmick hits, runs UpdateA for
 * falling and removal, and finally copies the position back from the behaviour. Weapon damage,
 * gimmick hits and race closing all end in fade or death handling that shares m_State, avt and
 * m_Beh.
 */
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1.Chase;
using System.Collections;

namespace Rebirth1.Chase {
	public class cChaseEnemy044 : cChaseEnemy {

		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne010_001/";
		//共通FX
		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";

		/// <summary>
		/// Behaviour component found on the instantiated prefab in EntryEnemy; most other methods
		/// dereference it, so they assume EntryEnemy has already run.
		/// </summary>
		private mbChaseEnemy044 m_Beh;
		// static.
		private static GameObject m_EnemyOrg = null;
		private static GameObject m_HitEffect02Org;
		private static GameObject m_OutEffect00Org;
		/// <summary>
		/// Direct child of m_ObjControl named "scale", found in EntryEnemy; stays null when no such
		/// child exists.
		/// </summary>
		public GameObject m_ScaleObj;
		private Animator m_Anim = null;
		private float m_Drop = 0.0f;
		/// <summary>
		/// Guards setFadeOut so the fade effects are reconfigured only once, even though
		/// UpdateEnemy calls it on every frame while the race is closing.
		/// </summary>
		private bool m_fadedOut = false;

		private string BODY_ROOT = "mdl_all";

		//----
		public cChaseEnemy044(GameObject obj) : base(obj) {
			// Constructing an instance triggers the shared load; m_Loaded makes later
			// constructions skip it.
			preload();
			m_Anim = null;
			m_EnemyId = 44;
			IllSize = 1;
		}
		private static bool m_Loaded = false;

		//パラメータへの参照
		private float POS_Z_LIMIT {get {return (m_Beh.POS_Z_LIMIT);}}

		/// <summary>
		/// Loads once until unload resets m_Loaded; it also preloads the behaviour and bullet
		/// classes so their assets exist before the first spawn.
		/// </summary>
		public static void preload(){
			if(!m_Loaded){
				//モデルロード&システムにアタッチ
				string path = "Assets/ABResources/Chase/";
				
				m_EnemyOrg = cResources.Load(path + "Enemy/enemy044.prefab") as GameObject;
				m_HitEffect02Org = cResources.Load(COMPATH + "Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				m_OutEffect00Org = cResources.Load(COMPATH + "Eff_Fade_00/Eff_RobotEnemyFadeOut_M_00.prefab") as GameObject;

				mbChaseEnemy044.preload();
				cChaseBulletE0441.preload();

				m_Loaded = true;
			}
		}
		/// <summary>
		/// Drops the static references and resets m_Loaded, so the next preload reloads everything.
		/// </summary>
		public static void unload(){
			m_EnemyOrg = null;
			m_HitEffect02Org = null;
			m_OutEffect00Org = null;
			
			mbChaseEnemy044.unload();
			cChaseBulletE0441.unload();

			m_Loaded = false;
		}
		~cChaseEnemy044(){
			
		}
		/// <summary>
		/// Returns null without spawning when no map is set or ExistFloor(10.0f) fails; otherwise
		/// it returns the configured instance.
		/// </summary>
		public override GameObject EntryEnemy (Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target) {
			//登録中のモデルデータが無い場合は終了
			if (m_MakeMap == null) {
				return null;
			}
			if (m_MakeMap.ExistFloor(10.0f) == false) {
				return null;
			}

			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_044_DEFENSE);
			m_IsGroup = group;
			m_X = posX - 2.0f;
			m_Z = 0.0f;
			m_Object = null;
			m_Kind = kind;

			// Load.
			m_Object = GameObject.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy044>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;
			
			switch (kind) {
			case cChaseItem.eItemKind.ENEMY_044_01:
				// Example for ENEMY_044_01: posX 25 gives m_X = (25 - 20) * 0.1 = 0.5, and
				// target[0] = 3 gives m_Z = player offset + 3 * 0.1 / 0.3 = offset + 1.0.
				m_X = (posX - 20.0f) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + (float)(target[0]) * 0.1f / 0.3f;
				m_Type = eAIType.AI_PATTERN1;
				// target[1] to target[6] are integer tuning values scaled by 0.1 for speeds and
				// distance and by 0.01 for the wait, so target must hold at least seven entries
				// here.
				m_Beh.ATK01_MOVE_SPD1 = ((float)(target[1])) * 0.1f;
				m_Beh.ATK01_MOVE_SPD2X = ((float)(target[2])) * 0.1f;
				m_Beh.ATK01_MOVE_SPD2Z = ((float)(target[3])) * 0.1f;
				// A non-positive target[4] yields -1.0 instead of a scaled wait; for example 0
				// gives -1.0 and 150 gives 1.5.
				m_Beh.ATK01_WAIT1 = (target[4] > 0) ? ((float)(target[4])) * 0.01f : -1.0f;
				m_Beh.ATK01_MOVE_DIST = ((float)(target[5])) * 0.1f;
				m_Beh.ATK01_MOVE_SPD4 = ((float)(target[6])) * 0.1f;

				m_Object.transform.parent = parent;
				m_Object.name = "enemy044_01";
				m_State = eAIState.AI_STATE_RUN;
				break;
			case cChaseItem.eItemKind.ENEMY_044_02:
			case cChaseItem.eItemKind.ENEMY_044_03:
			case cChaseItem.eItemKind.ENEMY_044_04:
				// Variants 02 to 04 are not supported and return null. The instantiated object
				// is destroyed.
				GameObject.Destroy(m_Object);
				m_Object = null;
				return null;
			}
			if (m_Object) {
				m_Anim = m_Object.GetComponentInChildren<Animator> ();
				//モデルが出来たら以下の処理は共通
				//モーションエントリー設定
				SetEntry(delay, "Hips", 0.6f, 1.0f);
				m_Rigidbody2D.mass = 1.0f;

				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

				// The first horizontal step points toward the centre: a spawn at positive X gives
				// -0.5, any other gives +0.5.
				m_Xadd = (m_X > 0.0f) ? (-1.0f * 0.5f) : (1.0f * 0.5f);
				// Converts lane units into collision space (X times lane size, Z times the 2D Y
				// scale); UpdateA divides these factors back out.
				m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
				m_Collision2D.layer = 18;

				//レンズ戻し処理用のシェーダー保存
				SetupAlphaShader("dummy", BODY_ROOT);
				m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				//レンダーレイヤーの設定
				m_MakeMap.SetModelLayer(m_Object, 16);

				GetObjControl();

				// Needs GetObjControl to have filled m_ObjControl; only its direct children are
				// searched, and the first one named "scale" wins.
				for(int i = 0; i < m_ObjControl.transform.childCount; i++){
					Transform trans = m_ObjControl.transform.GetChild(i);
					if(trans == null){
						continue;
					}
					if(trans.name == "scale"){
						m_ScaleObj = trans.gameObject;
						break;
					}
				}

				// Searches only the root's direct children; the first one named "shadow" becomes
				// the shadow object.
				for(int i = 0; i < m_Object.transform.childCount; i++){
					Transform trans = m_Object.transform.GetChild(i);
					if(trans == null){
						continue;
					}
					if(trans.name == "shadow"){
						m_ShadowObj = trans.gameObject;
						break;
					}
				}

				//モデルのパラメータ設定(Chase用)
				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;
			}
			return m_Object;
		}

		/// <summary>
		/// Disables collision, stops the running audio, marks the enemy dead and zeroes avt, then
		/// spawns death effects parented to the model so they follow it, and finally calls
		/// ExecDead.
		/// </summary>
		private void SetDead(cChaseEnemy.eCauseOfDeath deadType) {

			SetCollision2D(false);
			RemoveCollision();
			
			m_CauseOfDeath = deadType;
			//effect
			GameObject effobj = null;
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
				effobj = GameObject.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				effobj.transform.parent = m_Object.transform;
			}
			effobj = GameObject.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			effobj.transform.parent = m_Object.transform;
			// Fence deaths emit no life-stream particles; the particle amount comes from the stage
			// parameter.
			if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE) {
				int param = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_044_PARTICLE);
				float limitPointOfEnemyDead = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z010003);
				this.EmitLifeStream(m_Object, 0, param, limitPointOfEnemyDead);
			}

			if(m_Anim){
				m_Beh.SetAnimationParameter( (m_X < 0.0f)?(m_Beh.STATE_DEATH_L):(m_Beh.STATE_DEATH_R) , true);
			}
			ExecDead();
		}
		//リミットの各ダメージ処理
		protected override void ExecDamage(long damageValue, int flag) {


			//ダメージ状態を確認
			if((m_State == eAIState.AI_STATE_DEAD)){
				return;
			}
			
			// Positive damage while avt is zero or below kills outright. Otherwise the hit only
			// plays the sound (when flag is 0) and, if enabled, a damage motion. base.ExecDamage
			// still runs after a kill, but damage arriving once the enemy is already dead returns
			// before reaching it.
			if(damageValue > 0) {
				if(avt<=0)
				{
					avt = 0;
					if(flag == 0){
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					}
					m_State = eAIState.AI_STATE_DEAD;
					SetUniqueFadeIn(false);

					SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON);
					m_Beh.SetAnimationParameter( (m_X < 0.0f)?(m_Beh.STATE_DEATH_L):(m_Beh.STATE_DEATH_R) , true);
					DestroyLockOn();
				}
				else
				{
					if(flag == 0){
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					}

					if(m_Beh.m_damageMotionEnable){
						// A player left of the enemy triggers the right-side damage state, and
						// vice versa.
						if(m_MakeMap.GetPlayerX() < m_X){
							m_Beh.SetAnimationParameter(m_Beh.STATE_DAMAGE_R, true);
						}else{
							m_Beh.SetAnimationParameter(m_Beh.STATE_DAMAGE_L, true);
						}
					}
				}
			}
			
			base.ExecDamage(damageValue, flag);
		}

		/// <summary>
		/// Acts only while running. A fence hit whose object belongs to this enemy kills it and is
		/// removed from the map's list; returning right after RemoveAt keeps the loop index valid.
		/// Otherwise the gimmick pass-through check can also kill it.
		/// </summary>
		private void CheckDead() {
			
			if(m_MakeMap == null) {
				return;
			}
			
			if( m_Object == null || m_State != eAIState.AI_STATE_RUN ) {
				return;
			}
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
		/// Sets the dead state before SetDead, so CheckDead's RUN check blocks any repeat; avt is
		/// zeroed again after SetDead.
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
				// When no floor exists at the current Z, collision is switched off and the state
				// becomes FALL with a drop of 0.25 per second; excluding FALL and KILL makes this
				// fire once.
				if(m_MakeMap.ExistFloor(m_Z) == false) {
					SetCollision2D(false);
					m_Move2D.SetDirection(0.0f, -1.0f);
					m_State = eAIState.AI_STATE_FALL;
					m_Drop = 0.25f;
				}
			}


			float size = m_MakeMap.GetLaneSize();
			float scaleY = m_MakeMap.GetCollision2DScaleY();
			// Position is re-read from the 2D collision body on each frame, undoing the scaling
			// applied in EntryEnemy.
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
			// Tears down the model, lock-on and collision once, then moves to NONE so later frames
			// do nothing here.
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
				// Once Z sinks below -5, the model is hidden and the next frame destroys it
				// through KILL.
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

			// Checked on every frame; m_fadedOut limits the actual effect change to the first
			// closing frame.
			if( m_MakeMap.IsRaceStatClosing() )
			{
				setFadeOut();
			}

			//登場処理待機
			if(m_AppearWait > 0.0f) {
				// The appearance delay counts down only during the race. Once it drops below zero
				// the renderer is shown and the update continues; until then the frame ends here.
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
		
			// AI runs while racing and not frozen, or whenever avt is 0, so a dead enemy keeps
			// falling and being removed even outside the race.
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

			// The behaviour's position overrides the values UpdateA derived from the collision
			// body.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}

		/// <summary>
		/// Switches each Eff_EnemyFade2 under the model to a reversed, white, alpha-out fade.
		/// Effects that had already started are restarted via ReStart; the others begin through
		/// m_DoStart.
		/// </summary>
		private void setFadeOut() {
			if(m_fadedOut || m_Object == null) {
				return;
			}
			m_fadedOut = true;
			Eff_EnemyFade2[] ef2s = m_Object.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 ef2 in ef2s) {
				bool doStart = ef2.m_DoStart;
				ef2.m_DoStart = true;
				ef2.reverse = true;
				ef2.color_R = 1.0f;
				ef2.color_G = 1.0f;
				ef2.color_B = 1.0f;
				ef2.m_alpha_out = true;
				ef2.m_fade_in = 0.07f;
				ef2.m_start_time = 0f;
				ef2.m_color_start_time = 0f;
				if(doStart){
					ef2.ReStart();
				}
			}
		}

		/// <summary>
		/// Does nothing without a lock-on target transform. With false it marks the enemy
		/// disappeared, hides the lock-on, disables collision, reverses the fades and stops the
		/// effect fades; with true the fades run forward and the effects play.
		/// </summary>
		public void SetUniqueFadeIn(bool val)
		{
			if(m_TargetTrans == null)
			{
				return;
			}
			if(!val)
			{
				m_Disappear = true;
				SetVisibleLockOn(false);

				SetCollision2D(false);
			}

			Eff_EnemyFade2[] ef2s = m_Object.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 ef2 in ef2s)
			{
				ef2.m_DoStart = true;
				ef2.reverse = !val;
			}
			Eff_EnemyEffFade[] eff = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (Eff_EnemyEffFade ef in eff)
			{
				ef.m_EffStop = !val;
			}
		}
	}
}
