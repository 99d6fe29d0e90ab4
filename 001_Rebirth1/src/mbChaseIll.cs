#define TARGET_COLOR_FADE
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Chase;
using Sys = Rebirth1.Sys;
using GM = Rebirth1.GM;

//--------------------------------------------------------------
// 状態異常
//--------------------------------------------------------------
public class mbChaseIll : MonoBehaviour
{
    //--------------------------------------------------------------
    // 定数
    //--------------------------------------------------------------
    private const float		BARRIER_MIN_LIFE = 1.0f;	// 耐久値の最低値

    public const  float		ILL_STOPPER      = 0.01f;	// ダメージタイマー終了確定数
    public const  int		FIRST_ICON_SLOT  = 4;		// アイコンパネルの1行目に表示出来る数

    // 状態異常情報の種類
    public const int		ILL_TIME     = 0;			// 持続時間
    public const int		ILL_INTERVAL = 1;			// ダメージ間隔
    public const int		ILL_DAMAGE   = 2;			// 毎回のダメージ
    public const int		ILL_INTERNAL = 3;			// 内部タイマー的なもの
    public const int		ILL_MAXTIME  = 4;			// 最大持続時間
    public const int		ILL_MAXNUM   = 5;			// 情報数

    public const int		SD_NONE      = 0;			// なし
    public const int		SD_FIRE      = 1;			// 炎
    public const int		SD_THUNDER   = 2;			// 雷
    public const int		SD_FREEZE    = 3;			// 氷結
    public const int		SD_WATER     = 4;			// 流水
    public const int		SD_AIR       = 5;			// 風
    public const int		SD_EARTH     = 6;			// 土
    public const int		SD_GRAVITY   = 7;			// 重力
    public const int		SD_POISON    = 8;			// 毒
    public const int		SD_ABSORB    = 9;			// 吸収
    public const int		SD_PARALIZE  = 10;			// 麻痺
    public const int		SD_ANGRY     = 11;			// 怒り
    public const int		SD_SAD       = 12;			// 悲しみ
    public const int		SD_SILENCE   = 13;			// 沈黙
    public const int		SD_DARKNESS  = 14;			// 暗闇
    public const int		SD_MINIMUM   = 15;			// 最弱
    public const int		SD_MAX_NUM   = 16;			// 状態異常最大数

    public const int		ILL_COLOR_MAX=	1;			// 異常色としていれられるサイズ
    public const float		ILL_FADE_TIME=  0.4f;		// エフェクト消去が始まるタイム
    public const float		ILL_COLOR_FADE=	0.25f;		// カラーのフェード時間


    // バフの種類
    public const int		BUFF_MAX_NUM = 2;			// バフの最大数

    //--------------------------------------------------------------
    // 共通メンバ(インスペクタで設定)
    //--------------------------------------------------------------
    public cMakeMap			m_MakeMap;
    public cChasePlayer		m_Player;					// プレイヤーオブジェクトの参照先
    public Rebirth1.Chase.cChaseEnemy	m_Enemy;		// エネミー(敵キャラ)オブジェクトの参照先
    public bool				m_IsBoss;					// ボスフラグ

    //--------------------------------------------------------------
    // スタティックメンバ
    //--------------------------------------------------------------
    private static GameObject[] m_AilmentsOrg = null;	// プレイヤー状態異常エフェクトの原本
    private static GameObject[][] m_EAilmentsOrg = null;	// エネミー状態異常エフェクトの原本(3サイズ)

    //--------------------------------------------------------------
    // パブリックメンバ
    //--------------------------------------------------------------
    
    // 状態異常情報
     public float[][]		m_IllParams = null;			// 状態異常情報のテーブルへの参照
	 public float[]			m_IllTime = new float[ SD_MAX_NUM ];	// 状態異常時間の表示用情報
    
