/*
 * Defines one enemy type for the chase stages, in four item-kind variants. The class loads its
 * prefab and bullet resources once in a static cache. EntryEnemy then creates the model, links it
 * to its mbChaseEnemy025 behaviour and hands that behaviour per-kind tuning values taken from the
 * stage's target array. Each frame, UpdateEnemy checks for death, waits out the appear delay and
 * steps the eEAI state machine in UpdateA. It also spins the tires and copies the behaviour's
 * position back into m_X, m_Y and m_Z. Death moves from SetDead through an alpha fade to
 * destruction of the object.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	/// <summary>
	/// ボス(?)敵クラス.
	/// </summary>
	public class cChaseEnemy025 : cChaseEnemy
	{
		// 定数 -------------------------
		private const float TireRadius = 0.6f;
		/// <summary>
		/// Converts radians to degrees; UpdateEnemy uses it to turn a rolled distance over
		/// TireRadius into a tire angle.
		/// </summary>
		private const float RADIAN2DEGREE = 57.29576f;
		
		/// <summary>
		/// ボスのマス.
		/// </summary>
		private const float BOSS_MASS = 2.0f;
		/// <summary>
		/// ジャンプ待ち時間.
		/// </summary>
		private const float JUMP_WAIT_TIME = 0.5f;
		/// <summary>
		/// スライディング待ち時間.
		/// </summary>
		private const float SLIDE_WAIT_TIME1 = 1.1f;
	
		/// <summary>
		/// 敵AIの状態.
		/// </summary>
		public enum eEAI
		{
			/// <summary>
			/// UpdateA moves the normal flow from EAI_01_RUN to EAI_DEAD (fading), then EAI_KILL
			/// (destroy), then EAI_NONE; EAI_FALL also ends in EAI_KILL.
			/// </summary>
			EAI_NONE = 0,
			EAI_FALL,
			EAI_DEAD,
			EAI_KILL,
			EAI_01_RUN,
		}
	
		/// <summary>
		/// Stage of the per-instance state machine that UpdateA switches on; death handling checks
		/// it to avoid running twice.
		/// </summary>
		public eEAI	m_Eai;

		// 静的メンバ ------------------------
		private static bool m_Loaded = false;
		
		/// <summary>
		/// 通常の敵.
		/// </summary>
		private static GameObject m_Enemy01Org = null;
		
		/// <summary>
		/// 大ジャンプフラグ.
		/// </summary>
		private bool m_BigJump;
		/// <summary>
		/// 右スライディング待ちカウンタ.
		/// </summary>
		private float m_SlideCountWait1;
		/// <summary>
		/// ジャンプ待ちカウンタ.
		/// </summary>
		private float m_JumpCountWait1;
		
		/// <summary>
		/// 影.
		/// </summary>
		private cChaseShadow m_ChaseBossShadow;
		/// <summary>
		/// Copied from the shadow's m_RateYmax when the enemy is entered.
		/// </summary>
		private float m_ChaseBossShadowRate;
		/// <summary>
		/// ボディ.
		/// </summary>
		private GameObject m_body;
		/// <summary>
		/// The tire objects are found by child name in EntryEnemy and may stay null; UpdateEnemy
		/// checks them before rotating.
		/// </summary>
		private GameObject m_FrontTireObj;
		private GameObject m_RearTireObj;
		
		/// <summary>
		/// 敵の動きを制御するMonoBehaviour.
		/// </summary>
		private mbChaseEnemy025 m_Beh;
		
		/// <summary>
		/// タイヤの角度.
		/// </summary>
		private float m_TireAngle = 0.0f;
		
		// タグ、レイヤー名.
		string BODY_ROOT	=	"bi_002_009_body";		// 敵モデルの付け根のボーン　フェードの影響対象.

		/// <summary>
		/// Compared against m_Age only for the ENEMY_025_01 kind; once exceeded, CheckDead triggers
		/// a SUICIDE death.
		/// </summary>
		private float m_LifeTime = 1000.0f; // パターン01の活動時間.

		// コンストラクタ -------------------------
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public cChaseEnemy025(GameObject obj) : base(obj)
		{
			// The m_Loaded guard makes repeated construction load resources only once.
			preload ();
			
			m_SlideCountWait1 = 0.0f;
			m_JumpCountWait1 = 0.0f;
			m_BigJump = false;
			m_body = null;  		// ステージ毎に形状が違う為、敵ロード時にインスタンス化したものを保管する
			this.m_Z = 0.0f;  // 敵の横の初期位置取得
			m_EnemyId = 25;

			IllSize = 1;
		}

		/// <summary>
		/// Fade effect prefab, spawned as a child of the model on a SUICIDE death.
		/// </summary>
		private static GameObject m_InEffect00Org = null;

		/// <summary>
		/// プレロード.
		/// </summary>
		public static void preload ()
		{
			// unload clears m_Loaded, so the next preload reloads everything.
			if (!m_Loaded) {
				Logger.info ("cChaseEnemy025 preload");
				string path = "Assets/ABResources/Chase/";
				m_Enemy01Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Enemy/enemy025.prefab") as GameObject;
                m_InEffect00Org = Rebirth1.Sys.cResources.Load(path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeIn_M_00.prefab") as GameObject;
				
				// 敵個別のプレロード.
				cChaseBulletE0251.preload();
				cChaseBulletE0252.preload();
				cChaseBulletE0253.preload();
				cChaseBulletE0255.preload();
                mbChaseEnemy025.preload();
				m_Loaded = true;
			}
		}

		/// <summary>
		/// アンロード.
		/// </summary>
		public static void unload ()
		{
			// メモリ内リソースを開放.
			m_Enemy01Org = null;
			
			// 敵個別のアンロード.
			cChaseBulletE0251.unload();
			cChaseBulletE0252.unload();
			cChaseBulletE0253.unload();
			cChaseBulletE0255.unload();
            mbChaseEnemy025.unload();
			m_Loaded = false;
		}
		
		/// <summary>
		/// デストラクタ.
		/// </summary>
		~cChaseEnemy025()
		{
		}

	    /// <summary>
	    /// 敵のエントリー
	    /// </summary>
	    /// <returns></returns>
	    /// <param name="parent">親設定する.</param>
	    /// <param name="kind">アイテム型.</param>
	    /// <param name="posX">登録位置.</param>
	    /// <param name="group">グループ.</param>
	    /// <param name="delay">遅延.</param>
	    /// <param name="target">対象.</param>
	    public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
	    {
            // Returns null both before the stage exists and for kinds outside ENEMY_025_01 to _04;
            // callers get no object in either case.
            if (m_MakeMap == null ) return null;   // ステージ読み込み前の呼出しを無視する.
		
			bool validKind = false;
			if (kind == cChaseItem.eItemKind.ENEMY_025_01)				{validKind = true;}
			if (kind == cChaseItem.eItemKind.ENEMY_025_02)				{validKind = true;}
			if (kind == cChaseItem.eItemKind.ENEMY_025_03)				{validKind = true;}
			if (kind == cChaseItem.eItemKind.ENEMY_025_04)				{validKind = true;}
			
			if (validKind == false) {return null;}
			
			// Defense is read from the stage parameters on every entry, so it can differ per
			// stage.
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_025_DEFENSE);

			m_IsGroup		= group;
			m_Object 		= null;
			this.m_Kind 		= kind;
			m_Type = cChaseEnemy.eAIType.AI_NONE;

			// 敵の実態を生成.
			m_Object		= Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
			
			// The prefab is instantiated at its own stored position and rotation; real placement
			// goes through the collision object and the behaviour's m_X/m_Z below.
			Map.cMap.SetReflection(m_Object);
			
			// 敵の動作制御スクリプトを取得.
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy025>();
			// Links the behaviour back to this enemy and the map so it can read the stage and
			// report back.
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;
			
			{
				switch(kind)
				{
				// switchにて使用するパラメータを直書きしているが、CSVにて調整可能である.
				case cChaseItem.eItemKind.ENEMY_025_01:
					// 自爆->突撃.
					m_X = (posX - 20.0f) * 0.1f;
					m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;

					m_Beh.ATK5_MOVE_SPEED1	= target[1] * 0.1f;
					m_Beh.ATK5_MOVE_SPEED_X	= target[2] * 0.1f;
					m_Beh.ATK5_MOVE_SPEED_Z	= target[3] * 0.1f;
					m_Beh.ATK5_FIRE_TIME	= target[4] * 0.01f;
					// A zero or negative target[5] becomes 1, so the wait is at least 0.01 rather
					// than 0.
					m_Beh.ATK1_BLOW_WAIT	= (target[5] <= 0 ? 1 : target[5]) * 0.01f;
					m_Beh.ATK1_BLOW_SPEED2  = target[6] * 0.1f;
					m_Beh.ATK5_MOVE_SPEED2	= target[1] * 0.1f;

					break;
				case cChaseItem.eItemKind.ENEMY_025_02:
					// 射撃.
					m_X = (posX - 20.0f) * 0.1f;
					m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;

					m_Beh.ATK5_MOVE_SPEED1		= target[1] * 0.1f;
					m_Beh.ATK5_MOVE_SPEED_X		= target[2] * 0.1f;
					m_Beh.ATK5_MOVE_SPEED_Z		= target[3] * 0.1f;
					m_Beh.ATK5_FIRE_TIME		= target[4] * 0.01f;
					m_Beh.ATK5_FIRE_DISTANCE	= target[5] * 0.1f;
					// The angle is clamped to at least 1, so target[6] = 0 gives 1.
					m_Beh.ATK5_FIRE_ANGLE		= Mathf.Max(target[6], 1);
					m_Beh.ATK5_MOVE_SPEED2	= target[7] * 0.1f;
					
					break;
				case cChaseItem.eItemKind.ENEMY_025_03:  // 左スライディング、ジャンプ
					m_X = (posX - 20.0f) * 0.1f;
					m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;

					// Non-positive timings fall back to 1, giving 0.01; the same rule holds for
					// ENEMY_025_04.
					m_Beh.ATK3_MOVE_TIME1	= (target[1] > 0 ? target[1] : 1) * 0.01f;
					m_Beh.ATK3_MOVE_TIME2	= (target[2] > 0 ? target[2] : 1) * 0.01f;
					
					break;
				case cChaseItem.eItemKind.ENEMY_025_04:
					// 左スライディング、突撃.
					m_X = (posX - 20.0f) * 0.1f;
					m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;

					m_Beh.ATK4_MOVE_TIME	= (target[1] > 0 ? target[1] : 1) * 0.01f;
					m_Beh.ATK4_ATTACK_TIME	= (target[2] > 0 ? target[2] : 1) * 0.01f;
					
					break;
				}
			}
			
			m_Object.transform.parent = parent;		// 親を設定
			
			// 影.
			m_ChaseBossShadow = m_Object.GetComponentInChildren<cChaseShadow>();
			m_ChaseBossShadowRate = m_ChaseBossShadow.m_RateYmax;
			
			// プレイヤービヘイビアー.
			var component = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
			foreach (var cmp in component)
			{
				cmp.m_PlayerID = 1;
			}
			
			// サインオーブジェクト.
			Transform[] components;
			components = m_Object.GetComponentsInChildren<Transform>();
			// Each child transform is matched by name in else-if order, so a child matched as
			// "signal" is not checked against the body or tire names.
			foreach (Transform cmp in components)
			{
				if (cmp.name == "signal")
				{
					m_Emitter = cmp.gameObject;		// サイン発射インスタンス
					m_Signal = cmp.gameObject;		// サインオブジェクト
				}
				else if (cmp.name == m_Beh.BIKE_BODY_NAME)
				{
					m_body = cmp.gameObject;
				}
				else if (cmp.name == "body_core") {
					// 判定解放の為、コアとチェイン判定は無視
					continue;
				}
				else if (cmp.name == m_Beh.FRONT_TIRE)
				{
					m_FrontTireObj = cmp.gameObject;
				}
				else if (cmp.name == m_Beh.REAR_TIRE)
				{
					m_RearTireObj = cmp.gameObject;

				}
			}
			// 座標設定.
			this.SetEntry(0, "control", new Vector3(0f, 1f, 0f), 0.7f, 2.1f, false);
				
			// 剛体.
			m_Rigidbody2D.mass  = 1.0f;

			// Wall contact radius and limit come from the behaviour, so they are tuned on the
			// prefab, not per kind.
			m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS; // 壁への接触判定に使用する半径
			m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT; // 壁への攻撃判定増大

			// The 2D collider is placed in collision space: lane position times lane size, depth
			// times the collision Y scale.
			m_Collision2D.transform.position = new Vector3( m_X*m_MakeMap.GetLaneSize(), m_Z*m_MakeMap.GetCollision2DScaleY(), 0.0f );
			m_Collision2D.layer = cMakeMap.LAYER_HIT2D_0;

			// フェード用シェーダーを生成
			SetupAlphaShader("dummy", BODY_ROOT );
			// モデルと剛体の有効化
			m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Object, 16);

			// Cleared first so GetObjControl fetches the control of the new object rather than
			// keeping an earlier one.
			m_ObjControl = null;
			GetObjControl();
			
			// Gives the behaviour its start position; from here on the behaviour moves the enemy,
			// and UpdateEnemy copies its position back.
			m_Beh.m_X = m_X;
			m_Beh.m_Z = m_Z;
			
			m_Eai = eEAI.EAI_01_RUN;

			return m_Object;
	    }

		/// <summary>
		/// 死亡処理.
		/// </summary>
		/// <param name="deadType">死亡状態.</param>
		private void SetDead(eCauseOfDeath deadType)
		{
			// Collision is removed first so no further hits reach an enemy that is already dying.
			SetCollision2D(false);
			RemoveCollision();
			m_CauseOfDeath = deadType;
			// 音声停止
			if ( m_Running && m_ObjControl != null  ) {
				if ( m_ObjControl.audio != null ) {
					m_ObjControl.audio.Stop(); // エンジン音を停止
				}
				m_Running = false;
			}
			// A SUICIDE death only adds the fade effect and returns early. It skips the hit sound,
			// particles, the death animation and ExecDead, and leaves m_Eai to the caller.
			if (deadType == eCauseOfDeath.SUICIDE) {
				var effect00 = Object.Instantiate(m_InEffect00Org, m_Object.transform.position,	m_Object.transform.rotation) as GameObject;
                effect00.transform.parent = m_Object.transform;
				m_State = eAIState.AI_STATE_DEAD;
				m_Alpha = 1.0f;
				return;
			}
            m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null);
			avt = 0;
			m_State	= eAIState.AI_STATE_DEAD;
			m_Eai	= eEAI.EAI_DEAD;
	        m_Alpha = 1.0f;
			// Fence deaths emit no life-stream particles; other causes emit a stage-set count at
			// the rate for this enemy.
			if (deadType != eCauseOfDeath.HIT_TO_FENCE) {
				var count = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_025_PARTICLE);
				var rate = Rebirth1.GM.cBattleParam.GetLimitPointOfEnemyDead(Rebirth1.GM.eChaseEnemy.z009002);
				EmitLifeStream(m_Object, 0f, count, rate);
			}
	    		
			// 死亡時の表情
			if(this.m_X < 0)
			{
				m_Beh.SetAnimTrigger(m_Beh.STATE_DEATH_L);
			}
			else
			{
				m_Beh.SetAnimTrigger(m_Beh.STATE_DEATH_R);
			}
	        ExecDead();
		}
		
		/// <summary>
		/// 攻撃カウンタ.
		/// </summary>
		/// <param name="damageValue">ダメージ値.</param>
		/// <param name="flag">フラグ.</param>
		protected override void ExecDamage(long damageValue, int flag)
		{
			// Both checks stop damage from reaching an enemy that is dying or already faded out.
			if (m_State == eAIState.AI_STATE_DEAD)						{return;}
			if (m_Eai == eEAI.EAI_DEAD)									{return;}
			
			// A non-positive damage value changes nothing here but is still passed to
			// base.ExecDamage.
			if (damageValue <= 0) {
				// 銃の連射で削れない.
			} else if (avt <= 0) {
				// 死亡.
				avt = 0;
				// SE再生 OverkillはSE無し
				if (flag == 0) { m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT,  null); }
		        
				m_State		= eAIState.AI_STATE_DEAD;
				m_Eai		= eEAI.EAI_DEAD;
				SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON);
                DestroyLockOn();
			} else {
				// SE再生 OverkillはSE無し
				if (flag == 0) { m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT,  null); }

				// Damageを入れるが死亡できなかった時はダメージの余韻を
				if ( m_MakeMap.GetPlayerX() < m_X ) {
					m_Beh.SetAnimBool(m_Beh.STATE_DAMAGE_R, true);
				} else {
					m_Beh.SetAnimBool(m_Beh.STATE_DAMAGE_L, true);
				}
				var components = m_Object.GetComponentsInChildren<cChaseCollision>();
				foreach(var component in components)
				{
					// After a hit that does not kill, box colliders on fence-layer collision
					// children are turned off.
					if ( component.gameObject.layer == cMakeMap.LAYER_HIT_FENCE ) {
						BoxCollider cmpBXC = component.gameObject.GetComponent<BoxCollider>();
						if (cmpBXC) { cmpBXC.enabled = false; }
					}
				}
			}
			base.ExecDamage(damageValue, flag);
		}
		
		/// <summary>
		/// 死亡判定.
		/// </summary>
		private void CheckDead()
		{
			// Skips enemies that are not entered, already dying, destroyed or falling, so death is
			// triggered once.
			if ( m_MakeMap == null )	{return;}
			if ( m_Object == null )	{return;}
			if ( m_Eai == eEAI.EAI_DEAD )	{return;}
			if ( m_Eai == eEAI.EAI_KILL )	{return;}
			if ( m_Eai == eEAI.EAI_FALL )	{return;}

			if (m_Kind == cChaseItem.eItemKind.ENEMY_025_01) {
				// Age grows by real frame time, so the self-destruct time is in seconds.
				m_Age += Time.deltaTime;
				if (m_Age > m_LifeTime) {
					// 自爆用.
					m_State = eAIState.AI_STATE_DEAD;
					m_Eai = eEAI.EAI_DEAD;
					SetFadeIn(false);
					SetDead(cChaseEnemy.eCauseOfDeath.SUICIDE);
					DestroyLockOn();
					return;
				}
			}
			// フェンスに当たって消滅.
			var fences = m_MakeMap.GetEnemyFenceHit();
			
			// A fence in the map's hit list kills this enemy only if it carries a cChaseCollision
			// and IsChild reports it as belonging to this enemy.
			for (int i = 0; i < fences.Count; i++)
			{
				var cmp2 = fences[i] as GameObject;
				cChaseCollision cmp = cmp2.GetComponentInChildren<cChaseCollision>();

				if (cmp != null && IsChild(cmp2)) {
					setDeadByGimmick();
					return;
				}
			}
			// この敵を貫通しているか?
			if (checkThroughGimmicks()) {
				setDeadByGimmick();
				return;
			}
		}
		
		/// <summary>
		/// Shared by the fence and pass-through checks; it plays the hit sound and kills with
		/// HIT_TO_FENCE, which SetDead uses to skip particles.
		/// </summary>
		private void setDeadByGimmick() {
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null);
			m_State = eAIState.AI_STATE_DEAD;
			m_Eai = eEAI.EAI_DEAD;
			SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE);
            DestroyLockOn();			
		}
		
		/// <summary>
		/// 攻撃Update.
		/// </summary>
		/// <param name="px">PlayerのX座標.</param>
		/// <param name="pz">PlayerのZ座標.</param>
		private void UpdateA(float px, float pz)
		{
			// gt scales the fade and fall steps; dt is read but the cases below do not use it.
			UpdateLockOn();
            float dt = Time.deltaTime;
            float gt = GetDeltaTime();
			switch (m_Eai)
			{
			case eEAI.EAI_NONE:
				break;
				
			case eEAI.EAI_01_RUN:
				CheckDead();
				break;
				
			case eEAI.EAI_DEAD:
				// The fade is clamped to exactly 0 so the equality check below can end it; with gt
				// = 1 it takes 1 / 0.02 = 50 updates.
				m_Alpha -= 0.02f * gt;
				if (m_Alpha < 0.0f) {
					m_Alpha = 0.0f;
				}
				if (m_Alpha == 0f) {
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
					m_Eai	= eEAI.EAI_KILL;
				}
				break;
				
			case eEAI.EAI_KILL:
                // Destroys the object and collision and returns to EAI_NONE, which UpdateA ignores
                // from then on.
                SeSuccession();
                DestroyLockOn();
				Object.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();
				m_State = eAIState.AI_STATE_NONE;
				m_Eai = eEAI.EAI_NONE;
				break;
				
			case eEAI.EAI_FALL:
				// The fall lowers m_Y but ends by checking m_Z against -5.
				m_Y -= 0.25f * gt;
				if (m_Z < -5f) {
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
					m_Eai	= eEAI.EAI_KILL;
				}
				break;
			}
		}

	    /// <summary>
	    /// 敵の状態更新.
	    /// </summary>
	    /// <param name="px">Px.</param>
	    /// <param name="pz">Pz.</param>
	    public override void UpdateEnemy(float px, float pz)
	    {
            if ( m_MakeMap == null )	{return;}   // ステージ読み込み前の呼出しを無視する.
		
    		// CheckDead runs before the appear wait, so it also runs while the enemy is still
    		// hidden.
    		base.UpdateEnemy( px, pz );
	        // ダメージ待ちのため先に死亡判定を実行.
	        CheckDead();

			// 遭遇前の間は待機
			if ( m_AppearWait > 0 ) {
				// The appear countdown advances only while the race is running; the renderer is
				// turned on once it drops below zero, and until then the update returns early.
				if( m_MakeMap.IsRaceStatRace() ) {
					m_AppearWait -= Time.deltaTime;
				}
				if( m_AppearWait < 0 ) { 
					m_AppearWait = 0;
					SetRenderer( true );
				} else {
					return;
				}
			}
			
			// The state machine runs during the race, or at any time once avt is 0, so a death
			// fade can finish outside race state. It runs only for the AI_PATTERN types.
			if ( m_MakeMap.IsRaceStatRace() || avt == 0 ) {
				switch (m_Type)
				{
				case eAIType.AI_NONE:				break;
				case eAIType.AI_PATTERN1:
				case eAIType.AI_PATTERN2:
				case eAIType.AI_PATTERN3:
				case eAIType.AI_PATTERN4:
					UpdateA(px, pz);
					break;
				}
			}

			// 前輪と後輪の回転.
			if (m_FrontTireObj != null) {
				// Both tires get the angle from before this frame's step.
				m_FrontTireObj.transform.localRotation = Quaternion.Euler (m_TireAngle, 0f, 0f);
			}
			if (m_RearTireObj != null) {
				m_RearTireObj.transform.localRotation = Quaternion.Euler (m_TireAngle, 0f, 0f);
			}
			
			// 	回転に使う角度を計算
			m_TireAngle += 0.2f * RADIAN2DEGREE / TireRadius;
			if (m_TireAngle >= 360f) {
				m_TireAngle -= 360f;
			}
			
			// モデルの位置取得.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
	    }
	}
}
