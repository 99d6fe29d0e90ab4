/*
 * Builds, positions and tears down the chase-race HUD, and relays game values to the panels it
 * owns. The constructor creates the panels, attaches them to the GUI roots, and creates boss gauge
 * slot 0 only for BOSS or CONVOY goals. Callers then push HP, speed, time and limit values through
 * the Set methods and consume taps through read-and-clear properties such as isTouch,
 * isPlayerLimitBreak and IsMateriaAction. Update polls the battle parameters each frame for
 * item-box counts, and the Ready-Go coroutine sets isDone once its animation has finished. Destroy
 * tears the panels down or flags them for removal.
 */
using UnityEngine;
using System.Collections;

using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Common;

// Chase画面のユーザーインターフェイスを管理
namespace Rebirth1.Chase
{
	public class cChaseRaceView
	{
		private const string RES_LOCATION = "Chase/RaceView/";	//リソースロケーション
		private const eLayout	LAYOUT = eLayout.CENTER;		// パネルの配置
		private const float	Z = -100.0f;				// パネルの深度
		/// <summary>
		/// Centre point handed to cLayout.SetPosition with eLayout.CENTER when the Ready-Go and
		/// Mission Clear panels are placed.
		/// </summary>
		private const int	CX = 426;					// 中心位置
		private const int	CY = 320;					// 中心位置

		//! 攻撃アップ持続時間
		private const float ATTACK_UP_SPAN = 4.0f;
		//! 攻撃アップ速度
		private const float ATTACK_UP_SPEED = 0.25f;

		// For the basic objects
		cHpGaugePanel		m_player;				// プレイヤーのＨＰゲージ
		cHpGaugePanel		m_enemy;				// 敵のＨＰゲージ

		cPlayerHpPanel	m_playerHp;	// プレイヤーのＨＰゲージ&ＨＰ数値/スピードゲージ
		cPlayerLimitPanel	m_playerLimit;		// プレイヤーのＨＰダメージゲージ＆リミット
		cMateriaMountPanel	m_materiaMount;		// マテリア装着
		cSpeedProgressPanel	m_speedProgress;		// スピードの目安/プレイヤとボスの位置/タイム/敵数
		cSupportTreasurePanel	m_supportTreasure;	// サポート/アイテムボックス
		cMissionGoalPanel	m_missionGoal;			// ミッションゴール・チュートリアルボタン/バナー

		mbMissionGoalView m_MissionGoalView;// 新ミッションゴール・チュートリアルボタン/バナー

		cChainKillPanel	m_chainKill;			// "消滅"演出パネル

		cCoolActionPanel m_coolAction;		// CoolAction演出パネル

		/// <summary>
		/// Boss gauges indexed by slot. The constructor fills at most slot 0, which is also
		/// reachable through the bossGauge property. CreateTargetMark with boss set creates the
		/// other slots on demand.
		/// </summary>
		cBossGaugePanel[] m_bossGauge = new cBossGaugePanel[5];	// ボスＨＰゲージ

		mbAutoPlayButton	m_AutoPlayButton;

		cActionGuidePanel	m_actionGuide;		// アクションガイド

		cTargetMarkPanel	m_targetMark;		// ターゲットマーク
		cGoalMarkPanel		m_goalMark;			// ゴールマーク
		cRarePopPanel		m_rarePopMark;		// レアドロップ演出受信マーク
		cRareDropTopPanel	m_rareDropTopPanel;	// RareDrop演出の常時表示
		cMessagePanel		m_message;			// メッセージパネル

		cLimitLink			m_limitLink;			// Limit演出
		cAttackUpPanel		m_attackUp;			// 攻撃アップ
		float				m_playerLimitGaugeRate;	// プレイヤーのリミットゲージ率

		cBattleParam m_bp;

		/// <summary>
		/// Last item-box counts pushed to the treasure panel. Update compares them with the battle
		/// parameters and calls the panel only on a change. Because they start at 0, a nonzero
		/// count is pushed on the first Update.
		/// </summary>
		int w_itemBoxN;
		int w_itemBoxR;
		