    public void SetIllTime( int id, float value ) { if( m_IllParams[ 0 ][ id ] < value ) m_DebuffDirty = true; m_IllParams[ 0 ][ id ] = value; m_IllParams[ ILL_MAXTIME ][ id ] = value; }
    public float GetIllTime( int id ) { return m_IllParams[ 0 ][ id ]; }
    public void SetIllInterval( int sdIdx, float value ) { m_IllParams[ 1 ][ sdIdx ] = value; }
    public void SetIllDamage( int sdIdx, float value ) { m_IllParams[ 2 ][ sdIdx ] = value; }
    public float GetIllDamage( int sdIdx ) { return m_IllParams[ 2 ][ sdIdx ]; }

    public float PoisonCount		{ get { return m_IllParams[ 0 ][ SD_POISON   ]; } }
    public float ParalyzeCount		{ get { return m_IllParams[ 0 ][ SD_PARALIZE ]; } }

    public float AngryCount			{ get { return m_IllParams[ 0 ][ SD_ANGRY    ]; } }
    public float AngryDamage		{ get { return m_IllParams[ 1 ][ SD_ANGRY    ];  } set { m_IllParams[ 1 ][ SD_ANGRY    ] = value; } }
    public float AngryEnergy		{ get { return m_IllParams[ 2 ][ SD_ANGRY    ];  } set { m_IllParams[ 2 ][ SD_ANGRY    ] = value; } }
    public float SadCount			{ get { return m_IllParams[ 0 ][ SD_SAD      ]; } }
    public float SadDamage			{ get { return m_IllParams[ 1 ][ SD_SAD      ];  } set { m_IllParams[ 1 ][ SD_SAD      ] = value; } }
    public float SadEnergy			{ get { return m_IllParams[ 2 ][ SD_SAD      ];  } set { m_IllParams[ 2 ][ SD_SAD      ] = value; } }

    public float SilenceCount		{ get { return m_IllParams[ 0 ][ SD_SILENCE  ]; } }

    public float DarknessCount		{ get { return m_IllParams[ 0 ][ SD_DARKNESS ]; } }
    public float DarknessRate		{ get { return m_IllParams[ 1 ][ SD_DARKNESS ];  } set { m_IllParams[ 1 ][ SD_DARKNESS ] = value; } }

    public float MinimumCount		{ get { return m_IllParams[ 0 ][ SD_MINIMUM  ]; } }
    public float MinimumAttack		{ get { return m_IllParams[ 1 ][ SD_MINIMUM  ]; } set { m_IllParams[ 1 ][ SD_MINIMUM  ] = value; } }
    public float MinimumDefense		{ get { return m_IllParams[ 2 ][ SD_MINIMUM  ]; } set { m_IllParams[ 2 ][ SD_MINIMUM  ] = value; } }


	//--------------------------------------------------------------
	// Variables and Accessors
	//--------------------------------------------------------------

	private static bool			m_Loaded = false;

	// Debuff icon
	private GameObject[]		m_AilmentsObj = null;				// 状態異常エフェクトの実体
	private Rebirth1.Chase.cDebuffIconPanel[]
								m_DebuffIcon = null;				// デバフアイコンオブジェクトへの参照
	private List<int>			m_IllSlot;							// 表示中のデバフアイコンの並び
	private bool				m_DebuffDirty = false;

	// for ILL
	public float				m_IllColorRate = 0f;				// 異常エフェクトの表示率
#if TARGET_COLOR_FADE
	private IEnumerator			m_IllCoroutine = null;
	public GameObject[]			m_MeshObjects = null;

	//--------------------------------------------------------------
	// Messages
	//--------------------------------------------------------------

	//--------------------------------
	// コルーチンでの色変更
	//--------------------------------
	private IEnumerator IllColorAction()
	{
		m_ForceEnd = false;

		// キャッシュの作成
		Renderer[]		meshRenderes = new Renderer[ m_MeshObjects.Length ];
		for( int i = 0; i < m_MeshObjects.Length; i++ )
		{
			if( m_MeshObjects[i] )
			{
				meshRenderes[i] = m_MeshObjects[i].GetComponent<Renderer>();
			}
			else
			{
				meshRenderes[i] = null;
			}
		}
		Color[][]		colors = new Color[ meshRenderes.Length ][];

		Color[]			colorTbl = new Color[ ILL_COLOR_MAX ];
		int				colorNum = 0;

		// 標準カラー取得 
		for( int i = 0; i < meshRenderes.Length; i++ )
		{
			Renderer		mr = meshRenderes[ i ];
			if( mr == null )
			{
				continue;
			}
			colors[i] = new Color[ mr.materials.Length ];
			for( int j = 0; j < mr.materials.Length; j++ )
			{
				Material mat = mr.materials[j];
				if( mat.HasProperty( "_Color" ) )
				{
					colors[ i ][ j ] = mat.GetColor( "_Color" );
				}
			}
		}
		float			rate = 0f;
		var				ease = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );

