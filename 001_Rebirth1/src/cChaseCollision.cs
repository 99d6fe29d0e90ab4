/*
 * Handles collision and trigger events for one collider in a chase stage and records the results
 * in public fields that other code reads. Start finds the cMakeMap manager through
 * cMakeMap.MapRoot and walks up the hierarchy to an effect root. Update counts down the wake-up,
 * escort-invincibility, hit-state and lock-on timers, and can pull the effect root toward the
 * player's path. The Enter, Stay and Exit callbacks choose what to do from this object's layer and
 * the other object's layer and name. They store the contact, notify cMakeMap or the enemy that was
 * hit, and keep a small in/out state machine for the hitCool zones. GetDistance is a separate
 * static helper that measures from a point to an object's colliders.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic; // 2014/06/18

public class cChaseCollision : MonoBehaviour
{
	// 最小スリップ継続時間（この時間スリップ判定）
	private const float IDLE_TIME=1.0f;			// コリジョンを無効化する時間
	/// <summary>
	/// Update keeps m_LockOn true for this long after the last effect-layer contact, and also uses
	/// it to time out STATE_OUT_C2.
	/// </summary>
	private const float LOCKON_TIME=0.1f;		// ロックオン継続時間
	/// <summary>
	/// After a gravity attack deals damage in OnCollisionStay, no further gravity damage is dealt
	/// until this cooldown has run out.
	/// </summary>
	private const float GRAVITY_TIME=0.3f;		// グラビティ攻撃が当たった後、次に当たるまでの時間
	
	// エスコードターゲットのみが持つフラグ
	public bool		m_EscortTarget=false;		// エスコート護衛対象フラグ・敵の場合
	/// <summary>
	/// m_EscortInvincibleTime is refilled from the BOSSVAR_001 stage parameter on each damaging
	/// escort contact and copied into m_EscortInvincibleWait. Update counts the wait down to 0, and
	/// contact damage is dealt only while the wait is exactly 0.
	/// </summary>
	public float	m_EscortInvincibleTime;		// エスコート護衛対象の無敵時間
	public float	m_EscortInvincibleWait;		// エスコート護衛対象の無敵待ち
	
	/// <summary>
	/// Trigger entry sets m_Hit false and m_Trigger true. Every collision branch sets m_Hit true
	/// and m_Trigger false, together with the contact fields below.
	/// </summary>
	public bool		m_Hit=false;				// エンターから
	public bool		m_Trigger = false;			// エンターから
	/// <summary>
	/// Awake zeroes this and Setup fills it in. If x or z is 0, Update returns before the
	/// absorption step, so the collider only checks for hits.
	/// </summary>
	public Vector3	m_AbsorptionRange;			// 吸着範囲(Z:進行方向,Y:自機からの高さ,X:自機からの左右幅)
	
	// 判定のエフェクトからもらう情報
	public Vector3		m_ContactPos;			// エンターから
	public Vector3		m_ContactNormal;		// エンターから
	public GameObject	m_OtherObject;			// エンターから
	
	public GameObject	m_MakeMapObject=null;	// マップルートをもらう
	public cMakeMap		m_MakeMap=null;			// マップクラスをもらう
	public int			m_ObjectID;				// オブジェクトナンバー

	/// <summary>
	/// If either side of a player-attack hit is single-hit, the other collider's m_Hit is set and
	/// processing of the remaining contacts stops. Player-fence contacts also set m_Hit on a
	/// single-hit wall.
	/// </summary>
	public bool		m_SingleHit=false;			// 単発ヒットか
	public bool		m_LockOn=false;				// ロックオン中
	public bool		m_LockOnNext;				// 1フレ(今回)
	public float	m_LockOnWait=0f;			// ロックオン待ち
	public bool		m_Sleep=false;				// スリープ中
	public bool		m_Idle=false;				// 衝突無効
	public eType	m_Type;						// 判定タイプ
	private eState	m_State=eState.STATE_NONE;
	private float	m_StateCount=0f;
	
	private Vector3 m_DefaultPos;				// 吸着前の座標
	private Transform m_EffRoot;				// 吸着するエフェクトのルートの変換行列
	private bool	m_Absorption=false;			// 吸着判定中か
	private float	m_GravityCount=0f;			// グラビティ攻撃当たり判定

	/// <summary>
	/// While this is positive, Update does nothing but count it down, OnCollisionStay skips gravity
	/// damage, and enemy-layer contacts in OnCollisionIn are ignored. It starts at 0.2 s.
	/// </summary>
	public float m_WakupWait=0.2f;		// v13追加。特定のイベントで敵がスポーンした場合、衝突に問題が出る曖昧な現象が起きるので、対策として導入
	/// <summary>
	/// This class only ever sets this flag to true, when two enemy-layer colliders touch.
	/// </summary>
	public bool m_EnemyCollisionEnemy = false;
// 2014/06/18追加
	private ArrayList		m_IgnoreEnemy=new ArrayList();	// スリップ攻撃で、ヒット済みな敵

	// 重複ヒットを止めるための無効化処理
	IEnumerator IdleCollision(float waitTime) {
		// m_Idle is cleared only after the wait has passed. Until then, player-layer colliders
		// skip this collider in OnCollisionIn.
		yield return new WaitForSeconds(waitTime);
		m_Idle=false;
		yield return 0;
	}
	
	/// <summary>
	/// A call made while already idle is ignored, so the running timer is not extended or
	/// restarted.
	/// </summary>
	public void SetIdle(float waitTime) {
		if(m_Idle){
			return;
		}
		m_Idle=true;
		StartCoroutine(IdleCollision(waitTime));
	}

	// マップクラスから使う為のセットアップ
	public void Setup(GameObject obj, Vector3 range){
		// Setup can be called before Start, but Start fetches the map again from cMakeMap.MapRoot,
		// so the object passed here is replaced if MapRoot is set.
		m_MakeMapObject = obj;
		m_MakeMap = m_MakeMapObject.GetComponentInChildren<cMakeMap>();
		m_AbsorptionRange=range;
		return;
	}

	void Awake() {
		// Resets the contact state before Setup or Start runs. The absorption range stays zero
		// unless Setup supplies one.
		m_Hit= false;
		m_Trigger = false;
		m_OtherObject = null;
		m_MakeMapObject=null;
		m_AbsorptionRange=new Vector3(0f,0f,0f);
	}

	// Use this for initialization
	void Start() {
		// If the map root, the cMakeMap component or its transform is missing, Start returns
		// early. m_MakeMap may then stay null, and Update and the collision callbacks return at
		// once.
		m_MakeMapObject=cMakeMap.MapRoot;
		if(m_MakeMapObject==null){
			return;
		}
		m_MakeMap = m_MakeMapObject.GetComponentInChildren<cMakeMap>();
		if(m_MakeMap==null){
			return;
		}
		Transform t=m_MakeMap.gameObject.transform;	// マップの親
		if(t==null){
			return;
		}
		m_EffRoot=this.gameObject.transform;	// Collisionオブジェクトから始まる
		// Climbs from this collider toward the map. It stops at the first object that has
		// mbChaseRoot, or at the object whose grandparent is the map transform; that object
		// becomes the effect root.
		while(true){
			mbChaseRoot root=m_EffRoot.gameObject.GetComponent<mbChaseRoot>();
			if(root!=null){
				break;
			}
			if(m_EffRoot.parent.parent==t){
				break;
			}
			m_EffRoot=m_EffRoot.parent;
		}
		// ResetPos restores this position after absorption has moved the effect root.
		m_DefaultPos=m_EffRoot.transform.position;
		m_Absorption=false;
		m_State=eState.STATE_NONE;
		m_StateCount=0f;
		if (Rebirth1_Debug.cDebugSetting.showCollision == true)
		{
			this.gameObject.AddComponent<mbChaseDispCollider>();
		}
	}

	// ここから下にエネミークラスがあると思う・・・
	private Rebirth1.Chase.cChaseEnemy GetEnemy(Transform t){
		// Checks t and then each parent in turn, stopping at the map root or the top of the
		// hierarchy. It returns the enemy of the first cChaseEnemyInfo it finds, or null if there
		// is none.
		if(m_MakeMap==null){
			return null;
		}
		Transform root=m_MakeMap.gameObject.transform;
		while(t!=null){
			if(t==root){
				break;
			}
			cChaseEnemyInfo info=t.gameObject.GetComponent<cChaseEnemyInfo>();
			if(info!=null){
				return info.m_Enemy;
			}
			t=t.parent;
		}
		return null;
	}
	
	// Update is called once per frame
	void Update()
	{
		// The checks run in a fixed order. A closing race, sleep or a pending wake-up wait stops
		// everything after them, including the lock-on and state timers.
		if(m_MakeMap==null){
			return;
		}
		if(m_MakeMap.IsRaceStatClosing()){ 
			return;
		}
		
		// スキルのフリーズ中など
		if(m_Sleep){
			return;
		}
		
		// wakeup中
		if(m_WakupWait>0){
			// Clamped at 0 so that the exact ==0 test in the enemy branch of OnCollisionIn can
			// pass.
			m_WakupWait-=Time.deltaTime;
			if(m_WakupWait<0){
				m_WakupWait=0;
			}
			return;
		}
		
		// The escort wait only counts down and stops at 0. A new contact refills it from the stage
		// parameter.
		if (m_EscortTarget)		// 護衛対象エスコートクリア
		{
			if(m_EscortInvincibleWait>0){
				m_EscortInvincibleWait-=Time.deltaTime;
				if(m_EscortInvincibleWait<0){
					m_EscortInvincibleWait=0;
				}
			}
		}
		// ダメージ待ち・バリア待ち・スリップ待ち・バリケード破壊中や演出中は判定されない
		if(m_State!=eState.STATE_NONE){
			// Any damage, barrier or slip wait, or a barricade break, clears the state
			// immediately. Otherwise OUT_C2 lasts 0.1 s and OUT_C1 lasts 0.2 s; the IN states and
			// NONE stay until a collision callback changes them.
			m_StateCount+=Time.deltaTime;
			if( (m_MakeMap.ChasePlayer.DamageWaitCount>0) // ダメージ中
			 || (m_MakeMap.ChasePlayer.BarrierWaitCount>0) // バリア中
			 || (m_MakeMap.ChasePlayer.SlipWaitCount>0) // スリップ中
			 || m_MakeMap.ChasePlayer.IsBarricadeBreak() // バリケード中
			){
				// 無効化
				m_State=eState.STATE_NONE;
				m_StateCount=0f;
			}
			else if(m_State==eState.STATE_OUT_C2 && m_StateCount>LOCKON_TIME){
				m_State=eState.STATE_NONE;
				m_StateCount=0f;
			}
			else if(m_State==eState.STATE_OUT_C1 && m_StateCount>0.2f){
				m_State=eState.STATE_NONE;
				m_StateCount=0f;
			}
		}
		// ロックオン中
		if(m_LockOnWait>0){
			// The wait is clamped at 0, and m_LockOn is cleared one frame after the wait reaches
			// 0.
			m_LockOnWait-=Time.deltaTime;
			if(m_LockOnWait<0){
				m_LockOnWait=0f;
			}
		}
		else if(m_LockOn){
			m_LockOn=false;
		}
		// 吸着判定エリアのみの判定はチェックするだけ
		if( m_AbsorptionRange.z==0f
 		 || m_AbsorptionRange.x==0f ){
			// Everything below this point is the absorption step, which runs only when the range
			// has nonzero x and z.
			return;
		}
		// ここから吸着
		GameObject player=m_MakeMap.GetPlayerControl();
		GameObject body=m_MakeMap.GetPlayerBody();
		float yofs=m_MakeMap.GetPlayerBodyOffsetY();
		Vector3 pos=this.gameObject.transform.position;
		Vector3 effpos=m_EffRoot.position;							// 補正したバージョンの変更
		Vector3 ppos=player.transform.position;
		Vector3 pvec=player.transform.forward;
		pvec.y=0f;
		pvec.Normalize();
		// This is the forward vector turned 90 degrees about Y. For forward (0,0,1) it gives
		// (1,0,0).
		Vector3 pside=new Vector3(pvec.z,0f,-pvec.x);			// plmvec x (0,1,0)
		Vector3 sa=effpos-ppos;									// effectの共通点から見た自分までのベクトル
		// Projects the vector from the player to the effect onto the forward direction. An effect
		// 5 units ahead along forward gives tm = 5.
		float tm=Vector3.Dot(sa,pvec);							// effect位置から自機への進行方向距離
		if(tm>m_AbsorptionRange.z){
			return;	// 前方かすりより奥にいる
		}
		if( Mathf.Abs(body.transform.position.y+yofs-pos.y) > m_AbsorptionRange.y ){
			return;	// 前方かすりより上か下にいる
		}
		float ys=Vector3.Dot(sa,pside);
		if(Mathf.Abs(ys)>m_AbsorptionRange.x){
			return;	// 左右どちらかにかすりより外れている
		}
		// ppos becomes the point on the player's forward line at the same depth as the effect.
		// Each frame the effect moves 20% of the way toward it in X and Z only; for example,
		// effect x 10 and point x 0 give 8, then 6.4.
		ppos+=pvec*tm;											// 範囲の場所
		effpos.x= effpos.x*0.8f+ppos.x*0.2f;
		effpos.z= effpos.z*0.8f+ppos.z*0.2f;
		m_EffRoot.position=effpos;
		m_Absorption=true;
		return;
	}
	
	/// <summary>
	/// Only returns the effect root to its Start position if absorption has moved it at least once.
	/// m_Absorption is never set back to false here.
	/// </summary>
	public void ResetPos(){
		if(!m_Absorption){
			return;
		}
		m_EffRoot.transform.position=m_DefaultPos;
		return;
	}

	/// <summary>
	/// Only handles trigger entry for a collider on layer 11 touching layer 12 or 10. It records
	/// the other object and reports it as a player fence hit.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(m_MakeMap==null){
			return;
		}
		if(m_MakeMap.IsRaceStatClosing()){ 
			return;
		}
		if( m_MakeMapObject==null ){
			Logger.info("null Trigger Enter "+this.gameObject.name+" "+other.gameObject.name);
			return;
		}

		// プレイヤーの当たり判定のみチェック（敵のタイミング合わせはこれではやらない・・・）
		if(this.gameObject.layer == 11)
		{
			int lyr = other.gameObject.layer;
			if(lyr == 12 || lyr == 10){	// プレイヤーの敵やアイテム
				m_Hit= false;				// エンターから
				m_Trigger = true;
				m_OtherObject = other.gameObject;
				m_MakeMap.AddPlayerFenceHit(this.gameObject);	// 壁隣接フラグ
			}
		}
	}
	
	// 以下は2013/05/30追加
	// 名前が合致した同じエフェクトルート配下の、タイミングスクリプトを設定無効化する
	private void SetIdleByName(string name, float waitTime)
	{
		// Searches the colliders under this collider's effect root and idles only the first one
		// whose name matches.
		if(m_EffRoot==null){
			return;
		}
		cChaseCollision[] all = m_EffRoot.GetComponentsInChildren<cChaseCollision>();
		if(all==null){
			return;
		}
		foreach(cChaseCollision scr in all)
		{
			if(scr.gameObject.name == name){
				scr.SetIdle(waitTime);
				break;
			}
		}
	}
	
	// 2013/06/25追加
	private void SetIdleAll(float waitTime)
	{
		// Idles every cChaseCollision under the effect root, including this one.
		if(m_EffRoot==null){
			return;
		}
		cChaseCollision[] all = m_EffRoot.GetComponentsInChildren<cChaseCollision>();
		foreach(cChaseCollision scr in all)
		{
			scr.SetIdle(waitTime);
		}
	}

	// コリジョンで判定する
	private void SetJudge(cChaseCollision brasalio, bool val, bool enter){	// val は true:C2  false:C1/C0
		// Gets or adds an mbChaseJudge on the other collider's effect root. The flag val gives hit
		// id 2 when true and 1 when false. A root with a cChaseID is a gimmick and gets wait 0;
		// any other root gets wait 1.
		if(brasalio ==null){
			return;
		}
		if ( brasalio.m_EffRoot == null){
			return;
		}
		cChaseID id=brasalio.m_EffRoot.GetComponent<cChaseID>();
		mbChaseJudge judge= brasalio.m_EffRoot.GetComponent<mbChaseJudge>();
		if(judge==null){
			judge=brasalio.m_EffRoot.gameObject.AddComponent<mbChaseJudge>();
			judge.m_MakeMap=m_MakeMap;
		}
		if(enter){
			judge.m_Type=brasalio.m_Type;
			judge.m_Object=brasalio.gameObject;
			// The callers pass true for hitCool0 and hitCool1 and false for hitCool2, so hitCool2
			// contacts get hit id 1.
			judge.m_HitId= val ? 2:1;
			if ( id == null ){
				judge.m_Gimic=false;
				judge.m_Wait=1f;
			}
			else {
				judge.m_Gimic=true;
				judge.m_Wait=0f;
			}
		}
		else {
			// On Stay calls only non-gimmick judges are touched, and their wait is set back to 1
			// while the contact lasts.
			if ( id == null ){
				judge.m_Gimic=false;
				judge.m_Wait=1f;
			}
			// gimmicは終了判定しない
		}
		return;
	}

	// コリジョン判定でまとめた
	private void OnCollisionIn(Collision collision, bool isEnter) {
		// This code is shared by Enter (isEnter true) and Stay (isEnter false). It goes through
		// each contact and picks a branch from this collider's layer and the other collider's
		// layer. The order of the else-if chain matters, for example the escort branch comes
		// before the general player/fence branch.
		int lyr=this.gameObject.layer;
		if(m_MakeMapObject==null){
			return;
		}
		int len= collision.contacts.Length;
		if(m_Sleep || len==0){
			return;
		}
		// flg[j] marks later contacts with the same other object as already handled. Only branches
		// that test flg skip them.
		bool[] flg=new bool[len];
		for(int i=0;i<len;i++){
			flg[i]=false;
		}
		
		// This flag limits auto-play to one forced slide or jump per call, even when several
		// contacts match.
		bool uragawa=false;
		// 当たった複数の場所を判定する  点があたった場所 発生源 移動オブジェクト  == が半分ずつ
		for(int i=0;i<len;i++){
			ContactPoint point= collision.contacts[i];
			GameObject ptobj=point.thisCollider.gameObject;	// 　発生源
			GameObject otherobj=point.otherCollider.gameObject;	// 　対象
			
			cChaseCollision otherC=otherobj.GetComponent<cChaseCollision>();
			// A sleeping other collider is always skipped. An idle one is skipped here only when
			// this collider is on the player layer (12).
			if(otherC!=null){
				if(otherC.m_Sleep){
					continue;
				}
				// プレイヤー側ではIdle中の相手は判定しない
				if(otherC.m_Idle && lyr==12){
					continue;
				}
			}
			int otherlayer=otherobj.layer;
			
			// On an item contact the other object's name is checked. If the player is sliding and
			// that object is bikecollisionD, no item hit is recorded.
			if( lyr == 9 && otherlayer == 12 ){	// アイテムのFENCE05でアイテム、優先
				if( !m_MakeMap.IsSliding() || otherobj.name!="bikecollisionD"){	// スライディング中の脛においてはｗ
					m_ContactPos=point.point;			// 衝突地点
					m_ContactNormal=point.normal;		// 衝突面法線
					m_OtherObject =otherobj;
					m_Hit = true;
					m_Trigger = false;
					m_MakeMap.AddItemPlayerHit(this.gameObject);	// アイテムフラグ
				}
			}
			else if( lyr == 12 && otherlayer == 24 ){	// プレイヤーのFENCE05でヒット

				// プレイヤーに向いている面かをチェック
				bool normalflg=false;
				// ジャンプ中か
				bool jump=m_MakeMap.IsJumping();
				bool slide=m_MakeMap.IsSliding();
				// 普通だとダメージ中かどうか
				if(m_MakeMap.ChasePlayer.DamageWaitCount==0){
					if(jump ){ 	// みねうち使わない（全ての攻撃避け可能に）
						if(ptobj.name=="bikecollisionU"){
							normalflg=true;
						}
					}
					else if(slide ){
						if(ptobj.name=="bikecollisionD"){
							normalflg=true;
						}
					}
					else {
						normalflg=true;
					}
				}
				if(normalflg){
					// Touching hitCool0, or a slide-type zone while sliding, leaves newstate as
					// NONE, so m_State is reset to NONE.
					eState newstate=eState.STATE_NONE;
					// みねうちじゃない
					if(otherobj.name =="hitCool0"){
						SetJudge(otherC, true, isEnter);
					}
					else if(otherobj.name =="hitCool1"){
						SetJudge(otherC, true, isEnter);
						// A good-slide call is made only once, while m_MakeMap.GoodSliding is
						// false. hitCool1 passes true and hitCool2 passes false.
						if( slide && otherC.m_Type==eType.TYPE_SLIDE){
							// スライディングでかすり判定がある場合
							// グッドスライディング判定
							if(!m_MakeMap.GoodSliding){
								m_MakeMap.ChasePlayer.ExecGoodSliding(true, otherobj);
							}
						}else{
							// かすり判定でも完全ヒットに進める
							SetIdleByName("hitCool2", 1f);	// 1秒後からヒット判定数が少ないState（完全ヒット向け）に入る
							newstate=eState.STATE_IN_C1;
						}
					}else if(otherobj.name =="hitCool2"){
						SetJudge(otherC, false, isEnter);
						if( slide && otherC.m_Type==eType.TYPE_SLIDE){
							if(!m_MakeMap.GoodSliding){
								m_MakeMap.ChasePlayer.ExecGoodSliding(false, otherobj);
							}
						}else{
							// 完全ヒット判定
							newstate=eState.STATE_IN_C2;
						}
					}
					// The state timer restarts only when the state actually changes. A repeated
					// Stay call in the same zone therefore lets the count keep running.
					if(m_State!=newstate){
						m_State=newstate;
						m_StateCount=0f;
					}
				}
			}
			// 2014/04/21 追加　エスコード中の護衛対象と自機を接触させない
			else if ( (m_EscortTarget && isEnter) && lyr==12 && otherlayer == 11 )
			{
				// 敵プレイヤー間の接触と判定
				if( !flg[i] ){
					// 一つ目のコリジョン（上が優先）の処理
					m_ContactPos=point.point;			// 衝突地点
					m_ContactNormal=point.normal;		// 衝突面法線
					m_OtherObject =otherobj;
					m_Hit = true;
					m_Trigger = false;
					
					// Damage is dealt only when the invincibility wait is exactly 0. The wait is
					// then refilled, so a contact that lasts does not damage the enemy every
					// frame.
					if (m_EscortInvincibleWait==0)
					{
						// 無敵時間中は再接触しても接触判定は起きない
						Rebirth1.Chase.cChaseEnemy enemy=GetEnemy(ptobj.transform);
						enemy.ExecuteDamage(this);
						m_EscortInvincibleTime = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);	// 無敵時間をステージパラメータから取得
						m_EscortInvincibleWait = m_EscortInvincibleTime;
					}
						
					// このオブジェクトに接触して重複接触するのを防ぐ処理
					for(int j=i+1;j<len;j++){
						ContactPoint p= collision.contacts[j];
						if( otherobj == p.otherCollider.gameObject ){
							flg[j]=true;
						}
					}				
				}
			}
			else if(lyr==12 && otherlayer==11){
				if(otherC != null && otherC.m_Idle){
					continue;
				}
				if(otherobj.name == "goal") continue;	// ゴールはスルー
				if(otherobj.name == "TunnelStart"){
					m_MakeMap.TunnelSwitch(true);	// トンネル突入
					continue;
				}
				else if(otherobj.name == "TunnelEnd"){
					m_MakeMap.TunnelSwitch(false);	// トンネル終了
					continue;
				}
				// ジャンプ中は下に来た爆弾はヒットしない
				if( m_MakeMap.IsJumping() && ptobj.name=="bikecollisionD" && otherobj.name=="bomb" ){
					continue;	// ジャンプ中ならパス
				}
				// スライディングですり抜ける（上の壁）
				if( m_MakeMap.IsSliding() && otherobj.name=="highbomb"){	// スライディング中の頭においては
					continue;	// スライディング中ならパス
				}
				
				// On Stay calls only GoodWall and SlideWall are processed. Other fences react only
				// on Enter.
				if( !flg[i] ){
					// 地面の進行方向で接触した場合に処理するかどうか SlideWall ... エフェクトのトリガー壁や透明壁がステージ終了時に接触していまう現象対策
					if(isEnter || otherobj.name=="GoodWall" || otherobj.name=="SlideWall"){
						// 最初の一個にあたっかところ以外は一つの地面地点と当たったと判定する
						for(int j=i+1;j<len;j++){
							ContactPoint p= collision.contacts[j];
							if( otherobj == p.otherCollider.gameObject ){
								flg[j]=true;
							}
						}
						// For DENY_X a steer input with magnitude above 0.3 prevents the hit. For
						// DENY_Z a magnitude below 0.2 prevents it. An input of 0.25 therefore
						// hits both kinds.
						bool ok=true;
						if(otherC!=null){
							if(otherC.m_Type==eType.TYPE_DENY_X ){	// X方向に壁がある場合、スティック操作でヒットしないようにする
								float val=m_MakeMap.ChasePlayer.SteerInput;
								if(Mathf.Abs(val)>0.3f){	// スティックを振った時ヒットしない
									ok=false;
								}
							}else if(otherC.m_Type==eType.TYPE_DENY_Z ){	// Z方向に壁がある場合、スティック操作でヒットしないようにする
								float val=m_MakeMap.ChasePlayer.SteerInput;
								if(Mathf.Abs(val)<0.2f){	// スティックを直進させている時ヒットしない
									ok=false;
								}
							}
						}
						if(ok){
							// 一つ目のコリジョン（上が優先）の処理
							m_ContactPos=point.point;			// 衝突地点
							m_ContactNormal=point.normal;		// 衝突面法線
							m_OtherObject =otherobj;
							m_Hit = true;
							m_Trigger = false;
							m_MakeMap.AddPlayerFenceHit(this.gameObject);	// 壁隣接フラグを有効
							cChaseCollision otherc=otherobj.GetComponentInChildren<cChaseCollision>();
							// A single-hit wall gets its own m_Hit set, so that it stops counting
							// further hits.
							if(otherc!=null && otherc.m_SingleHit){	// 一度当たった壁には当たらないようにする
								otherc.m_Hit= true;
							}
						}
					}
				}
			}
			else if(lyr==10 && isEnter && m_WakupWait==0){	// エネミー
				if( otherlayer == 20){	// エフェクト系当たり判定中
					m_LockOn=true;
					m_LockOnWait=LOCKON_TIME;
				}else if( otherlayer == 12){	// プレイヤー		
					m_ContactPos=point.point;			// 衝突地点
					m_ContactNormal=point.normal;		// 衝突面法線
					m_OtherObject =otherobj;
					m_Hit = true;
					m_Trigger = false;
					m_MakeMap.AddEnemyPlayerHit(this.gameObject);	// プレイヤー敵接触フラグを有効
				}else if( otherlayer == 13){	// プレイヤーの攻撃
					if( !flg[i] ){
						// 一つ目のコリジョン（上が優先）の処理
						m_ContactPos=point.point;			// 衝突地点
						m_ContactNormal=point.normal;		// 衝突面法線
						m_OtherObject =otherobj;
						m_Hit = true;
						m_Trigger = false;
						
						// 敵攻撃ダメージ処理
						Rebirth1.Chase.cChaseEnemy enemy=GetEnemy(ptobj.transform);
						if(enemy!=null){
							cChaseAttackInfo atk=cMakeMap.GetAttackInfo(otherobj.transform);	// スリップ攻撃は違う
							// The ignore list belongs to the attacking collider, so each slip
							// attack damages a given enemy at most once. The continue also skips
							// marking the duplicate contacts.
							if(atk!=null && atk.m_Kind==cChaseStageParam.eStageParamKind.SLIP_CHECK){
								// スリップ攻撃は一度当たった敵にはスルー2014/06/18
								 bool ignore=false;
								// The list is compared by reference against the enemies this
								// attack has already hit.
								for(int ici=0;ici<otherC.m_IgnoreEnemy.Count;ici++){	// 当たった順番に→１
									Rebirth1.Chase.cChaseEnemy igen=otherC.m_IgnoreEnemy[ici] as Rebirth1.Chase.cChaseEnemy;
									// cChaseEnemy has no == operator, so this is a plain reference comparison.
									if(enemy==igen){
										ignore=true;
										break;
									}
								}
								if(ignore){
									continue;
								}
								otherC.m_IgnoreEnemy.Add(enemy);
							}
							// ヒットしてから、他に感知される遅延時間を考慮する
							// ダメージ処理と、被弾エフェクトを同時にすれば、敵のアニメーションとのズレが解消されるが、多すぎる為断念
							enemy.ExecuteDamage(this);
							// Damage is applied before the hit signal is sent for the same enemy.
							enemy.HitSignal(this);
						}
						
						// このオブジェクトに接触して重複接触するのを防ぐ処理
						for(int j=i+1;j<len;j++){
							ContactPoint p= collision.contacts[j];
							if( otherobj == p.otherCollider.gameObject ){
								flg[j]=true;
							}
						}
						
						cChaseCollision othercc=otherobj.GetComponentInChildren<cChaseCollision>();
						// Break leaves the contact loop, so none of the remaining contacts in this
						// collision are handled.
						if(m_SingleHit || othercc.m_SingleHit){
							othercc.m_Hit= true;
							break;	// 一度当たったオブジェクトは２重に装飾しない
						}
					}
				}else if( otherlayer == 11){	// プレイヤーのFENCE05
					cChaseStageParam.eStageParamKind val=cMakeMap.GetAttackKind(otherobj.transform);
					bool atf=false;
					string strkind=val.ToString();
					// The length test guards the Substring call. Attack kinds whose names start
					// with BOSS_ATTACK_ do not hit enemies.
					if(strkind.Length>12){
						if(strkind.Substring(0, 12)=="BOSS_ATTACK_"){
							continue;
						}
					}
					if( otherobj.name =="bomb" || 		// 爆弾は判定しない
						otherobj.name =="GoodWall" ||	// 壁は判定しない
						otherobj.name =="GoodFence" ||	// 壁は判定しない
						otherobj.name =="NiceFence" ||
						otherobj.name == "goal"||		// ゴールはスルー
						otherobj.name == "JumpStart"||	// 最後のジャンプ
						otherobj.name == "JumpEnd"||	// 最後のジャンプ
						otherobj.name == "TunnelStart"||	// トンネル突入
						otherobj.name == "TunnelEnd"	// トンネル終了
					){
						continue;	// ゴールはスルー
					}else if(otherobj.name=="SlideWall"){
						// エフェクトのトリガー壁と見える壁こと
						if(cMakeMap.IsParent(otherobj.transform, "Eff_Thunder_Demo_00")){	// 雷エフェクト下にある場合ヒットさせない
							continue;
						}
						atf=true;
					}else{
						atf=true;
						// スピンアタックの本→エフェクトへのツリーを探索し、
						if(otherC!=null && otherC.m_EffRoot!=null){
							cChaseID id=otherC.m_EffRoot.GetComponent<cChaseID>();
							if(id!=null){
								switch((Rebirth1.Chase.cChaseItem.eItemKind)id.m_Kind){
								case Rebirth1.Chase.cChaseItem.eItemKind.FENCE05:
								case Rebirth1.Chase.cChaseItem.eItemKind.FENCE06:
									// スピンアタックは壁と接触させない
									atf=false;
									break;
								}
							}
						}
					}
					if(atf){
						// 一つ目のコリジョン（上が優先）の処理
						m_ContactPos=point.point;			// 衝突地点
						m_ContactNormal=point.normal;		// 衝突面法線
						m_OtherObject =otherobj;
						m_Hit = true;
						m_Trigger = false;
						m_MakeMap.AddEnemyFenceHit(this.gameObject);	// 壁隣接フラグ
					}
				}
			}
			// オートプレイ時のジャンプ・スライディング強制操作
			else if( lyr==26 && otherlayer == 11)
			{
				// A forced input happens only in auto-play, on Enter, when the player is free to
				// act, and only if that action is not already in progress. The flag set afterwards
				// blocks any second forced input in the same call.
				if (cChasePlayer.ParalyzeCount == 0 &&													// 麻痺していない
					!cMakeMap.PlayerNoOp() &&															// 操作不能でない
					m_MakeMap.ChasePlayer.DamageWaitCount == 0 &&										// ダメージ中でない
					isEnter == true &&																	// トリガ発動状態
					cMakeMap.m_IsAutoPlay == true &&													// マルチプレイモードオート（2015/08/26追加）					
					!uragawa)	// 追加 2016/02/17
				{
					cChaseCollision brasalio=otherobj.GetComponent<cChaseCollision>();
					if(brasalio.m_Type==eType.TYPE_SLIDE){		// スライディング強制操作
						// スライディング中か
						if(!m_MakeMap.IsSliding()){
							m_MakeMap.InputSlide = true;
							m_MakeMap.InputSemiAuto = true;
							uragawa=true;
						}
					}else if(brasalio.m_Type==eType.TYPE_JUMP){	// ジャンプ強制操作
						// ジャンプ中か
						bool jmpflg=m_MakeMap.IsJumping();
						if(!jmpflg){
							m_MakeMap.InputJump = true;
							m_MakeMap.InputSemiAuto = true;
							uragawa=true;
						}
					}
				}
			}
			else if(lyr==14 && otherlayer==11){	// ボス
				// A boss collider records a fence hit against any layer-11 object except goal,
				// GoodFence, NiceFence and bomb.
				if( otherobj.name =="goal" || 	// ゴール
					otherobj.name =="GoodFence" ||	// フェンスは判定しない
					otherobj.name =="NiceFence" ||
					otherobj.name =="bomb"		// 爆弾は判定しない
					){
					continue;	// ゴールはスルー
				}
				// 一つ目のコリジョン（上が優先）の処理
				m_ContactPos=point.point;			// 衝突地点
				m_ContactNormal=point.normal;		// 衝突面法線
				m_OtherObject =otherobj;
				m_Hit = true;
				m_Trigger = false;
				m_MakeMap.AddBossFenceHit(this.gameObject);	// 壁隣接フラグ
			}
			// エネミーと敵のコライダがヒットした場合
			else if(lyr==10 && otherlayer==10)
			{
				m_EnemyCollisionEnemy = true;
			}
		} 
	}
	
	/// <summary>
	/// Enter and Stay both stop while the map is missing or the race is closing.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if(m_MakeMap==null){
			return;
		}
		if(m_MakeMap.IsRaceStatClosing()){ 
			return;
		}
		
		OnCollisionIn(collision, true);
	}

	void OnCollisionStay(Collision collision) {
		if(m_MakeMap==null){
			return;
		}
		if(m_MakeMap.IsRaceStatClosing()){ 
			return;
		}

		// The shared branch code runs first. Sleep and the wake-up wait then stop the Stay-only
		// work: the gravity cooldown and lock-on refresh.
		OnCollisionIn(collision, false);	// 2013/06/21追加
		int lyr=this.gameObject.layer;

		int judge=0;	// 未判定の有無
		
		if(m_MakeMapObject==null){
			return;
		}
		if(m_Sleep || m_WakupWait>0){
			return;
		}

		// The cooldown is counted down only during Stay callbacks, so it advances only while some
		// contact persists.
		if(m_GravityCount>0){
			m_GravityCount-=Time.deltaTime;
			if(m_GravityCount<0){
				m_GravityCount=0f;
			}
		}
		// 当たった複数の場所を判定する  点があたった場所 発生源 移動オブジェクト  == が半分ずつ
		foreach (var point in collision.contacts) {
			GameObject ptobj=point.thisCollider.gameObject;	// 　発生源
			GameObject otherobj=point.otherCollider.gameObject;	// 　対象
			cChaseCollision otherC=otherobj.GetComponent<cChaseCollision>();
			if(otherC!=null && otherC.m_Sleep){
				judge++;
				continue;
			}
			int otherlayer=otherobj.layer;
			if(lyr==10 && otherlayer==20){	// エネミー	エフェクト系当たり判定
				m_LockOn=true;
				m_LockOnWait=LOCKON_TIME;
			}
			// ジゴスパーク毎フレームヒットしない処理を整理
			if(lyr==10 && otherlayer==13){	// エネミー	敵への攻撃	
				cChaseAttackInfo atk=cMakeMap.GetAttackInfo(otherobj.transform);
				// Gravity damage needs a gravity materia attack that is not an area effect, and a
				// cooldown of 0. After dealing damage it starts the 0.3 s cooldown.
				if( atk!=null && atk.m_Kind==cChaseStageParam.eStageParamKind.MATERIA_ATTACK
				 && atk.m_MateriaAction==Rebirth1.GM.eMateriaAction.GRAVITY
				 && atk.m_Allaize==false	// グラビティエリア以外は持続的にグラビティくらわないv13
				 && m_GravityCount==0f){	// グラビティ攻撃は地面への当たり判定が繰り返し起こらないように瞬間的なダメージ
					// ダメージ処理
					Rebirth1.Chase.cChaseEnemy enemy=GetEnemy(ptobj.transform);
					enemy.ExecuteDamage(this);
					m_GravityCount=GRAVITY_TIME;
				}
			}
			judge++;
		}
	}
	
	/// <summary>
	/// Lowers the shared lock-on count by one, never below 0, but only if this collider is still
	/// locked on. It then clears the flag so that a second call does nothing.
	/// </summary>
	void ReduceLockOn(){
		// プレイヤーライフおよび攻撃カウンタがマイナスになるのを防ぐ
		// ロックオンしていたオブジェクトが削除された場合の対応
		if(m_MakeMapObject!=null && m_MakeMap!=null
		&& m_LockOn){
			if(m_MakeMap.m_LockOnNum>0){
				m_MakeMap.m_LockOnNum--;
			}
			m_LockOn=false;
		}
	}
	
	/// <summary>
	/// Leaving a hitCool zone sets the OUT states, which Update then times out. Leaving JumpStart
	/// is reported to the map as a player fence exit.
	/// </summary>
	void OnCollisionExit(Collision collision) {
		int lyr=this.gameObject.layer;
		
		int judge=0;	// 未判定の有無
		
		if(m_MakeMapObject==null){
			return;
		}
		if(m_MakeMap.IsRaceStatClosing()){ 
			return;
		}
		// 当たった複数の場所を判定する  点があたった場所 発生源 移動オブジェクト  == が半分ずつ
		foreach (var point in collision.contacts) {
			GameObject ptobj=point.thisCollider.gameObject;	// 　発生源
			GameObject otherobj=point.otherCollider.gameObject;	// 　対象
			int otherlayer=point.otherCollider.gameObject.layer;
			
			// みねうち処理・オブジェクトとの接触とロックオン因り
			// プレイヤーと敵の間でコリジョン
			if(lyr==12 && otherlayer== 24){	// プレイヤー	FENCE05 はずれる
				// プレイヤーに向いている面かをチェック
				bool normalflg=false;
				// ジャンプ中か
				bool jump=m_MakeMap.IsJumping();
				// Unlike Enter, which checks the damage wait, the exit check skips state changes
				// while the player is invincible.
				bool slide=m_MakeMap.IsSliding();
				// 無敵中は検出しない
				if(m_MakeMap.ChasePlayer.InvincibleCount>0){
				}
				else if(jump ){
					if(ptobj.name=="bikecollisionU"){
						normalflg=true;
					}
				}
				else if(slide ){
					if(ptobj.name=="bikecollisionD"){
						normalflg=true;
					}
				}
				else {
					normalflg=true;
				}
				if(normalflg){
					eState newstate=eState.STATE_NONE;
					// みねうちじゃない
					if(otherobj.name=="hitCool0"){
					}
					else if(otherobj.name=="hitCool1"){
						newstate=eState.STATE_OUT_C1;
					}
					else if(otherobj.name=="hitCool2"){
						newstate=eState.STATE_OUT_C2;
					}
					if(m_State!=newstate){
						m_State=newstate;
						m_StateCount=0f;
					}
				}
			}else if(lyr==12 && otherlayer==11){	// プレイヤー	ジャンプ台から抜け離れた
				// ジャンプスタート台からはずれる
				if(otherobj.name=="JumpStart"){
					// Leaving the jump start records the contact just as a hit does, and reports
					// it through AddPlayerFenceOut.
					m_ContactPos=point.point;			// 衝突地点
					m_ContactNormal=point.normal;		// 衝突面法線
					m_OtherObject =otherobj;
					m_Hit = true;
					m_Trigger = false;
					m_MakeMap.AddPlayerFenceOut(this.gameObject);	// 壁隣接フラグ
				}
			}
			judge++;
		}
	}

	/// <summary>
	/// Destroying a locked-on collider gives its lock-on count back to the map.
	/// </summary>
	void OnDestroy(){
		ReduceLockOn();			// ダメージ等で死んだらロックオン判定カウンタを下げる
	}
	
	// 2014/09/26 追加…近いところでfenceを演出…げふんげふん
	public static float GetDistance(GameObject obj, Vector3 pos)
	{
		// Returns -1 for a null object or one with no enabled sphere, capsule or box collider. It
		// returns 0 as soon as the point lies inside any of them, and otherwise the smallest
		// surface distance.
		if(obj==null){
			return -1f;
		}
		// The point is moved into the object's local space, because collider centers, radii and
		// sizes are local. Distances are therefore in local units.
		Vector3 rpos=obj.transform.InverseTransformPoint(pos);	// 逆行列をかけて自分基点にしたローカル座標
		float mindistance=100000;	// 最小距離の初期値
		// Sphereの場合
		SphereCollider[] sp=obj.GetComponents<SphereCollider>();
		if(sp!=null && sp.Length>0){
			foreach(var s in sp){
				if(!s.enabled){
					continue;
				}
				// For example, center (0,0,0), radius 1 and point (3,0,0) give 3 - 1 = 2.
				float tm=Vector3.Distance(s.center, rpos)-s.radius;
				if(tm<0){
					return 0;	// 内部は距離0
				}
				if(tm<mindistance){
					mindistance=tm;
				}
			}
		}
		// Capsuleの場合
		CapsuleCollider[] cp=obj.GetComponents<CapsuleCollider>();
		if(cp!=null && cp.Length>0){
			float hh;
			float dd;
			foreach(var c in cp){
				if(!c.enabled){
					continue;
				}
				// hh is half the length of the core segment. For example, height 4 and radius 1 on
				// the Y axis give hh = 1; the point (0,5,0) is past the top end (0,1,0), so dd = 4
				// - 1 = 3.
				hh=0.5f*c.height - c.radius;
				dd=100000f;
				switch(c.direction){
				case 0:	// x
					if(c.center.x+hh<rpos.x){	
						dd=Vector3.Distance(c.center+Vector3.right*hh, rpos)-c.radius;
					}else if(c.center.x-hh>rpos.x){	
						dd=Vector3.Distance(c.center-Vector3.right*hh, rpos)-c.radius;
					}else{	// 円筒中央の場合は
						// Within the length of the segment, the distance is the radial distance in
						// the other two axes minus the radius.
						dd=new Vector2(c.center.y-rpos.y, c.center.z-rpos.z).magnitude-c.radius;
					}
					break;
				case 1:	// y
					if(c.center.y+hh<rpos.y){	
						dd=Vector3.Distance(c.center+Vector3.up*hh, rpos)-c.radius;
					}else if(c.center.y-hh>rpos.y){	
						dd=Vector3.Distance(c.center-Vector3.up*hh, rpos)-c.radius;
					}else{	// 円筒中央の場合は
						dd=new Vector2(c.center.z-rpos.z, c.center.x-rpos.x).magnitude-c.radius;
					}
					break;
				default: // z
					if(c.center.z+hh<rpos.z){	
						dd=Vector3.Distance(c.center+Vector3.forward*hh, rpos)-c.radius;
					}else if(c.center.z-hh>rpos.z){	
						dd=Vector3.Distance(c.center-Vector3.forward*hh, rpos)-c.radius;
					}else{	// 円筒中央の場合は
						dd=new Vector2(c.center.x-rpos.x, c.center.y-rpos.y).magnitude-c.radius;
					}
					break;
				}
				if(dd<0){
					return 0;	// 内部は距離0
				}
				if(dd<mindistance){
					mindistance=dd;
				}
			}
		}
		// Boxの場合
		BoxCollider[] bx=obj.GetComponents<BoxCollider>();
		if(bx!=null && bx.Length>0){
			float dd;
			Vector3 size;
			Vector3 pos1;
			foreach(var b in bx){
				if(!b.enabled){
					continue;
				}
				dd=100000f;
				size=b.size*0.5f;	// 箱の1/2サイズ
				pos1=rpos;
				// Because a box is symmetric, any coordinate below the center is mirrored to the
				// positive side. After that only the positive corner, edges and faces need to be
				// tested.
				if(pos1.x<b.center.x){	// 1/4の面に重ねて計算する為、アイテム側は1/4だけ計算してよい
					pos1.x=2f*b.center.x-pos1.x;	// ボックスの中心の差分x2倍をプラスして重ねる
				}
				if(pos1.y<b.center.y){	// 1/4の面に重ねて計算する為、アイテム側は1/4だけ計算してよい
					pos1.y=2f*b.center.y-pos1.y;	// ボックスの中心の差分x2倍をプラスして重ねる
				}
				if(pos1.z<b.center.z){	// 1/4の面に重ねて計算する為、アイテム側は1/4だけ計算してよい
					pos1.z=2f*b.center.z-pos1.z;	// ボックスの中心の差分x2倍をプラスして重ねる
				}
				// The branches choose the nearest feature: a corner, an edge measured in 2D, or a
				// face measured along one axis. For example, center 0, size 2 and point (-3,0,0)
				// mirror to (3,0,0) and give 3 - 1 = 2.
				if(pos1.x > b.center.x+size.x){
					if(pos1.y > b.center.y+size.y){
						if(pos1.z > b.center.z+size.z){
							// 頂点からの距離
							dd=Vector3.Distance(b.center+size, pos1);
						}
						else { // XYからの距離
							dd=new Vector2(b.center.x+size.x-pos1.x, b.center.y+size.y-pos1.y).magnitude;
						}
					}
					else {	// X方向のみの距離
						if(pos1.z > b.center.z+size.z){ // ZXの距離
							dd=new Vector2(b.center.x+size.x-pos1.x, b.center.z+size.z-pos1.z).magnitude;
						}
						else {
							dd=pos1.x-(b.center.x+size.x);
						}
					}
				}
				else {
					if(pos1.y > b.center.y+size.y){
						if(pos1.z > b.center.z+size.z){	// YZの距離
							dd=new Vector2(b.center.y+size.y-pos1.y, b.center.z+size.z-pos1.z).magnitude;
						}
						else {
							dd=pos1.y-(b.center.y+size.y);
						}
					}
					else {
						if(pos1.z > b.center.z+size.z){  // Z方向の距離
							dd=pos1.z-(b.center.z+size.z);
						}
						else {
							return 0f;	// Boxの中では問答無用で距離0
						}
					}
				}
				if(dd<mindistance){
					mindistance=dd;
				}
			}
		}
		// If no collider changed the starting value, -1 is returned.
		return (mindistance==100000 ? -1 : mindistance);	// 不明の際は-1を返す
	}
	
	// 2013/06/25追加
	private enum eState
	{
		/// <summary>
		/// This class assigns only NONE, IN_C1, IN_C2, OUT_C1 and OUT_C2.
		/// </summary>
		STATE_NONE,		// なにもなし
		STATE_IN_C2,	// C2タグ(黄色)に入った
		STATE_OUT_C2,	// C2タグ(黄色)からC1タグ（白色）に出たところ
		STATE_IN_C1,	// C1タグ(白色)に入った
		STATE_OUT_C1,	// C1タグ(白色)から出たところ
		STATE_IN_C0,	// C0タグ(無色)に入った
		STATE_OUT_C0,	// C0タグ(無色)から出たところ
		STATE_IN_FENCE,	// フェンスタグ（）に入った
	};
	/// <summary>
	/// OnCollisionIn reads this from the other collider. SLIDE allows good slides and forced
	/// slides, JUMP allows forced jumps, and the DENY types filter fence hits by steer input.
	/// </summary>
	public enum eType
	{
		TYPE_MOVE,		// 移動のコリジョン
		TYPE_JUMP,		// ジャンプ操作が必要
		TYPE_SLIDE,		// スライド操作が必要
		TYPE_DENY_X,	// X方向に進んだ場合、コリジョンを無効
		TYPE_DENY_Z,	// Z方向に進んだ場合、コリジョンを無効
	};
};
