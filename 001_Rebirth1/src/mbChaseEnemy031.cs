/*
 * Runs a self-destructing chase enemy whose explosion also spawns an ice pillar. Start reads the
 * map scale, launches ActionAttack1 for kind ENEMY_031_01, and parents the shared SE prefab so
 * that PlayAudio and StopAudio can reach a cChaseAudioClip. Update converts the collision position
 * to grid coordinates m_X/m_Z, which the attack coroutine uses to chase the player and place its
 * bullets. After a chase phase and a swell phase, the fly loop is stopped and createExplosion
 * spawns both the explosion bullet and the ice-pillar bullet; the enemy is then marked for
 * removal. checkStopEnemyUpdate, polled throughout, can start ActionDead.
 */
using UnityEngine;
using System.Collections;

public class mbChaseEnemy031 : MonoBehaviour {
  // マップサイズ取得のため
  public cMakeMap m_MakeMap;

  /// <summary>
  /// Shared by all instances; preload loads the prefabs only while this is false, and unload clears
  /// it.
  /// </summary>
  private static bool m_Loaded = false;
  private static GameObject m_SeObjOrg;  //!< SEオブジェクトマスター
  private static GameObject m_InEffect00Org;  //!< 登場エフェクトマスター00

  // SE
  private GameObject m_SeBody = null; //!< SEオブジェクト
  public Animator m_Anim = null;  //!< アニメートコンポーネント
  private static string SE_NAME = "en_031001";

  public string SE_APPEAR = "se_appear";  //!< 登場時
  public string SE_FLY_LOOP = "se_chase_bomb_fly_loop";  //!< 空中を移動中
  public string SE_DAMAGE = "se_cry";  //!< 被ダメ時
  public string SE_DEAD = "se_dead";  //!< 死亡時
  public string SE_SCREAM = "se_scream";  //!< ぶろわー
  public string SE_SWELL = "se_chase_bomb_swell";  //!< しゅ〜
  public string SE_CHARGE = "se_chase_bomb_charge";  //!< ちゅもー
  public string SE_EXPLOSION = "se_chase_fvolcano_explosion";  //!< ちゅどーん
  public string SE_SWORD_HIT = "se_sword_hit_02";  //!< 被弾時
  public string SE_MAKE_ICE = "se_chase_fvolcano_make_ice";  //!< 拡大つらら登場
  public string SE_CRASH_ICE = "se_chase_fvolcano_crash_ice";  //!< つらら出現

  // アニメーションフラグ
  public string STATE_DEATH = "Death";
  public string STATE_DAMAGE = "Damage";
  public string STATE_ATTACK001 = "Attack001";
  public string STATE_ATTACK002 = "Attack002";
  public string STATE_ATTACK003 = "Attack003";
  public string STATE_ATTACK004 = "Attack004";

  public float WALL_ATTACK_RADIUS = 0.3f;
  public float WALL_ATTACK_LIMIT = 5f;

  public Rebirth1.Chase.cChaseEnemy031 m_Enemy = null;
  
  // ボムエフェクト
  private GameObject m_destruct00 = null;
  private GameObject m_destruct01 = null;

  /// <summary>
  /// m_X and m_Z are rewritten from the collision position by every Update; m_Y is passed unchanged
  /// as the height of the bomb effect and the ice pillar.
  /// </summary>
  public float m_X;
  public float m_Y;
  public float m_Z;
  public float LOCKON_POS_Z = 15f;
  
  // パターン1
  public float ATK01_POS_Z0 = 50;
  public float ATK01_POS_Y = 0.1f;
  public float ATK01_WAIT1 = 3;
  public float ATK01_WAIT2 = 1.5f;
  public float ATK01_MOVE_SPD = 0.2f;
  public float ATK01_STOP_DIST1 = 0.6f;
  public float ATK01_BOMB_TIME = 1.4f;
  public float ATK01_BOMB_SCALE = 1f;
  public float ATK01_DECELERATION = 100f;  // [m/s] 爆発が吹き飛ぶ時の減衰率
  /// <summary>
  /// Passed to the ice-pillar bullet as its BULLET_SPEED in createExplosion.
  /// </summary>
  public float ATK01_ICE_PILLAR_SPEED = 6f;

  public float DEAD_MOVE_SPD = -0.4f;