		int				round = 0;
		while( true )
		{
			colorNum = 0;
			if( PoisonCount > 0f )
			{
				colorTbl[ colorNum ] = Color.magenta;
				colorNum++;
			}

			if( colorNum == 0 || m_ForceEnd )
			{
				break;
			}

			for( int colorIdx = 0; colorIdx < colorNum; colorIdx++ )
			{
				Color		c1 = colorTbl[ colorIdx ];

				for( float time1 = ILL_COLOR_FADE * 2f; time1 > 0f; )
				{
					yield return 0;
					time1 -= Time.deltaTime;

					if( time1 < 0f || m_ForceEnd )
					{
						time1     = 0f;
						rate      = 0f;
						m_IllColorRate = 0f;
					}
					else
					{
						rate = ( time1 >= ILL_COLOR_FADE ) ? ( ILL_COLOR_FADE * 2f - time1 ) / ILL_COLOR_FADE: time1 / ILL_COLOR_FADE;
						rate = ease( 0f, 1f, rate, 1f );
						m_IllColorRate  = rate;
					}

					for( int i = 0; i < meshRenderes.Length; i++ )
					{
						Renderer		mr = meshRenderes[ i ];
						if( mr == null )
						{
							continue;
						}
						for( int j = 0; j < mr.materials.Length; j++ )
						{
							Material mat = mr.materials[j];
							if( mat.HasProperty( "_Color" ) )
							{
								mat.SetColor( "_Color", Color.Lerp( colors[ i ][ j ], c1, rate ) );
							}
						}
					}
				}
			}
			round++;
		}
		colorTbl = null;
		colors = null;

		m_IllCoroutine = null;
		yield return 0;
	}