		public cChaseRaceView()
		{
			// Cached singleton that Update reads every frame for the item-box counts.
			m_bp = cBattleParam.instance;

			// For the basic objects
			m_player = cHpGaugePanel.player;
			// Shared gauge instances taken from cHpGaugePanel statics. They are hidden here but
			// still receive the damage animations from AnimPlayerDamage and AnimEnemyDamage.
			m_player.SetPosition(false);
			m_player.Show(false);

			m_enemy = cHpGaugePanel.enemy;
			m_enemy.SetPosition(false);
			m_enemy.Show(false);

			// プレイヤーのＨＰゲージ
			m_playerHp = new cPlayerHpPanel();

			// プレイヤーのＨＰダメージゲージ＆リミット
			m_playerLimit = new cPlayerLimitPanel();

			// マテリア装着パネル
			m_materiaMount = new cMateriaMountPanel();

			// スピードの目安/プレイヤとボスの位置/タイム/敵数
			m_speedProgress = new cSpeedProgressPanel();

			// サポート/アイテムボックス
			m_supportTreasure = new cSupportTreasurePanel();

			// ミッションゴール・チュートリアルボタン/バナー
			m_missionGoal = new cMissionGoalPanel();
			// Built from the two rare-drop values on cMakeMap. It is attached later to the
			// resident root instead of the normal root.
			m_rareDropTopPanel = new cRareDropTopPanel(cMakeMap.RareDropVal1, cMakeMap.RareDropVal2);

			// 新ミッションゴール・チュートリアルボタン/バナー
			if( cMakeMap.EntryReservation == eChaseEntry.MissionStart ){
				// Created only for a MissionStart entry, so m_MissionGoalView stays null for every
				// other entry.
				eDuelBoss boss = cBattleParam.GetDuelBoss();

				// The view is parented under the GUI root and switched to auto mode as soon as it
				// exists.
				m_MissionGoalView = mbMissionGoalView.createObj(cGUIRoot.root, cMakeMap.m_MissionGoal, cMakeMap.m_GoalEnemy, boss,-230);
				m_MissionGoalView.startAutoMode();
			}

			// "消滅"演出パネル
			m_chainKill = new cChainKillPanel();

			// CoolAction演出パネル
			m_coolAction = new cCoolActionPanel();

			// CB
			if(cMakeMap.m_MissionGoal == eMissionGoal.BOSS||
			   cMakeMap.m_MissionGoal == eMissionGoal.CONVOY){
				// Only BOSS and CONVOY goals get slot 0. Every other goal leaves it null, and each
				// method that uses bossGauge checks for null, so those goals show no boss gauge
				// and get no limit link.
				bossGauge = new cBossGaugePanel(0);
			}
			else{
				bossGauge = null;
			}

			// ターゲットマーク
			m_targetMark = new cTargetMarkPanel();
			// ゴールマーク
			m_goalMark = new cGoalMarkPanel();
			// レアドロップ演出受信マーク
			m_rarePopMark = new cRarePopPanel();

			// アクションガイド
			m_actionGuide = new cActionGuidePanel();

			if(bossGauge != null){
				// Limit演出
				m_limitLink = new cLimitLink(m_playerLimit.obj, bossGauge.obj);
				// The limit link joins the player limit panel object to the boss gauge object, and
				// the gauge keeps a reference to it. When there is no gauge, m_limitLink stays
				// null, which Update checks.
				bossGauge.limitLink = m_limitLink;
			}

			// 攻撃アップ
			m_attackUp = new cAttackUpPanel();
			
			// メッセージ
			m_message = new cMessagePanel();

			// オートボタン
			if( cMakeMap.m_IsAutoPlayEnabled ){
				m_AutoPlayButton = mbAutoPlayButton.createObj();
				cGUIRoot.Add(m_AutoPlayButton.gameObject);

				// The button starts with the auto-play state recorded on cMakeMap.
				m_AutoPlayButton.Activity = cMakeMap.m_IsAutoPlay;
			}

			// 常駐パネル
			cGUIRoot.Add(m_playerLimit.obj);// プレイヤのHPのお尻にくっついてるの
			cGUIRoot.Add(m_playerHp.obj);
			cGUIRoot.Add(m_materiaMount.obj);
			cGUIRoot.Add(m_speedProgress.obj);
			cGUIRoot.Add(m_supportTreasure.obj);
			if(bossGauge != null){
				// 2DSEから視認可能な敵が居る時はボスゲージ表示
				cGUIRoot.Add(bossGauge.obj);
				// m_limitLink is not null here, because it was created under the same condition as
				// slot 0.
				cGUIRoot.Add(m_limitLink.obj);
			}
			cGUIRoot.Add(m_actionGuide.obj);

			// Goes to the resident root, unlike the panels above, which go to the normal root.
			cGUIRoot.AddResident(m_rareDropTopPanel.obj);

			// レディゴー終了フラグ
			m_isDone = false;

			// Positive infinity makes the first SetLimitLev take its lower-or-equal branch
			// whatever level arrives. The value -1 for w_limitLev marks that no level has been
			// recorded yet.
			m_limitLevTemp = float.PositiveInfinity;
			w_limitLev = -1;
			
			w_itemBoxN = 0;
			w_itemBoxR = 0;
			
			// In a forced tutorial with a BOSS goal, the speed meter object is deactivated.
			if( cBattleParam.IsTutorialForce() ){
				if( cBattleParam.instance.missionGoal == eMissionGoal.BOSS ){
					// 強制チュートリアルの場合はスピードメーターを表示しない
					m_speedProgress.obj.SetActive( false );
				}
			}

			// #5043 cMisc.RegularRendererも呼ぶ
			cMisc.RegularRenderer(cGUIRoot.root);
			// Runs after every panel has been attached, so both the normal and resident roots are
			// passed through RegularRenderer with their panels in place.
			cMisc.RegularRenderer(cGUIRoot.residentRoot);
		}

