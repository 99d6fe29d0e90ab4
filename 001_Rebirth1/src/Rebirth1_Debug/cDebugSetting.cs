/*
 * Holds debug and development settings as static fields backed by Unity PlayerPrefs, with one key
 * per persisted setting. Init loads every persisted value with its default and must run before the
 * properties are read; otherwise they report C# defaults. Each property setter writes to
 * PlayerPrefs only when the value differs from the cached one, and the server setters also
 * reconfigure cWWW or GameConfig. IsDownload combines the asset-source settings to decide, from an
 * asset name, whether its source is DOWNLOAD.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1_Debug
{
	public class cDebugSetting {
		/// <summary>
		/// Name prefix that IsDownload routes to the icon source setting.
		/// </summary>
		const string RESIDENT			= "Resident";

		/// <summary>
		/// PlayerPrefs keys, one per persisted setting. Renaming a key loses the stored value, and
		/// Init then falls back to the default.
		/// </summary>
		const string CHASE_CAMERA_DEBUG	= "key1";
		const string DUEL_MOTION_DEBUG	= "key2";
		const string FPS_INDICATE		= "key3";
		const string GUI_ON_OFF			= "key4";
		const string CHASE_PLAYER_INVINCIBLE = "key7";
		const string SCENE_FROM			= "key8";
		const string ASSET_BUNDLE_FROM	= "key9";
		const string CHASE_TIME_STOP	= "key10";
		const string PV_CAMERA			= "key12";
		const string HTML_FROM			= "key13";
		const string ICON_FROM			= "key14";
		const string SERVER_IS			= "key16";
		const string VIRTUAL_PAD		= "key17";
		const string TIFER_OFF			= "key18";

		const string SWIPE_TIME			= "key19";
		const string XMOVE_SCALE		= "key20";
		const string ZMOVE_SCALE		= "key21";
		const string TAP_ROOM			= "key22";

		const string LOW_HP_PLAYER		= "key23";
		const string LOW_HP_BOSS		= "key24";
		const string FEWER_HUNTING		= "key25";
		const string SHORT_CHASE		= "key26";
		const string FAST_LB_PLAYER		= "key27";
		const string FAST_LB_BOSS		= "key28";
		const string FAST_BLOOM_IS		= "key29";
		const string MAINMENU_DEBUG		= "key31";

		const string FIXED_INPUT		= "key32";
		const string REVEAL_HP			= "key33";
		const string CHASE_ESCORT_INVINCIBLE = "key34";

		const string MEM_INDICATE		= "key35";

		const string SHOW_COLLISION		= "key36";
		const string ROULETTE_CANDIDATE_SHOW		= "key37";
		const string CHASE_SEMI_AUTO	= "key38";

		//------------------------------------------------
		static bool m_isCCSMenu;
		/// <summary>
		/// This flag and m_isCCSMenu above are plain in-memory values with no PlayerPrefs key, so
		/// they reset on every run.
		/// </summary>
		static bool m_isMenuItem;

		/// <summary>
		/// Cached copies of the persisted settings; they are valid only after Init has loaded them.
		/// </summary>
		static bool m_isLowHpPlayer;
		static bool m_isLowHpBoss;
		static bool m_isFewerHunting;
		static bool m_isShortChase;
		static bool m_isFastLBPlayer;
		static bool m_isFastLBBoss;
		static bool m_isFixedInput;
		static bool m_isRevealHp;

		static bool m_isFpsIndicate;
		static bool m_isMemIndicate;
		static bool m_isChaseCameraDebug;
		static bool m_isDuelMotionDebug;
		static bool m_isGuiOnOff;
		static bool m_isMenuDebug;
		static bool m_showCollision;
		static eFastBloomIs m_fastBloomIs;
		static bool m_isChasePlayerInvincible;
		static bool m_isChaseEscortInvincible;
		static bool m_isChaseTimeStop;
		static bool m_isPvCamera;
		static bool m_isVirtualPad;
		static bool m_isTiferOff;
		static bool m_isRouletteCandidateShow;
		static bool m_isChaseSemiAuto;

		/// <summary>
		/// m_apiServerIs is the only value here with no key; Init derives it from GameConfig's
		/// current server URL instead.
		/// </summary>
		static eAssetBundleFrom m_sceneFrom;
		static eAssetBundleFrom m_assetBundleFrom;
		static eAssetBundleFrom m_htmlFrom;
		static eAssetBundleFrom m_iconFrom;
		static eServerIs m_serverIs;
		static eServerIs m_apiServerIs;

		static float m_swipeTime;
		static float m_xMoveScale;
		static float m_zMoveScale;
		static int m_tapRoom;
		//-----------------------------------------------
		static string s_entrySelect = string.Empty;
		/// <summary>
		/// Write-only selector. The two checks below compare it exactly, so the initial empty
		/// string makes both of them false.
		/// </summary>
		public static string entrySelect { set { s_entrySelect = value; } }
		public static bool isEntryChase { get { return s_entrySelect == "Chase"; } }
		public static bool isEntryDuel { get { return s_entrySelect == "Duel"; } }

		public static bool isCCSMenu { get { return m_isCCSMenu; } set { m_isCCSMenu = value; } }
		public static bool isMenuItem { get { return m_isMenuItem; } set { m_isMenuItem = value; } }
		//-----------------------------------------------
		static bool getBool( string key, bool def ) {
			// The default is passed as 1 or 0, and any nonzero stored value reads as true.
			int ret = PlayerPrefs.GetInt( key, def? 1 : 0 );
			return ret == 0? false : true;
		}
		static void setBool( string key, bool flg ) {
			PlayerPrefs.SetInt( key, flg? 1 : 0 );
		}
		static float getFloat( string key, float def ) {
			return PlayerPrefs.GetFloat( key, def );
		}
		static void setFloat( string key, float value ) {
			PlayerPrefs.SetFloat( key, value );
		}
		static int getInt( string key, int def ) {
			return PlayerPrefs.GetInt( key, def );
		}
		static void setInt( string key, int value ) {
			PlayerPrefs.SetInt( key, value );
		}
		/// <summary>
		/// These enum readers cast the stored int back with no range check, so an int outside the
		/// named values comes back as an unnamed enum value.
		/// </summary>
		static eAssetBundleFrom getAssetBundleFrom( string key, eAssetBundleFrom def ) {
			int ret = PlayerPrefs.GetInt( key, (int)def );
			return (eAssetBundleFrom)ret;
		}
		static void setAssetBundleFrom( string key, eAssetBundleFrom from ) {
			PlayerPrefs.SetInt( key, (int)from );
		}
		static eServerIs getServerIs( string key, eServerIs def ) {
			int ret = PlayerPrefs.GetInt( key, (int)def );
			return (eServerIs)ret;
		}
		static void setServerIs( string key, eServerIs serverIs ) {
			PlayerPrefs.SetInt( key, (int)serverIs );
		}
		static eFastBloomIs getFastBloomIs( string key, eFastBloomIs def ) {
			int ret = PlayerPrefs.GetInt( key, (int)def );
			return (eFastBloomIs)ret;
		}
		
		static void setFastBloomIs( string key, eFastBloomIs fastBloomIs ) {
			PlayerPrefs.SetInt( key, (int)fastBloomIs );
		}
		//-----------------------------------------------
		public static void Init() {
			// Each read uses its hard-coded default when the key was never written.
			m_isChaseCameraDebug	= getBool( CHASE_CAMERA_DEBUG, false );
			m_isChasePlayerInvincible = getBool( CHASE_PLAYER_INVINCIBLE, false );
			m_isChaseEscortInvincible = getBool( CHASE_ESCORT_INVINCIBLE, false );
			m_isChaseTimeStop		= getBool( CHASE_TIME_STOP, false );
			m_isDuelMotionDebug		= getBool( DUEL_MOTION_DEBUG, false );
			m_isFpsIndicate			= getBool( FPS_INDICATE, false );
			m_isMemIndicate			= getBool( MEM_INDICATE, false );
			m_isGuiOnOff			= getBool( GUI_ON_OFF, false );
			m_isMenuDebug			= getBool( MAINMENU_DEBUG, false );
			m_isPvCamera			= getBool( PV_CAMERA, false );
			m_isVirtualPad			= getBool( VIRTUAL_PAD, false );
			m_isTiferOff			= getBool( TIFER_OFF, false );
			m_isRouletteCandidateShow	= getBool( ROULETTE_CANDIDATE_SHOW, false );

			m_swipeTime 			= getFloat( SWIPE_TIME, 0.02f );
			m_xMoveScale 			= getFloat( XMOVE_SCALE, 0.6f );
			m_zMoveScale 			= getFloat( ZMOVE_SCALE, 0.25f );
			m_tapRoom 				= getInt( TAP_ROOM, 22 );
			m_showCollision			= getBool( SHOW_COLLISION, false );

			m_isLowHpPlayer			= getBool( LOW_HP_PLAYER, false );
			m_isLowHpBoss			= getBool( LOW_HP_BOSS, false );
			m_isFewerHunting		= getBool( FEWER_HUNTING, false );
			m_isShortChase			= getBool( SHORT_CHASE, false );
			m_isFastLBPlayer		= getBool( FAST_LB_PLAYER, false );
			m_isFastLBBoss			= getBool( FAST_LB_BOSS, false );
			m_isFixedInput			= getBool( FIXED_INPUT, false );
			m_isRevealHp			= getBool( REVEAL_HP, false );
			m_isChaseSemiAuto		= getBool( CHASE_SEMI_AUTO, false );
			
			m_fastBloomIs			= getFastBloomIs( FAST_BLOOM_IS, eFastBloomIs.ORDINARY );

			// Scenes default to INCLUSION when the build holds more scenes than the resident list.
			// For example, 12 built scenes with 3 resident ones gives INCLUSION, while a build of
			// only the resident scenes gives DOWNLOAD.
			m_sceneFrom				= getAssetBundleFrom( SCENE_FROM, 
						UnityEngine.Application.levelCount > cSceneManager.residentScene.Length ? eAssetBundleFrom.INCLUSION : eAssetBundleFrom.DOWNLOAD );
			// In the editor, bundles, HTML and icons default to INCLUSION; outside it they default
			// to DOWNLOAD.
			eAssetBundleFrom abDef
					= UnityEngine.Application.isEditor?
						eAssetBundleFrom.INCLUSION : eAssetBundleFrom.DOWNLOAD;
			eAssetBundleFrom iconDef
					= UnityEngine.Application.isEditor?
						eAssetBundleFrom.INCLUSION : eAssetBundleFrom.DOWNLOAD;
			m_assetBundleFrom		= getAssetBundleFrom( ASSET_BUNDLE_FROM, abDef );
			m_htmlFrom				= getAssetBundleFrom( HTML_FROM, abDef );
			m_iconFrom				= getAssetBundleFrom( ICON_FROM, iconDef );

			eServerIs defServer		= eServerIs.TEST;
			m_serverIs				= getServerIs( SERVER_IS, defServer );
			// cWWW is configured from the loaded value here and again whenever serverIs changes.
			cWWW.Setup( m_serverIs );

			// Candidates for matching the current API URL. The SDEV and CDEV servers are not
			// listed, so Init never selects them.
			eServerIs[]	arr_apiServerIs = new eServerIs[] {
				eServerIs.TEST, eServerIs.STG, eServerIs.DEV, eServerIs.CHECK, eServerIs.EXAMIN, eServerIs.PRE, eServerIs.PRODUCT
			};
			// The first match wins. With no match, i stays 0 and TEST is chosen; for example, a
			// URL equal to STG's gives j = 1 and STG.
			int i = 0;
			for( int j = 0 ; j < arr_apiServerIs.Length ; j++ ) {
				string url = getApiServerUrl( arr_apiServerIs[j] );
				if( GameConfig.Game_Server_Url == url ) { i = j; break; }
			}
			m_apiServerIs = arr_apiServerIs[i];
		}

		public static bool isChaseCameraDebug {
			get { return m_isChaseCameraDebug; }
			// Setters persist only on an actual change, which avoids redundant PlayerPrefs writes;
			// every persisted property below follows the same pattern.
			set { if( m_isChaseCameraDebug != value ) { m_isChaseCameraDebug = value; setBool( CHASE_CAMERA_DEBUG, value ); } }
		}

		public static bool isChasePlayerInvincible {
			get { return m_isChasePlayerInvincible; }
			set { if( m_isChasePlayerInvincible != value ) { m_isChasePlayerInvincible = value; setBool( CHASE_PLAYER_INVINCIBLE, value ); } }
		}

		public static bool isChaseEscortInvincible {
			get { return m_isChaseEscortInvincible; }
			set { if( m_isChaseEscortInvincible != value ) { m_isChaseEscortInvincible = value; setBool( CHASE_ESCORT_INVINCIBLE, value ); } }
		}

		public static bool isChaseTimeStop {
			get { return m_isChaseTimeStop; }
			set { if( m_isChaseTimeStop != value ) { m_isChaseTimeStop = value; setBool( CHASE_TIME_STOP, value ); } }
		}

		public static bool isDuelMotionDebug {
			get { return m_isDuelMotionDebug; }
			set { if( m_isDuelMotionDebug != value ) { m_isDuelMotionDebug = value; setBool( DUEL_MOTION_DEBUG, value ); } }
		}

		public static bool isFpsIndicate {
			get { return m_isFpsIndicate; }
			set { if( m_isFpsIndicate != value ) { m_isFpsIndicate = value; setBool( FPS_INDICATE, value ); } }
		}

		public static bool isMemIndicate {
			get { return m_isMemIndicate; }
			set { if( m_isMemIndicate != value ) { m_isMemIndicate = value; setBool( MEM_INDICATE, value ); } }
		}

		public static bool isGuiOnOff {
			get { return m_isGuiOnOff; }
			set { if( m_isGuiOnOff != value ) { m_isGuiOnOff = value; setBool( GUI_ON_OFF, value ); } }
		}

		public static bool isMenuDebug{
			get{ return m_isMenuDebug; }
			set{ if( m_isMenuDebug != value ) { m_isMenuDebug = value; setBool( MAINMENU_DEBUG, value ); } }
		}

		public static bool isPvCamera {
			get { return m_isPvCamera; }
			set { if( m_isPvCamera != value ) { m_isPvCamera = value; setBool( PV_CAMERA, value ); } }
		}

		public static bool isVirtualPad {
			get { return m_isVirtualPad; }
			set { if( m_isVirtualPad != value ) { m_isVirtualPad = value; setBool( VIRTUAL_PAD, value ); } }
		}

		public static bool isTiferOff {
			get { return m_isTiferOff; }
			set { if( m_isTiferOff != value ) { m_isTiferOff = value; setBool( TIFER_OFF, value ); } }
		}

		public static bool isRouletteCandidateShow {
			get { return m_isRouletteCandidateShow; }
			set { if( m_isRouletteCandidateShow != value ) { m_isRouletteCandidateShow = value; setBool( ROULETTE_CANDIDATE_SHOW, value ); } }
		}
		
		public static eAssetBundleFrom sceneFrom {
			get { return m_sceneFrom; }
			set {
				if( m_sceneFrom != value ) { m_sceneFrom = value;
					setAssetBundleFrom( SCENE_FROM, value ); }
			}
		}
		
		public static eAssetBundleFrom assetBundleFrom {
			get { return m_assetBundleFrom; }
			set {
				if( m_assetBundleFrom != value ) { m_assetBundleFrom = value;
					setAssetBundleFrom( ASSET_BUNDLE_FROM, value ); }
			}
		}
		
		public static eAssetBundleFrom htmlFrom {
			get { return m_htmlFrom; }
			set {
				if( m_htmlFrom != value ) { m_htmlFrom = value;
					setAssetBundleFrom( HTML_FROM, value ); }
			}
		}
		
		public static eAssetBundleFrom iconFrom {
			get { return m_iconFrom; }
			set {
				if( m_iconFrom != value ) { m_iconFrom = value;
					setAssetBundleFrom( ICON_FROM, value ); }
			}
		}
		
		public static bool IsStreamScene() {
			// Any source other than INCLUSION counts as streamed.
			return m_sceneFrom != eAssetBundleFrom.INCLUSION;
		}
		public static bool IsAssetBundle() {
			return m_assetBundleFrom != eAssetBundleFrom.INCLUSION;
		}
		public static bool IsDownload( string name ) {
			// Checked in order: streamed scene names follow sceneFrom, icon names follow iconFrom,
			// and everything else except the Resident case below follows assetBundleFrom.
			if( cSceneManager.IsStreamSceneName( name ) ) { return m_sceneFrom == eAssetBundleFrom.DOWNLOAD; }
			if( cIconManager.IsIconName( name ) ) { return m_iconFrom == eAssetBundleFrom.DOWNLOAD; }
			// An IndexOf of 0 means the name starts with Resident; such names also follow
			// iconFrom.
			if( name.IndexOf( RESIDENT ) == 0 ) { 
				return m_iconFrom == eAssetBundleFrom.DOWNLOAD;
			}
			return m_assetBundleFrom == eAssetBundleFrom.DOWNLOAD;
		}

		public static eServerIs serverIs {
			get { return m_serverIs; }
			set { if( m_serverIs != value ) {
					m_serverIs = value;
					setServerIs( SERVER_IS, value );
					// cWWW is set up again with the new value, as Init does at start.
					cWWW.Setup( value );
				}
			}
		}
		public static eServerIs apiServerIs {
			get { return m_apiServerIs; }
			set {
				// MAX is rejected. The value is not persisted, so the next Init re-derives it from
				// GameConfig's URL.
				if( (m_apiServerIs != value) && (value != eServerIs.MAX) ) {
					m_apiServerIs = value;
					string url = getApiServerUrl( value );
					// GameConfig receives the mapped URL. Init's match only finds this value again
					// if getApiServerUrl keeps returning the same string for it.
					GameConfig.setConnectServerUrl( url );
				}
			}
		}

		static string getApiServerUrl( eServerIs x ) {
			switch( x ) { case eServerIs.DEV: return "http://dev.studio-backend.example/api";
				case eServerIs.SDEV2		: return "http://sdev2.game-service.example/api";
				case eServerIs.SDEV3		: return "http://sdev3.game-service.example/api";
				case eServerIs.CDEV2		: return "http://cdev2.game-service.example/api";
				case eServerIs.CDEV3		: return "http://cdev3.game-service.example/api";
				case eServerIs.TEST			: return "http://test.studio-backend.example/api";
				case eServerIs.STG			: return "http://stg.studio-backend.example/api";
				case eServerIs.CHECK		: return "http://chk.studio-backend.example/api";
				case eServerIs.EXAMIN		: return "http://jdg.studio-backend.example/api";
				case eServerIs.PRE			: return "http://pre.game-service.example/api";
				// PRODUCT and any value without its own case, MAX included, share this last URL.
				case eServerIs.PRODUCT      : default   : return "http://app.game-service.example/api";
			}
		}
		
		
		public static float swipeTime {
			get { return m_swipeTime; }
			// Uses exact float comparison, so any different value, however small the change, is
			// written.
			set { if( m_swipeTime != value ) {
					m_swipeTime = value;
					setFloat( SWIPE_TIME, value ); } }
		}
		
		public static float xMoveScale {
			get { return m_xMoveScale; }
			set { if( m_xMoveScale != value ) {
					m_xMoveScale = value;
					setFloat( XMOVE_SCALE, value ); } }
		}
		
		public static float zMoveScale {
			get { return m_zMoveScale; }
			set { if( m_zMoveScale != value ) {
					m_zMoveScale = value;
					setFloat( ZMOVE_SCALE, value ); } }
		}
		
		public static int tapRoom {
			get { return m_tapRoom; }
			set { if( m_tapRoom != value ) {
					m_tapRoom = value;
					setInt( TAP_ROOM, value ); } }
		}

		public static bool showCollision {
			get { return m_showCollision; }
			set { if( m_showCollision != value ) {
					m_showCollision = value;
					setBool( SHOW_COLLISION, value ); } }
		}

		public static bool isLowHpPlayer {
			get { return m_isLowHpPlayer; }
			set { if( m_isLowHpPlayer != value ) {
					m_isLowHpPlayer = value;
					setBool( LOW_HP_PLAYER, value ); } }
		}

		public static bool isLowHpBoss {
			get { return m_isLowHpBoss; }
			set { if( m_isLowHpBoss != value ) {
					m_isLowHpBoss = value;
					setBool( LOW_HP_BOSS, value ); } }
		}

		public static bool isFewerHunting {
			get { return m_isFewerHunting; }
			set { if( m_isFewerHunting != value ) {
					m_isFewerHunting = value;
					setBool( FEWER_HUNTING, value ); } }
		}

		public static bool isShortChase {
			get { return m_isShortChase; }
			set { if( m_isShortChase != value ) {
					m_isShortChase = value;
					setBool( SHORT_CHASE, value ); } }
		}

		public static bool isFastLBPlayer {
			get { return m_isFastLBPlayer; }
			set { if( m_isFastLBPlayer != value ) {
					m_isFastLBPlayer = value;
					setBool( FAST_LB_PLAYER, value ); } }
		}

		public static bool isFastLBBoss {
			get { return m_isFastLBBoss; }
			set { if( m_isFastLBBoss != value ) {
					m_isFastLBBoss = value;
					setBool( FAST_LB_BOSS, value ); } }
		}

		/// <summary>
		/// Persisted as its int value under FAST_BLOOM_IS and read back by getFastBloomIs with the
		/// same cast.
		/// </summary>
		public static eFastBloomIs fastBloomIs {
			get { return m_fastBloomIs; }
			set { if( m_fastBloomIs != value ) {
					m_fastBloomIs = value;
					setFastBloomIs( FAST_BLOOM_IS, value ); } }
		}

		public static bool isFixedInput {
			get { return m_isFixedInput; }
			set { if( m_isFixedInput != value ) {
					m_isFixedInput = value;
					setBool( FIXED_INPUT, value ); } }
		}

		public static bool isRevealHp {
			get { return m_isRevealHp; }
			set { if( m_isRevealHp != value ) {
					m_isRevealHp = value;
					setBool( REVEAL_HP, value ); } }
		}

		public static bool isChaseSemiAuto {
			get { return m_isChaseSemiAuto; }
			set { if( m_isChaseSemiAuto != value ) {
					m_isChaseSemiAuto = value;
					setBool( CHASE_SEMI_AUTO, value ); } }
		}
	}
}