#endif

	//--------------------------------
	// エフェクトパネルの更新
	//--------------------------------
	private void UpdateDebuffIcon()
	{
		// 校正
		int			num = m_IllSlot.Count;
		if( 0 == num ) return;
		
		float		y = 486f;
		float		z = -100f;
		float		w = 64f;
		float		yAdd = -70f;
		Sys.eLayout	eL = Sys.eLayout.CENTER;

		int			doneNum = 0;

		// 2行表示
		for( int line = 0; line < 2; line++ )
		{
			if( line == 0 )
			{
				if( num >= FIRST_ICON_SLOT )
				{
					// 1行目は4個
					num = FIRST_ICON_SLOT;
				}
			}
			else
			{
				num = m_IllSlot.Count;
				if( num >= FIRST_ICON_SLOT )
				{
					// 2行目は残りもの
					num -= FIRST_ICON_SLOT;
				}
				else
				{
					break;
				}
			}

			float		x = 426f - ( w * ( num - 1 ) ) * 0.5f;
			for( int i = 0; i < num; i++ )
			{
				int		realIdx = m_IllSlot[ i + doneNum ];
				Sys.cLayout.SetPosition( m_DebuffIcon[ realIdx ].obj.transform, eL, x, y, z );
				x += w;
			}

			doneNum += num;
			y += yAdd;
		}
	}

	//--------------------------------
	// バフアイコンパネルの更新
	//--------------------------------
	private void UpdateBuffIcon()
	{
	}

	private bool			m_ForceEnd = false;

	private void UpdateDebuffDelta( float deltaTime )
	{
		bool			fromNewPrefab = false;
		bool			addedIll = false;

		if( m_AilmentsOrg == null )	return;

		for( int i = 0; i < SD_MAX_NUM; i++ )
		{
			m_IllTime[ i ] = m_IllParams[ 0 ][ i ];

			if( m_AilmentsOrg[ i ] == null )	continue;

			// 状態異常時間を計算する
			float		ailTimer = m_IllParams[ 0 ][ i ];

			if( ailTimer == 0f )	continue;	// 無効なのでスキップ

			addedIll = false;

			if( m_IllParams[ ILL_INTERNAL ][ i ] == 0f && ailTimer > 0f )
			{
				// 今回からオン
				addedIll = true;
			}
			else
			if( m_AilmentsObj[ i ] == null )
			{
				// エフェクト出してなかったのでオン
				addedIll = true;
			}
			else
			{
				// 持続時間を減らす
				float		befTime = ailTimer;

				ailTimer -= deltaTime;

				// エフェクトを一度に止める
				if( befTime > ILL_FADE_TIME && ailTimer <= ILL_FADE_TIME )
				{
					// ILL_FADE_TIMEで止められるように全部エフェクトに指令
					Eff_EnemyEffFade[]	ees = m_AilmentsObj[ i ].GetComponentsInChildren<Eff_EnemyEffFade>();
					foreach( Eff_EnemyEffFade ee in ees )
					{
						ee.m_EffStop = true;
					}
				}


				if( ailTimer <= 0f )
				{
					m_IllParams[ ILL_INTERNAL ][ i ] = 0f;
					m_IllParams[ ILL_TIME     ][ i ] = 0f;
					Destroy( m_AilmentsObj[ i ] );
					m_AilmentsObj[ i ] = null;

					if( m_Player != null && m_DebuffIcon[ i ] != null )
					{
						Destroy( m_DebuffIcon[ i ].obj );
						m_DebuffIcon[ i ] = null;
						m_IllSlot.Remove( i );
						UpdateDebuffIcon();
					}
				}
				else
				{
					// 持続時間設定
					m_IllParams[ ILL_TIME ][ i ] = ailTimer;

					if( i >= SD_PARALIZE )	continue;

					// 痺れにはダメージタイマーがない
					// ダメージタイマーが起動中なら処理
					float		durTime = m_IllParams[ ILL_INTERNAL ][ i ];

					if( durTime > ILL_STOPPER )
					{
						durTime -= deltaTime;
						if( durTime <= ILL_STOPPER )
						{
							// 最終時間なのでダメージ
							if( m_Player != null )
							{
								// プレイヤーだよ！
								if( !m_MakeMap.PlayerInvincible )
								{
									cChaseSe.PlaySlot( m_MakeMap.GetAC( cMakeMap.eACID.SE_SYS_DEBUFF_DAMAGE ), false );
									m_Player.DirectReducePlayerHP( (long)m_IllParams[ ILL_DAMAGE ][ i ], 1f );
								}
							}
							else
							if( m_AilmentsObj[ i ] != null )
							{
								GameObject	obj = m_Enemy.GetControlObject();
								cChaseSe.PlayAtObj( obj, m_MakeMap.GetAC( cMakeMap.eACID.SE_SYS_DEBUFF_DAMAGE_E ), false, false );
								m_Enemy.AddIllAttack( m_AilmentsObj[ i ], i );
							}
							// ダメージ発生！
							m_IllParams[ ILL_INTERNAL ][ i ] = Mathf.Max( m_IllParams[ ILL_INTERVAL ][ i ], ILL_STOPPER );
						}
						else
						{
							// ダメージ間隔設定
							m_IllParams[ ILL_INTERNAL ][ i ] = durTime;
						}
					}
				}
			}

			// 新しいエフェクトを出す
			if( addedIll )
			{
				if( m_Player != null )
				{
					// プレイヤーだよ！
					fromNewPrefab = true;

					GameObject		control = m_Player.GetPlayerControl();
					GameObject		hips    = m_Player.GetPlayerHips();

					m_AilmentsObj[ i ] = Instantiate( m_AilmentsOrg[ i ], Vector3.zero, Quaternion.identity ) as GameObject;
					m_AilmentsObj[ i ].transform.parent        = control.transform;
					m_AilmentsObj[ i ].transform.position      = hips.transform.position;
					m_AilmentsObj[ i ].transform.localRotation = Quaternion.identity;
					m_AilmentsObj[ i ].transform.localScale    = Vector3.one;

					// エフェクトに影
					cChaseShadow	shadow = m_AilmentsObj[ i ].AddComponent<cChaseShadow>();
					shadow.m_ReferBase  = control;
					shadow.m_ReferObject= hips;
					shadow.m_PosReferObject = hips;
					shadow.m_LockPosX = false;
					shadow.m_LockPosY = false;
					shadow.m_LockPosZ = false;
					m_IllParams[ ILL_INTERNAL ][ i ]      = Mathf.Max( m_IllParams[ ILL_INTERVAL ][ i ], ILL_STOPPER );

					// アイコン追加
					// パーセンテージ指定の為に、初期状態異常時間を渡す必要があるので注意する事。
					if( m_IllParams[ ILL_TIME ][ i ] == m_IllParams[ ILL_MAXTIME ][ i ] )
					{
						// デバフ出た時だけ出す。ドットで給付時はSEしない
						cChaseSe.PlaySlot( m_MakeMap.GetAC( cMakeMap.eACID.SE_SYS_DEBUFF_ICON ), false );
					}
					m_DebuffIcon[ i ]	= new cDebuffIconPanel( i, m_IllParams[ ILL_TIME ][ i ], m_IllParams[ ILL_MAXTIME ][ i ], m_MakeMap.GetCameraGUI3D() );
					Sys.cGUIRoot.Add( m_DebuffIcon[ i ].obj );


					int		c = m_IllSlot.Count;
					m_IllSlot.Add( i );
					if( c > 0 )
					{
						UpdateDebuffIcon();
					}

					if( i == SD_POISON && m_IllCoroutine == null && m_MeshObjects != null )
					{
						m_IllCoroutine = IllColorAction();
						StartCoroutine( m_IllCoroutine );
					}
				}
				else
				if( m_Enemy != null )
				{
					// エネミーだよ！
					fromNewPrefab = true;

					GameObject		control = m_Enemy.GetControlObject();

					// サイズによってテーブルをかえる
					int				sizeIdx = m_Enemy.IllSize;
					m_AilmentsObj[ i ] = Instantiate( m_EAilmentsOrg[ sizeIdx ][ i ], Vector3.zero, Quaternion.identity ) as GameObject;
					m_AilmentsObj[ i ].transform.parent        = control.transform;
					m_AilmentsObj[ i ].transform.position      = control.transform.position;
					m_AilmentsObj[ i ].transform.localRotation = Quaternion.identity;
					m_AilmentsObj[ i ].transform.localScale    = Vector3.one;

					m_IllParams[ ILL_INTERNAL ][ i ]      = Mathf.Max( m_IllParams[ ILL_INTERVAL ][ i ], ILL_STOPPER );

					if( i == SD_POISON && m_IllCoroutine == null && m_MeshObjects != null )
					{
						m_IllCoroutine = IllColorAction();
						StartCoroutine( m_IllCoroutine );
					}
				}
			}
		}

		// プレイヤーならアイコン更新
		if( m_Player != null )
		{
			if( m_DebuffDirty )
			{
				int		icons = 0;
				for( int i = 0; i < SD_MAX_NUM; i++ )
				{
					if( m_DebuffIcon[ i ] == null )	continue;

					if( m_AilmentsObj[ i ] != null ) icons++;
					m_DebuffIcon[ i ].timer    = m_IllParams[ ILL_TIME ][ i ];
					m_DebuffIcon[ i ].timerMax = m_IllParams[ ILL_TIME ][ i ];
				}
				if( icons > 0 && !fromNewPrefab )
				{
					// デバフ出た時だけ出す。ドットで給付時はSEしない
					cChaseSe.PlaySlot( m_MakeMap.GetAC( cMakeMap.eACID.SE_SYS_DEBUFF_ICON ), false );
				}
				m_DebuffDirty = false;
			}
		}
	}

	void Update()
	{
		UpdateDebuffDelta( Time.deltaTime );
	}

	public void SetEnd()
	{
		bool		fromNewPrefab = false;
		bool		addedIll = false;

		if( m_AilmentsOrg == null )	return;

		float		deltaTime = Time.deltaTime;

		for( int i = 0; i < SD_MAX_NUM; i++ )
		{
			if( m_AilmentsOrg[ i ] == null )	continue;

			float		ailTimer = m_IllParams[ ILL_TIME     ][ i ];

			if( ailTimer == 0f )	continue;	// 無効なのでスキップ

			// 持続時間
			m_IllParams[ ILL_TIME     ][ i ]      = deltaTime * 0.5f;
		}

		m_ForceEnd = true;
		UpdateDebuffDelta( deltaTime );
	}

	public void ResetIll()
	{
		for( int i = 0; i < SD_MAX_NUM; i++ )
		{
			for( int j = 0; j < ILL_MAXNUM; j++ )
			{
				m_IllParams[ j ][ i ] = 0f;
			}
		}
	}

	public static void preload()
	{
		if( m_Loaded )	return;

		const string path      = "Assets/ABResources/Chase/Effect/Player/Ailments/";
		const string epath     = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Ailments_00/";
		string[]	names      = {	"Eff_Ailments_Poison_00"   , "Eff_Ailments_Firing_00" , "Eff_Ailments_Poison_00" , "Eff_Ailments_Frostbite_00" , "Eff_Ailments_Poison_00" , "Eff_Ailments_Poison_00" ,
									"Eff_Ailments_Poison_00" , "Eff_Ailments_Poison_00"		 , "Eff_Ailments_Poison_00" , "Eff_Ailments_Poison_00"        , "Eff_Ailments_Paralyze_00","Eff_Ailments_Paralyze_00" ,
									"Eff_Ailments_Paralyze_00","Eff_Ailments_Paralyze_00"	 , "Eff_Ailments_Darkness_00","Eff_Ailments_Paralyze_00" };
		string[]	eNames     = {	"Eff_EnemyAilments_Poison_{0}_00"   , "Eff_EnemyAilments_Poison_{0}_00" , "Eff_EnemyAilments_Poison_{0}_00" , "Eff_EnemyAilments_Poison_{0}_00" , "Eff_EnemyAilments_Poison_{0}_00" , "Eff_EnemyAilments_Poison_{0}_00" ,
									"Eff_EnemyAilments_Poison_{0}_00" , "Eff_EnemyAilments_Poison_{0}_00" , "Eff_EnemyAilments_Poison_{0}_00" , "Eff_EnemyAilments_Poison_{0}_00" , "Eff_EnemyAilments_Paralyze_{0}_00","Eff_EnemyAilments_Poison_{0}_00" ,
									"Eff_EnemyAilments_Poison_{0}_00","Eff_EnemyAilments_Poison_{0}_00", "Eff_EnemyAilments_Poison_{0}_00","Eff_EnemyAilments_Poison_{0}_00" };
		string[]	sizeChar   = {	"S", "M", "L" };

		m_AilmentsOrg      = new GameObject[ SD_MAX_NUM ];
		for( int i = 0; i < SD_MAX_NUM; i++ )
		{
			m_AilmentsOrg[ i ] = Sys.cResources.Load( path + names[ i ] + ".prefab", typeof( GameObject ) ) as GameObject;
		}

		m_EAilmentsOrg = new GameObject[ 3 ][];
		for( int i = 0; i < 3; i++ )
		{
			m_EAilmentsOrg[ i ] = new GameObject[ SD_MAX_NUM ];
			for( int j = 0; j < SD_MAX_NUM; j++ )
			{
				m_EAilmentsOrg[ i ][ j ] = Sys.cResources.Load( epath + string.Format( eNames[ j ], sizeChar[ i ] ) + ".prefab", typeof( GameObject ) ) as GameObject;
			}
		}
		cChaseMark.preload();
		m_Loaded = true;
	}
	public static void unload()
	{
		m_AilmentsOrg = null;
		m_EAilmentsOrg = null;

		cChaseMark.unload();

		m_Loaded = false;
	}
	public static mbChaseIll AddIll( Rebirth1.Chase.cChaseEnemy enemy )
	{
		GameObject		obj = enemy.GetObject();
		if( obj == null ) return null;

		GameObject		root = cMakeMap.MapRoot;
		cMakeMap		mm = null;
		bool			thisIsBoss = false;
		long			hp = enemy.CurrentHP;

		if( root != null )
		{
			mm = root.GetComponentInChildren<cMakeMap>();
			if(	cMakeMap.m_MissionGoal == GM.eMissionGoal.BOSS &&
				mm.GetBoss() == enemy )
			{
				// ボス情報強制更新
				hp         = GM.cBattleParam.instance.enemy.hp;
				thisIsBoss = true;
			}
		}

		int				cHP = ( int )hp;
		if( hp == 0 ) return null;

		// アタッチ
		mbChaseIll		c = obj.GetComponent<mbChaseIll>();
		if( c != null )	return c;

		c = obj.AddComponent<mbChaseIll>();
		if( c != null )
		{
			c.m_Enemy   = enemy;

			if( thisIsBoss )
			{
				// ボスの状態異常情報を格納する
				c.m_IllParams = cMakeMap.m_BossIllParams;
				c.m_IsBoss = true;
			}

			// Illパラメータ生成
			if( c.m_IllParams == null )
			{
				// 共通エネミー情報生成
				c.m_IllParams = new float[ ILL_MAXNUM ][];
				for( int i = 0; i < ILL_MAXNUM; i++ )
				{
					c.m_IllParams[ i ]    = new float[ SD_MAX_NUM ];
				}
				c.ResetIll();
			}
		}
		return c;
	}
	void Start()
	{
		GameObject		root = cMakeMap.MapRoot;
		if( root != null )
		{
			m_MakeMap = root.GetComponentInChildren<cMakeMap>();
		}

		m_AilmentsObj      = new GameObject[ SD_MAX_NUM ];
		for( int i = 0; i < SD_MAX_NUM; i++ )
		{
			m_AilmentsObj[ i ] = null;
		}

		GameObject		setControl = null;
		if( m_Player != null )
		{
			setControl = m_Player.GetPlayerControl();

			m_DebuffIcon       = new cDebuffIconPanel[ SD_MAX_NUM ];
			for( int i = 0; i < SD_MAX_NUM; i++ )
			{
				m_DebuffIcon[ i ] = null;
			}
		}
		else
		if( m_Enemy != null )
		{
			setControl = m_Enemy.GetObject();
		}
#if TARGET_COLOR_FADE
		if( setControl )
		{
			MeshRenderer[]			meshRenderes = setControl.GetComponentsInChildren<MeshRenderer>();
			SkinnedMeshRenderer[]	skinedMeshRenderes = setControl.GetComponentsInChildren<SkinnedMeshRenderer>();

			m_MeshObjects = new GameObject[ meshRenderes.Length + skinedMeshRenderes.Length ];

			for( int i = 0; i < meshRenderes.Length; i++ )
			{
				m_MeshObjects[ i ] = meshRenderes[ i ].gameObject;
			}
			for( int i = 0; i < skinedMeshRenderes.Length; i++ )
			{
				m_MeshObjects[ meshRenderes.Length + i ] = skinedMeshRenderes[ i ].gameObject;
			}
		}
#endif

		m_IllSlot			= new List<int>();
	}

     // オブジェクトから親をたどってmbChaseIllを取得する
	public static   mbChaseIll  GetFromParent( GameObject obj )
	{
		if( obj == null ) return null;

		GameObject		root = cMakeMap.MapRoot;
		cMakeMap		mm   = null;
		if( root != null )
		{
			mm = root.GetComponentInChildren<cMakeMap>();
		}
		if( mm == null )	return null;

		Transform		mmc    = mm.transform;
		Transform		test   = obj.transform;

		while( test != null && test != mmc )
		{
			mbChaseIll	c = test.gameObject.GetComponent<mbChaseIll>();
			if( c != null )
			{
				return c;
			}
			test = test.parent;
		}
		return null;
	}
}