		public cRareDropTopPanel RareDropTopPanel{
			get{
				return m_rareDropTopPanel;
			}
		}

		/// <summary>
		/// Alias for boss gauge slot 0, which is used by the escort, limit and tap logic.
		/// </summary>
		private cBossGaugePanel bossGauge{
			get{
				return m_bossGauge[0];
			}
			set{
				m_bossGauge[0] = value;
			}
		}

		/// <summary>
		/// Panels with a Destroy method are destroyed, boss slots and the auto button are also
		/// nulled, and the three mark panels below are only flagged through isDestroy.
		/// </summary>
		public void Destroy()
		{
			if( m_playerLimit != null )	m_playerLimit.Destroy();
			if( m_playerHp != null )	m_playerHp.Destroy();
			if( m_materiaMount != null ) m_materiaMount.Destroy();
			if( m_speedProgress != null ) m_speedProgress.Destroy();
			if( m_supportTreasure != null ) m_supportTreasure.Destroy();
			for(int i = 0; i < m_bossGauge.Length; i++){
				if( m_bossGauge[i] != null )	{
					m_bossGauge[i].Destroy();
					m_bossGauge[i] = null;
				}
			}
			if( m_actionGuide != null ) m_actionGuide.Destroy();
			if( m_chainKill != null) m_chainKill.Destroy();
			if( m_rareDropTopPanel != null) m_rareDropTopPanel.Destroy();
			if( m_AutoPlayButton != null ){
				m_AutoPlayButton.destroy();
				m_AutoPlayButton = null;
			}

			// These three are created unconditionally in the constructor, so they are used here
			// without null checks.
			m_targetMark.isDestroy = true;
			m_goalMark.isDestroy = true;
			m_rarePopMark.isDestroy = true;
		}

		/// <summary>
		/// An out-of-range slot is ignored. Clearing the slot lets CreateTargetMark build a fresh
		/// gauge there later.
		/// </summary>
		public void DestroyBossGauge(int slot) {
			if (0 <= slot && slot < m_bossGauge.Length) {
				if (m_bossGauge[slot] != null) {
					m_bossGauge[slot].Destroy();
					m_bossGauge[slot] = null;
				}
			}
		}
		
