/*
 * Runs a wind spell that follows the player, attaches a damaging bomb effect to enemies close to
 * it, and pulls nearby enemies toward it for a lifetime set by the spell level. The constructor
 * turns the materia id into a prefab slot, a lifetime and two radii scaled by lane size.
 * EntryDirect spawns the spell at the player and tags it with its own instance id. Each update
 * moves the spell to the player and calls CheckSuction, which runs CheckSuctionOne on the boss (in
 * boss missions) and on every chase enemy. Near the end the effect is stopped, then destroyed, and
 * the owning behaviour's m_Done flag is set.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;

namespace Rebirth1.Chase {

public class cChaseMateria0001010 : cChaseEnemy {

	// くらった敵にくっつくフシュル
	private const string MATERIA_BOMB      = "materia_bomb";
	/// <summary>
	/// Final seconds of the lifetime in which the effect is stopped but the spell still exists and
	/// still pulls.
	/// </summary>
	private const float FADE_TIME          = 1.0f;
	/// <summary>
	/// Value written to an enemy's m_SuctionCount on every frame it is in range and can be pulled.
	/// </summary>
	private const float SUCTION_COUNT      = 0.2f;
	/// <summary>
	/// Enemies whose reduced distance is below this keep their suction count refreshed but get no
	/// new pull direction.
	/// </summary>
	private const float MIN_RADIUS         = 2.0f;
	private const float BOSS_SCALE         = 0.75f;
	private const float SUCTION_SPEED      = 0.5f;
	/// <summary>
	/// Multiplier on both radii, together with the lane size.
	/// </summary>
	private const float WALL_LIMIT         = 2.7f;
	/// <summary>
	/// Although it is named like a constant, the constructor overwrites it with the lane size;
	/// CheckSuctionOne scales x distances by it.
	/// </summary>
	private float BULLET_SCALE_X         = 2.6f;
	private float BULLET_SCALE_Y         = 1.0f;
	/// <summary>
	/// Scales z distances in CheckSuctionOne, so a z gap counts for 0.3 of its length.
	/// </summary>
	private float BULLET_SCALE_Z         = 0.3f;
	/// <summary>
	/// Index into m_BulletOrgs. An id outside the switch in the constructor leaves it at -1.
	/// </summary>
	private int                     m_PrefabIndex      = -1;
	private float                   m_BulletSpeed      = 0.0f;
	private float                   m_AddX             = 0.0f;
	private float                   m_AddY             = 0.0f;
	private float                   m_AddZ             = 0.0f;
	private float                   m_LifeTime         = 3.0f;
	private float                   m_DamageRadius     = 1.0f;  
	private float                   m_SuctionRadius    = 1.0f;
    private cChaseEnemy             m_Target           = null;
    private float                   m_TargetX          = 0.0f;
    private float                   m_TargetY          = 0.0f;
    private float                   m_TargetZ          = 0.0f;
    private float                   m_TargetYOfs       = 0.0f;
    private Rebirth1.GM.cMateriaAction   m_MateriaAction    = null;
	private Rebirth1.Duel.eMateria  m_ID               = Rebirth1.Duel.eMateria.None;
	private float                   m_ScaleX           = 0.0f;
	private float                   m_ScaleZ           = 0.0f;
	private cChaseMateria0001Beh    m_Beh              = null;
	/// <summary>
	/// Reference to the bomb most recently attached. It is reset to null when the child scan finds
	/// no matching bomb on the enemy being checked.
	/// </summary>
	private GameObject              m_BombObj          = null;

	// 初期化
	public cChaseMateria0001010( GameObject obj, Rebirth1.Duel.eMateria id, Rebirth1.GM.cMateriaAction materiaAction, cChaseMateria0001Beh beh )
	: base( obj )
	{
		m_Beh            = beh;
		m_ID             = id;
		m_MateriaAction  = materiaAction;

		m_PrefabIndex = -1;

		// Each group of three ids shares one level. Level 1 has a shorter life and smaller radii,
		// and each later level adds half a second of life.
		switch( m_ID )
		{
		case Rebirth1.Duel.eMateria.Air01:
		case Rebirth1.Duel.eMateria.Air02:
		case Rebirth1.Duel.eMateria.Air03:
			m_PrefabIndex  = 0;
			m_LifeTime     = 3.0f;
			m_DamageRadius = 0.3f;
			m_SuctionRadius  = 0.6f;
			break;
		case Rebirth1.Duel.eMateria.Air01_02:
		case Rebirth1.Duel.eMateria.Air02_02:
		case Rebirth1.Duel.eMateria.Air03_02:
			m_PrefabIndex  = 1;
			m_LifeTime     = 3.5f;
			m_DamageRadius = 0.5f;
			m_SuctionRadius  = 1.0f;
			break;
		case Rebirth1.Duel.eMateria.Air01_03:
		case Rebirth1.Duel.eMateria.Air02_03:
		case Rebirth1.Duel.eMateria.Air03_03:
			m_PrefabIndex  = 2;
			m_LifeTime     = 4.0f;
			m_DamageRadius = 0.5f;
			m_SuctionRadius  = 1.0f;
			break;
		case Rebirth1.Duel.eMateria.Air01_04:
		case Rebirth1.Duel.eMateria.Air02_04:
		case Rebirth1.Duel.eMateria.Air03_04:
			m_PrefabIndex  = 3;
			m_LifeTime     = 4.5f;
			m_DamageRadius = 0.5f;
			m_SuctionRadius  = 1.0f;
			break;
		case Rebirth1.Duel.eMateria.Air01_05:
		case Rebirth1.Duel.eMateria.Air02_05:
		case Rebirth1.Duel.eMateria.Air03_05:
			m_PrefabIndex  = 4;
			m_LifeTime     = 5.0f;
			m_DamageRadius = 0.5f;
			m_SuctionRadius  = 1.0f;
			break;
		}

		preload();

		// The scaling happens after the switch, so the per-level radii above are base values. With
		// a lane size of 1.0, Air01's damage radius becomes 0.3*2.7 = 0.81 and its suction radius
		// 0.6*2.7 = 1.62.
		BULLET_SCALE_X = m_MakeMap.GetLaneSize();
		BULLET_SCALE_Z = 0.3f;

		m_DamageRadius *= WALL_LIMIT * BULLET_SCALE_X;			
		m_SuctionRadius *= WALL_LIMIT * BULLET_SCALE_X;
	}

	/// <summary>
	/// Slots 0 to 4 hold the five level prefabs and slot 5 holds the bomb; all instances share
	/// them.
	/// </summary>
	static	GameObject[] m_BulletOrgs = new GameObject[6];
	public	static void preload()
	{
		// Only slot 0 is tested, so all six slots are loaded together or not at all.
		if( m_BulletOrgs[0] == null )
		{
			m_BulletOrgs[0]    = cResources.Load( "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Air01/Air01_01.prefab", typeof(GameObject) ) as GameObject;
			m_BulletOrgs[1]    = cResources.Load( "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Air01/Air01_02.prefab", typeof(GameObject) ) as GameObject;
			m_BulletOrgs[2]    = cResources.Load( "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Air01/Air01_03.prefab", typeof(GameObject) ) as GameObject;
			m_BulletOrgs[3]    = cResources.Load( "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Air01/Air01_04.prefab", typeof(GameObject) ) as GameObject;
			m_BulletOrgs[4]    = cResources.Load( "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Air01/Air01_05.prefab", typeof(GameObject) ) as GameObject;
			// くらった敵にくっつくフシュル
			m_BulletOrgs[5]    = cResources.Load( "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Air01/Air01_Bomb.prefab", typeof(GameObject) ) as GameObject;
		}
	}
	public static void unload()
	{
		m_BulletOrgs[0] = null;
		m_BulletOrgs[1] = null;
		m_BulletOrgs[2] = null;
		m_BulletOrgs[3] = null;
		m_BulletOrgs[4] = null;

		m_BulletOrgs[5] = null;
	}

	~cChaseMateria0001010()
	{
	}

	//=========================================================================
	public GameObject EntryDirect( Transform parent, float x, float y, float z )
	{
		m_X			= x;
		m_Y 		= y;
		m_Z			= z;

		Transform pl	 = m_MakeMap.GetPlayer().transform;

		// Spawns at the player's current transform; the x, y, z arguments only set the logical
		// position fields.
		m_Object = (GameObject)GameObject.Instantiate( m_BulletOrgs[m_PrefabIndex], pl.position, pl.rotation );
		m_Object.transform.parent = parent;

		// Tags the spell with its own instance id. Bombs get the same id below, so the child scan
		// in CheckSuctionOne can tell whether this spell already marked an enemy.
		mbChaseInstanceID i	= m_Object.AddComponent<mbChaseInstanceID>();
		i.m_InstanceID = m_Object.GetInstanceID();

        SetCollisionSingleHit( true );

  	 	GetObjControl();

		m_ScaleX = m_MakeMap.GetLaneSize();
		m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

		m_State  = cChaseEnemy.eAIState.AI_STATE_APPEAR;
		return m_Object;
	}
	//======================
	private void CheckSuctionOne(cChaseEnemy enemy)
	{
		if( enemy == null )
		{
			return;
		}
		if( enemy.Move2D == null )
		{
			return;
		}

		GameObject chara    = enemy.GetObject();
		if( chara == null )
		{
			return;
		}

		// ボスの場合z座標が固定なので
		bool isBoss = (enemy == m_MakeMap.GetBoss());

		// Both axes are scaled before measuring. The boss's stored z is offset by the map's boss
		// z, because the boss z is fixed.
		float dx = ((m_X) - (enemy.m_X))*BULLET_SCALE_X;
		float ez = enemy.m_Z + (isBoss ? m_MakeMap.GetBossZ() : 0);
		float dz = ((m_Z) - (ez))*BULLET_SCALE_Z;
		float hr = enemy.Collision2DHeight*m_ScaleZ;

		// Shrinks the z gap by the enemy's scaled height, so distance is measured to the enemy's
		// edge. For example, with hr 0.4, dz 1.0 becomes 0.6, and dz 0.2 becomes 0 because it is
		// inside the band.
		if( dz > hr )
		{
			dz -= hr;
		}
		else if( dz < -hr )
		{
			dz += hr;
		}
		else
		{
			dz = 0.0f;
		}
		Vector2		v = new Vector2( dx, dz );
		float d = v.magnitude;

		// 頂点が最低 1 個見えている状態なら範囲内として DEF を
		// 反映することにする
		int numvertex = enemy.CountCollision2D();

		if( numvertex == 0 )
		{
			// もし範囲外にいたら、干渉してこない
			return;
		}

		// Also subtracts the enemy's collision radius, with a floor of 0. For example, |v| = 4 and
		// radius 1 give d = 3.
		d = Mathf.Max( d-enemy.Collision2DRadius, 0.0f );

		// ボスの場合は HP 等がいい加減な値になっているかもしれないので
		// 特別扱いする
		if( d > m_SuctionRadius || (!isBoss && (enemy.CurrentHP==0 || enemy.Disappear)) )
		{
			return;
		}

		// The child scan over the enemy decides: if no bomb of this spell is a child of this
		// enemy, a new one is attached.
		if( d < m_DamageRadius )
		{
			bool isChild = false;
			if( chara != null )
			{
				// 子タグを全てチェックする
				int me = m_Object.GetInstanceID();
				// Only direct children are scanned; a match means this spell's bomb is already
				// attached to this enemy.
				for( int i=0; i<chara.transform.childCount; i++ )
				{
					Transform tf = chara.transform.GetChild(i);
					mbChaseInstanceID			inst = tf.gameObject.GetComponent<mbChaseInstanceID>();
					if( inst != null )
					{
						if( me == inst.m_InstanceID )
						{
							// すでにいる
							isChild = true;
							break;
						}
					}
				}
				if( !isChild )
				{
					// 敵対象の子ではなくなっているので遊びが終わりになる
					// 例外的に m_BombObj を消しておく
					m_BombObj = null;
				}
			}
			if( !isChild )
			{
				// まだパーティクルは出ていないので出す
				Transform me = null;
				// The bomb is placed at the first transform, in hierarchy order, on the enemy hit
				// layer. If there is none, no bomb is made.
				Transform[] all = chara.GetComponentsInChildren<Transform>();
				foreach( Transform tf in all )
				{
					if( tf.gameObject.layer == cMakeMap.LAYER_HIT_ENEMY )
					{
						me = tf;
						break;
					}
				}
				if( me != null )
				{
					// くっつける
					m_BombObj = (GameObject)GameObject.Instantiate( m_BulletOrgs[5], me.transform.position, me.transform.rotation );
					// Parenting to the enemy makes the bomb move with the enemy and gives the next
					// scan something to find, so each spell attaches at most one bomb per enemy.
					m_BombObj.transform.parent = chara.transform;
					m_BombObj.name = MATERIA_BOMB;

					// 吸い込み専用の当たり判定を入れる
					// m_Objectのヒットメソッドの起動元になるスクリプトが入る
					cChaseAttackInfo  info   = m_BombObj.AddComponent<cChaseAttackInfo>();
					info.m_Kind       = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
					info.materiaAct   = m_MateriaAction;
					info.m_MateriaAction  = m_MateriaAction.action1;
					info.m_MateriaAction2 = m_MateriaAction.action2;
					info.m_Element    = m_MateriaAction.element;
					info.m_Attack     = m_MateriaAction.attack;
					info.m_NoHit      = false;
					info.m_ID	      = m_ID;

					mbChaseInstanceID			i = m_BombObj.AddComponent<mbChaseInstanceID>();
					i.m_InstanceID = m_Object.GetInstanceID();
				}
			}
		}
		if( enemy.m_DefenceParam != null )
		{
			// Enemies that absorb the None element are never pulled, though they can
			// still receive a bomb.
			GameEnum.ElementAttribute element = enemy.m_DefenceParam.elementAtr[(int)GameEnum.Element.None];

			if( element==GameEnum.ElementAttribute.Absorption )
			{
				// 吸い込み無効
				return;
			}
		}
		// ボスは吸い込んでこないのでチェック省略
		if( isBoss || enemy.SuctionCancel )
		{
			return;
		}
		if( d < MIN_RADIUS )
		{
			enemy.m_SuctionCount = SUCTION_COUNT;
		}
		else if( enemy.m_SuctionCount > 0.0f )
		{
			// The offset v points from the enemy toward the spell and is divided by the reduced
			// distance d, not by |v|. With |v| = 4 and d = 3, the pull is 0.5*4/3 ≈ 0.67 along
			// that direction. Since d is at least MIN_RADIUS here, the division never divides by
			// zero.
			Vector2			n = v *( 1.0f/d );

			enemy.Move2D.SetSuction( n.x*SUCTION_SPEED, n.y*SUCTION_SPEED );

			enemy.m_SuctionCount = SUCTION_COUNT;
		}
		else
		{
			// On first contact, when the count is not above zero, suction is only switched on with
			// a zero pull; a directed pull starts on a later frame once the count is positive.
			enemy.Move2D.m_Suction = true;
			enemy.Move2D.SetSuction( 0.0f, 0.0f );

			enemy.m_SuctionCount = SUCTION_COUNT;
		}
	}
	private void CheckSuction()
	{
		// The boss is checked only in boss missions, before the regular list.
		if( cMakeMap.m_MissionGoal == Rebirth1.GM.eMissionGoal.BOSS )
		{
			CheckSuctionOne( m_MakeMap.GetBoss() );
		}
		ArrayList		enemies = m_MakeMap.ChaseEnemies;
		for( int i=0; i<enemies.Count; ++i )
		{
			// Entries that are not cChaseEnemy become null through the cast and are skipped by the
			// null guard in CheckSuctionOne.
			CheckSuctionOne( enemies[i] as cChaseEnemy );
		}
	}
	//======================
	public override void UpdateEnemy( float px, float pz )
	{
		float dt         = Time.deltaTime;
		bool  collisionOff = false;

		switch( m_State )
		{
		case cChaseEnemy.eAIState.AI_STATE_APPEAR:
			{
				m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL1;

				// The total timer includes the fade. For example, Air01 gets 3.0 + 1.0 = 4.0
				// seconds.
				avs = m_LifeTime+FADE_TIME;
			}
			break;
		case cChaseEnemy.eAIState.AI_STATE_ACCEL1:
			{
				collisionOff = CheckCollisionOff();

				// The spell follows the player every frame before suction is checked, so all
				// distances are measured from the player's current spot.
				m_X = px;
				m_Z = m_MakeMap.GetPlayerZ();

				CheckSuction();
				
				if( avs > 0.0f )
				{
					float lt = avs;
					avs -= dt;
					// True on exactly one frame, the frame when the timer crosses FADE_TIME. For
					// Air01 that happens about 3 seconds in.
					if( lt >= FADE_TIME && avs < FADE_TIME )
					{
						EffStop();
					}
				}

				if( avs <= 0.0f )
				{
					avs = 0.0f;

					UnityEngine.Object.Destroy( m_Object );
					m_Object     = null;
					m_ObjControl = null;

					m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
					// Tells the owning behaviour that the spell has finished.
					m_Beh.m_Done = true;
				}
			}
			break;
		}
	}
};

}
