/*
 * Runs the mission selection screen. Start first merges any mission results left in the static
 * m_MissionTable into the shared category table and unlocks follow-up themes. It then builds the
 * atlas rectangles, loads the textures and attaches the category, theme, normal and start
 * selection components, each given a back reference to this object through ms. The selected ids
 * and tables are static, so they persist across scene loads, and m_MissionTable is emptied once it
 * has been used. Each frame, Update slides the start root in from the right and eases a black fade
 * plane toward a target alpha. Update does nothing while the screen fade runs or a tutorial popup
 * is pending.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1.Common;
using Rebirth1.Custom;

public class cMissionSelect : MonoBehaviour
{
	/// プライベート定数

	//--- 初期位置
	private const float		BASE_POS_X = 480.0f;
	/// <summary>
	/// Passed with BASE_POS_X as the starting position to SetupMission or SetupMissionCategory in
	/// Start.
	/// </summary>
	private const float		BASE_POS_Y = 200.0f;
	//--- 1画面当たりのパネルの表示数
	private const float		MISSION_PANEL_NUM = 4.0f;
	//--- タップ座標履歴
	private const int		MOUSE_HISTORY_NUM = 2;
	//--- ミッションマテリアの最大
	private const int		MISSION_INFO_NUM = 4;
	//--- 画面に表示するミッションマテリアの数
	private const int		MISSION_INFO_DISP_NUM = 3;
	//--- パネルからカメラの深度
	private const int		FADE_DEPTH = -201;
	//--- 選択時の深度
	private const int		MISSION_START_DEPTH = -230;
	//--- BACKボタン深度
	private const float		BACK_BUTTON_DEPTH = -300.0f;
	//--- デッキ装備マテリアの数
	private const int		DECK_MATERIA_NUM = 28;
	//--- 「-」の幅
	private const float		MINUS_WIDTH = 80.0f;
	//--- スワイプとみなす最低感度
	private const float		SWIPE_MIN = 0.7f;
	//--- フェードスピード
	private const float     FADE_SPEED1 = 4.0f;
	//--- 選ばれた時の演出の位置
	private const float		SELECT_POS_X = 400.0f;
	private const float		SELECT_POS_Y =  50.0f;
	private const float		SELECT_WIDTH = 300.0f;
	private const float		SELECT_HEIGHT = 90.0f;
	private const float		SELECT_GAP = 10.0f;
	//--- BACKボタンの位置
	private const float		BACK_POS_MX = 100.0f;
	private const float		BACK_POS_MY = 100.0f;
	private const float		BACK_WIDTH = 80.0f;
	private const float		BACK_HEIGHT = 80.0f;

	/// パブリック変数
	//--- フェードアウト時間
	public float		FADE_OUT2 = 0.0f;
	//--- 経過時間カウント
	private float		m_LapTime = 0.0f;
	/// <summary>
	/// Counts fixed 1/30 second ticks, which Update accumulates from m_LapTime in the non-selection
	/// modes.
	/// </summary>
	private int			m_TimeAdd = 0;
	//--- 現在の画面の状態
	public eMissionSelectMode	m_Select;
	//--- 平面テクスチャ
	private Texture2D		m_PlaneTexture;
	private Texture2D		m_PanelTexture;
	private Texture2D		m_FadeTexture;
	private Texture2D		m_MateriaTexture;
	//---
	public Texture2D	m_Tex_enemy_ic01;
	public Texture2D	m_Tex_boss_st;
	public Texture2D	m_Tex_deck;
	public Texture2D	m_Tex_msn_bn000;
	public Texture2D	m_Tex_msn_bn001;
	public Texture2D	m_Tex_msn_mate;
	public Texture2D	m_Tex_msn_title001;
	public Texture2D	m_Tex_msn_title_t001;
	//--- ミッション画面のパネル演出
	public float		PANEL_FADE_SPEED = 6.0f;
	public float		PANEL_IN_POSX = 800.0f;
	public float		PANEL_IN_SPEED = 3000.0f;
	public float		HALF_VS_WIDTH = 426.5f;
	public float		HALF_VS_HEIGHT = (640.0f) * 0.5f;
	/// <summary>
	/// m_FadeColor1 is the fade plane's current alpha and m_FadeColor2 is its target; Update moves
	/// the first toward the second at FADE_SPEED1 per second.
	/// </summary>
	public float		m_FadeColor1;
	public float		m_FadeColor2;
	private float		m_PanelCount = 0.0f;
	private GameObject	m_obj;
	public GameObject	m_MouseObj;
	//--- マウス/タップの履歴
	private Vector3[]	m_LastInput;
	/// <summary>
	/// Input history state, reset in Start, that records the previous press and whether a swipe
	/// fired.
	/// </summary>
	private bool		m_LastDown = false;
	private bool		m_SwipeTrigger = false;
	private Vector2		m_SwipeDirection = Vector2.zero;
	/// <summary>
	/// Becomes true once the start root has finished sliding in; after that, Update stops
	/// repositioning it.
	/// </summary>
	private bool		m_StartRootMoved = false;
	//--- パネルルートオブジェクト
	public GameObject	m_PanelRoot;
	//--- スタート用ルート
	public GameObject	m_StartRoot;
	public GameObject	m_ModeTitleObj;
	/// <summary>
	/// The mouse object starts at this coordinate on both axes, well away from the panels.
	/// </summary>
	public float	SCREEN_BIG_NUM = 2000.0f;
	public float FADE_OUT1 = 0.8f;
	private	GameObject		m_FadeObj;
	private string	m_MissionName;

	public Rect[]	m_Rect_enemy_ic01;
	public Rect[]	m_Rect_boss_st;
	public Rect[]	m_Rect_msn_bn000;
	public Rect	m_Rect_msn_bn001;
	public Rect[]	m_Rect_msn_mate;
	public Rect[]	m_Rect_msn_title001;
	public Rect[]	m_Rect_msn_title_t001;
	public Rect[]	m_Rect_deck;

	// PANEL1 描画用関係
	public Rect m_PANEL1_0 = new Rect(0f, 0f, 320f, 120f);
	public int m_PANEL1_FONT1 = 14;
	public int m_PANEL1_X1 = 10;
	public int m_PANEL1_Y1 = 5;
	public int m_PANEL1_H1 = 30;
	public int m_PANEL1_FONT2 = 14;
	public int m_PANEL1_X2 = 10;
	public int m_PANEL1_Y2 = 15;
	public int m_PANEL1_H2 = 30;
	public int m_PANEL1_FONT3 = 24;
	public int m_PANEL1_X3 = 10;
	public int m_PANEL1_Y3 = 10;

	// PANEL2 描画用関係
	public int		m_PANEL2_FONT0 = 20;
	public Rect		m_PANEL2_0 = new Rect( 420f, 50f, 220f, 110f );
	public Rect		m_PANEL2_1 = new Rect( 40f, 26f, 180f, 20f );
	public int		m_PANEL2_FONT2 = 20;
	public Rect		m_PANEL2_2 = new Rect( 50f, 24f, 185f, 24f );
	public int		m_PANEL2_FONT3 = 16;
	public Rect		m_PANEL2_3 = new Rect( 50f, 24f, 185f, 24f );
	public int		m_PANEL2_FONT4 = 16;
	public Rect		m_PANEL2_4A = new Rect( 50f, 80f, 185f, 24f );
	public Rect		m_PANEL2_4B = new Rect( 50f, 80f, 185f, 24f );
	public Rect		m_PANEL2_4C = new Rect( 50f, 80f, 185f, 24f );
	// ユーザーレベル
	public Vector2	m_PANEL2_5L = new Vector2( 16f, 16f );
	public int		m_PANEL2_5LFONT = 16;
	public int		m_PANEL2_5X = 16;
	public int		m_PANEL2_5Y = 16;
	public int		m_PANEL2_5W = 16;
	public int		m_PANEL2_5SW = 16;
	public int		m_PANEL2_5SH = 16;
	// ゲストレベル
	public Vector2	m_PANEL2_6L = new Vector2( 16f, 16f );
	public int		m_PANEL2_6LFONT = 16;
	public int		m_PANEL2_6X = 100;
	public int		m_PANEL2_6Y = 16;
	// ランダムの選択枠
	public Rect		m_PANEL2_7 = new Rect( 40f, 26f, 180f, 20f );
	public Rect		m_PANEL2_8 = new Rect( 40f, 26f, 180f, 20f );

	// レバー描画用関係
	public Rect		m_REVOLVER_R = new Rect( 0f, 0f, 300f, 40f );
	public int		m_REVOLVER_FONT = 20;
	public int		m_REVOLVER_Y = (-2);

	// 矢印
	public Vector2	m_PANEL3_ARROW_L = new Vector2( -(280f), 10f );
	public Vector2	m_PANEL3_ARROW_R = new Vector2( 280f, 10f );

	// PANEL3 描画用関係
	//===
	public Vector2	m_PANEL3_R2 = new Vector2( 426f, 420f );
	public Vector2	m_PANEL3_R2_1 = new Vector2( -200f, 50f );
	public Vector2	m_PANEL3_R2_2 = new Vector2( -200f, 15f );
	public Vector2	m_PANEL3_R2_3 = new Vector2( -200f, -(5f) );
	public Vector2	m_PANEL3_R2_4 = new Vector2( -200f, -(25f) );
	//===
	public Vector2	m_PANEL3_R2_5 = new Vector2( -200f, 40f );
	public Vector2	m_PANEL3_R2_6 = new Vector2( -200f, 40f );
	public Vector2	m_PANEL3_R2_7 = new Vector2( 200f, 40f );
	public float	m_PANEL3_R2_7W = 20f;
	//===
	public int		m_MATERIA_X_NUM = 7;
	public int		m_MATERIA_Y_NUM = 4;
	public float	m_MATERIA_X = 450;
	public float	m_MATERIA_Y = 260;
	public float	m_MATERIA_GAP_X = 12;
	public float	m_MATERIA_GAP_Y = 12;
	public float	m_MATERIA_ICON_X_SIZE = 24;
	public float	m_MATERIA_ICON_Y_SIZE = 24;

	// PANEL4 描画用関係
	public Rect		m_PANEL4 = new Rect( 120f, 400f, 300f, 40f );
	public int		m_PANEL4_FONT = 24;
	
	/// <summary>
	/// Static, so the texture is loaded only by the first Awake that finds it null and is then
	/// shared by every later instance.
	/// </summary>
	private static Texture		m_MissionTex02 = null;
	public	int	m_MateriaTextureSize = 16;
	//---
	private float m_XOfs = 500.0f;
	public float m_MATRIA_ICON_W = 16.0f;
	public float m_MATRIA_ICON_H = 16.0f;

	// 選択されたミッション情報
	public static int		m_SelectCategoryId = 0;
	public static int		m_SelectThemeId = 0;
	public static int		m_SelectId = 0;
	/// <summary>
	/// When this is non-null at Start, its Release and Clear flags are copied into
	/// m_MissionCategory, and then every entry and the array itself are set to null.
	/// </summary>
	public static cMissionInformation[]	m_MissionTable = null;
	/// <summary>
	/// An array reference, not a copy, so every change made here writes into
	/// cMissionTable.m_MissionCategory itself.
	/// </summary>
	public static cMissionCategoryInformation[]	m_MissionCategory = cMissionTable.m_MissionCategory;

	/// <summary>
	/// A value above zero blocks Update and OnGUI until UserTestMessageSeq has shown the matching
	/// popup and reset it to 0.
	/// </summary>
	public static int	s_UserTestMessage = 0;

	/// プライベートメソッド

	//---
	private void StartRect()
	{
		// Atlas regions in texture pixels, as x, y, width and height. MakeSprite picks entries by
		// index, so reordering an array shifts every caller's indices.
		m_Rect_enemy_ic01 = new Rect[] {
			new Rect( 0f, 0f, 96f, 96f ),
		};

		m_Rect_boss_st = new Rect[] {
			new Rect( 0f		,0f		,288.0f ,136.0f ),
			new Rect( 0f		,160.0f	,40.0f	,24.0f ),
			new Rect( 40.0f		,160.0f	,24.0f	,24.0f ),
			
			new Rect( 64.0f		,160.0f	,24.0f	,24.0f ),
			new Rect( 88.0f		,160.0f	,24.0f	,24.0f ),
			new Rect( 112.0f	,160.0f	,24.0f	,24.0f ),
			new Rect( 136.0f	,160.0f	,24.0f	,24.0f ),
			new Rect( 160.0f	,160.0f	,24.0f	,24.0f ),
			new Rect( 184.0f	,160.0f	,24.0f	,24.0f ),
			new Rect( 208.0f	,160.0f	,24.0f	,24.0f ),
			new Rect( 232.0f	,160.0f	,24.0f	,24.0f ),
			new Rect( 256.0f	,160.0f	,24.0f	,24.0f ),
			
			
			new Rect( 0f		,184.0f	,40.0f	,24.0f ),
			new Rect( 40.0f		,184.0f	,24.0f	,24.0f ),
			new Rect( 64.0f		,184.0f	,24.0f	,24.0f ),
			new Rect( 88.0f		,184.0f	,24.0f	,24.0f ),
			new Rect( 112.0f	,184.0f	,24.0f	,24.0f ),
			new Rect( 136.0f	,184.0f	,24.0f	,24.0f ),
			new Rect( 160.0f	,184.0f	,24.0f	,24.0f ),
			new Rect( 184.0f	,184.0f	,24.0f	,24.0f ),
			new Rect( 208.0f	,184.0f	,24.0f	,24.0f ),
			new Rect( 232.0f	,184.0f	,24.0f	,24.0f ),
			new Rect( 256.0f	,184.0f	,24.0f	,24.0f ),
			
			
			new Rect( 0f		,208.0f	,40.0f	,16.0f	),
			new Rect( 40.0f		,208.0f	,40.0f	,16.0f	),
			
			new Rect( 0f		,136.0f	,24.0f	,24.0f	),
			new Rect( 24.0f		,136.0f	,24.0f	,24.0f	),
			new Rect( 48.0f		,136.0f	,24.0f	,24.0f	),
			new Rect( 72.0f		,136.0f	,24.0f	,24.0f	),
			new Rect( 96.0f		,136.0f	,24.0f	,24.0f	),
			new Rect( 120.0f	,136.0f	,24.0f	,24.0f	),
			new Rect( 144.0f	,136.0f	,24.0f	,24.0f	),
			new Rect( 168.0f	,136.0f	,24.0f	,24.0f	),
			new Rect( 192.0f	,136.0f	,24.0f	,24.0f	),
			new Rect( 216.0f	,136.0f	,24.0f	,24.0f	),
			
			new Rect( 80f		,208.0f	,(336.0f-152.0f),24.0f	),
			
			new Rect( 0f		,232.0f	,(336.0f-104.0f)	,24.0f	),
			new Rect( 244f		,232.0f	,8.0f	,24.0f  ),
		};

		// Start builds the mode title from entries 5, 6 and 7 of this table, so those positions
		// must stay in place.
		m_Rect_msn_bn000 = new Rect[] {
			new Rect( 0f	,0f		,368.0f		,72.0f ),
			new Rect( 0f	,176.0f	,336.0f		,72.0f ),
			
			new Rect( 0f	,72.0f	,288.0f		,40.0f ),
			new Rect( 0f	,112.0f	,(288-56)	,32.0f ),
			new Rect( 0f	,144.0f	,(288-104)	,32.0f ),
			
			new Rect( 0f	,248.0f	,280.0f		,32.0f ),
			new Rect( 0f	,280.0f	,(280-56)	,40.0f ),
			new Rect( 224f	,280.0f	,8.0f		,40.0f ),
			new Rect( 184f	,144.0f	,(288-120)	,32.0f ),
			
			new Rect( 288f	,72.0f	,32.0f	,16.0f ),
			new Rect( 288f	,88.0f	,16.0f	,16.0f ),
			new Rect( 304f	,88.0f	,16.0f	,16.0f ),
			new Rect( 320f	,88.0f	,16.0f	,16.0f ),
			new Rect( 336f	,88.0f	,16.0f	,16.0f ),
			new Rect( 352f	,88.0f	,16.0f	,16.0f ),
			
			new Rect( 288f	,104.0f	,16.0f	,16.0f ),
			new Rect( 304f	,104.0f	,16.0f	,16.0f ),
			new Rect( 320f	,104.0f	,16.0f	,16.0f ),
			new Rect( 336f	,104.0f	,16.0f	,16.0f ),
			new Rect( 352f	,104.0f	,16.0f	,16.0f ),
			
			new Rect( 368f	,0f		,128.0f	,24.0f ),
			new Rect( 368f	,24f	,128.0f	,24.0f ),
			new Rect( 368f	,48f	,128.0f	,24.0f ),
			new Rect( 368f	,72f	,128.0f	,24.0f ),
			new Rect( 368f	,96f	,128.0f	,24.0f ),
			new Rect( 368f	,120f	,128.0f	,24.0f ),
			new Rect( 368f	,144f	,128.0f	,24.0f ),
			new Rect( 368f	,168f	,128.0f	,24.0f ),
			new Rect( 368f	,192f	,128.0f	,24.0f ),
			
			new Rect( 0f	,320.0f	,336.0f	,72.0f ),
		};

		// A single region, not an array, unlike the other tables.
		m_Rect_msn_bn001 = new Rect( 0f, 0f, 368f, 144f );

		m_Rect_msn_mate = new Rect[] {
			new Rect( 0f, 0f, 500+4,40f ),
			new Rect( SELECT_POS_X, 40f, 8, 40f ),
			new Rect( 0f, 40f, 384f,56f ),
			new Rect( 0f, 96f, 384f,56f ),
		};

		m_Rect_msn_title001 = new Rect[] {
			new Rect( 0f,		0f, SELECT_POS_X ,	144f	),
		};

		m_Rect_msn_title_t001 = new Rect[] {
			new Rect( 0f, 0f, (50+ 320+4) ,(32+14)	)
		};
		
		// One entry has a width of -48. The MakeSprite overload without explicit sizes takes the
		// absolute value, so its quad is still 48 wide.
		m_Rect_deck = new Rect[] {
			new Rect( 0f,	0f,			496f ,	112f	),
			new Rect( 0f,	112f,		32f ,	32f	),
			new Rect( 32f,	112f,		32f ,	32f	),
			new Rect( 64f,	112f,		32f ,	32f	),
			new Rect( 96f,	112f,		200f ,	32f	),
			
			new Rect( 0f,	6*24f,	72f,	24f ),
			new Rect( 72f,	6*24f,	72f,	24f ),
			new Rect( 144f,	6*24f,	72f,	24f ),
			new Rect( 216f,	6*24f,	16f,	24f ),
			new Rect( 232f,	6*24f,	16f,	24f ),
			new Rect( 248f,	6*24f,	16f,	24f ),
			new Rect( 264f,	6*24f,	16f,	24f ),
			new Rect( 280f,	6*24f,	16f,	24f ),
			new Rect( 296f,	6*24f,	16f,	24f ),
			new Rect( 312f,	6*24f,	16f,	24f ),
			new Rect( 328f,	6*24f,	16f,	24f ),
			new Rect( 344f,	6*24f,	16f,	24f ),
			new Rect( 360f,	6*24f,	16f,	24f ),
			
			new Rect( 0f,	168f,	264f,	8f),
			
			new Rect( 376f,	112f,		48f ,	72f	),
			new Rect( 424f,	112f,		-48f ,	72f	),
			
			new Rect( 216f,	176f,		24f ,	24f	),
			new Rect( 0f,	176f,		24f ,	24f	),
			new Rect( 48f,	176f,		24f ,	24f	),
			new Rect( 24f,	176f,		24f ,	24f	),

			new Rect( 144f,	176f,		24f ,	24f	),
			new Rect( 168f,	176f,		24f ,	24f	),
			new Rect( 72f,	176f,		24f ,	24f	),
			new Rect( 120f,	176f,		24f ,	24f	),
			new Rect( 96f,	176f,		24f ,	24f	),
			
			new Rect( 192f,	176f,		24f ,	24f	),

			new Rect( 216f,	176f,	24f ,	24f	),
			new Rect( 216f,	176f,	24f ,	24f	),
			new Rect( 216f,	176f,	24f ,	24f	)

		};
	}
	//---
	private Rect GetRect(float x, float y, Rect r)
	{
		// Offsets a region by (x, y) and keeps its size. For example, (10, 20) applied to (5, 5,
		// 30, 12) gives (15, 25, 30, 12).
		return new Rect(x+r.x,y+r.y,r.width,r.height );
	}
	//---
	// Left out, the sprite is white, unscaled and without the cMissionPlane component.
	public GameObject MakeSprite(Texture tex,Rect[] r, int[] idx, Vector3[] ofs, Vector2[] s, eOriginIs[] origin, Vector3 pos, eLayout layout )
	{
		return MakeSprite( tex, r, idx, ofs, s, origin, pos, layout, Color.white, false, false );
	}
	public GameObject MakeSprite(Texture tex,Rect[] r, int[] idx, Vector3[] ofs, eOriginIs[] origin, Vector3 pos, eLayout layout )
	{
		return MakeSprite( tex, r, idx, ofs, origin, pos, layout, Color.white, false, false );
	}
	public GameObject MakeSprite(Texture tex,Rect[] r, int[] idx, Vector3[] ofs, Vector2[] s, eOriginIs[] origin, Vector3 pos, eLayout layout, Color col, bool doScale = false, bool addComponent = false )
	{
		// Builds one quad per index in idx, using the matching entry of ofs, s and origin, so
		// those arrays must be at least as long as idx.
		cMissionPlaneObj obj = new cMissionPlaneObj( tex, r );
		obj.SetupUv( idx );
		obj.SetColors( col, col, col, col );
		GameObject go = obj.GenerateObj( ofs, s, origin );
		// Attaching cMissionPlane keeps a link to the plane object so its colours can be changed
		// later through SetColor.
		if ( addComponent == true ) {
			cMissionPlane p = go.AddComponent<cMissionPlane>();
			p.m_Plane = obj;
		}
		//--- ポジションの設定
		cLayout.SetPosition(go.transform, layout, pos.x, pos.y, pos.z);
		// SetScale runs after SetPosition, so the layout scale is applied to an already placed
		// object.
		if (doScale == true) {
			cLayout.SetScale(go.transform);
		}
		//--- 親オブジェクトへの登録
		go.transform.parent = this.transform;

		return go;
	}
	//---
	public GameObject MakeSprite(Texture tex,Rect[] r, int[] idx, Vector3[] ofs, eOriginIs[] origin, Vector3 pos, eLayout layout, Color col, bool doScale = false, bool addComponent = false )
	{
		cMissionPlaneObj obj = new cMissionPlaneObj( tex, r );
		obj.SetupUv( idx );
		obj.SetColors( col, col, col, col );
		// Each quad size is taken from its atlas region, with Mathf.Abs turning a negative width
		// or height into a positive size.
		Vector2[] s = new Vector2[idx.Length];
		for ( int i = 0; i < idx.Length; i++ ) {
			s[i] = new Vector2( Mathf.Abs(r[idx[i]].width), Mathf.Abs(r[idx[i]].height));
		}
		GameObject go = obj.GenerateObj( ofs, s, origin );
		if ( addComponent == true ) {
			cMissionPlane p = go.AddComponent<cMissionPlane>();
			p.m_Plane = obj;
		}
		//--- ポジションの設定
		cLayout.SetPosition(go.transform, layout, pos.x, pos.y, pos.z);
		if (doScale == true) {
			cLayout.SetScale(go.transform);
		}
		//--- 親オブジェクトへの登録
		go.transform.parent = this.transform;

		return go;
	}
	//===
	public void AddCollider(GameObject obj, float[] trim,int _id1,int _id2 )
	{
		// The collider sits on a child named WALL on layer 17. Start enables collisions between
		// layer 17 and the mouse object's layer 19.
		GameObject child = new GameObject();
		child.name = "WALL";
		child.layer = 17;
		child.transform.parent = obj.transform;
		child.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);

		// obj must carry a MeshFilter, because the collider box is derived from its mesh bounds.
		MeshFilter mf = (MeshFilter) obj.GetComponent( typeof(MeshFilter) );
		Bounds  bounds = mf.mesh.bounds;
		
		BoxCollider2D collider = child.AddComponent<BoxCollider2D>();
		
		float x1,x2,y1,y2;
		// The trim values shrink the box from the left, right, top and bottom in that order. For
		// example, bounds centred at 0 with size 100x40 and trim {10,10,5,5} give x -40..40 and y
		// -15..15, so the box is 80x30 centred at 0.
		x1 = (bounds.center.x - bounds.size.x * 0.5f)+trim[0];
		x2 = (bounds.center.x + bounds.size.x * 0.5f)-trim[1];
		y1 = (bounds.center.y + bounds.size.y * 0.5f)-trim[2];
		y2 = (bounds.center.y - bounds.size.y * 0.5f)+trim[3];
		collider.center =  new Vector2((x1+x2)*0.5f,(y1+y2)*0.5f);
		collider.size  = new Vector2((x2-x1),(y1-y2));
		
		// 衝突用オブジェクトに重さと摩擦を与える
		Rigidbody2D rb2d = child.AddComponent<Rigidbody2D>();
		rb2d.mass = 1.0f;	
		rb2d.drag = 1.0f;
		rb2d.angularDrag = 1.0f;
		rb2d.gravityScale = 0.0f;
		rb2d.fixedAngle = false;
		// The panel body is kinematic, so it does not move under physics.
		rb2d.isKinematic = true;
		rb2d.interpolation = RigidbodyInterpolation2D.Interpolate;
		rb2d.sleepMode = RigidbodySleepMode2D.NeverSleep;
		rb2d.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		
		cPanelCollider pc = child.AddComponent<cPanelCollider>();
		// The two ids are stored on the collider so that whatever the mouse object touches can be
		// traced back to a panel.
		pc.id = _id1;
		pc.id2 = _id2;
	}
	//---
	public void ChangeLayer(GameObject[] objs,int mode)
	{
		if (objs == null) { return; }
		int oam = objs.Length;

		for ( int o=0; o<oam; o++ )
		{
			Transform[] objTbl = objs[o].GetComponentsInChildren<Transform>();
			// Mode 1 moves every GUI3D object under each root, roots included, onto GUI_Divide.
			// Any other mode moves GUI_Divide back to GUI3D. Objects on other layers are left
			// alone.
			if ( mode == 1 ) {
				foreach (Transform child in objTbl) 
				{
					if ( child.gameObject.layer == eLayer.GUI3D ) {
						child.gameObject.layer = eLayer.GUI_Divide;
					}
				}
			} else {
				foreach (Transform child in objTbl)
				{
					if ( child.gameObject.layer == eLayer.GUI_Divide ) {
						child.gameObject.layer = eLayer.GUI3D;
					}
				}
			}
		}
	}
	//---
	private void LoadTexture()
	{
		m_Tex_enemy_ic01
		= cResources.Load("Assets/ABResources/Old/Mission/enemy_ic01.tga")	as Texture2D;
		m_Tex_boss_st
		= cResources.Load("Assets/ABResources/Old/Mission/boss_st.tga")	as Texture2D;
		m_Tex_deck
		= cResources.Load("Assets/ABResources/Old/Mission/deck.tga")	as Texture2D;
		m_Tex_msn_bn000
		= cResources.Load("Assets/ABResources/Old/Mission/msn_bn000.tga")	as Texture2D;
		m_Tex_msn_bn001
		= cResources.Load("Assets/ABResources/Old/Mission/msn_bn001.tga")	as Texture2D;
		m_Tex_msn_mate
		= cResources.Load("Assets/ABResources/Old/Mission/msn_mate.tga")		as Texture2D;
		m_Tex_msn_title001
		= cResources.Load("Assets/ABResources/Old/Mission/msn_title001.tga")	as Texture2D;
		m_Tex_msn_title_t001
		= cResources.Load("Assets/ABResources/Old/Mission/msn_title_t001.tga")	as Texture2D;
	}
	//---
	private void ClearCollider2D( GameObject[] objs )
	{
		for ( int i = 0; i < objs.Length; i++ )
		{
			// Disables the box colliders instead of destroying them, which covers the WALL
			// children made by AddCollider.
			BoxCollider2D[] col = objs[i].GetComponentsInChildren<BoxCollider2D>();
			foreach ( BoxCollider2D c in col )
			{
				c.enabled = false;
			}
			// GetComponent checks only the given object itself, not its children, for a
			// cPanelCollider whose flag should be cleared.
			cPanelCollider p = objs[i].GetComponent<cPanelCollider>();
			if ( p != null ) {
				p.ClearFlag();
			}
		}
	}
	//---
	private void MouseObjSetup()
	{
		m_MouseObj = new GameObject();
		// Layer 19 is the layer that Start makes collide with the panel colliders on layer 17.
		m_MouseObj.layer = 19;
		m_MouseObj.name="MouseObject";
		m_MouseObj.transform.parent = this.transform;
		cLayout.SetPosition(m_MouseObj.transform, eLayout.CENTER, SCREEN_BIG_NUM, SCREEN_BIG_NUM, 0.0f);
		m_MouseObj.AddComponent<cMissionHistory>();
		// A circle of radius 1 acts as the touch point.
		CircleCollider2D collider = m_MouseObj.AddComponent<CircleCollider2D>();
		collider.center = new Vector2( 0.0f, 0.0f );
		collider.radius = 1.0f;
		// 衝突用オブジェクトに重さと摩擦を与える
		Rigidbody2D rb2d = m_MouseObj.AddComponent<Rigidbody2D>();
		rb2d.mass = 1.0f;	
		rb2d.drag = 1.0f;
		rb2d.angularDrag = 1.0f;
		rb2d.gravityScale = 0.0f;
		rb2d.fixedAngle = false;
		// Unlike the kinematic panel bodies, this body is dynamic, with zero gravity and the
		// NeverSleep sleep mode.
		rb2d.isKinematic = false;
		rb2d.interpolation = RigidbodyInterpolation2D.Interpolate;
		rb2d.sleepMode = RigidbodySleepMode2D.NeverSleep;
		rb2d.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
	}
	//---
	private void CheckMissionClear()
	{
		if ( m_MissionTable != null ) {
		// ミッション数
		int amission = m_MissionCategory[m_SelectCategoryId].m_Theme[m_SelectThemeId].m_Mission.Length;
		int lastmission = m_MissionTable.Length;
		if ( lastmission < amission ) {
			amission = lastmission;
		}
		bool allc = true;
		bool allc2 = true;
		for ( int i = 0; i < amission; i++ )
		{
			
			Logger.info("== " + i.ToString() + " R:" + m_MissionCategory[m_SelectCategoryId].m_Theme[m_SelectThemeId].m_Mission[i].m_Release.ToString() + "/" + m_MissionTable[i].m_Release.ToString() + " C:" + m_MissionCategory[m_SelectCategoryId].m_Theme[m_SelectThemeId].m_Mission[i].m_Clear.ToString() + "/" + m_MissionTable[i].m_Clear.ToString() );
			
			m_MissionCategory[m_SelectCategoryId].m_Theme[m_SelectThemeId].m_Mission[i].m_Release = m_MissionTable[i].m_Release;
			// allc is read before m_Clear is overwritten, so it reports whether every mission was
			// already cleared before this merge. allc2 reports whether every mission is cleared
			// after it.
			if ( !m_MissionCategory[m_SelectCategoryId].m_Theme[m_SelectThemeId].m_Mission[i].m_Clear ) {
				allc = false;
			}
			m_MissionCategory[m_SelectCategoryId].m_Theme[m_SelectThemeId].m_Mission[i].m_Clear = m_MissionTable[i].m_Clear;
			if ( m_MissionTable[i].m_Clear == false ) {
				allc2 = false;
			}
			
		}
		// This branch fires only on the transition to all clear. For example, old flags T,T,F and
		// new flags T,T,T do it, while a second visit with T,T,T is skipped. A theme with zero
		// missions leaves both flags true and is skipped as well.
		if ( allc2 == true && allc == false ) {
			Logger.info("========= ALL CLEAR");
			m_MissionCategory[m_SelectCategoryId].m_Theme[m_SelectThemeId].m_Clear = true;
			if ( m_SelectThemeId > 0 ) {
				Logger.info(" NEXT " + m_SelectThemeId.ToString() );
				s_UserTestMessage = 1;
				// The next theme is the previous index, so progress runs from the last theme down
				// to 0. Its last mission is released as well, and tutorial message 1 is queued.
				int sn = m_SelectThemeId-1;
				m_MissionCategory[m_SelectCategoryId].m_Theme[sn].m_Release = true;
				int sns = m_MissionCategory[m_SelectCategoryId].m_Theme[sn].m_Mission.Length - 1;
				m_MissionCategory[m_SelectCategoryId].m_Theme[sn].m_Mission[sns].m_Release = true;
			}
		}
		}
	}
	//---
	private void Start()
	{
		// Sprite Manager初期化
		c2dResourceManager.releaseAll();
		//--- ポーズの制御管理を開始
		cPauseManager.Reset();
		
		// 物理オブジェクトがぶつかる設定に変更
		Physics2D.IgnoreLayerCollision(19, 17 ,false );
		Physics2D.IgnoreLayerCollision(17, 19 ,false );

		// Must run before the code further down nulls m_MissionTable, since it reads the results
		// from that table.
		CheckMissionClear();
		// The coroutine shows the popup, and Update stays idle until it resets the flag.
		if ( s_UserTestMessage > 0 ) {
			StartCoroutine( UserTestMessageSeq() );
		}

		//--- 四角の設定
		StartRect();

		// sprite読み込み
		LoadTexture();

		// Each selection component gets a back reference to this object through ms.
		cMissionSelectCategory csc = gameObject.AddComponent<cMissionSelectCategory>();
		csc.ms = this;

		cMissionSelectTheme cst = gameObject.AddComponent<cMissionSelectTheme>();
		cst.ms = this;
		
		cMissionSelectNormal csm = gameObject.AddComponent<cMissionSelectNormal>( );
		csm.ms = this;
		
		cMissionSelectStart css = gameObject.AddComponent<cMissionSelectStart>( );
		css.ms = this;
		
		//---
		m_StartRoot = new GameObject();
		m_StartRoot.name="StartRoot";
		m_StartRoot.transform.position = new Vector3( 0f, 0f, 0f );
		m_StartRoot.transform.parent=this.transform;
		
		m_PanelRoot = new GameObject();
		m_PanelRoot.name="PanelRoot";
		m_PanelRoot.transform.position = new Vector3( 0f, 0f, 0f );
		m_PanelRoot.transform.parent=this.transform;

		// Returning with results shows the selected theme's missions directly. Without results,
		// the full category list is built instead.
		if ( m_MissionTable != null ) {
			if ( csc!= null && cst != null && csm != null ) {
				csc.SetTable( m_MissionCategory );
				// A category whose only theme has an empty name passes a null theme table with
				// false.
				if ( m_MissionCategory[m_SelectCategoryId].m_Theme.Length == 1 && m_MissionCategory[m_SelectCategoryId].m_Theme[0].m_Name.Length == 0 ) {
					cst.SetTable( null, false );
				} else {
					cst.SetTable( m_MissionCategory[m_SelectCategoryId].m_Theme, true );
				}
				csm.SetupMission( m_MissionCategory[m_SelectCategoryId].m_Theme[m_SelectThemeId].m_Mission, m_PanelRoot, BASE_POS_X, BASE_POS_Y );
			}
			for ( int d = 0; d < m_MissionTable.Length; d++ ) {
				m_MissionTable[d] = null;
			}
			m_MissionTable = null;
		} else {
			for ( int i = 0; i < m_MissionCategory.Length; i++ )
			{
				// 退却戦はスルー
				if ( m_MissionCategory[i].m_Category == eMissionCategory.EMERGENCY ) {
					continue;
				}
				m_MissionCategory[i].m_Release = true;
				switch ( m_MissionCategory[i].m_Category ) {
					case eMissionCategory.DAILY:
					case eMissionCategory.RAID:
					case eMissionCategory.EMERGENCY:
					case eMissionCategory.CHALLENGE:
					case eMissionCategory.VERSUS:
						// In these categories, every mission of an already released theme is
						// released. Unreleased themes stay locked.
						for ( int j = 0; j < m_MissionCategory[i].m_Theme.Length; j++ ) {
							if ( m_MissionCategory[i].m_Theme[j].m_Release == false ) { continue; }
							for ( int k = 0; k < m_MissionCategory[i].m_Theme[j].m_Mission.Length; k++ ) {
								m_MissionCategory[i].m_Theme[j].m_Mission[k].m_Release = true;
							}
						}
						break;
					case eMissionCategory.NORMAL:
						{
						// NORMAL releases only its last theme and that theme's last mission, which
						// matches the downward order of unlocking in CheckMissionClear.
						int rt = m_MissionCategory[i].m_Theme.Length-1;
						int rm = m_MissionCategory[i].m_Theme[rt].m_Mission.Length-1;
						m_MissionCategory[i].m_Theme[rt].m_Release = true;
						m_MissionCategory[i].m_Theme[rt].m_Mission[rm].m_Release = true;
						} break;
				}
			}
			if ( csc != null ) {
				csc.SetupMissionCategory( m_MissionCategory, m_PanelRoot, BASE_POS_X, BASE_POS_Y );
			}
		}
		
		m_LastInput = new Vector3[MOUSE_HISTORY_NUM];
		for ( int i = 0; i < MOUSE_HISTORY_NUM; i++ )
		{
			m_LastInput[i] = Vector3.zero;
		}
		
		//--- フェードイン開始	
		cScreen.FadeIn();
		//---
		cBgm.Play(eBgmId.BGM_MENU_001);
		//--- 共通項目
		cCommonScreen.Open();
		cCommonScreen.caption = eCaption.MISSION;
		cCommonScreen.message = "ミッションを選択してください。";
		cUserStatus.Open();


		// 600 px at PANEL_IN_SPEED 3000 px/s is 0.2 seconds. At 60 fps that is 50 px a frame for
		// 12 frames.
		m_XOfs = 600.0f;
		m_LastDown = false;
		m_SwipeTrigger = false;

		float ofs_x = 550f;
		float ofs_y = 145f;
		
		if ( m_Tex_msn_bn000 == null ) { Logger.info("=== tex null"); }
		if ( m_Rect_msn_bn000 != null ) { Logger.info("=== rect " + m_Rect_msn_bn000.Length.ToString()); } else { Logger.info("=== rect null"); }

		// The title uses three regions. The third is stretched to a width of 450 instead of its
		// region width of 8.
		m_ModeTitleObj = MakeSprite( m_Tex_msn_bn000, m_Rect_msn_bn000, new int[] {5,6,7}, new Vector3[] { new Vector3(0.0f, 0.0f,0.0f), new Vector3( 15.0f, 0.0f,0.0f ), new Vector3( 15.0f, 0.0f,0.0f ) }, new Vector2[] { new Vector2( m_Rect_msn_bn000[5].width, m_Rect_msn_bn000[5].height ), new Vector2( m_Rect_msn_bn000[6].width, m_Rect_msn_bn000[6].height ), new Vector2( 450,m_Rect_msn_bn000[7].height ) }
		                             , new eOriginIs[] { eOriginIs.LEFT_TOP, eOriginIs.RIGHT_TOP, eOriginIs.LEFT_TOP }, new Vector3( ofs_x,ofs_y,0.0f ), eLayout.CENTER, Color.white, true, false );
		if ( m_ModeTitleObj == null ) { Logger.info("=== MODE TITLE null"); } else {
		m_ModeTitleObj.name = "MISSION SELECT";
		// The title is moved under the start root so that it slides in with it.
		m_ModeTitleObj.transform.parent = m_StartRoot.transform; }

		m_StartRoot.transform.position = new Vector3( m_XOfs, 0.0f, 0.0f );
		// The start root begins m_XOfs to the right of the centre position, and Update moves it
		// toward the centre.
		cLayout.SetPosition(m_StartRoot.transform, eLayout.CENTER, HALF_VS_WIDTH+m_XOfs, HALF_VS_HEIGHT, 0.0f);
		 
		//--- マウスを追いかけるオブジェクト
		MouseObjSetup();
		
		//--- フェード用オブジェクト
		m_FadeObj = MakePlane( new Vector3(0.0f, 0.0f, -8.0f), new Vector2( (float)Screen.width, (float)(Screen.height+1) ), eLayout.CENTER, eOriginIs.Center, new Color(0.0f,0.0f,0.0f,0.5f), false );
		m_FadeObj.transform.parent = this.transform;
		// The fade plane sits half a screen height up, at depth FADE_DEPTH.
		m_FadeObj.transform.localPosition = new Vector3( 0f, Screen.height*0.5f, FADE_DEPTH );
		m_FadeObj.name = "Fade";
		Renderer r = (Renderer) m_FadeObj.GetComponent( typeof(Renderer) );
		if ( r != null )
		{
			// The fade plane stays hidden until Update first raises m_FadeColor1 toward a larger
			// m_FadeColor2.
			r.enabled = false;	
		}
	}
	//---
	public GameObject	AddText( GameObject obj, string message, Vector3 pos, eLayout layout, eOriginIs origin, float fontSize, bool doScale = false )
	{
		cTextObjParam param = new cTextObjParam();
		param.wid = 600;
		param.hei = 100;
		// Text is always generated at size 24 and then scaled. For example, fontSize 16 gives a
		// scale of 16/24, about 0.667.
		float bairitu = fontSize / 24.0f;
		fontSize = 24;
		param.fontSize = (int)fontSize;
		// Masking with Right keeps the horizontal alignment bits. If no case matches, param.align
		// keeps its initial value.
		switch (origin & eOriginIs.Right)
		{
		case eOriginIs.Left:
			param.align = BitmapFont.Renderer.Align.LEFT;
			break;
		case eOriginIs.Right:
			param.align = BitmapFont.Renderer.Align.RIGHT;
			break;
		case eOriginIs.Center:
			param.align = BitmapFont.Renderer.Align.CENTER;
			break;
		}
		// Masking with Bottom keeps the vertical alignment bits in the same way.
		switch (origin & eOriginIs.Bottom)
		{
		case eOriginIs.Top:
			param.verticalAlign = BitmapFont.Renderer.VerticalAlign.TOP;
			break;
		case eOriginIs.Middle:
			param.verticalAlign = BitmapFont.Renderer.VerticalAlign.MIDDLE;
			break;
		case eOriginIs.Bottom:
			param.verticalAlign = BitmapFont.Renderer.VerticalAlign.BOTTOM;
			break;
		}
		param.spaceAdvance = 1.0f;
		param.lineSpacing = 1.0f;
		param.tabSpacing = 4.0f;
		param.letterSpacing = 0.0f;
		param.leftMargin = 0.0f;
		param.rightMargin = 0.0f;

		cTextObj text
		= new cTextObj(param);
		GameObject	go = null;
		
		if ( text != null ) {
			
			// テキスト生成
			go = text.GenerateObj(message, origin);
			
			// ポジションの設定
			if ( go != null )
			{
				go.transform.localScale = new Vector3( bairitu, bairitu, 1.0f );
				// Position and layout scale are applied only when doScale is true.
				if (doScale == true) {
					cLayout.SetPosition(go.transform, layout, pos.x, pos.y, pos.z);
					cLayout.SetScale(go.transform);
				}
		
				go.transform.parent = obj.transform;
				go.name = "TextObj";
			}
			
		}
		return go;
	}
	//---
	private void AddText2( GameObject obj, string mesL, string mesR, Vector3 pos, Rect r, eLayout layout, float fontSize, bool doScale )
	{
		// Writes a two-column row: the left label starts at r.x and the right label ends at r.x +
		// r.width. For example, pos.x 0 and r (50,24,185,24) give x 50 and x 235.
		AddText( obj, mesL, new Vector3( pos.x+r.x, pos.y+r.y, pos.z ),   eLayout.CENTER, eOriginIs.Left , fontSize, doScale );
		AddText( obj, mesR, new Vector3( pos.x+r.x+r.width, pos.y+r.y, pos.z ),   eLayout.CENTER, eOriginIs.Right , fontSize, doScale );
	}
	//---
	private GameObject	MakePlane( Texture tex,Vector3 pos, Vector2 size, eLayout layout, eOriginIs origin, Color color, bool scale )
	{
		// UV index 0 maps the whole texture onto one quad.
		cMissionPlaneObj obj = new cMissionPlaneObj( tex );
		obj.SetupUv( 0 );
		obj.SetColors( color, color, color, color );
		
		GameObject go = obj.GenerateObj( pos, size, origin );
		// The cMissionPlane component is always attached here, which lets Update recolour the fade
		// plane.
		cMissionPlane p = go.AddComponent<cMissionPlane>();
		p.m_Plane = obj;
		
		//--- ポジションの設定
		cLayout.SetPosition(go.transform, layout, pos.x, pos.y, pos.z);
		if (scale == true) {
			cLayout.SetScale(go.transform);
		}
		//--- 親オブジェクトへの登録
		go.transform.parent = this.transform;
		
		return go;
	}
	//---
	private GameObject	MakePlane( Vector3 pos, Vector2 size, eLayout layout, eOriginIs origin, Color color, bool scale )
	{
		return MakePlane( m_PlaneTexture, pos, size, layout, origin, color, scale );
	}

	private void MakeTexture0( ref Texture2D tex, int size )
	{
		// Fills every pixel with opaque white.
		tex = new Texture2D(size,size);
		for ( int y = 0; y < size; y++ )
		{
			for ( int x = 0; x < size; x++ )
			{
				tex.SetPixel(x,y,new Color(1f,1f,1f,1f));
			}
		}
		tex.Apply();
	}
	private void MakeTexture1( ref Texture2D tex, int size )
	{
		tex = new Texture2D(size,size);
		for ( int y = 0; y < size; y++ )
		{
			for ( int x = 0; x < size; x++ )
			{
				// Only the four corner pixels are transparent, which slightly rounds the panel
				// corners when the texture is stretched.
				if ( ( x == 0 && y == 0 ) || ( x == size-1 && y == 0 ) || ( x == 0 && y == size-1 ) || ( x == size-1 && y == size-1 ) ) {
					tex.SetPixel(x,y,new Color(1f,1f,1f,0f));
				} else {
					tex.SetPixel(x,y,new Color(1f,1f,1f,1f));
				}
			}
		}
		tex.Apply();
	}
	/// Unity イベント関数郡

	//---
	private void Awake() 
	{
		//--- プレーンのマテリアル作成
		MakeTexture0( ref m_PlaneTexture,8 );
		MakeTexture1( ref m_PanelTexture,16 );
		//--- フェード用のテクスチャ
		m_FadeTexture = new Texture2D(1,1);
		m_FadeTexture.SetPixel( 0, 0, Color.white );
		m_FadeTexture.Apply();
		//--- 魔法陣のテクスチャ
		if ( m_MateriaTextureSize < 2 ) { m_MateriaTextureSize = 2; }
		float halftex = (float)(m_MateriaTextureSize-1) * 0.5f;
		m_MateriaTexture = new Texture2D(m_MateriaTextureSize,m_MateriaTextureSize);
		for ( int y = 0; y < m_MateriaTextureSize; y++ )
		{
			float fy = (float)y - halftex;
			
			for ( int x = 0; x < m_MateriaTextureSize; x++ )
			{
				float fx = (float)x - halftex;
				
				float distance = Mathf.Sqrt(fx*fx+fy*fy);
				
				// Alpha fades linearly from the centre to the edge. For size 16, halftex is 7.5:
				// pixel (7,7) is about 0.71 from the centre and gets alpha about 0.91, while
				// corner pixel (0,0) is beyond 7.5 and gets 0.
				float alpha = distance/halftex;
				if ( alpha > 1.0f ) { alpha = 1.0f; }
				m_MateriaTexture.SetPixel(x,y,new Color(1f,1f,1f,1f-alpha));
			}
		}
		m_MateriaTexture.Apply();
		//---
		if ( m_MissionTex02 == null ) 
		{
			m_MissionTex02 = cResources.Load("GUI/Mission/MissionTex02") as Texture;
		}

	}

	//---
	private Texture	Capture()
	{
		// Captures the whole screen.
		return Capture(new Rect(0, 0, (float) Screen.width, (float) Screen.height), 0, 0);
	}
	
	//---
	private Texture	Capture(Rect captureZone, int destX, int destY)
	{
		// The texture is enlarged by the destination offset, so ReadPixels can write the zone at
		// (destX, destY) inside it.
		Texture2D tex = new Texture2D(Mathf.RoundToInt(captureZone.width) + destX, Mathf.RoundToInt(captureZone.height) + destY, TextureFormat.RGB24, false);
		tex.ReadPixels(captureZone, destX, destY, false);
		tex.Apply();
		return tex;
	}
	/// Update
	//---
	private void	Update()
	{

		// Nothing advances while the screen fade runs or a tutorial popup is pending, including
		// the slide-in of the start root.
		if ( cScreen.IsFade() == true ) { return; }
		if ( s_UserTestMessage > 0 ) { return; }

		if ( m_StartRootMoved == false ) {
			m_XOfs -= Time.deltaTime * PANEL_IN_SPEED;
			// The offset is clamped at 0, which ends the slide-in and lets the loop stop after the
			// final position is set.
			if ( m_XOfs < 0.0f ){
				m_StartRootMoved = true;
				m_XOfs = 0.0f;
			}
			cLayout.SetPosition(m_StartRoot.transform, eLayout.CENTER, HALF_VS_WIDTH+m_XOfs, HALF_VS_HEIGHT, 0.0f);
		}

		// Timing and the fade plane run only in modes other than category selection, theme
		// selection and mission execution.
		switch(m_Select)
		{
		case eMissionSelectMode.SELECT_MISSION_CATEGORY:
		case eMissionSelectMode.SELECT_MISSION_THEME:
		case eMissionSelectMode.EXEC_MISSION:
			break;
		default:

			//--- 経過時間の設定
			m_LapTime += Time.deltaTime;
			// At most one tick is taken per frame. The remainder carries over, so a long frame is
			// counted late rather than dropped.
			if ( m_LapTime > (1.0f / 30.0f) ) {
				m_LapTime -= (1.0f / 30.0f);
				m_TimeAdd ++;
			}
			if (m_FadeColor1 < m_FadeColor2)
			{
				// With FADE_SPEED1 at 4, fading from 0 to 0.5 takes 0.125 seconds. The value is
				// clamped so it never passes the target.
				m_FadeColor1 += Time.deltaTime * FADE_SPEED1;
				if ( m_FadeColor1 > m_FadeColor2 ) { m_FadeColor1 = m_FadeColor2; }
				Renderer r = (Renderer) m_FadeObj.GetComponent( typeof(Renderer) );
				if ( r != null )
				{
					r.enabled = true;
				}
				cMissionPlane p = m_FadeObj.GetComponent<cMissionPlane>();
				if ( p != null ) {
					Color color = new Color(0f,0f,0f,m_FadeColor1);
					p.SetColor( color, color, color, color );
				}
			}
			else if (m_FadeColor1 > m_FadeColor2)
			{
				m_FadeColor1 -= Time.deltaTime * FADE_SPEED1;
				if ( m_FadeColor1 < m_FadeColor2 ) { m_FadeColor1 = m_FadeColor2; }
				// The renderer is hidden only when the alpha reaches exactly 0, so a nonzero
				// target keeps the plane visible.
				if ( m_FadeColor1 == 0.0f ) {
					Renderer r = (Renderer) m_FadeObj.GetComponent( typeof(Renderer) );
					if ( r != null )
					{
						r.enabled = false;
					}
				}
				cMissionPlane p = m_FadeObj.GetComponent<cMissionPlane>();
				if ( p != null ) {
					Color color = new Color(0f,0f,0f,m_FadeColor1);
					p.SetColor( color, color, color, color );
				}
			}
			break;
		}
	}
	//---
	private void	OnGUI()
	{
		// Uses the same guards as Update and draws nothing after them.
		if ( cScreen.IsFade() == true ) { return; }
		if ( s_UserTestMessage > 0 ) { return; }
	}
	private IEnumerator UserTestMessageSeq()
	{
		// Waits one second before showing the dialog.
		yield return new WaitForSeconds(1.0f);
		string s;
		// Values 1 to 5 select a specific message. Any other positive value shows the default
		// hint.
		switch ( s_UserTestMessage )
		{
		case 1:
			s = "ゲットしたマテリア[<c#FF0000]『ファイア』[>]で魔法が撃てるようになるぞ！\n装備して次のミッションを有利に戦え！";
			break;
		case 2:
			s = "ゲットしたマテリア[<c#00FFFF]『ブリザド』[>]はボムに対して有効だ！\n装備して次のミッションを有利に戦え！";
			break;
		case 3:
			s = "武器を強化すると攻撃力や攻撃回数が上昇したり、\nマテリアを装備できる数が増えるぞ！";
			break;
		case 4:
			s = "次のミッションに登場するボスは手強い！\nボムのレアドロップ素材[<c#FFFF00]『ルーンの秘石』[>]で\n上位武器[<c#FF00FF]『ルーンブレイド』[>]が作れるぞ！";
			break;
		case 5:
			s = "おめでとう！強敵[<c#008000]『ガードスコーピオン』[>]をしとめたキミは\n一人前の[<c#8B008B]『Ｇライダー』[>]だ！\nここからは更なる強敵がキミを待っているぞ！";
			break;
		default:
			s = "ミッションをクリア出来ない時は、装備を見直してみよう！";
			break;
			
		}
		cPopupWindow.showDialog( s );
		// The two-second delay means only a key press or tap made after it can close the dialog.
		yield return new WaitForSeconds(2.0f);
		
		while ( ! Input.anyKeyDown )
			yield return 0;
		
		cSe.PlayOneShot( eSeId.DECIDE );
		
		cPopupWindow.hideDialog();
		// Resetting to 0 releases the early returns in Update and OnGUI.
		s_UserTestMessage = 0;
	}


}