		public bool Update()
		{
			bool isGreenFrash = false;

			// マテリア装着
			m_materiaMount.update();

			// ミッションゴール・チュートリアルボタン/バナー
			m_missionGoal.update();

			// Limit
			if(m_limitLink != null){
				m_limitLink.update ();
			}

			// アイテムの取得演出
			int boxN = m_bp.itemBoxN;
			// Example: itemBoxN goes from 0 to 2, so setBoxNum1(2) is called once. Later frames
			// make no call until the count changes again.
			if ( w_itemBoxN != boxN ) {
				w_itemBoxN = boxN;
				m_supportTreasure.setBoxNum1( boxN );
			}
			boxN = m_bp.itemBoxR;
			if ( w_itemBoxR != boxN ) {
				w_itemBoxR = boxN;
				m_supportTreasure.setBoxNum2( boxN );
			}

			return isGreenFrash;
		}

		public bool OnGUI()
		{
			bool	isRetryChase = false;
			// While paused, taps are not reported.
			if (cPauseManager.isPause){
				return false;
			}

			// Tap flags are only read here and are not cleared. They stay set until
			// isPlayerLimitBurst, isPlayerLimitBreak or IsMateriaAction consumes them.
			if( m_playerLimit.isTap ){
				return true;
			}
			if( m_materiaMount.isTap ){
				return true;
			}
			if(bossGauge != null){
				if( bossGauge.isTap ){
					// A boss gauge tap plays the first sound effect of the player limit panel.
					cSe.PlayOneShot( m_playerLimit.se[0] );
					return true;
				}
			}

			return isRetryChase;
		}
		
		public void Pause( bool pause )
		{}

		public bool IsAvail()
		{
			return true;
		}

		public void SetupPlayerHp( long hp, long hpMax, long limit_dmg )
		{
			// Limit damage is clamped to the current HP, and HP is split into a firm part and a
			// doubtful part. Example: hp 800, hpMax 1000, limit_dmg 300 gives a doubt rate of 0.3,
			// a true rate of 0.5, and a display of 500/1000. With limit_dmg 900, it is clamped to
			// 800, giving 0.8, 0 and 0/1000.
			if( hp < limit_dmg ) limit_dmg = hp;
			
			float	rateDoubt = (float)(        limit_dmg) / (float)(hpMax);
			float	rateTrue  = (float)(hp - limit_dmg) / (float)(hpMax);

			m_playerHp.setHpGauge( rateTrue, rateDoubt );
			m_playerHp.setHpNumber( hp - limit_dmg, hpMax );
		}

		public void SetPlayerHp( long hp, long hpMax )
		{
			float	rate = (float)(hp) / (float)(hpMax);

			// Passes -1 in the slot where SetupPlayerHp passes the limit-damage rate.
			m_playerHp.setHpGauge( rate, -1.0f );
			m_playerHp.setHpNumber( hp, hpMax );
		}

		public void HealPlayerHp( long hp, long hpMax )
		{
			// The sub gauge is reset before the new HP is drawn.
			m_playerHp.resetSubGauge();
			m_playerHp.setHpNumber( hp, hpMax );
			SetPlayerHp( hp, hpMax );
		}

		public void SetupEnemyHp( long hp, long hpMax, long limit_dmg )
		{
			// Same split as SetupPlayerHp, but applied to every existing boss gauge, and no number
			// is shown.
			if( hp < limit_dmg ) limit_dmg = hp;
			
			float	rateDoubt = (float)(        limit_dmg) / (float)(hpMax);
			float	rateTrue  = (float)(hp - limit_dmg) / (float)(hpMax);

			for(int i = 0; i < m_bossGauge.Length; i++){
				if( m_bossGauge[i] != null )	{
					m_bossGauge[i].SetHpGauge( rateTrue, rateDoubt );
				}
			}
		}

		public void SetEnemyHp( long hp, long hpMax )
		{
			float	rate  = (float)(hp ) / (float)(hpMax);

			for(int i = 0; i < m_bossGauge.Length; i++){
				if( m_bossGauge[i] != null )	{
					m_bossGauge[i].SetHpGauge( rate, -1.0f );
				}
			}
		}

		public void SetEnemyHp( long hp, long hpMax, int slot )
		{
			float	rate  = (float)(hp ) / (float)(hpMax);

			// A slot at or past the array length is ignored, and only that one gauge changes.
			if (slot >= m_bossGauge.Length) return;
			
			if( m_bossGauge[slot] != null )	{
				m_bossGauge[slot].SetHpGauge( rate, -1.0f );
			}
		}

