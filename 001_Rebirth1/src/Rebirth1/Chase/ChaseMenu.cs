/*
 * Builds the chase-mode UI panels (action guide, attack-up, buff icons, chain-kill counter and
 * cool/hot action banners) by instantiating prefabs from fixed asset paths through cMisc.CreateObj
 * and then placing and scaling them with cLayout. Some classes keep the created object so Destroy
 * or later calls can reach it. Others, such as the launchObj methods, create a fresh object per
 * call, hand it to cGUIRoot and keep no reference.
 */
using Rebirth1.Sys;
using Rebirth1_Debug;
using UnityEngine;

namespace Rebirth1.Chase
{
//追い上げ-アクションガイドパネル.
public class cActionGuidePanel
{
	private GameObject m_obj;
	private mbActionGuidePanel m_script;

	private const string PREFAB_PATH = "Assets/ABResources/ChaseUI4c/ActionGuidePanel/ActionGuidePanel.prefab";

	public cActionGuidePanel()
	{
		GameObject obj = cMisc.CreateObj( PREFAB_PATH );
		m_obj          = obj;
		m_script       = obj.GetComponent<mbActionGuidePanel>();

		cLayout.SetPosition( obj.transform, eLayout.RIGHT, 639, 320, -100 );
		cLayout.SetScale   ( obj.transform );
	}
	
	/// <summary>
	/// m_obj is nulled after destruction, so calling Destroy again does nothing.
	/// </summary>
	public void Destroy()
	{
		if ( m_obj != null ) {
			GameObject.Destroy( m_obj ); m_obj = null;
		}
	}
	
	/// <summary>
	/// Bails out if the script or any of its arrays or animation is missing, then hides every guide
	/// object before starting the chosen animation.
	/// </summary>
	public void play( eActionGuide id, bool isTutorial )
	{
		if ( m_script == null ) return;
		if ( m_script.m_objs == null ) return;
		if ( m_script.m_animNames == null ) return;
		if ( m_script.m_anim == null ) return;

		foreach ( GameObject obj in m_script.m_objs ) {
			obj.SetActive( false );
		}

		// The id is clamped to 0..2 and tutorial mode shifts it by 3, giving indices 0..5. For
		// example, an id of value 1 with isTutorial true plays m_animNames[4].
		int idx = Mathf.Clamp( (int)id, 0, 2 );
		if ( isTutorial ) idx += 3;
		string name = m_script.m_animNames[ idx ];
		m_script.m_anim.Play( name );
	}

	public GameObject obj { get { return m_obj; } }
}


//追い上げ-攻撃力アップパネル.
public class cAttackUpPanel
{
	private const string PREFAB_PATH = "Assets/ABResources/ChaseUI4c/AttackUpPanel/AttackUpPanel.prefab";

	public cAttackUpPanel()
	{
		// 何もしない.
	}
	
	/// <summary>
	/// Each call spawns a new panel that this class keeps no reference to, so it cannot destroy it
	/// later.
	/// </summary>
	public void launchObj()
	{
		GameObject obj = cMisc.CreateObj( PREFAB_PATH );

		cLayout.SetScale( obj.transform );

		cGUIRoot.Add( obj );
	}
}


//追い上げ-バフパネル.
public class cBuffIconPanel
{
	private const float DUEL_ICON_SCALE = 0.7f;
	private const float DUEL_ICON_POS_Y = -20;
	private const float SS_ICON_POS_X = 100;
	private const float SS_ICON_POS_Y = -21;

	private GameObject m_obj;
	private mbChaseBuff       m_Buff   = null;
	private mbBuffIconPanel m_script = null;

	public string m_Text = "";

	/// <summary>
	/// The constructor appends a two-digit id and the extension, so id 3 loads
	/// BuffIconPanel03.prefab.
	/// </summary>
	private const string PREFAB_PATH = "Assets/ABResources/ChaseUI4c/BuffIconPanel/BuffIconPanel"; //→BuffIconPanel+タイプ.
	private const string DEBUFF = "DEBUFF_";

	private const float FADE_WIDTH1 = 10.0f;  //フェード部分の幅.
	private const float FADE_WIDTH2 = 0.01f;  //フェード部分の幅.

	public const float TEXT_SPACE = 30.0f;  //バフのテキストの影描画分のオフセット.
	public const  int   WIDTH = 40;  //バフの種類の横幅.
	public const  int   HEIGHT = 40;  //バフの種類の高さ.

