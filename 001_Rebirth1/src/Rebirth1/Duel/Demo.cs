/*
 * Two presenters for the end of a duel. cDuelDemoView shows the shared player and enemy HP gauges
 * and seeds them from the current battle parameters. cDuelLoseView builds the defeat screen
 * (title, continue, retire, no-gem and raid rescue panels) and then starts the Sequence coroutine
 * on the MonoBehaviour it is given. Sequence drives the flow by setting m_stat, calling Show(true)
 * and polling flags. Button callbacks set those flags, and the network listener callbacks set
 * m_ReqRescue and m_res. The owner polls IsAvail until the state reaches DONE, reads result, and
 * calls Destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Rebirth1.GM;
using Rebirth1.Chase;
using Rebirth1.Common;

//	データ＆データビューア

namespace Rebirth1.Duel
{
	//--- Demo表示
	public class cDuelDemoView
	{
		/// <summary>
		/// The gauges are the shared cHpGaugePanel.player and cHpGaugePanel.enemy instances,
		/// fetched rather than created, so this view only configures and shows them.
		/// </summary>
		private cHpGaugePanel	m_player	= null;
		private cHpGaugePanel	m_enemy		= null;

		public	cDuelDemoView()
		{
			// Each gauge is positioned and made visible with its number shown before the HP values
			// are pushed in below.
			m_player= cHpGaugePanel.player;
			m_player.SetPosition();
			m_player.Show();
			m_player.ShowValue();
			
			m_enemy	= cHpGaugePanel.enemy;
			m_enemy.SetPosition();
			m_enemy.Show();
			m_enemy.ShowValue();

			//--- 現在の数値をセットアップ
			cBattleParam	param		= cBattleParam.instance;
			cBattlePlayerParam	player	= param.player;
			cBattlePlayerParam	enemy	= param.enemy;
			// Seeds both gauges from cBattleParam.instance so the view opens on the live HP and
			// max HP rather than on defaults.
			SetPlayerHp( player.hp, player.hpMax );
			SetEnemyHp( enemy.hp,   enemy.hpMax );
		}
		
		public	void	Update()
		{
		}

		public	void	SetPlayerHp( long hp, long hpMax )
		{
			// Forwards both values unchanged to the gauge; any scaling of hp against hpMax happens
			// inside SetupHp.
			m_player.SetupHp( hp, hpMax );
		}

		public	void	SetEnemyHp( long hp, long hpMax )
		{
			m_enemy.SetupHp( hp, hpMax );
		}

		/// <summary>
		/// Toggles both gauges together, while ShowEnemy below affects only the enemy gauge.
		/// </summary>
		public void Show( bool f )
		{
			m_player.Show( f );
			m_enemy.Show( f );
		}

		public void ShowEnemy( bool flag )
		{
			m_enemy.Show( flag );
		}
		
		public	void	AnimPlayerDamage()
		{
			m_player.AnimDamage();
		}
		
		public	void	AnimEnemyDamage()
		{
			m_enemy.AnimDamage();
		}
	}

//--- LoseView
/// <summary>
/// Duel敗北フロー
/// </summary>
public class cDuelLoseView : Network.SendRescueListener.IEventListener, Network.RetireMissionListener.IEventListener {
	
	private const Sys.eLayout LAYOUT = Sys.eLayout.RIGHT;

	/// <summary>
	/// Z is the depth used for the title and the back button, and CX is the horizontal centre used
	/// for the title and the tap text.
	/// </summary>
	private const float Z = -200.0f;
	private const int CX = 426;
	private const int CY = 320;

	private const bool raidFail = true;

	
	/// <summary>
	/// Stays NONE until the flow picks CONTINUE or GAMEOVER; the owner reads it through result once
	/// IsAvail turns false.
	/// </summary>
	private eDuelLose		m_result;
	/// <summary>
	/// Selects which panels Show(true) activates, and is written only by Sequence.
	/// </summary>
	private eStat			m_stat;

	private GameObject				m_Title			= null;
	private mbLoseRetirePanel		m_RetirePanel	= null;
	private mbContinuePanel			m_ContinuePanel	= null;
	private mbNoGemPanel			m_NoGemPanel	= null;

	private mbDuelBackButton		m_DuelBackButton	= null;
	private mbRequestRescuePanel	m_RescueRequestPanel	= null;
	private mbSucceedRequestRescuePanel		m_SucceedRequestRescuePanel	= null;
	
	private UI_ShopJem				m_GemShop		= null;

	/// <summary>
	/// Cached pause-menu state so that Update reacts only when the pause menu opens or closes, not
	/// on every frame.
	/// </summary>
	private bool					m_isPauseMenu	= false;
	
	private GameObject	m_TapText;				// [タップして次へ] テキスト

	private GameObject	m_PlayerNarration;	// プレイヤーボイス

	private cRareDropTopPanel m_rareDropTopPanel = null;
	/// <summary>
	/// True when either rare-drop value is positive.
	/// </summary>
	private bool m_hasRareDrop = false;

	/// <summary>
	/// Set by the rescue network callbacks or by the message box closure; Sequence waits while it
	/// is NONE.
	/// </summary>
	private eReqRescue	m_ReqRescue;

	/// <summary>
	/// Tap flags are set by the button callbacks and polled by Sequence. Show clears the relevant
	/// ones whenever it enters a state, so a tap from an earlier panel cannot leak into the next
	/// one.
	/// </summary>
	private bool	m_TapContinue	= false;
	private bool	m_TapCancel		= false;
	private bool	m_TapShop		= false;
	private bool	m_TapRetire		= false;
	private bool	m_TapReturn		= false;

	private bool	m_TapRequestRescue = false;
	private bool	m_TapCancelRescue = false;
	private bool	m_TapSucceedRescueConfirm = false;

	private bool m_TapOK = false;
	
	eRetireRes		m_res;
	
	//--- 
	public	cDuelLoseView( MonoBehaviour duel )
	{
		//--- タイトル
		GameObject prefab = Sys.cResources.Load( "Assets/ABResources/ChaseUI4c/MissionFailedPanel/MissionFailedPanel.prefab" ) as GameObject;
		// Each panel prefab is instantiated once here, kept inactive, and later switched on and
		// off by Show instead of being rebuilt.
		m_Title			= GameObject.Instantiate( prefab ) as GameObject;
		Sys.cLayout.SetPosition( m_Title.transform, Sys.eLayout.CENTER, CX, 135, Z );
		m_Title.transform.localScale = Vector3.one;
		Sys.cLayout.SetScale( m_Title.transform );

		//--- 負けボイス再生
		GameObject obj = Sys.cResources.Load( "Assets/ABResources/Chase/Char/001/voice003.prefab", typeof( GameObject ) ) as GameObject;

		// The voice prefab is optional. If it loads, it is parented under the title, so it is
		// deactivated along with the title.
		if( obj != null )
		{
			//--- 生成して再生
			m_PlayerNarration = GameObject.Instantiate( obj, Vector3.zero, Quaternion.identity ) as GameObject;
			if( m_PlayerNarration != null )
			{
				m_PlayerNarration.name			= "PlayerNarration";
				m_PlayerNarration.transform.parent	= m_Title.transform;

				mbChasePlayVoice	mbVoice		= m_PlayerNarration.GetComponent<mbChasePlayVoice>();

				if( mbVoice != null )
				{
					// Play set 1 is used when the mission goal is BOSS, and 0 otherwise.
					mbVoice.m_PlaySet	= cMakeMap.m_MissionGoal==eMissionGoal.BOSS ? 1 : 0;
					mbVoice.m_Play		= true;
				}
			}
		}
		
		//--- Continue/GameOverパネル
		prefab 					= Sys.cResources.Load( "Assets/ABResources/ChaseUI4c/ContinuePanel/ContinuePanel.prefab" ) as GameObject;
		GameObject continuePanel= GameObject.Instantiate( prefab ) as GameObject;
		continuePanel.transform.localPosition	= new Vector3( 0.0f, 0.0f, -50f );

		m_ContinuePanel	= continuePanel.GetComponent<mbContinuePanel>();

		// The prefab buttons get an mbDuelButton at runtime so that taps reach the private
		// callbacks of this class.
		mbDuelButton		mbContinue	= m_ContinuePanel.m_ButtonContinue.AddComponent<mbDuelButton>();
		mbDuelButton		mbCancel	= m_ContinuePanel.m_ButtonCancel.AddComponent<mbDuelButton>();
		mbContinue.setTapCB( tapContinue );
		mbCancel.setTapCB( tapCancel );
		
		//--- ジェムショップはDuel側で処理する様に
		m_ContinuePanel.m_ButtonShop.SetActive( false );
		// The shop button is deactivated and its renderers disabled. Shop entry happens only
		// through tapContinue when gems are short, which sets m_TapShop.
		Sys.cMisc.SetEnableRenderer( m_ContinuePanel.m_ButtonShop, false );

		continuePanel.transform.localScale	= Vector3.one;
		Sys.cLayout.SetScale( continuePanel.transform );
		// Like the other panels, this stays inactive until Show(true) reaches its state.
		continuePanel.SetActive( false );

		//--------------------

		GameObject noGemPanel = Sys.cMisc.CreateObj( "Assets/ABResources/ChaseUI4c/ContinuePanel/NoGemPanel.prefab" );
		noGemPanel.transform.localPosition = new Vector3( 0.0f, 0.0f, -50f );

		m_NoGemPanel	= noGemPanel.GetComponent<mbNoGemPanel>();

		mbDuelButton		mbOK	= m_NoGemPanel.m_ButtonOK.AddComponent<mbDuelButton>();
		
		mbOK.setTapCB( tapOK );

		noGemPanel.transform.localScale	= Vector3.one;
		Sys.cLayout.SetScale( noGemPanel.transform );
		noGemPanel.SetActive( false );

		//--------------------

		//--- Retireパネル
		prefab 					= Sys.cResources.Load( "Assets/ABResources/ChaseUI4c/ContinuePanel/LoseRetirePanel.prefab" ) as GameObject;
		GameObject retirePanel	= GameObject.Instantiate( prefab ) as GameObject;

		m_RetirePanel	= retirePanel.GetComponent<mbLoseRetirePanel>();

		mbDuelButton		mbRetire	= m_RetirePanel.m_ButtonRetire.AddComponent<mbDuelButton>();
		mbDuelButton		mbReturn	= m_RetirePanel.m_ButtonReturn.AddComponent<mbDuelButton>();
		mbRetire.setTapCB( tapRetire );
		mbReturn.setTapCB( tapReturn );

		retirePanel.transform.localScale	= Vector3.one;
		Sys.cLayout.SetScale( retirePanel.transform );
		retirePanel.SetActive( false );
		
		//--- Jemショップ
		GameObject gobj = Common.NguiObjects.getObject("Menu_Shop_Jem");
		
		// The gem shop is a shared NGUI object looked up by name rather than instantiated, so it
		// is only deactivated here.
		m_GemShop		= gobj.GetComponent<UI_ShopJem>();
		gobj.SetActive( false );

		//
		// 戻りボタン
		//
		m_DuelBackButton					= mbDuelBackButton.createObj();
		// The back button plays the back sound and is handed to the gem shop, which controls it
		// from then on.
		m_DuelBackButton.setCallBackSub( () => Common.AudioStore.playOneShot("se_ui_back") );
		m_GemShop.setDuelBackButton( m_DuelBackButton );
		
		Custom.Utility.set2D( m_DuelBackButton.gameObject, Sys.eLayout.RIGHT, new Vector3( 773, 592, Z ), Vector3.one, null );
		Sys.cLayout.SetScale( m_DuelBackButton.transform );
		m_DuelBackButton.gameObject.SetActive( false );

		//--- [タップして次へ] テキスト
		cCommonWindow3	tapFrame= new cCommonWindow3();
		// The tap prompt is a 282x41 frame with an 18-point localized text object attached as its
		// child.
		m_TapText				= tapFrame.generateObj( 282.0f, 41.0f, Sys.eOriginIs.CENTER );

		Sys.cTextObjParam	param		= new Sys.cTextObjParam();
			param.fontSize	 			= 18;
		Sys.cTextObj		text		= new Sys.cTextObj( param );
		GameObject			tapObj		= text.GenerateObj( Localization.Get( "Text_On_Mission_LoseView_TapToNext" ) );

		Sys.cMisc.SetChild( tapObj, 0, 0, -1, m_TapText );
		Custom.Utility.set2D( m_TapText, Sys.eLayout.CENTER, new Vector3( CX, 598.0f, -950.0f ), Vector3.one, null );
		Sys.cLayout.SetScale( m_TapText.transform );
		
		//--- レイド救援リクエストフロー

		prefab = Sys.cResources.Load("Assets/ABResources/ChaseUI4c/RequestRescuePanel/RequestRescuePanel.prefab") as GameObject;
		// The raid rescue request panel and the success panel are built the same way as the
		// continue panel and start hidden.
		GameObject requestRescuePanel = GameObject.Instantiate(prefab) as GameObject;
		requestRescuePanel.transform.localPosition = new Vector3(0.0f, 0.0f, -50f);

		this.m_RescueRequestPanel = requestRescuePanel.GetComponent<mbRequestRescuePanel>();
		mbDuelButton mbRequestRescue = this.m_RescueRequestPanel.m_RequestRescueButton.AddComponent<mbDuelButton>();
		mbDuelButton mbCancelRescue = this.m_RescueRequestPanel.m_CancelRescueButton.AddComponent<mbDuelButton>();
		mbRequestRescue.setTapCB(new Rebirth1.Common.cCommonButtonBase.dTapCB(tapRequestRescue));
		mbCancelRescue.setTapCB(new Rebirth1.Common.cCommonButtonBase.dTapCB(tapCancelRescue));
		requestRescuePanel.transform.localScale = Vector3.one;
		Sys.cLayout.SetScale(requestRescuePanel.transform);
		requestRescuePanel.SetActive(false);


		prefab = Sys.cResources.Load("Assets/ABResources/ChaseUI4c/RequestRescuePanel/SucceedRequestRescuePanel.prefab") as GameObject;
		GameObject succeedRequestRescuePanel = GameObject.Instantiate(prefab) as GameObject;
		succeedRequestRescuePanel.transform.localPosition = new Vector3(0.0f, 0.0f, -50f);

		this.m_SucceedRequestRescuePanel = succeedRequestRescuePanel.GetComponent<mbSucceedRequestRescuePanel>();
		mbDuelButton succeedRequestRescue = this.m_SucceedRequestRescuePanel.m_SucceedConfirmButton.AddComponent<mbDuelButton>();
		succeedRequestRescue.setTapCB(new Rebirth1.Common.cCommonButtonBase.dTapCB(tapSucceedRescueConfirm));
		succeedRequestRescuePanel.transform.localScale = Vector3.one;
		Sys.cLayout.SetScale(succeedRequestRescuePanel.transform);
		succeedRequestRescuePanel.SetActive(false);

		// ●レアアイテム取得
		int valType1 = cMakeMap.RareDropVal1;
		int valType2 = cMakeMap.RareDropVal2;
		// The rare-drop panel is built from the two values but kept hidden; Show turns it on only
		// in the continue, retire and no-gem states.
		m_rareDropTopPanel = new cRareDropTopPanel(valType1, valType2);
		m_rareDropTopPanel.obj.SetActive(false);
		// For example, values 0 and 3 give true, and 0 and 0 give false.
		m_hasRareDrop = (valType1 > 0) || (valType2 > 0);

		//--- ポーズ初期化
		m_isPauseMenu	= Sys.cPauseManager.isPauseMenu;
		
		//--- ステート更新
		duel.StartCoroutine( Sequence() );
	}

	/// <summary>
	/// Destroys the title and tap text, then each panel that still exists, nulling the fields so a
	/// second call skips them.
	/// </summary>
	public	void	Destroy()
	{
		Custom.Utility.destroy( ref m_TapText );
		Sys.cMisc.DestroyObj( ref m_Title );
		
		if( m_ContinuePanel != null )
		{
		    GameObject.Destroy( m_ContinuePanel.gameObject );
		    m_ContinuePanel = null;
		}

		if( m_RetirePanel != null )
		{
		    GameObject.Destroy( m_RetirePanel.gameObject );
		    m_RetirePanel = null;
		}

		if( m_rareDropTopPanel != null )
		{
			m_rareDropTopPanel.Destroy();
			m_rareDropTopPanel = null;
		}

		if (m_RescueRequestPanel != null)
		{
			GameObject.Destroy(m_RescueRequestPanel.gameObject);
			m_RescueRequestPanel = null;
		}

		if (m_SucceedRequestRescuePanel != null)
		{
			GameObject.Destroy(m_SucceedRequestRescuePanel.gameObject);
			m_SucceedRequestRescuePanel = null;
		}

		if( m_NoGemPanel != null )
		{
		    GameObject.Destroy( m_NoGemPanel.gameObject );
		    m_NoGemPanel = null;
		}
	}
	
	//--- 更新
	public	bool	Update()
	{
		// Opening the pause menu hides the title through Show(false). Closing it reapplies the
		// current m_stat through Show(true). Both paths return false.
		bool ret = false;

		//--- メニュー判定
		if( m_isPauseMenu != Sys.cPauseManager.isPauseMenu )
		{
			m_isPauseMenu = Sys.cPauseManager.isPauseMenu;
			
			Show( !m_isPauseMenu );
		}

		//--- メニュー
		if( Sys.cPauseManager.isPause )
		{
			//--- 負けの際はポーズ押下不可
			return	false;
		}

		return	ret;
	}

	public	bool	OnGUI()
	{
		bool ret = false;

		if( Sys.cPauseManager.isPause )
		{
			return	false;
		}

		switch( m_stat )
		{
			case eStat.LOSE:
			case eStat.DONE:
				break;

			case eStat.CONTINUE_CONFIRM:
			case eStat.GAMEOVER_CONFIRM:
				break;
		}

		return	ret;
	}
	
	/// <summary>
	/// Callers poll this. It turns false only after Sequence reaches FAILED_END and sets DONE.
	/// </summary>
	public	bool	IsAvail()
	{
		return	m_stat!=eStat.DONE;
	}
	
	//--- 敗北処理シーケンス
	private	IEnumerator		Sequence()
	{
		// Starts in LOSE with no result; Show(true) does nothing for LOSE beyond hiding the
		// rare-drop panel.
		m_result	= eDuelLose.NONE;

		m_stat		= eStat.LOSE;
		Show( true );

		//--- タップを待つ
      	yield return 0;
      	// Because the coroutine's first step runs inside StartCoroutine, the preceding yield lets
      	// one frame pass before touches are polled. This loop then waits for a touch-down.
      	while( true )
      	{
   			//--- 「タップの位置」を取得(無くなるまで待つ)
			Vector3	pos;
   			if( Sys.cInput.GetTouchDown( out pos ) )
				break;
			yield return 0;
      	}

		// The tap prompt is hidden by scaling it to zero rather than deactivating it.
		m_TapText.transform.localScale	= Vector3.zero;
		
		//--- レイド
		if( cMissionStartBridge.raidType == eRaidType.RUNNING )
		{
			// Raid-only loop. RETRY shows the request panel again; SUCCESS jumps to
			// SUCCEED_RESQUE; SELECT_CONTINUE or a cancel jumps to REQUEST_AID; GOTO_HOME ends the
			// mission.
			while( true )
			{
				//--- レイド救援リクエストUIを表示		
				this.m_stat = eStat.RAID_RESCUE_CONFIRM;
				this.Show(true);

				yield return null;

				// リクエストボタン/キャンセルボタンが押されるまで待つ
				while ( true )
				{
					if (m_TapRequestRescue) break;
					if (m_TapCancelRescue) break;
					yield return null;
				}

				// A request dims the screen, shows NowLoading and pushes a button layer so input
				// is blocked until a rescue callback replaces NONE.
				if ( m_TapRequestRescue )
                {
					// リクエストを送る
					Network.RequestHelper.sendRescueRequest(this, cMissionStartBridge.userRaidId);

					Sys.cScreen.FadeSet(0.75f);
					UniqueComponent<NowLoading>.Instance.show();

					m_ReqRescue = eReqRescue.NONE;

					Sys.cButtonReceiver.PushLayer();

					while ( this.m_ReqRescue == eReqRescue.NONE )
					{
						yield return null;
					}

					// The layer is popped before branching on the outcome, so each branch starts
					// with input enabled.
					Sys.cButtonReceiver.PopLayer();


					// リクエストした結果を見て分岐する
					switch ( this.m_ReqRescue )
					{
					case eReqRescue.SUCCESS:
                        // リクエスト成功
                        // 救援されたので、continueの選択を無視して受け取りへ
						// （アクションヘルプ成功パネルで受け取りボタンを押すまで待つ）
						goto SUCCEED_RESQUE;

					case eReqRescue.RETRY:
						// もう一度周回リクエストへ
						continue;

					case eReqRescue.SELECT_CONTINUE:
						// リクエストしたが救援されてないので continue 選択へ。ループを抜けて下に進む。
						goto REQUEST_AID;

					case eReqRescue.GOTO_HOME:
						// ホームに戻る
						goto GOTO_HOME;
					}
					//=====================================================
				}
				else if ( m_TapCancelRescue )
                {
					// キャンセルしたのでcontinue選択へ。ループを抜けて下に進む。
					goto REQUEST_AID;
                }
			}

			//=============================================
			GOTO_HOME:
			//=============================================
			// ホームに戻る

			// 明転待ち
			Sys.cScreen.FadeSet( 0.75f );

			// キー入力不可
			Sys.cButtonReceiver.PushLayer();

			// NowLoading中
			UniqueComponent<NowLoading>.Instance.show();

			// ミッション戻る演出
			MonoBehaviour	mb = mbGameManager.instance;
			// Waits for the mission-end sequence running on the game manager, then restores
			// loading, input and fade before marking GAMEOVER and skipping the continue flow.
			yield return	mb.StartCoroutine( cMissionEndBridge.Sequence( true ) );

			// NowLoading終了
			UniqueComponent<NowLoading>.Instance.hide();

			// キー入力再開
			Sys.cButtonReceiver.PopLayer();

			// 明転
			Sys.cScreen.FadeSet( 0.0f );

			m_result = eDuelLose.GAMEOVER;
			goto FAILED_END;

			//=============================================
			SUCCEED_RESQUE:
			//=============================================
			// 救援成功

			// リクエストした結果リザルトへの受け取りボタンを出す
			m_stat = eStat.RAID_SUCCEED_RESCUE_CONFIRM;
			Show( true );
			yield return null;

			while ( true )
			{
				if (m_TapSucceedRescueConfirm) break;
				yield return null;
			}

			//================================================
			REQUEST_AID:
			//================================================
			;
		}

		// Continue selection loop. Continue sets CONTINUE and leaves; Shop shows the no-gem panel
		// and loops back; Cancel falls through to the retire confirmation.
		while( true )
		{
			//--- Continue/GameOverタップ
			m_stat	= eStat.CONTINUE_CONFIRM;
			Show( true );
			yield return 0;

			//--- Continue/GameOver決定
			while( true )
			{
				//--- continue
	            if (m_TapContinue) 
				{
					m_result = eDuelLose.CONTINUE;
					break;
				}
				if (m_TapCancel) break;
				if (m_TapShop) break;

				yield return 0;
	        }

			if( m_TapShop )
			{
				// The no-gem panel closes on its OK button or on Escape. Then `continue` re-enters
				// CONTINUE_CONFIRM, where Show clears the tap flags.
				m_stat	= eStat.NO_GEM;
				Show( true );
				while( true )
				{
					if( Sys.cInput.GetEscape() == true )
					{
						setTapOK();
						break;
					}
					if (m_TapOK) break;
					yield return null;
				}

				continue;
			}
			
			if( m_result != eDuelLose.NONE )
			{
				break;
			}

			//--- Game Over
	        /////////////////////
	        GAMEOVER_CONFIRM:
	        /////////////////////
			m_result	= eDuelLose.NONE;

			m_stat	= eStat.GAMEOVER_CONFIRM;
			Show( true );
			yield return 0;

			while( true )
			{
				//--- ３(retry)
				if( Sys.cInput.GetEscape() == true )
				{
					setTapReturn();
					break;
				}
				if( m_TapRetire )
				{
					m_result	= eDuelLose.GAMEOVER;
					break;
				}
				if( m_TapReturn )
				{
					break;
				}
				yield return 0;
			}
			
			//	参加人数制限等で、Retry不可ならTramsitionに戻る
			if( m_result != eDuelLose.NONE )
			{
				// When the debug CCS menu flag is off, a retire ends the flow right away with
				// GAMEOVER and sends no retire request.
				if( Rebirth1_Debug.cDebugSetting.isCCSMenu == false )
			    	break;

				// In a raid, the mission-end sequence runs instead of the retire request.
				if( cMissionStartBridge.isRaid == true )
				{
					// 明転待ち
					Sys.cScreen.FadeSet( 0.75f );

					// キー入力不可
					Sys.cButtonReceiver.PushLayer();

					// NowLoading中
					UniqueComponent<NowLoading>.Instance.show();

					// ミッション戻る演出
					MonoBehaviour	mb = mbGameManager.instance;
					yield return	mb.StartCoroutine( cMissionEndBridge.Sequence( true ) );

					// NowLoading終了
					UniqueComponent<NowLoading>.Instance.hide();

					// キー入力再開
					Sys.cButtonReceiver.PopLayer();

					// 明転
					Sys.cScreen.FadeSet( 0.0f );

					break;
				}

				//--- 明転待ち
				Sys.cScreen.FadeSet( 0.75f );

				//--- NowLoading中
				UniqueComponent<NowLoading>.Instance.show();

				//--- Retire通信
				m_res	= eRetireRes.EXEC;
				// Sets EXEC before the request. onRetireMission sets DONE and
				// onRetireMissionFailed may set RETRY; the loop below spins while EXEC.
				retireMission();
				
        		//--- Block操作開始
        		Sys.cButtonReceiver.PushLayer();
        
        		//--- Network完了待ち
        		do
        		{
        			yield return 0;
        		} while( m_res == eRetireRes.EXEC );

        		//--- Block操作終了
        		Sys.cButtonReceiver.PopLayer();
        
				// On RETRY the fade and loading are cleared and the retire panel is shown again.
				// Any other result leaves the loop with GAMEOVER.
				if( m_res == eRetireRes.RETRY )
				{
					//--- 暗転待ち
					Sys.cScreen.FadeSet( 0.0f );

					//--- 完了
					UniqueComponent<NowLoading>.Instance.hide();

					goto GAMEOVER_CONFIRM;
				}
				break;
			}
		}

		//--- Title
		/////////////////////
    	FAILED_END:
		/////////////////////
		m_stat	= eStat.DONE;
		Show( true );

		yield break;
    }
    
	//--- 表示/非表示
	private	void		Show( bool f )
	{
		// Show(false) only deactivates the title; Show(true) configures the panels for m_stat.
		if( f == false )	{ hide();			return; }
		
		// The rare-drop panel is visible only in the states that set this to true.
		bool isRareDrop			= false;
		
		switch( m_stat )
		{
		case eStat.DONE:
			// Registrations for the continue, retire and no-gem buttons are released here, once
			// the flow is finished.
			Sys.cButtonReceiver.Release( m_ContinuePanel.m_ButtonContinue );
			Sys.cButtonReceiver.Release( m_ContinuePanel.m_ButtonCancel );
            Sys.cButtonReceiver.Release( m_ContinuePanel.m_ButtonShop );

			Sys.cButtonReceiver.Release( m_RetirePanel.m_ButtonRetire );
			Sys.cButtonReceiver.Release( m_RetirePanel.m_ButtonReturn );

			Sys.cButtonReceiver.Release(m_NoGemPanel.m_ButtonOK);
			break;

		case eStat.LOSE:
			break;
			
		case eStat.CONTINUE_CONFIRM:
		{

			// Entering continue selection hides both rescue panels, shows the continue panel with
			// its window and restarts it, re-enables the title renderer, and clears the three
			// continue flags.
			m_RescueRequestPanel.gameObject.SetActive(false);
			m_SucceedRequestRescuePanel.gameObject.SetActive(false);

			m_ContinuePanel.gameObject.SetActive( true );
			m_RetirePanel.gameObject.SetActive( false );

			m_ContinuePanel.showWithoutWindow( true );

			m_ContinuePanel.start();

			m_GemShop.gameObject.SetActive( false );
			m_DuelBackButton.gameObject.SetActive( false );
			
			m_Title.SetActive( true );
			Sys.cMisc.SetEnableRenderer( m_Title, true );

			m_NoGemPanel.gameObject.SetActive( false );

			m_ContinuePanel.m_ButtonShop.SetActive( false );

			m_TapContinue	= m_TapCancel = m_TapShop = false;
			isRareDrop		= true;
			break;
		}

		case eStat.GAMEOVER_CONFIRM:
		
			// The continue panel stays active with its window hidden, and its texts are taken from
			// the retire panel before that panel is shown.
			m_ContinuePanel.showWithoutWindow( false );

			m_ContinuePanel.setOtherText( m_RetirePanel.m_NoticeText, m_RetirePanel.m_MainText );

			m_RetirePanel.gameObject.SetActive( true );
			m_GemShop.gameObject.SetActive( false );

			m_TapRetire = m_TapReturn = false;
			isRareDrop	= true;
			break;

		case eStat.NO_GEM:
			m_ContinuePanel.showWithoutWindow( false );
			// Same pattern as the retire state, using the no-gem panel's texts; it clears m_TapOK
			// so that only a fresh OK or Escape closes it.
			m_ContinuePanel.setOtherText( m_NoGemPanel.m_NoticeText, m_NoGemPanel.m_MainText );

			m_NoGemPanel.gameObject.SetActive( true );
			m_GemShop.gameObject.SetActive( false );
			
			m_TapOK	= false;
			isRareDrop	= true;
			break;

		case eStat.GEM_SHOP:
			m_DuelBackButton.gameObject.SetActive( true );

			Sys.cMisc.SetEnableRenderer( m_Title, false );
			
			m_ContinuePanel.gameObject.SetActive( false );
			m_RetirePanel.gameObject.SetActive( false );
			break;

		case eStat.RAID_RESCUE_CONFIRM:
			m_RescueRequestPanel.gameObject.SetActive(true);
			// Clears both rescue flags so the wait loop in Sequence needs a new tap.
			m_TapRequestRescue = m_TapCancelRescue = false;
			break;
		
		case eStat.RAID_SUCCEED_RESCUE_CONFIRM:
			m_RescueRequestPanel.gameObject.SetActive(false);
			m_SucceedRequestRescuePanel.gameObject.SetActive(true);
			m_TapSucceedRescueConfirm = false;
			break;
		}

		m_rareDropTopPanel.obj.SetActive(isRareDrop);
	}
	//--- 非表示
	private	void		hide()
	{
		// Only the title is deactivated; panels keep their state, and the next Show(true)
		// reapplies it.
		m_Title.SetActive( false );
	}

	/// <summary>
	/// Meaningful once IsAvail returns false; before that it may still be NONE.
	/// </summary>
	public	eDuelLose	result
	{
		get	{ return m_result; }
	}


	//--- 
	private	void		tapOK( GameObject obj )
	{
		setTapOK();
	}

	/// <summary>
	/// Shared by the OK button and the Escape key in the no-gem state.
	/// </summary>
	private	void		setTapOK()
	{
		m_TapOK	= true;
		Common.AudioStore.playOneShot( "se_ui_select_yes" );
	}


	private	void		tapContinue( GameObject obj )
	{
		// ジェム足りてる
		if( UniqueComponent<gv>.Instance == null ||
			UniqueComponent<gv>.Instance.My == null ||
			UniqueComponent<gv>.Instance.My.Crystal >= UniqueComponent<gv>.Instance.ContinueMissionGem )
		{
			m_TapContinue	= true;
			Common.AudioStore.playOneShot( "se_ui_select_yes" );
		}
		else
		{
			tapShop( obj );
		}
	}

	private	void		tapCancel( GameObject obj )
	{
		m_TapCancel	= true;
		Common.AudioStore.playOneShot( "se_ui_select_no" );
	}
	
	private	void		tapShop( GameObject obj )
	{
		m_TapShop	= true;
		Common.AudioStore.playOneShot( "se_ui_select_yes" );
	}

	private	void		tapRetire( GameObject obj )
	{
		m_TapRetire	= true;
		Common.AudioStore.playOneShot( "se_ui_select_yes" );
	}

	private	void		tapReturn( GameObject obj )
	{
		setTapReturn();
	}

	private void tapRequestRescue(GameObject obj)
	{
		Common.AudioStore.playOneShot("se_ui_select_yes");
		m_TapRequestRescue = true;
	}

	private void tapCancelRescue(GameObject obj)
	{
		Common.AudioStore.playOneShot("se_ui_select_no");
		m_TapCancelRescue = true;
	}

	private void tapSucceedRescueConfirm(GameObject obj)
	{
		m_TapSucceedRescueConfirm = true;
		Common.AudioStore.playOneShot("se_ui_select_yes");
	}

	/// <summary>
	/// Shared by the Return button and Escape on the retire panel.
	/// </summary>
	private	void		setTapReturn()
	{
		m_TapReturn	= true;
		Common.AudioStore.playOneShot( "se_ui_select_no" );
	}
	
	private	void	retireMission()
	{
		// Passes this class as the listener, so the result comes back through onRetireMission or
		// onRetireMissionFailed.
		Sys.cPauseManager._retireMission( this );
	}

	private enum eReqRescue
	{
		/// <summary>
		/// NONE means still waiting. Every other value is set only by the rescue callbacks or by
		/// the message box closure.
		/// </summary>
		NONE = 0,
		SUCCESS = 1,
		RETRY = 2,
		SELECT_CONTINUE = 3,
		GOTO_HOME = 4,
	}

	//--- リクエスト通知
	public	void	onRetireMission( Network.RetireMissionResponse res )
	{
		// The response content is not read; the state change alone ends the wait loop in Sequence.
		m_res	= eRetireRes.DONE;
		return;
	}

	public void onSendRescue(Network.SendRescueResponse response)
    {
		Logger.info("=== onSendRescueSucceed ===");

		// Clears the loading and fade set before the request, then reports SUCCESS to the waiting
		// coroutine.
		UniqueComponent < NowLoading > .Instance.hide();
		Rebirth1.Sys.cScreen.FadeSet(0.0f);
		m_ReqRescue = eReqRescue.SUCCESS;
    }

	public void onSendRescueFailed(int errorCode)
	{
		Logger.info("=== onSendRescueFailed ===:err" + errorCode);

		UniqueComponent<NowLoading>.Instance.hide();
		Rebirth1.Sys.cScreen.FadeSet(0.0f);


		// A non-null key selects a localized message box. A null key falls through to the common
		// error handling below.
		string key = cMissionContinueBridge.getRaidErrorKey(errorCode);
		if (key != null)
		{
			// リクオエストした結果がエラー
			// Error_Send_Rescue_Already_Rescued の場合は処理を抜けるので OK ボタンを表示させてタップ後にラベル遷移
			// Error_Send_Rescue_Missing_Raid_Info の場合はメニューに行けないので OK と表示させてタップ後にラベル遷移
			// それ以外のエラーは一旦ラベル遷移させる。で、ラベル遷移からラベルチェックでアラート表示

			// メッセージはError文言 + Error_Send_Rescue_GoTo_Homeを連結して OK表示
			string message = Localization.Get(key);
			// For code 263 the box returns to continue selection. For any other code the go-home
			// text is appended, and closing the box leads to GOTO_HOME.
			bool gotoHome = errorCode != 263;
			if (gotoHome == true)
			{
				message += Localization.Get("Error_Send_Rescue_GoTo_Home");
			}

			UniqueComponent<MessageBox>.Instance.open(
				Localization.Get("Error_Message"),
				message,
				MessageBox.Kind.Ok,
				(MessageBox.Selected selected) =>
				{
					// m_ReqRescue changes only when the box is closed, so Sequence keeps waiting
					// while it is open.
					if (gotoHome == true)
                    {
						m_ReqRescue = eReqRescue.GOTO_HOME;
					}
					else
                    {
						// 「見つからなかった」だけなリクエストの選択に戻る
						m_ReqRescue = eReqRescue.SELECT_CONTINUE;
					}
				},
				MessageBox.Selected.No,
				"Label_MessageBox_Ok",
				"Label_MessageBox_Yes",
				"Label_MessageBox_No",
				false
			);
		}
		else
		{
			MenuHelper.processCommonError(errorCode,
				type =>
				{
					switch (type)
					{
						case CommonErrorHelper.Type.Title:
							// The Title outcome ends the mission and changes scene. Any other type
							// sets RETRY, which shows the rescue request panel again.
							Rebirth1.GM.cBattleParam.MissionEnd();
							cMissionStartBridge.resetUICommonCameraDepth();
							MenuHelper.changeSceneTitle();
							break;
						case CommonErrorHelper.Type.Retry:
						default:
							m_ReqRescue = eReqRescue.RETRY;
							break;
					}
				});
		}
	}

	public void onRetireMissionFailed(int errorCode)
	{
		Logger.info("=== onRetireMissionFailed ===:err" + errorCode);

		// Calls hide repeatedly until NowLoading reports that it is no longer showing.
		while ( UniqueComponent < NowLoading > .Instance.isShowing() )
		{
			UniqueComponent < NowLoading > .Instance.hide();
		}

		MenuHelper.processCommonError(errorCode,
			type =>
			{
				switch (type)
				{
					case CommonErrorHelper.Type.Title:
						Rebirth1.GM.cBattleParam.MissionEnd();
						cMissionStartBridge.resetUICommonCameraDepth();
						MenuHelper.changeSceneTitle();
						break;
					case CommonErrorHelper.Type.Retry:
					default:
						// RETRY makes Sequence clear the fade and return to the retire
						// confirmation.
						m_res = eRetireRes.RETRY;
						break;
				}
			});
	}

	//--- 
	enum eRetireRes
	{
		/// <summary>
		/// EXEC is the in-flight value, DONE the success value and RETRY the failure value that
		/// Sequence checks for.
		/// </summary>
		EXEC,
		DONE,
		RETRY,
		TITLE,
	};

	//********************************
	//
	//		ENUM
	//
	//********************************
	enum eStat
	{
	    /// <summary>
	    /// Each value selects one case in Show. Sequence moves from LOSE through the optional raid
	    /// states into the continue, no-gem and retire states, and ends at DONE.
	    /// </summary>
	    LOSE,
		CONTINUE_CONFIRM,
		GAMEOVER_CONFIRM,
		NO_GEM,
		GEM_SHOP,

		RAID_RESCUE_CONFIRM,
		RAID_SUCCEED_RESCUE_CONFIRM,

		DONE,
	};
}
}