		public void SetEscortHp(long hp, long hpMax)
		{
			// The escort HP goes to every boss gauge through SetEnemyHp.
			SetEnemyHp(hp, hpMax);
		}

		public void AnimPlayerDamage()
		{
			m_player.AnimDamage();
		}

		public void AnimEnemyDamage()
		{
			m_enemy.AnimDamage();
		}
		
		/// <summary>
		/// Reading this clears the touch flags. It ORs the touches from the limit panel, the
		/// materia panel and slot 0, then resets all three, so a touch is reported only once.
		/// </summary>
		public bool isTouch {
			get {
				bool t = m_playerLimit.isTouch || m_materiaMount.isTouch;
				if(bossGauge != null){
					t |= bossGauge.isTouch;
					bossGauge.isTouch = false;
				}
				m_playerLimit.isTouch = false;
				m_materiaMount.isTouch = false;
				
				return t;
			}
		}

		/// <summary>
		/// Same OR as isTouch but leaves the flags set, so it can be polled without consuming the
		/// touch.
		/// </summary>
		public bool peekTouch(){
			bool t = m_playerLimit.isTouch || m_materiaMount.isTouch;
			if(bossGauge != null){
				t |= bossGauge.isTouch;
			}

			return t;
		}

		public eComboLevel SetChain( int chain )
		{
			return eComboLevel._1;
		}
		
		// スピードの目安パネル==================================

		public void SetSpeed( float speed, float max )
		{
			m_speedProgress.setSpeed( speed, max );
		}

		public void SetPlayerLocation( float remainDistance, float allDistance )
		{
			m_speedProgress.setPlayerLocation( remainDistance, allDistance );
		}

		public void SetPlayerLocation( float rate )
		{
			m_speedProgress.setPlayerLocation( rate );
		}
		public void SetDistanceNumberActive( bool flag )
		{
			m_speedProgress.setDistanceNumberActive( flag );
		}


		/// <summary>
		/// Moves the boss marker on the progress bar and shows or hides it according to v.
		/// </summary>
		public void SetBossLocation( float rate , bool v )
		{
			m_speedProgress.setBossLocation( rate );
			m_speedProgress.setBossVisible ( v );

		}

		// タイム
		public void SetTime( float second )
		{
			m_speedProgress.setTime( second );
		}

		// タイム２
		public void SetTime( float current, float limit )
		{
			m_speedProgress.setTime( current, limit );
		}

		// ＨＰ？/タイム表示の切り替え
		public void SetTimeActive( bool flag )
		{
			m_speedProgress.setTimeActive( flag );
		}

		// BossIconをGuestIconへ変更
		public void ChangeProgressIconBoss2Guest(){
			m_speedProgress.changeBoss2Guest();
		}

		public GameObject GetSpeedProgress()
		{
			return m_speedProgress.obj;
		}
		// =====================

		// アイテムボックス
		public void SetBoxNum1( int num )
		{
			m_supportTreasure.setBoxNum1( num );
		}
		public void SetBoxNum2( int num )
		{
			m_supportTreasure.setBoxNum2( num );
		}
		// =====================

		//********* ボスゲージ *********//
		public void SetBossGauge( Transform target, Vector3 offset, int slot = 0 )
		{
			// Binds the gauge to follow target at offset, with escort mode off. Out-of-range or
			// empty slots are ignored.
			if (slot >= m_bossGauge.Length) return;
			
			if( m_bossGauge[slot] == null ) return;
			
			m_bossGauge[slot].target		 = target;
			m_bossGauge[slot].offset		 = offset;
			m_bossGauge[slot].SetEscort( false );

		}
		/// <summary>
		/// Escort mode uses slot 0 only and turns escort on.
		/// </summary>
		public void SetEscortGauge( Transform target, Vector3 offset )
		{
			if(bossGauge == null){
				return;
			}

			bossGauge.target		 = target;
			bossGauge.offset		 = offset;
			bossGauge.SetEscort( true );
		}
		public void SetEscort()
		{
			if(bossGauge == null){
				return;
			}
			bossGauge.SetEscort( true );
		}

