/*
 * Groups chase enemies into flocks by id in a static list that every instance shares, and moves
 * each member with flocking terms. Each Update stores the member's position in an 8-slot ring
 * buffer to estimate velocity. The leader then recomputes the flock centre and copies it to every
 * member. Awake members with a full buffer add separation, alignment, cohesion, shared force and
 * rotation force to that velocity and move their collision transform. AddFlock must run before
 * Update so that m_Enemy and the list entry exist. OnDestroy removes the member and passes
 * leadership on.
 */
using UnityEngine;
using System;
using System.Collections;
using Rebirth1.Chase;

[Serializable]
public class cChaseFlock
{
	public int			id;
	/// <summary>
	/// Holds the mbChaseFlock members. Index 0 is the member that becomes leader when the current
	/// leader leaves.
	/// </summary>
	public ArrayList	flock;
}


public class mbChaseFlock : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every instance. An entry is removed only when its last member
	/// leaves.
	/// </summary>
	static ArrayList m_FlockList = null;
	
	public void		SetParam( float separation, float alignment, float cohesion)
	{ FLOCK_SEPARATION_VAL = separation; FLOCK_ALIGNMENT_VAL = alignment; FLOCK_COHESION_VAL = cohesion; }
	
	const int		MAX_ID		= 8;
	/// <summary>
	/// Size of the position and time ring buffers used to estimate velocity.
	/// </summary>
	const int		HISTORY_NUM = 8;
	const int		EMPTY_ID	= 0;
	
	public	int				m_FlockId;
	public	Vector3			m_FlockCenter = Vector3.zero;
	public	Vector3			m_Velocity = Vector3.zero;
	public	Vector3			m_Force = Vector3.zero;
	public	Vector3			m_RotForce = Vector3.zero;
	public	bool			m_Sleep;
	public	Vector3			m_Separation = Vector3.zero;
	public	Vector3			m_Alignment = Vector3.zero;
	public	Vector3			m_Cohesion = Vector3.zero;
	
	
	/// <summary>
	/// Next slot to write. m_full turns true after the first wrap and stays true until the member
	/// wakes from sleep.
	/// </summary>
	int             m_History;
	bool          	m_full;
	
	public	cChaseEnemy		m_Enemy;
	public	bool			m_IsLeader;
	public	Vector3[]		m_Pos;
	public	float[]			m_DeltaTime;
	public	cMakeMap		m_MakeMap;
	public	bool			m_Nearest;
	
	
	float FLOCK_SEPARATION_VAL	= 0.01f;
	float FLOCK_ALIGNMENT_VAL	=  3.0f;
	float FLOCK_COHESION_VAL	=  0.125f;
	
	float m_ScaleX;
	float m_ScaleZ;
	
	public	bool	Nearest{ get { return m_Nearest; } }
	public	bool	Sleep
	{
		get	{ return m_Sleep; }
		set 
		{
			bool is_Sleep = m_Sleep;
			m_Sleep = value;
			// Waking resets the history, so velocity is rebuilt from fresh samples rather than
			// from positions recorded before sleep.
			if( m_Sleep==false && is_Sleep == true )
			{ m_History=0; m_full=false; }
		}
	}
	
	Vector3 GetPos()
	{ return m_Enemy.Collision2D.transform.position; }
	
	
	/// <summary>
	/// GetFlockIndex.
	/// </summary>
	/// <returns>The flock index.</returns>
	public int GetFlockIndex()
	{
		// Linear search by id. It returns -1 when the list is missing or no flock has this id.
		if( m_FlockList == null )
			return -1;
		for( int i = 0; i < m_FlockList.Count; i++ ) {
			cChaseFlock	flockData = m_FlockList[i] as cChaseFlock;
			if( flockData.id == m_FlockId )
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Adds the flock.
	/// </summary>
	/// <returns>The flock.</returns>
	/// <param name="enemy">Enemy.</param>
	/// <param name="id">Identifier.</param>
	public void AddFlock(cChaseEnemy enemy, int id )
	{
		m_FlockId = id;
		m_Enemy   = enemy;
		if( m_FlockList == null )
		{
			m_FlockList = new ArrayList();
		}
		
		int   index = GetFlockIndex();
		// The first member with a new id creates the entry and leads. Later members are appended.
		if( index < 0 )
		{
			// 添字リスト作成.
			m_IsLeader = true;
			cChaseFlock	flockData = new cChaseFlock();
			flockData.id = id;
			flockData.flock = new ArrayList();
			flockData.flock.Add( this );
			m_FlockList.Add( flockData );
		}
		else
		{
			// 添字リストに追加.
			cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;
			flockData.flock.Add( this );
		}
	}

	/// <summary>
	/// Removes the flock.
	/// </summary>
	/// <returns>The flock.</returns>
	public void RemoveFlock()
	{
		if( m_FlockList == null )
			return;
		if( m_FlockList.Count == 0 )
			return;
		
		int   index = GetFlockIndex();
		if( index < 0 )
			return;
		
		cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;
		// Removes only the first entry that refers to this instance.
		for( int i = 0; i < flockData.flock.Count; i++ ) {
			mbChaseFlock	flock = flockData.flock[i] as mbChaseFlock;
			if( flock == this ) {
				flockData.flock.RemoveAt( i );
				break;
			}
		}
		if( flockData.flock.Count == 0 ) {
			m_FlockList.RemoveAt( index );
			return;
		}
		
		// Leadership passes to whichever member is now first in the list.
		if( m_IsLeader == true ) {
			m_IsLeader = false;
			mbChaseFlock	leader = flockData.flock[0] as mbChaseFlock;
			leader.m_IsLeader = true;
		}
	}

	
	Vector3 FlockSeparation2( int index )
	{
		if( index < 0 )
			index = GetFlockIndex();
		if( index < 0 )
			return Vector3.zero;
		
		cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;
		// Counts the other members, so a lone member gets zero.
		int	flockCount = flockData.flock.Count-1;
		if( flockCount <= 0 )
			return Vector3.zero;
		
		// Points from this member toward the shared centre, scaled by 0.01 and divided by the
		// number of other members. For example, centre (0,0) and position (2,0) with three members
		// gives (−2,0) × 0.01 / 2 = (−0.01, 0).
		return (m_FlockCenter - m_Enemy.Collision2D.transform.position)*FLOCK_SEPARATION_VAL/flockCount;
	}

	
	Vector3 FlockAlignment( int index )
	{
		if( index < 0 )
			index = GetFlockIndex();
		if( index < 0 )
			return Vector3.zero;
		
		cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;
		Vector3	flockAlignment = Vector3.zero;
		
		for( int	j = flockData.flock.Count, i = 0; i < j; i++ )
		{
			mbChaseFlock	flock = flockData.flock[i] as mbChaseFlock;
			if( flock == this )
				continue;
			// Only other members within FLOCK_ALIGNMENT_VAL (3.0) of the centre contribute, each
			// adding its offset from the centre with the sign reversed.
			Vector3 fixdir = flock.m_Enemy.Collision2D.transform.position - m_FlockCenter;
			if( fixdir.magnitude >= FLOCK_ALIGNMENT_VAL )
				continue;
			flockAlignment -= fixdir;
		}
		
		return flockAlignment;
	}

	
	Vector3 FlockCohesion( int index )
	{
		if( index < 0 )
			index = GetFlockIndex();
		if( index < 0 )
			return Vector3.zero;
		
		cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;
		
		Vector3	flockCohesion = Vector3.zero;
		int		count = 0;
		for( int	j = flockData.flock.Count, i = 0; i < j; i++ )
		{
			mbChaseFlock	flock = flockData.flock[i] as mbChaseFlock;
			if( flock == this )
				continue;
			flockCohesion += flock.m_Velocity;
			count++;
		}
		if( count == 0 )
			return Vector3.zero;
		// Averages the other members' velocities, scales the result by 0.125 and drops z.
		return new Vector3(flockCohesion.x * FLOCK_COHESION_VAL/count, flockCohesion.y * FLOCK_COHESION_VAL/count, 0);
		
	}
	
	Vector3 FlockCenter( int index )
	{
		if( index < 0 )
			index = GetFlockIndex();
		if( index < 0 )
			return Vector3.zero;
		
		cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;
		Vector3	flockPos = Vector3.zero;
		// Averages x and y over all members including this one, and z is forced to 0.
		int		count	 = flockData.flock.Count;
		
		for( int i = 0; i < count; i++ )
		{
			mbChaseFlock	flock = flockData.flock[i] as mbChaseFlock;
			flockPos += flock.m_Enemy.Collision2D.transform.position;
		}
		if( count == 0 )
			return Vector3.zero;
		
		flockPos.x /= count;
		flockPos.y /= count;
		return new Vector3(flockPos.x, flockPos.y, 0);
	}

	void SetFlockCenter( int index )
	{
		if( index < 0 )
			index = GetFlockIndex();
		if( index < 0 )
			return;
		
		cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;

		for( int i = 0; i < flockData.flock.Count; i++ )
		{
			mbChaseFlock	flock = flockData.flock[i] as mbChaseFlock;
			// Copies this instance's centre to every member, itself included. Update calls it only
			// on the leader.
			flock.m_FlockCenter = m_FlockCenter;
		}
	}

	public	void SetFlockForce( int index, Vector3 force )
	{
		if( index < 0 )
			index = GetFlockIndex();
		if( index < 0 )
			return;
		
		cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;
		
		for( int i = 0; i < flockData.flock.Count; i++ )
		{
			mbChaseFlock	flock = flockData.flock[i] as mbChaseFlock;
			flock.m_Force = force;
		}
	}
	public	int GetFlockCount( int index=-1 )
	{
		if( index < 0 )
			index = GetFlockIndex();
		if( index < 0 )
			return 0;
		
		cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;
		return flockData.flock.Count;
	}
	

	public	void SetFlockRotation( int index, float rot )
	{
		if( index < 0 )
			index = GetFlockIndex();
		if( index < 0 )
			return;
		
		cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;
		for( int i = 0; i < flockData.flock.Count; i++ )
		{
			mbChaseFlock	flock = flockData.flock[i] as mbChaseFlock;
			Vector3		pos = flock.GetPos() - m_FlockCenter;
			// Rotation force is perpendicular to the offset from the centre. For example, offset
			// (1,0) with rot 2 gives (0,−2), which is clockwise in the XY plane.
			flock.m_RotForce = new Vector3(rot * pos.y, -rot * pos.x, 0 );
		}
	}
	
	public	int GetFlockSleep( int index )
	{
		if( index < 0 )
			index = GetFlockIndex();
		if( index < 0 )
			return 0;
		
		cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;
		int	count = 0;
		for( int i = 0; i < flockData.flock.Count; i++ )
			if( (flockData.flock[i] as mbChaseFlock).m_Sleep == true )
				count++;
		return count;
	}
	
	public	void GetNearestFlock( int index, Vector3 pos )
	{
		if( index < 0 )
			index = GetFlockIndex();
		if( index < 0 )
			return;
		
		cChaseFlock	flockData = m_FlockList[index] as cChaseFlock;
		float	min = 100000f;
		int		num = -1;
		for( int i = 0; i < flockData.flock.Count; i++ )
		{
			mbChaseFlock	flock = flockData.flock[i] as mbChaseFlock;
			// Clears every flag first, so at most one member is marked. On ties the earlier member
			// wins, and members 100000 or more away are never chosen.
			flock.m_Nearest = false;
			float dist = Vector3.Distance(flock.GetPos(), pos);
			if( dist < min ) { num = i; min = dist; }
		}
		if( num >= 0 ) {
			mbChaseFlock	nearestFlock = flockData.flock[num] as mbChaseFlock;
			nearestFlock.m_Nearest = true;
		}
	}

	// Use this for initialization
	void Start ()
	{
		if( m_MakeMap != null )
		{
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			
			// Buffers exist only when m_MakeMap is set, matching Update's early return when it is
			// null.
			m_Pos 	= new Vector3[HISTORY_NUM];
			m_DeltaTime = new float[HISTORY_NUM];
			m_History = 0;
			m_full = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_MakeMap == null )
		{
			return;
		}
		
		float deltaTime = Time.deltaTime;
		// Writes the newest sample, then advances the slot and wraps it at HISTORY_NUM.
		m_Pos[m_History]  = m_Enemy.Collision2D.transform.position;
		m_DeltaTime[m_History] = deltaTime;
		++m_History;
		if( m_History >= HISTORY_NUM )
		{
			m_full = true;
			m_History = 0;
		}
		
		float total_Time = 0.0f;
		// j is the newest sample and k the oldest. Before the buffer wraps, k is 0. After 3
		// frames, j = 2 and k = 0, so velocity = (p2 − p0) / (dt1 + dt2), because slot k's time is
		// left out and unfilled slots hold 0.
		int	j = m_History-1;
		int	k = m_History;
		if( m_full == false && m_History >= 1 )
			k = 0;
		// After wrapping with m_History = 0, the newest sample is in slot 7 and the oldest in slot
		// 0, and the times in slots 1 to 7 span them.
		if( m_full == true && j < 0 )
			j += HISTORY_NUM;
		
		for( int i = 0; i < HISTORY_NUM; i++ )
			if( i != k )
				total_Time += m_DeltaTime[i];
		
		// On the first frame the summed time is 0, so velocity stays zero rather than dividing by
		// it.
		if( total_Time > 0.001f )
		{	// 速度を移動履歴から逆算.
			m_Velocity = (m_Pos[j]-m_Pos[k])*(1f/total_Time);
		}
		else
		{
			m_Velocity = Vector3.zero;
		}
		
		int	index = GetFlockIndex();
		if( index < 0 )
		{
			return;
		}
		
		if( m_IsLeader == true )
		{ m_FlockCenter = FlockCenter(index); SetFlockCenter( index ); }
		
		if( m_Sleep==false )
		{
			m_Separation = FlockSeparation2(index);
			m_Alignment  = FlockAlignment(index);
			m_Cohesion   = FlockCohesion(index);
			
			if( m_full == true )
			{
				// Without a full buffer, no steering terms are applied and the member is not
				// moved. The summed velocity is overwritten by the history estimate next frame,
				// and the step is scaled by 0.3.
				m_Velocity = m_Velocity + m_Separation + m_Alignment + m_Cohesion + m_Force + m_RotForce;
				m_Enemy.Collision2D.transform.position += m_Velocity * deltaTime * 0.3f;
			}
		}
		
	}

	void OnDestroy() {
		// Keeps the static list from holding a destroyed member.
		RemoveFlock();
	}
}
