/*
 * Controls one chase-mode enemy built from Unity components. The static preload caches a
 * sound-effect prefab and a fade-in effect prefab that all instances share. Start reads the lane
 * and collision scales from m_MakeMap, starts the attack coroutine for kind ENEMY_064_01, and
 * gives the spawned sound object to the first animator's cChaseAudioClip. Each frame, Update turns
 * the Collision2D world position into lane coordinates. When HP reaches 0 or the race closes,
 * checkStopEnemyUpdate starts ActionDead, which holds the enemy still for about a second and then
 * sets EAI_KILL.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Chase;
using Rebirth1.Sys;

public class mbChaseEnemy064 : MonoBehaviour {
	/// <summary>
	/// Prefab file name that preload joins into the sound-effect asset path.
	/// </summary>
	private	static	string	SE_NAME	= "en_064001" ;
	/// <summary>
	/// Shared by all instances, so preload loads the prefabs once until unload clears this flag.
	/// </summary>
	private	static	bool			m_Loaded	= false ;
	private	static	GameObject	m_SeObjOrg ;
	private	static	GameObject	m_InEffect00Org ;	/* ボスっぽいエフェクト */
	/// <summary>
	/// Object whose cChaseAudioClip plays the sounds; it stays null when no sound prefab was
	/// loaded, and then PlayAudio and StopAudio do nothing.
	/// </summary>
	private	GameObject			m_SeBody ;
	public	cMakeMap			m_MakeMap ;

	public	Animator[]			m_Anims ;
	public	cChaseEnemy064		m_Enemy ;
	
	/// <summary>
	/// Lane coordinates: Update divides the collision x and y by m_ScaleX and m_ScaleZ. For
	/// example, x 3.0 with a lane size of 1.5 gives m_X 2.0.
	/// </summary>
	public	float	m_X ;
	public	float	m_Y ;
	public	float	m_Z ;
	private	float	m_ScaleX ;
	private	float	m_ScaleZ ;
	
	/// <summary>
	/// Lets the body of ActionDead run once, because Update and checkStopEnemyUpdate may start it
	/// on every frame.
	/// </summary>
	bool m_enemyDeaded = false ;
	/// <summary>
	/// Makes the white fade and shadow removal at race closing happen only once.
	/// </summary>
	bool m_closedRace = false ;
    
    public float ATK01_MOVE_SPD1 { get; set; }
    public float ATK01_WAIT1 { get; set; }
    public float ATK01_MOVE_SPD2 { get; set; }
    public float ATK01_WAIT2 { get; set; }
    public float ATK01_MOVE_SPD3 { get; set; }

	public string SE_MOVE = "se_chase_wutai_engine_loop" ;
	public string SE_SWORD_HIT = "se_sword_hit_02";
	public string SE_STEAL_ENERGY = "se_chase_wutai_steal_energy" ;
	public string SE_DEAD = "se_dead" ;
	
	public string STATE_DAMAGE = "Damage" ;
	public string STATE_DEATH = "Death" ;
	
	public float WALL_ATTACK_RADIUS = 0.3f ;		/* 装飾壁への衝突判定で使用する円の半径 */
	public float WALL_ATTACK_LIMIT = 5.0f ;			/* 仰け反りが有効になるまでのダメージ */
	
	public float	POS_Z_LIMIT = 10.0f ;
	
	public bool m_motionDamageEnable = true ;		/* true=被ダメージ時仰け反り有効 */

    /// <summary>
    /// Reverses the conversion in Update: lane coordinates are multiplied back by the scales, and Z
    /// goes into world y.
    /// </summary>
    private void ResetCollision2D()
    {
        // ２Ｄ当たり判定の状態をリセット
        m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0.0f);
    }
	
	/// <summary>
	/// Must run before instances reach Start, so that the sound object and the fade-in effect
	/// prefab are available.
	/// </summary>
	public static void preload()
	{
		if (!m_Loaded)
		{
			m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
			m_InEffect00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject ;
			m_Loaded = true ;
		}
	}
	
	/// <summary>
	/// Clears the shared prefabs and the flag so that the next preload loads them again.
	/// </summary>
	public static void unload()
	{
		m_SeObjOrg = null ;
		m_InEffect00Org = null ;
		m_Loaded = false ;
	}
	
	/// <summary>
	/// Holds the direction at zero on every frame until about one second of deltaTime has passed,
	/// then hands the enemy to EAI_KILL.
	/// </summary>
	private IEnumerator ActionDead()
	{
		if (m_enemyDeaded)	// 死亡処理既に行われていたら処理しない
		{
			yield break ;
		}
		
		stopAllEffects() ;
		
		m_enemyDeaded = true ;
		// Turns off target following so that the zero direction set below is not overridden.
		m_Enemy.Move2D.m_UseTarget = false ;
		float time1 = 1.0f ;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime ;
			
			m_Enemy.Move2D.SetDirection(0.0f, 0.0f) ;
			yield return 0;
		}
		
		// 移動中断
		m_Enemy.Move2D.SetDirection(0.0f, 0.0f) ;
		
		// 行動終了へ移行
		m_Enemy.m_Eai = cChaseEnemy064.eEAI.EAI_KILL;
		yield return 0 ;
	}

	/// <summary>
	/// Waits frame by frame while the wall-hit flag, freeze count or suction count is active. It
	/// stops early at 0 HP so death handling is not delayed, and it always yields at least one
	/// frame.
	/// </summary>
	private IEnumerator CheckFreeze()
	{
		if (m_Enemy.m_WallAttacked || 0.0f < m_Enemy.FreezeCount || 0.0f < m_Enemy.SuctionCount)
		{
			while (m_Enemy.m_WallAttacked ||
				   0.0f < m_Enemy.FreezeCount ||
				   0.0f < m_Enemy.SuctionCount)
			{
				if (0 == m_Enemy.CurrentHP)
				{
					yield break ;
				}
				yield return 0;
			}
		}
		yield return 0;

		// ここで処理終了
	}
	
	/// <summary>
	/// Sets the stop flag on every Eff_EnemyEffFade under the effect; a null effect is ignored.
	/// </summary>
	private void EffectStop(GameObject effect)
	{
		if (effect == null)
		{
			return ;
		}
		var fadeEff = effect.GetComponentsInChildren<Eff_EnemyEffFade>() ;
		foreach (Eff_EnemyEffFade fade in fadeEff)
		{
			fade.m_EffStop = true ;
		}
	}
	
	private void stopAllEffects()
	{
	}

	/// <summary>
	/// Sends the bool to every animator in m_Anims and skips null entries.
	/// </summary>
	public void SetAnimationParameter(string stateName, bool value)
	{
		if (m_Anims == null)
		{
			return ;
		}
		foreach (var anim in m_Anims)
		{
			if (anim != null)
			{
				anim.SetBool(stateName, value) ;
			}
		}
	}
	
	/// <summary>
	/// Turns on 2D collision before the stop check, starts the fade-in, waits one frame, then
	/// parents the fade-in effect to the enemy so the effect follows it.
	/// </summary>
	private IEnumerator ActionAppear()
	{
		m_Enemy.SetCollision2D(true);
		
		// 死んでいたら処理しない
		if (checkStopEnemyUpdate())
		{
			yield break ;
		}
		
		m_Enemy.SetUniqueFadeIn(true);
		
		yield return 0;

		GameObject effect01 = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		effect01.transform.parent = gameObject.transform;
	}
	
	/// <summary>
	/// Behaviour of ENEMY_064_01: it appears, then ends with EAI_KILL at once unless the stop check
	/// has already taken over.
	/// </summary>
	private IEnumerator ActionAttack1()
	{
		// 初期動作
		yield return StartCoroutine(ActionAppear());
		if (checkStopEnemyUpdate())
		{
			yield break ;
		}
		
		m_Enemy.m_Eai = cChaseEnemy064.eEAI.EAI_KILL;
	}
	
	/// <summary>
	/// Waits one frame plus 0.2 seconds, then starts the engine loop sound and shows the lock-on
	/// marker.
	/// </summary>
	private IEnumerator StartAction()
	{
		yield return 0;
		
		yield return new WaitForSeconds(0.2f);
		
		// サウンド
		PlayAudio(SE_MOVE) ;
		
		if (m_Enemy != null) {
			m_Enemy.SetVisibleLockOn(true);
		}
	}
	
	// Use this for initialization

	
	void Start ()
	{
		// 次に基本的な敵の挙動のコルーチンを初期化時に走らせます
		if (m_MakeMap != null) {
			// These scales convert between lane units and Collision2D world space in Update and
			// ResetCollision2D.
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			// Only ENEMY_064_01 gets a behaviour coroutine; other kinds start none here.
			switch (m_Enemy.m_Kind) {
			case cChaseItem.eItemKind.ENEMY_064_01:
				m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1 ;
				
				StartCoroutine( ActionAttack1() ) ;
				break ;
			}
		}
		if (m_SeObjOrg != null) {
			GameObject se = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			se.transform.parent = gameObject.transform;
			
			// animators
			m_Anims = gameObject.GetComponentsInChildren<Animator> () ;	// かなり無駄が多い
			
			if (m_Anims != null) {
				// Audio Dataを取得する
				var body = m_Anims[0].gameObject.GetComponent<cChaseAudioClip>() ;
				// Uses an existing cChaseAudioClip on the first or second animator, and adds one
				// to the first animator when neither has it.
				if (body == null && m_Anims.Length > 1) {
					body = m_Anims[1].gameObject.GetComponent<cChaseAudioClip>() ;
				}
				if (body == null) {
					body = m_Anims[0].gameObject.AddComponent<cChaseAudioClip>() ;
				}
				
				if (body != null) {
					body.m_ReferAudioObj = se;
				}
				// とりあえず前足をSEを鳴らすオブジェクトとして記憶する
				m_SeBody = m_Anims[0].gameObject ;
			}
			
			// 次に開始時のコルーチンを初期化時に走らせます
			StartCoroutine(StartAction());
		} else {
			// 次に開始時のコルーチンを初期化時に走らせます
			StartCoroutine(StartAction());
			// animators
			m_Anims = gameObject.GetComponentsInChildren<Animator> () ;	// かなり無駄が多い
		}
		
	}

	/// <summary>
	/// Goes through direct children only and destroys each one named "shadow".
	/// </summary>
	private void destroyShadow()
	{
		foreach (Transform obj in transform) {
			if (obj.name == "shadow") {
				Destroy(obj.gameObject) ;
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (m_MakeMap == null) {
			// 生成直後にリセットした場合
			return ;
		}
		// Refreshes m_X and m_Z on every frame from the collision object that Move2D moves.
		Vector3 position = m_Enemy.Collision2D.transform.position;
		m_X = position.x / m_ScaleX;
		m_Z = position.y / m_ScaleZ;

		if (checkStopEnemyUpdate())
		{
			// The race close turns the enemy white and removes its shadow once.
			if (m_MakeMap.IsRaceStatClosing() && !m_closedRace)
			{
				m_Enemy.SetUniqueFadeWhite() ;
				m_closedRace = true ;
				destroyShadow() ;
			}
			stopAllEffects() ;
		}
		
		// Starts ActionDead on every frame at 0 HP; the m_enemyDeaded guard makes the repeats
		// return at once.
		if (m_Enemy.CurrentHP == 0)
		{
			StartCoroutine(ActionDead()) ;
		}
	}
	
	/// <summary>
	/// Returns true to abort the calling coroutines during the race close, or at 0 HP or the dead
	/// state; in those last two cases it also starts ActionDead.
	/// </summary>
	private bool checkStopEnemyUpdate()
	{
		// リザルトを処理中は実行しない
		if (m_MakeMap != null && m_MakeMap.IsRaceStatClosing())
		{
			return true ;
		}
		
		if (m_Enemy != null)
		{
			// HPが０ならば死亡処理を実行する
			if (m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD)
			{
				StartCoroutine(ActionDead()) ;
				return true ;
			}
		}
		return false ;
	}

	/// <summary>
	/// Plays the sound through the cChaseAudioClip on m_SeBody; it does nothing if either is
	/// missing.
	/// </summary>
	public void PlayAudio(string str, GameObject targetObj = null)
	{
		if (m_SeBody != null)
		{
			var play = m_SeBody.GetComponent<cChaseAudioClip>() ;
			if (play != null)
			{
				play.PlayAudioTarget(str, targetObj) ;
			}
		}
	}
	
	public void StopAudio(string str)
	{
		if (m_SeBody != null)
		{
			var play = m_SeBody.GetComponent<cChaseAudioClip>() ;
			if (play != null)
			{
				play.StopAudio(str) ;
			}
		}
	}
}
