/*
 * Runs the client side of starting a mission as one coroutine, Sequence, which fetches mission,
 * enemy, supporter-skill, weapon, materia, bike and costume data one request at a time, then
 * builds the map, loads asset bundles and switches to the next scene. Each request method clears
 * the shared s_done flag and sends through RequestHelper with the lazily created singleton as
 * listener. The matching callback stores its result and sets s_done again, and Sequence polls that
 * flag once per frame. Because every request shares one flag and one set of static result fields,
 * only one request may be in flight at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Network;
using Rebirth1.GM;
using Rebirth1.Model;
using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1_Debug;

// ミッション開始ブリッジ
public class cMissionStartBridge :
	GetWeaponListener.IEventListener,
	GetBikeListener.IEventListener,
	GetUserCostumeListener.IEventListener,
	StartMissionListener.IEventListener,
	IGetMateriaListener,
	GetSupporterSkillListListener.IEventListener,
	IGetMissionBossListListener,
	IGetMissionEnemyListListener
{
	/// <summary>
	/// Completion flag shared by every request: false from the send until the callback that stores
	/// the result.
	/// </summary>
	private static bool					s_done					;
	/// <summary>
	/// Listener for every request, created by the first request and cleared at the end of Sequence,
	/// so IsBusy reports whether a start is under way.
	/// </summary>
	private static cMissionStartBridge	s_inst					=	null;
	
	private static Mission				s_mission				=	null;
	private static Supporter			s_supporter				=	null;
	
	private static Weapon				s_weapon				=	null;
	private static string				s_materiaSid			=	null;
	private static Materia				s_materia				=	null;
	/// <summary>
	/// Read by Sequence after the start request, or set directly when Sequence is handed a
	/// response.
	/// </summary>
	public static StartMissionResponse	s_startMissionRes		=	null;
	
	private static bool					s_isRaid				=	false;
	
	public enum	eReadMethod {
		Local,
		MasterDB,
	}
	
	/// <summary>
	/// Chosen in Setup: Local also loads table data that can route the start through a skit,
	/// MasterDB builds mission data from the model alone.
	/// </summary>
	public static eReadMethod s_ReadMethod = eReadMethod.Local;
	
	private static cMissionStartBridge instance{
		get{
			if( s_inst == null ){
				s_inst = new cMissionStartBridge();
			}
			return s_inst;
		}
	}
	
	public static bool IsBusy()
	{
		return s_inst != null;
	}
	
	public static Mission mission {
		set { s_mission = value; }
		get { return s_mission; }
	}

	public static Supporter supporter {
		get { return s_supporter; }
	}
	
	public static bool isRaid {
		set { s_isRaid = value; }
		// Reading does not return the stored flag: it is true only when the flag is set and a
		// running or rescue raid entry is selected.
		get { return raidType != eRaidType.NONE; }
	}

    public static string userRaidId
    {
        get;
        set;
    }

	public static eRaidType raidType {
		get {
			if( s_isRaid ){ // ミッション選択時にセットされる
				// Running raid data is checked first, so when both are selected the result is
				// RUNNING.
				if( UniqueComponent<gv>.Instance.SelectedRunningRaidData != null ){
					return eRaidType.RUNNING;
				}
				if( UniqueComponent<gv>.Instance.SelectedRescueRaidData != null ){
					return eRaidType.RESCUE;
				}
			}
			return eRaidType.NONE;
		}
	}

	// ミッション開始API
	private static void startMission(){
		s_done					=	false;
		cMissionStartBridge self = instance;
		// Completes through onStartMission, or onStartMissionFailed on error.
		RequestHelper.startMission( self, s_mission, s_supporter );
	}
	
	public void onStartMission( StartMissionResponse res ){
		Logger.info("===onStartMission===");
		s_startMissionRes     =	res;
		s_done                =	true;
	}
	
	public void onStartMissionFailed( int errorCode ){
		Logger.info("===onStartMissionFailed=== err=" + errorCode);
		// 共通エラーハンドリング
        MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
        {
            switch (type)
            {
                case CommonErrorHelper.Type.Title: // タイトルへ戻る
                    resetUICommonCameraDepth();
                    MenuHelper.changeSceneTitle();
                    break;

                // Retry sends the request again while s_done stays false, so Sequence keeps
                // waiting for the new response.
                case CommonErrorHelper.Type.Retry: // 接続しなおす(デフォルト)
                default:
                    startMission();
                    break;
            }
        }
        );
	}
	
	
	// 装備武器を取得(能力値調整のため)
	private static void getWeapon(){
		s_done					=	false;
		cMissionStartBridge self = instance;
		string id = UniqueComponent<gv>.Instance.My.EquipWeaponId;
		RequestHelper.getWeapon( self, id );
	}
	
	public void onGetWeapon( Weapon data  ){
		Logger.info("===onGetWeapon===");
		
		cWeapon cw = new cWeapon();
		
		cw.initialize( data );
		
		// MateriaSeq attaches materia to this same weapon object later in Sequence.
		cPlayerWealth.Instance.CurrentWeapon = cw;
		
		// Sequence loads materia only when this is set.
		s_weapon				=	data;
		s_done					=	true;
	}
	
	public void onGetWeaponFailed(){
		Logger.error("===onGetWaponFailed===");
	}
	
	// マテリア情報を取得
	private static void getMateria(){
		s_done					=	false;
		cMissionStartBridge self = instance;
		RequestHelper.getMateria( self, s_materiaSid );
	}
	public void onGetMateria( Materia data ){
		Logger.info("===onGetMateria===");
		
		s_materia				=	data;
		s_done					=	true;
	}
	
	// 装備バイクを取得(能力値調整のため)
	private static void getBike(){
		s_done					=	false;
		string id = UniqueComponent<gv>.Instance.My.EquipBikeId;
		
		cMissionStartBridge self = instance;
		RequestHelper.getBike( self, id );
	}
	
	public void onGetBike( Rebirth1.Model.Bike data  ){
		Logger.info("===onGetBike===");
		cBike cb = new cBike();
		
		cb.initialize( data );
		
		cPlayerWealth.Instance.CurrentBike = cb;
		
		s_done					=	true;
	}
	
	public void onGetBikeFailed(){
		Logger.error("===onGetBikeFailed===");
	}
	
	private static void getUserCostume(){
		s_done					=	false;
		cMissionStartBridge self = instance;
		string id = UniqueComponent<gv>.Instance.My.EquipCostumeId;
		RequestHelper.getUserCostume( self, id);
	}
	
	public void onGetUserCostume( Rebirth1.Model.Costume data  ){
		Logger.info("===onGetUserCostume===");
		
		// Character used when the costume or its id is missing; otherwise the id is parsed with
		// this value passed as the fallback.
		eCharaId cid = eCharaId.p001001;
		if (data != null && data.CostumeId != null)
		{
			cid = cGM.intParse(data.CostumeId, cid);
		}
		
		cPlayerWealth.Instance.CurrentCharaID = cid;
		
		s_done					=	true;
	}
	
	public void onGetUserCostumeFailed(){
		Logger.error("===onGetUserCostumeFailed===");
	}
	
	// サポートスキルの取得
	private static void getSupporterSkillList(){
		s_done					=	false;
		
		string id = s_supporter.SupporterId;
		
		cMissionStartBridge self = instance;
		RequestHelper.getSupporterSkillList( self, id );
	}
	
	public void onGetSupporterSkillList( List<SupporterSkill> result ){
		Logger.info("===onGetSupporterSkillList===");
		
		cPlayerWealth.Instance.setSupportSkill( result );
		
		s_done					=	true;
	}
	
	public void onGetSupporterSkillListFailed(){
		Logger.info("===call onGetSupporterSkillListFailed===");
		// ネットワークエラー
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)
		{
			// Any choice but the title sends the request again, and Sequence keeps waiting for it.
			if (type == CommonErrorHelper.Type.Title) // タイトルへ戻る
			{
				MenuHelper.changeSceneTitle();
			}
			else
			{
				getSupporterSkillList();
			}
		}
		);
	}
	
	private static void getEnemyList(){
		s_done					=	false;
		
		// Finishes in two steps: the boss list callback sends the enemy list request, and only the
		// enemy list callback sets s_done.
		RequestHelper.getMissionBossList(instance, s_mission.Id );
	}
	public void onGetMissionBossList( List<Rebirth1.Model.Boss> list )
	{
		// s_done stays false here, so Sequence keeps waiting through the chained enemy request.
		cMissionData.instance.setMissionBoss( list );
		RequestHelper.getMissionEnemyList(instance, s_mission.Id );
	}
	public void onGetMissionEnemyList( List<Rebirth1.Model.Enemy> list )
	{
		cMissionData.instance.setMissionEnemy( list );
		s_done					=	true;
	}

	private static cMissionInformation	m_MissionInfo			=	null;
	private static int					w_cullingMask			=	0;

	public static void Setup()
	{
		// Clears battle parameters before the new mission data is created.
		cBattleParam.remove();
		
		s_mission = UniqueComponent<gv>.Instance.MissionData;
		s_supporter = UniqueComponent<gv>.Instance.SupporterData;
		
		UniqueComponent<gv>.Instance.IsMissionFailed = false;
		
		switch (s_ReadMethod)
		{
		case eReadMethod.Local:
			{
				// The mission id string is parsed with 1 passed as the fallback and used as the
				// local table key.
				int id = cMisc.intParse(s_mission.Id, 1);
				m_MissionInfo = getLocalMission(id);
				cMissionData.Create(s_mission, m_MissionInfo);
			}
			break;
		case eReadMethod.MasterDB:
			{
				// With no local mission info, getNextScene never routes through the skit scene.
				m_MissionInfo = null;
				cMissionData.Create(s_mission);
			}
			break;
		}
	}
	
	public static IEnumerator Sequence( StartMissionResponse res = null )
	{
		while (!mbGameManager.IsReady()) { yield return null; } // ゲーム管理スクリプト待ち
		
		UniqueComponent<gv>.Instance.startMissionOrderliness();
		
		cMissionEndBridge.isStart = false;

        cRouletteRestart.isRestart = false;
        cRouletteRestart.RouletteStopIndex = -1;
        cRouletteRestart.LoginNote = true;
		
		// Without a response, Setup and the start request run here; with one, both are skipped, so
		// s_mission and s_supporter must already hold this mission's values from an earlier Setup.
		if (res == null)
		{
			Setup();
			
			startMission();
			do { yield return null; } while (!s_done);
			res = s_startMissionRes;
		}
		else
		{
			s_startMissionRes = res;
		}
		
		//敵リストのデータを確保
		getEnemyList();
		do { yield return null; } while(!s_done);
		
		cMissionData md = cMissionData.instance;
		// Response values are applied only after both enemy lists are stored in the same mission
		// data object.
		md.setConditions(res.Conditions);
		md.raidBossParameters = res.RaidBossParameters;
		md.raidEnemyParameters = res.RaidEnemyParameters;
		md.raidBossNowHp = res.RaidBossNowHp;
		
		//サポーター情報の処理
		cPlayerWealth.Instance.setSupporter(s_supporter);
		//サポートスキルを取得
		if (s_supporter != null)
		{
			// Skipped without a supporter because the request reads s_supporter.SupporterId.
			getSupporterSkillList();
			do {
				yield return null;
			}while( !s_done );
		}
		
		MonoBehaviour mb = mbGameManager.instance;
		
		//武器情報取得
		getWeapon();
		do { yield return null; } while(!s_done);
		
		// s_weapon is set only by a stored weapon response.
		if (s_weapon != null)
		{
			//武器情報の能力値が取得出来たら、初期化用にマテリアを付け替える
			yield return mb.StartCoroutine(MateriaSeq(s_weapon.EquippedMateriaId1, 0));
			// Slots run one after another because MateriaSeq shares s_materiaSid, s_materia and
			// s_done; indexes 0 to 3 match the weapon's four materia ids.
			yield return mb.StartCoroutine(MateriaSeq(s_weapon.EquippedMateriaId2, 1));
			yield return mb.StartCoroutine(MateriaSeq(s_weapon.EquippedMateriaId3, 2));
			yield return mb.StartCoroutine(MateriaSeq(s_weapon.EquippedMateriaId4, 3));
		}
		
		//バイク情報取得
		getBike();
		do { yield return 0; } while(!s_done);
		
		//ユーザ衣装情報取得
		getUserCostume();
		do { yield return 0; } while(!s_done);
		
		cNowLoading2.Open();
		
		cFade3D fade = new cFade3D(-98f);
		fade.fadeStart( Color.black, 1.0f, 0.5f );
		// The screen is fully faded before the main menu is hidden and its textures are unloaded.
		do {
			yield return 0;
			fade.Update();
		} while( fade.isFadeExec() );
		
		InActiveMainMenu();
		
		//マップ送信用のデータを作成
		setupMakeMap();
		
		//Map取得
		string mission = cMissionData.instance.assetName;
		// Both bundles are registered before the wait so they load together.
		cResources.RegistAssetBundleLoad(mission);
		
		// ダークフォースボスは必ずミッションに登場する
		cResources.RegistAssetBundleLoad("ChaseDuel");
		
		while( cResources.IsLoading() ) {
			yield return 0;
		}
		
		cBattleParam.MissionStart();
		cBattleParam.StageStart();
		cBattleParam.RoundStart();
		
		string	next_scene	=	getNextScene();
		
        if (cDebugSetting.assetBundleFrom != Rebirth1_Debug.eAssetBundleFrom.INCLUSION)
        {
            string[] abList = cAssetBundleAccessTable.GetLoadList(next_scene);
            if (abList != null)
            {
                cResources.RegistAssetBundleLoad(abList);
            }
        }
		
		// The remaining amount at this point is the progress total; for example, 10 remaining here
		// and 4 later shows 6 of 10.
		float			amount	=	cResources.GetLoadRemain();
		
		while( !cBattleParam.IsMissionReady() ){
			float	x	=	cResources.GetLoadRemain();
			cNowLoading2.SetProgress(amount - x, amount);
			yield return 0;
		}
		
		while( cResources.IsUnloadUnusedAssets() ){
			yield return 0;
		}
		
		// Preloading is split so the second step starts only after bundle loads queued by the
		// first have finished.
		cSceneManager.Preload1(next_scene);
		
		while( cResources.IsLoading() ) {
			yield return 0;
		}
		cSceneManager.Preload2(next_scene);
		
		while( !cSceneManager.IsEndPreload() ) {
			yield return 0;
		}
		
		
		cSceneManager.Go();
		cNowLoading2.Close();
		
		// SceneChangeシーケンスを動かす前にUIカメラを下げたいが・・・条件に検査分岐できない
		setUICommonCameraDepth();
		
		// Clearing the listener makes IsBusy false and gives the next start a new listener.
		s_inst = null;
		
		// チュートリアルの1回目はチェイス演出が出せないのと、チェイスの開始が呼ばれないので
		// 車両がうまく連動していないようだ・・・
		if( cBattleParam.IsTutorialForce() && cBattleParam.IsPrologueMission() ){
			mbGameManager.instance.StartCoroutine( cPrologueKeepAlive.Sequence() );
		}
	}

	private static string getNextScene()
	{
		// mbDuelModeを強引に初期化
		Rebirth1.Duel.mbDuelMode.Settings.prepareDefault();
		// Relies on cMakeMap.m_MapID, which setupMakeMap set earlier in Sequence.
		Rebirth1.Duel.mbDuelMode.Settings.MapID                    =   cMakeMap.m_MapID;
		Rebirth1.Duel.mbDuelMode.Settings.MiddleBackGroundOn       =   cBattleParam.instance.stageData.MiddleBackGroundOn;
		
		string	next_scene;
		
		// The order sets precedence: a pre-start event wins over a supporter demo, and Chase is
		// used only when neither applies.
		if( cBattleParam.IsMissionDemoStart() ){ // ミッションスタート前イベントがある場合
			next_scene = "Duel";
		}else if( cBattleParam.checkSupportDemo(eSupportDemoTiming.AfterPlayerMissionStart) ){
			Rebirth1.Duel.mbDuelMode.Settings.SkipMissionStart         =   true;
			next_scene = "Duel";
		}else{
			next_scene = "Chase";
			cMakeMap.EntryReservation                                  =   Rebirth1.Chase.eChaseEntry.MissionStart;
		}
		
		// スキット画面へ経由させる
		if( m_MissionInfo != null && m_MissionInfo.m_SkitID != 0 ){
			// The skit scene is told where to go after it, and SimpleChat is loaded first.
			Rebirth1.Skit.mbSkit.NextScene                             =   next_scene;
			Rebirth1.Skit.mbSkit.SkitID                                =   m_MissionInfo.m_SkitID;
			next_scene                                                 =   "SimpleChat";
		}
		
		return	next_scene;
	}

	public static void setupMakeMap()
	{
		cMissionData	data			=	cMissionData.instance;

		// Copies mission values into cMakeMap before MissionInit and StageInit, which run last.
		cMakeMap.m_NextMission			=	data.assetName;
		cMakeMap.m_MissionGoal			=	data.goal;
		cMakeMap.m_MapID				=	data.mapID;
		cMakeMap.m_CircuitCource		=	false;
		cMakeMap.EntryReservation       =   Rebirth1.Chase.eChaseEntry.MissionStart;
		cMakeMap.m_GoalEnemy			=	data.chaseGoalEnemy;
		
		Physics2D.IgnoreLayerCollision(19,17,true);
		Physics2D.IgnoreLayerCollision(17,19,true);
		
		cMakeMap.MissionInit();
		cMakeMap.StageInit();
	}

	private static IEnumerator MateriaSeq( string sid, int idx )
	{
		// Waits one frame first, even for an empty slot.
		yield return 0;
		
		// A null id leaves that slot of the current weapon unchanged.
		if( sid != null ){
			s_materiaSid = sid;
			getMateria();
			do {
				yield return 0;
			} while( !s_done );
			
			if( s_materia != null && s_materia.MateriaId != null) {
				// Only ids strictly between 0 and 125 are attached; for example 124 is attached,
				// while 0 and 125 are skipped.
				int		mid	=	int.Parse( s_materia.MateriaId );
				if( mid > 0 && mid < 125) {
					cWeapon wep = cPlayerWealth.Instance.CurrentWeapon;
				cMateria mat = new cMateria();
				mat.initialize( s_materia );
				wep.setMateria( mat, idx );
				}
			}
		}
		
	}

	public static string GetMenuSceneToBack()
	{
		if(cDebugSetting.isCCSMenu)
		{
			return "CCS_MainMenu";
		}
		else
		{
			return "MissionSelect";
		}
	}

	private static cMissionInformation getLocalMission(int id) {
		return cMissionTable.getLocalMission(id);
	}
	public static void setUICommonCameraDepth()
	{
		// Sequence calls this after the scene switch.
		cMisc.setUICommonCameraDepth();
		Camera cam = UniqueComponent<UI_Common>.Instance.getCamera();
		if( cam != null ){
			// Saves the mask before the UI layer bit is cleared so resetUICommonCameraDepth can
			// restore it.
			w_cullingMask = cam.cullingMask;
			// Clears only the UI layer bit; every other layer in the mask stays visible.
			cam.cullingMask &= ~(1 << eLayer.UI);
		}
	}
	public static void resetUICommonCameraDepth()
	{
		// Undoes a set only: before the first set (a mission start that fails) nothing was saved,
		// and the camera keeps its depth and mask.
		if( w_cullingMask == 0 ){
			return;
		}
		cMisc.resetUICommonCameraDepth();
		Camera cam = UniqueComponent<UI_Common>.Instance.getCamera();
		if( cam != null ){
			cam.cullingMask = w_cullingMask;
		}
	}


	private static void InActiveMainMenu()
	{
		// Falls back to the title UI when no main menu object exists.
		GameObject go = GameObject.Find("UI_MainMenu");
		
		if (go == null) {
			go = GameObject.Find("UI_Title");
		}
		
		if( go != null ){
			go.SetActive(false);
			
			List<Texture> texs = new List<Texture>();
			// Passing true includes inactive children, which matters because go was just
			// deactivated.
			UISprite[] comps = go.GetComponentsInChildren<UISprite>(true);
			foreach( UISprite comp in comps ){
				UnityEngine.Material	m			=	comp.material;
				if( m != null ){
					switch( m.name ){
					case "menu_atlas_home":
					case "menu_event":
						// Each texture is collected once so it is unloaded once even when many
						// sprites share it.
						if( texs.Contains( m.mainTexture ) == false ){
							texs.Add( m.mainTexture );
						}
						break;
					}
				}
			}
			
			foreach( var t in texs ){
				Resources.UnloadAsset( t );
			}
		}
		
		go = GameObject.Find("UI_Tutorial");
		if( go != null ){
			go.SetActive(false);
		}

		// Runs whether or not a menu or tutorial object was found.
		AssetBundleHelper.ClearAtlasCaches();
	}
}