	public cBuffIconPanel( int id, float xpos, float timer, float maxTimer, int posType, mbChaseBuff buff )
	{
		m_Buff = buff;
		m_obj = cMisc.CreateObj( PREFAB_PATH + string.Format("{0:D2}", id) + ".prefab" );
		m_script = m_obj.GetComponent<mbBuffIconPanel>();
		m_script.m_TimerGoal = timer;
		// The visible timer starts 0.1 below its goal. For example, a timer of 5 gives m_Timer 4.9
		// and m_TimerGoal 5.
		m_script.m_Timer = timer - 0.1f;
		m_script.m_TimerMax = maxTimer;

		// Any posType other than 0, 1 or 2 leaves the panel at its prefab position. In cases 1 and
		// 2, a failed lookup also leaves it unparented and unplaced.
		switch ( posType ) {
		case 0: {
			eLayout layout = eLayout.CENTER;
			float c = 480;
			cLayout.SetPosition( m_obj.transform, layout, 426, c, -100 );
			cLayout.SetScale( m_obj.transform );

			Vector3 p = m_obj.transform.position;
			// After the layout call, only the world x is replaced by xpos, keeping the laid-out y
			// and z.
			m_obj.transform.position = new Vector3( xpos, p.y, p.z );
		} break;
		case 1: {
			if ( m_Buff != null ) {
				mbHpGaugePanel enemy = m_Buff.gameObject.GetComponent<mbHpGaugePanel>();
				if ( enemy != null ) {
					mbHpGaugeParts gauge = enemy.m_parts;
					m_obj.transform.parent = gauge.gameObject.transform;
					// Places the icon relative to the gauge's half-width. For example, m_wid 200
					// and xpos 40 give local x 140 at y -20, scaled to 0.7.
					m_obj.transform.localPosition = new Vector3( (gauge.m_wid * 0.5f) + xpos, DUEL_ICON_POS_Y, 0 );
					m_obj.transform.localScale = Vector3.one * DUEL_ICON_SCALE;
				}
			}
		} break;
		case 2: {
			GameObject root = cMakeMap.MapRoot;
			if ( root != null ) {
				cMakeMap map = root.GetComponentInChildren<cMakeMap>();
				if ( map != null ) {
					GameObject go = map.raceView.GetSupportSkillPanel();
					if ( go != null ) {
						m_obj.transform.parent = go.transform;
						m_obj.transform.localPosition = new Vector3( SS_ICON_POS_X + xpos, SS_ICON_POS_Y, 0 );
					}
				}
			}
		} break;
		}
	}
	
	/// <summary>
	/// Clearing m_script makes timer and speed fall back to 0 and 1.
	/// </summary>
	public void Destroy()
	{
		cMisc.DestroyObj( ref m_obj );
		m_script = null;
	}

	public GameObject obj { get { return m_obj; } }
	/// <summary>
	/// The getter reads m_Timer while the setter writes m_TimerGoal, so a value just set is not
	/// what the getter returns.
	/// </summary>
	public float timer
	{
		get {
			if ( m_script != null ) {
				return m_script.m_Timer;
			}
			return 0;
		}
		set {
			if ( m_script != null ) {
				m_script.m_TimerGoal = value;
			}
		}
	}
	public float speed
	{
		get {
			if ( m_script != null ) {
				return m_script.m_Speed;
			}
			return 1;
		}
		set {
			if ( m_script != null ) {
				m_script.m_Speed = value;
			}
		}
	}
}


//ChainKillPanel.
public class cChainKillPanel
{
	private const string PREFAB_DIR = "Assets/ABResources/ChaseUI4c/ChainKillPanel";
	
	private const string PREFAB_PATH = PREFAB_DIR + "/ChainNumsPanel.prefab";

	private const int LEVEL_SIZE = 6;

 	public const int NUM_KETA = 3;

    private GameObject       m_obj;
    private mbChainNumsPanel m_script;


    public cChainKillPanel()
    {
        m_obj = cMisc.CreateObj( PREFAB_PATH );
		cDebug.Assert( m_obj != null, "no obj:" + PREFAB_PATH );

        m_script = m_obj.GetComponent<mbChainNumsPanel>();
		cDebug.Assert( m_script != null, "no script" );

		cLayout.SetPosition( m_obj.transform, eLayout.CENTER, 626, 486, -100 );
		cLayout.SetScale( m_obj.transform );

		cGUIRoot.Add( m_obj );
	}

	public void Destroy()
	{
		cMisc.DestroyObj( ref m_obj );
	}

	public void setNum( int num )
	{
		// Counts below NUM_KETA (3) are ignored and leave the displayed number unchanged.
		if ( NUM_KETA <= num ) {
			m_script.setNum( num );
		}
	}

	//レベルチェインキル.
	public void launchObj( GM.eChainKill level, GameObject target )
	{
		// The level is clamped to 1..LEVEL_SIZE, so level 0 loads ChainKillPanel01 and level 9
		// loads ChainKillPanel06.
		int num = (int)level;
		num = Mathf.Clamp( num, 1, LEVEL_SIZE );
		string path = PREFAB_DIR + string.Format( "/ChainKillPanel{0:00}.prefab", num );
		
		// This object is separate from m_obj, so Destroy does not remove it.
		GameObject obj = cMisc.CreateObj( path );

		mbChainKillPanel script = obj.GetComponent<mbChainKillPanel>();
		script.target = target;
		
		cLayout.SetPosition( obj.transform, eLayout.CENTER, 626, 426, -100 );
		cLayout.SetScale( obj.transform );

		cGUIRoot.Add( obj );
	}
}


//COOLアクション,HOTアクション
public class cCoolActionPanel
{
	private const string PREFAB_DIR = "Assets/ABResources/ChaseUI4c/CoolActionPanel";

	public cCoolActionPanel()
	{
	}

	//会心攻撃.
	public void launchObj( bool isCool, GameObject target )
	{
		// Cool picks CoolActionPanel02 and hot picks CoolActionPanel01. Unlike the other panels,
		// no position is set here, only the scale.
		int num = isCool ? 2 : 1;
		string path = PREFAB_DIR + string.Format( "/CoolActionPanel{0:00}.prefab", num );
		
		GameObject obj = cMisc.CreateObj( path );

		mbCoolActionPanel script = obj.GetComponent<mbCoolActionPanel>();
		script.target = target;
		
		cLayout.SetScale( obj.transform );

		cGUIRoot.Add( obj );
	}
}

} //namespace Rebirth1.Chase