		// ChainKill
		public void launchChainKill( eChainKill level, GameObject player ){
			m_chainKill.launchObj( level, player );
		}

		// ChainKill数設定
		public void setChainNum( int num ){
			m_chainKill.setNum( num );
		}

		// CoolAction
		public void launchCoolAction ( bool isCool, GameObject player ){
			m_coolAction.launchObj( isCool, player );
		}
		public void launchAttackUp( GameObject player ){
			m_attackUp.launchObj();
		}

		public void updateSpeedMeter( int level, float charge, bool level_up ){
			m_playerHp.updateSpeedMeter( level, charge, level_up );
		}

		// メッセージ
		public void launchMessage( int id, float lifeTime ){
			m_message.launchMessage( id, lifeTime );
		}
		public void killMessage(){
			m_message.killMessage();
		}

		public void playActionGuide(eActionGuide id,bool isTutorial ){

			//再生アニメーション切り替え(はしずめ用）
			GameObject map = cMakeMap.MapRoot;
			// The map's action-guide action is triggered only for a real guide id. The boss
			// caption below runs for BOSS goals even when the id is NONE, provided the map root
			// and its boss behaviour are found.
			cMakeMap mapObj = null;
			if( map != null ){
				mapObj = map.GetComponent<cMakeMap>();
				if( mapObj != null && id != eActionGuide.NONE ){
					//セット
					mapObj.PlayActionGuideAction();
				}
			}

			//AG再生
			if( id != eActionGuide.NONE ){
				m_actionGuide.play( id, isTutorial );
			}

			//Boss台詞再生
			if( cBattleParam.instance.missionGoal == eMissionGoal.BOSS	){
				if (mapObj != null ){
					cBossBehaviour boss = mapObj.GetBossBehaviour(); 
					if( boss != null ){
						//ボス台詞再生
						boss.ExecActionCaption();
					}
				}
			}


		}

		public GameObject GetSupportSkillPanel(){
			if( m_supportTreasure != null ){
				GameObject obj = m_supportTreasure.obj;
				if( obj != null ){
					Transform root = obj.transform;
					// Searches only the direct children of the support/treasure panel and returns
					// the first one named "Support". It returns null when the panel, its object or
					// that child is absent.
					for( int i = 0; i < root.childCount; i++ ){
						Transform child = root.GetChild( i );
						if( child.name == "Support" ){
							return child.gameObject;
						}
					}
				}
			}
			return null;
		}

		public void CreateItemGet( Transform target, bool isRare )
		{
		}

		public GameObject CreateGoalMark( Transform target, Vector3 offset )
		{
			// ゴールマーク
			return m_goalMark.generateObj( target, offset );
		}
		public GameObject CreateRarePopMark( Transform target, Vector3 offset )
		{
			// レアドロップ演出受信マーク
			return m_rarePopMark.generateObj( target, offset );
		}
		public GameObject CreateTargetMark( Transform target, Vector3 offset )
		{
			// ターゲットマーク
			return m_targetMark.generateObj( target, offset, false );
		}
		public GameObject CreateTargetMark( Transform target, Vector3 offset, bool boss, bool deleteGauge, int slot = 0 )
		{
			// A boss target lazily creates the gauge for its slot, rebinds it, and attaches it to
			// the GUI root only when it is new. Example: an empty slot 2 gets new
			// cBossGaugePanel(2), which is bound and added. A second call for slot 2 only rebinds
			// it. A non-boss target forwards deleteGauge to the target mark.
			if( boss ){
				if (slot >= m_bossGauge.Length) return null;

				bool isAppend = false;
				if( m_bossGauge[slot] == null ){
					isAppend = true;
					m_bossGauge[slot] = new cBossGaugePanel( slot );
				}
				this.SetBossGauge( target, offset, slot );
				if( isAppend ){
					cGUIRoot.Add( m_bossGauge[slot].obj );
				}
				return m_bossGauge[slot].obj;
			}
			else{
				// ターゲットマーク
				return m_targetMark.generateObj( target, offset, deleteGauge );
			}
		}
		public GameObject CreateTargetMark( Transform target, Vector3 offset, bool boss, int slot = 0 )
		{
			// Same as the overload above, except the non-boss mark is generated with deleteGauge
			// false.
			if( boss ){
				if (slot >= m_bossGauge.Length) return null;

				bool isAppend = false;
				if( m_bossGauge[slot] == null ){
					isAppend = true;
					m_bossGauge[slot] = new cBossGaugePanel( slot );
				}
				this.SetBossGauge( target, offset, slot );
				if( isAppend ){
					cGUIRoot.Add( m_bossGauge[slot].obj );
				}
				return m_bossGauge[slot].obj;
			}
			else{
				// ターゲットマーク
				return m_targetMark.generateObj( target, offset, false );
			}
		}
		public GameObject CreateEscortGauge( Transform target, Vector3 offset )
		{
			// Reuses slot 0 as the escort gauge, and returns null when slot 0 was never created.
			if(bossGauge == null){
				return	null;
			}

			// 護衛対象ゲージ
			SetEscortGauge( target, offset );
			return bossGauge.obj;
		}
		