  public float POS_Z_LIMIT = -10;

  private float m_ScaleX;
  private float m_ScaleZ;

  /// <summary>
  /// Makes ActionDead run its sequence only once, although checkStopEnemyUpdate may start it on
  /// many frames.
  /// </summary>
  private bool m_enemyDeaded;

  // 向きの制御
  private Vector3 m_firstDeg;
  private bool m_memoryFirstDeg;
  /// <summary>
  /// m_firstDeg is captured on the first aim and later orients the bomb effect; m_LastYDeg holds
  /// the smoothed yaw between frames and starts at 0.
  /// </summary>
  private float m_LastYDeg;

  /// <summary>
  /// Multiplies grid coordinates back by the lane size and collision scale, undoing Update's
  /// conversion, with grid Z mapped onto world Y.
  /// </summary>
  private void ResetCollision2D()
  {
    // 衝突判定位置をリセット
    m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0);
  }

  /// <summary>
  /// Loads the SE prefab and the entry effect into the static fields once; calls made while
  /// m_Loaded is true change nothing.
  /// </summary>
  public static void preload()
  {
    if (!m_Loaded)
    {

      /////////////////////////////////////////

      // SEオブジェクトの実体取得
      m_SeObjOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
      
      /////////////////////////////////////////

      // 攻撃演出エフェクト
      string effect_folder = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
      m_InEffect00Org = Rebirth1.Sys.cResources.Load(effect_folder + "Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;
      m_Loaded = true;
    }
  }

  /// <summary>
  /// Clears only the static references; objects already instantiated from them stay where they are.
  /// </summary>
  public static void unload()
  {
    m_SeObjOrg = null;

    m_InEffect00Org = null;

    m_Loaded = false;
  }

  // 自爆ガイコツが攻撃前に死んだ場合のヤツ。
  IEnumerator ActionDead()
  {
    // Stops the destruct effects, then for about one second keeps the direction zeroed and the
    // death flag on every frame, then sets AI_STATE_KILL.
    if (m_enemyDeaded) yield break;

    m_enemyDeaded = true;

    stopDestructEffects();
    m_Enemy.Move2D.m_UseTarget = false;

    float time1 = 1f;
    while (time1 > 0f)
    {
      time1 -= Time.deltaTime;
      m_Enemy.Move2D.SetDirection(0, 0);
      SetAnimationParameter(STATE_DEATH, true);
      yield return 0;
    }
    m_Enemy.Move2D.SetDirection(0, 0);
    m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
    yield return 0;
  }

  // フリーズ中かどうか
  IEnumerator CheckFreeze()
  {
    // Waits while the enemy is wall-attacked, frozen or under suction, and always yields at least
    // one frame. Attack timers are reduced once per wait, so they stop counting while the enemy is
    // frozen.
    if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f)
    {
      while (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f)
      {
        // 終了するならここで処理終了
        if (checkStopEnemyUpdate())
        {
          yield break;
        }
        yield return 0;
      }
    }
    yield return 0;
  }

  /// <summary>
  /// Yields one frame so Start can set m_SeBody first, then plays the appear sound, and after 0.2 s
  /// the fly loop, and shows the lock-on.
  /// </summary>
  IEnumerator StartAction()
  {
    yield return 0;

    PlayAudio(SE_APPEAR);
    yield return new WaitForSeconds(0.2f);

    // 「がががががが」
    PlayAudio(SE_FLY_LOOP);

    if (m_Enemy != null) {
      m_Enemy.SetVisibleLockOn(true);
    }
  }

  // ボスがプレイヤーを向く挙動。パターン3初期値15
  private void aimForPlayerDirection() {
    // 最初の向きを記憶
    if (!m_memoryFirstDeg) {
      // The parent's angles are stored only on the first call and are later used to orient the
      // bomb effect.
      m_firstDeg = m_Enemy.GetControlTransform().parent.eulerAngles;
      m_memoryFirstDeg = true;
    }
    // Turns toward the player by lerping from m_LastYDeg with fraction 15 × deltaTime, which is
    // 0.25 at 60 fps and clamps to 1 below 15 fps.
    float turnSpeed = 15f;
    Vector3 playerPos = m_MakeMap.GetPlayer().transform.position;
    Vector3 localPos = transform.InverseTransformPoint(playerPos);
    float direction = -Mathf.Atan2(localPos.x, -localPos.z) * Mathf.Rad2Deg;
    // 前回の角度に近い側へ合わせる
    if (direction > m_LastYDeg + 180f) {
      direction -= 360f;
    } else if (direction < m_LastYDeg - 180f) {
      direction += 360f;
    }
    direction = Mathf.Lerp(m_LastYDeg, direction, Mathf.Clamp01(turnSpeed * Time.deltaTime));
    // Wraps the result into -180..180 so the stored angle never builds up whole turns.
    if (direction > 180f) {
      direction -= 360f;
    } else if (direction < -180f) {
      direction += 360f;
    }
    m_LastYDeg = direction;
    // Only the "control" child turns; the target is computed in this object's own space, so the
    // rotation does not alter the next frame's input.
    transform.FindChild("control").localRotation = Quaternion.Euler(0, direction, 0);
  }

  // プレイヤーの位置を考慮して進行方向ベクトルを作る
  // @param minimumDistance プレイヤーに近づく距離、この数値以下に近づかない
  // @param speedValue 移動速度
	private void setMoveSpeedForPlayer(float minimumDistance, float speedValue) {
    // Distances are in grid units. Within minimumDistance only the speed is zeroed and the old
    // direction stays, for example at 0.5 against 0.6; aiming runs in both cases.
    float distx = m_MakeMap.GetPlayerX() - m_X;
    float distz = m_MakeMap.GetPlayerZ() - m_Z;
    float distLen = Mathf.Sqrt(distx * distx + distz * distz);
    if (distLen < minimumDistance) {
      // 動かない
      m_Enemy.Move2D.SetSpeed(0f);
    } else {
      // スピードの設定と進行方向の設定
      m_Enemy.Move2D.SetDirection(distx, distz);
      m_Enemy.Move2D.SetSpeed(speedValue);
    }

    aimForPlayerDirection();
	}

  // effectをフェードさせて止める
	private void EffectStop(GameObject effect) {
    // Fades an effect out by setting m_EffStop on each fade component beneath it, and tolerates a
    // null effect that was never created.
    if (effect == null) return;
    Eff_EnemyEffFade[] fades = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade fadeEffect in fades) {
			fadeEffect.m_EffStop = true;
		}
	}

  // アニメートコンポーネントのパラメータ設定
  private void SetAnimationParameter(string stateName, bool value)
  {
    // Does nothing when Start found no Animator.
    if (m_Anim == null) return;

    m_Anim.SetBool(stateName, value);
  }

  /// <summary>
  /// Creates the bomb effect under this object, sized by ATK01_BOMB_SCALE and raised to
  /// ATK01_POS_Y, and a foot effect on m_ScaleObj with a particle scale of 0.05 × ATK01_BOMB_SCALE.
  /// </summary>
  private void startDestructEffects() {
    // ボム出現エフェクト
    var cbb = new Rebirth1.Chase.cChaseBulletE0311(m_MakeMap.gameObject);
    if (cbb != null) {
      cbb.m_Angle = m_firstDeg;
      m_destruct00 = cbb.EntryDirect(this.transform, m_X, m_Y, m_Z);
      if (m_destruct00 != null) {
        m_destruct00.transform.localScale = Vector3.one * ATK01_BOMB_SCALE;
        m_destruct00.transform.localPosition = new Vector3(0, ATK01_POS_Y, 0); // パーティクルを胸元（腹部から浮き上がる）に移す。y値が胸元？
      }
    }

    // 足下パーティクルの出現エフェクト m_destruct01
    var cbb2 = new Rebirth1.Chase.cChaseBulletE0312(m_MakeMap.gameObject);
    if (cbb2 != null) {
      m_destruct01 = cbb2.EntryDirect(m_Enemy.m_ScaleObj.transform, 0f, 0f, 0f);
      if (m_destruct01 != null) {
        m_destruct01.GetComponent<Eff_SeekParticleScale>().m_ScaleControl = ATK01_BOMB_SCALE * 0.05f;
      }
    }
  }
  
  /// <summary>
  /// Fades both destruct effects; it is reached from the swell end, from death during the swell,
  /// and from race closing.
  /// </summary>
  private void stopDestructEffects() {
    EffectStop(m_destruct00);
    EffectStop(m_destruct01);
  }

  /// <summary>
  /// Registers the explosion bullet with the map, then creates the ice pillar at the same grid X/Z
  /// with speed and scale from the fields. The pillar gets this enemy's SE body and crash sound,
  /// and it is registered as a chase enemy rather than as a bullet. It returns false if either
  /// entry yields no object.
  /// </summary>
  private bool createExplosion() {
    Rebirth1.Chase.cChaseBulletE0313 cb = new Rebirth1.Chase.cChaseBulletE0313(m_MakeMap.gameObject);
    if (cb == null) {
      m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
      return false;
    }

    cb.SPEED_DECELERATION = ATK01_DECELERATION;
    cb.BULLET_SCALE = ATK01_BOMB_SCALE;

    GameObject m = cb.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Enemy.GetPosY(), m_Z);
    if (m == null) {
      cb = null;
      return false;
    }

    m_MakeMap.AddBullets(cb);

    var cbi = new Rebirth1.Chase.cChaseBulletE0314(m_MakeMap.gameObject);
    if (cbi == null) {
      return false;
    }

    cbi.BULLET_SPEED = ATK01_ICE_PILLAR_SPEED;

    GameObject mi = cbi.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
    if (mi == null) {
      cbi = null;
      return false;
    }
    mi.transform.localScale = Vector3.one * ATK01_BOMB_SCALE;

    cbi.m_SeBody = m_SeBody;  //!< SEオブジェクト
    cbi.m_SeName = SE_CRASH_ICE;  //!< 再生するSE

    // 大氷柱に範囲をまかせる
    m_MakeMap.AddChaseEnemies(cbi);

    return true;
  }       	  
  
  // Pattern1 : とげとげの攻撃。
  IEnumerator ActionAttack1() {
    // Shows the entry effect, chases the player for ATK01_WAIT1 seconds, swells for ATK01_WAIT2
    // seconds, explodes with the ice pillar, and sets AI_STATE_KILL after 0.1 s.
    m_Enemy.m_Type = Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN1;

    m_Enemy.SetCollision2D(true);

    if (checkStopEnemyUpdate()) {
      yield break;
    }

    m_Enemy.SetUniqueFadeIn(true);  // フェードイン終了。

    yield return 0;

		// 初期設定 //
    float timer = ATK01_WAIT1;

    // 登場エフェクトを生成して子に配置
    var destruct00 = Instantiate (m_InEffect00Org, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
    destruct00.transform.parent = this.gameObject.transform;

    timer = ATK01_WAIT1;
    while (timer > 0) {
      timer -= Time.deltaTime;
      setMoveSpeedForPlayer(ATK01_STOP_DIST1, ATK01_MOVE_SPD);  // プレイヤーの捕捉。
      if (checkStopEnemyUpdate()) {
        yield break;
      }
      yield return StartCoroutine(CheckFreeze());
    }

	  // ボムゲージ開始
	  timer = ATK01_WAIT2;
    // Swell phase: the attack flag and destruct effects stay on while the enemy keeps chasing and
    // grows.
    SetAnimationParameter(STATE_ATTACK004, true);

    startDestructEffects();
		PlayAudio(SE_SWELL);//!< しゅ〜
		PlayAudio(SE_CHARGE);//!< ちゅもー

    while (timer > 0) {
      setMoveSpeedForPlayer(ATK01_STOP_DIST1, ATK01_MOVE_SPD);
			timer -= Time.deltaTime;
			mbChasePostST pst = m_Enemy.GetHipsPostST();
			// Grows by 2 / ATK01_WAIT2 per second of unfrozen time, so a full swell adds 2 (about
			// 0.022 per frame at 1.5 s and 60 fps), capped at 3.
			float val = pst.m_Scale + (Time.deltaTime * 2f / ATK01_WAIT2); // 段階的に大きくする。
			if (val > 3f) val = 3f;
			pst.m_Scale = val; // 体の大きさ
      yield return StartCoroutine(CheckFreeze());

      // On death during the swell, this coroutine only fades the effects and ends; any death
      // sequence comes from the ActionDead that checkStopEnemyUpdate started.
      if (checkStopEnemyUpdate()) {
        stopDestructEffects();
        yield break;
      }
    }

    stopDestructEffects();

    SetAnimationParameter(STATE_ATTACK004, false);

		// The fly loop is stopped just before the explosion.
		StopAudio(SE_FLY_LOOP);

    // ボムエフェクトを出現して、歩いている場合停止させる。
    if (!createExplosion()) {
      // If createExplosion fails, the coroutine ends here and the state is left unchanged.
      yield break;
    }

    PlayAudio(SE_EXPLOSION);
    // The explosion sound and the ice-spawn sound start together; the crash sound is handed to the
    // pillar bullet.
    PlayAudio(SE_MAKE_ICE);

    timer = 0.1f;
    while (timer > 0) {
      timer -= Time.deltaTime;
      yield return StartCoroutine(CheckFreeze());
    }

    m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
  }

  // Use this for initialization
  void Start()
  {
    // m_Enemy must be assigned when m_MakeMap is, since its kind selects the coroutine; only
    // ENEMY_031_01 starts an attack.
    if (m_MakeMap != null)
    {
      // マップ情報取得
      m_ScaleX = m_MakeMap.GetLaneSize();
      m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

      switch (m_Enemy.m_Kind) {
        // ボスはこれだけ！
        case Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_031_01:
          StartCoroutine(ActionAttack1());
          break;
      }
    }
    else
    {
      // マップデータが無いので、おかしなことになります

    }

    if (m_SeObjOrg != null)
    {
      // Parents the SE object, ensures the Animator's object has a cChaseAudioClip pointing at it,
      // and uses that object as m_SeBody; with no Animator found, sounds stay silent.
      GameObject go = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
      go.transform.parent = gameObject.transform;

      // SE再生用
      m_Anim = gameObject.GetComponentInChildren<Animator>();
      if (m_Anim != null) {
        cChaseAudioClip cs = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
        if (cs == null) {
          cs = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
        }
        if (cs != null) {
          cs.m_ReferAudioObj = go;
        }
        m_SeBody = m_Anim.gameObject;
      }

      StartCoroutine(StartAction());
    }
  }

  // Update is called once per frame
  void Update()
  {
    // Each frame, for example, x = 1.5 with a lane size of 0.5 gives m_X = 3; the collision Y
    // becomes grid Z.
    if (m_MakeMap == null) return;

    // エネミーの座標取得
    Vector3 pos = m_Enemy.Collision2D.transform.position;
    m_X = pos.x / m_ScaleX;  // マス目座標に変換
    m_Z = (pos.y / m_ScaleZ);  // マス目座標に変換

    if (checkStopEnemyUpdate()) {
      //処理終了
      if (m_MakeMap.IsRaceStatClosing()) {
        // The destruct effects are faded on every frame while the race is closing.
        stopDestructEffects();
      }
    }
  }

  // guillotine update
  private bool checkStopEnemyUpdate() {
    // Returns true in order for race closing, a missing enemy, zero HP or dead state, and falling;
    // the dead case also starts ActionDead.
    if (m_MakeMap != null && m_MakeMap.IsRaceStatClosing()) {
      // かめちゃんのエフェクトが止まらず全画面エフェクトに覆いかぶさる現象。終了時にボイスが鳴らない。
      return true;
    }
    if (m_Enemy == null) return true;
    if (m_Enemy.CurrentHP == 0 || m_Enemy.m_State == Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_DEAD) {
      // HPが0な時、死んでいる時
      StartCoroutine(ActionDead());
      return true;
    }
    else if (m_Enemy.m_State == Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_FALL) {
      // 落下中は処理無し。
      return true;
    }
    return false;
  }

  /// <summary>
  /// Plays a named sound through m_SeBody's cChaseAudioClip; it is skipped until Start has set
  /// m_SeBody.
  /// </summary>
  public void PlayAudio(string str, GameObject targetObj = null)
  {
    if (m_SeBody != null)
    {
      cChaseAudioClip cs = m_SeBody.GetComponent<cChaseAudioClip>();
      if (cs != null)
      {
        cs.PlayAudioTarget(str, targetObj);
      }
    }
  }

  /// <summary>
  /// Stops a named sound through the same cChaseAudioClip; it is also skipped when m_SeBody is
  /// unset.
  /// </summary>
  public void StopAudio(string str) {
    if (m_SeBody != null) {
      cChaseAudioClip cs = m_SeBody.GetComponent<cChaseAudioClip>();
      if (cs != null) {
        cs.StopAudio(str);
      }
    }
  }
}