		// リミットレベルセット
		private float	m_limitLevTemp;
		private float	m_limitLevReal;
		private float	m_limitLevWaitTime;

		public void SetLimitLev( float lev )
		{
			// A level at or below the previous level is applied at once. A rise also sets a 0.3
			// wait. Both paths end with temp equal to real. Example: with the infinite start, 1.5
			// sets both to 1.5, and a following 2.2 sets real to 2.2 with the wait.
			if( m_limitLevTemp >= lev ){
				m_limitLevTemp = lev;
				m_limitLevReal = lev;
			}
			else{
				m_limitLevReal =lev;
				m_limitLevWaitTime = 0.3f;
			}
			m_limitLevTemp = m_limitLevReal;
			updateLimitLev();
		}

		
		// メータ更新
		int w_limitLev;
		/// <summary>
		/// w_limitLev keeps the highest integer level seen. The first call stores it, and later
		/// calls only raise it. Example: 1.5, 2.2 and then 1.0 give 1, 2 and 2.
		/// </summary>
		private void updateLimitLev()
		{
			int lev = (int)m_limitLevTemp;
			float	mLev = m_limitLevTemp - lev;
			int rLevInt = (int)m_limitLevReal;
			float	rLev = m_limitLevReal - rLevInt;
			bool	max = (lev >= 3);

			if(max){
			}
			else if(rLevInt != lev){
				rLev = 1.0f;
			}
			if( w_limitLev < 0 ){
				w_limitLev = lev;
			}
			else if( w_limitLev < lev ){
				w_limitLev = lev;
			}
		}

		private float m_attackLevTemp;
		private float m_attackLevReal;
		private float m_attackLevWaitTime;
		int w_attackLev;
		public	void SetAttackLev(
			float			lev,
			GameObject	player,
			MonoBehaviour mb)
		{
		}
		private void	updateAttackLev()
		{
		}

		public void SetPlayerLimitGauge( float rate )
		{
			if(bossGauge != null){
				// Slot 0 receives the integer part as its break level (a rate of 2.7 gives 2), the
				// other slots are reset to 0, and the player limit panel receives the full rate.
				bossGauge.SetBreakLevel( (int)rate );

				for(int i = 1; i < m_bossGauge.Length; i++){
					if (m_bossGauge[i] != null) m_bossGauge[i].SetBreakLevel(0);
				}
			}

			m_playerLimit.setLimitGauge( rate );
			m_playerLimitGaugeRate = rate;
		}

		public void SetEnemyLimitGauge( float rate )
		{
			// The enemy limit rate reaches every existing gauge, but only when slot 0 exists.
			if(bossGauge != null){
				bossGauge.SetAttackGauge( rate );
				
				for(int i = 1; i < m_bossGauge.Length; i++){
					if (m_bossGauge[i] != null) m_bossGauge[i].SetAttackGauge(rate);
				}
			}
		}

		public bool isPlayerLimitBreak {
			get {
				if(bossGauge == null){
					return	false;
				}
				// Read-and-clear of the slot 0 tap, so a break request is returned once. It is
				// false when there is no slot 0.
				bool	t = bossGauge.isTap;
				bossGauge.isTap	= false;
				return	t;
			}
		}

		public bool isPlayerLimitBurst {
			get {
				// Read-and-clear of the player limit panel tap.
				bool	t = m_playerLimit.isTap;
				m_playerLimit.isTap	= false;
				return	t;
			}
		}

		public bool playerLimitIsBreak{
			set{
				if(bossGauge != null){
					bossGauge.SetIsBreak( value );
				}
			}
		}

		//! マテリアアクションの実行命令がセットされているかどうかのチェック(コマンドは一度のみ取得可能)
		public bool IsMateriaAction( out cMateriaAction ma)
		{
			// The tap is cleared, and the action is fetched whether or not a tap was pending.
			bool	t = m_materiaMount.isTap;
			m_materiaMount.isTap = false;
			ma = m_materiaMount.getTapAction();
			return t;
		}

		bool m_isDone;	// レデイゴーが終わったら
		// ReadyGo()
		// レデイゴー開始時に呼び出す
		public void StartReadyGo( MonoBehaviour mb)
		{
			// The caller supplies the MonoBehaviour that runs the coroutine, and isDone stays
			// false until the animation ends.
			mb.StartCoroutine( ReadyGoSeq() );
		}

		public bool isDone {
			get {
				return m_isDone;
			}
		}

		//********* Ready GO Sequence *********//
		IEnumerator ReadyGoSeq()
		{
			m_isDone = false;

			// The panel is centred at CX/CY with depth -230, plays "ReadyGo" while yielding each
			// frame, and is destroyed once the animation stops. Only then does isDone become true.
			GameObject	obj = cMisc.CreateObj("Assets/ABResources/ChaseUI4c/ReadyGoPanel/ReadyGoPanel.prefab");
			cLayout.SetPosition(obj.transform, eLayout.CENTER, CX, CY, -230.0f);
			cLayout.SetScale(obj.transform);

			// レディゴーのアニメーション
			Animation	anim = obj.animation;
			anim.Play("ReadyGo");
			while(anim.isPlaying){
				yield return 0;
			}
			cMisc.DestroyObj(ref obj);
			


			// フラグON
			m_isDone = true;
		}


		// MissionClearパネルを表示する
		public void StartMissionClear( MonoBehaviour mb )
		{
			// スピードプログレスのプレイヤ進捗演出を終了位置まで一瞬で動かす
			if( m_speedProgress != null ){
				// The player progress marker jumps to its end position.
				m_speedProgress.clearMission();
			}

			// ボスのターゲットマークを簡単に消す
			m_targetMark.isDestroy = true;

			// mission clear 表示だけはしておく。破棄しない
			GameObject _obj = cMisc.CreateObj("Assets/ABResources/ChaseUI4c/MissionClearPanel/MissionClearPanel.prefab");
			// The Mission Clear panel is not stored or destroyed by this class, so it stays on
			// screen.
			cLayout.SetPosition( _obj.transform, eLayout.CENTER, CX, CY, -290.0f );
			cLayout.SetScale( _obj.transform );
		}

		public GameEnum.Element	materiaElement
		{
			get {
				return GameEnum.Element.None;
			}
		}

		public long materiaAttack
		{
			get {
				return	0L;
			}
		}

		public eMateriaAction[] getMateriaAction(){
			return  null;
		}
		public GameObject playerLimitObject
		{
			get {
				return m_playerLimit.obj;
			}
		}

		public float getSlotX( int index ){
			return m_materiaMount.getSlotX( index );
		}

		public float MateriaDisableCount
		{
			get{
				return m_materiaMount.MateriaDisableCount;
			}
			set{
				m_materiaMount.MateriaDisableCount = value;
			}
		}

		
		public void SetDamage( int damage, Vector3 pos, bool isFullPow, cChaseAttackInfo.eEffectType damageType ) {
			// The damage number is drawn by the target-mark panel at the given position.
			m_targetMark.SetDamage( damage, pos, isFullPow, damageType);
		}

		public void SetDamageShake(bool hp,bool speed) {
			m_playerHp.SetDamageShake(hp,speed);
		}

		public void MateriaFullCharge() {
			m_materiaMount.fullCharge();
		}
	}
}
