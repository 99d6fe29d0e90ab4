/*
 * Registers scene objects as touch buttons and each frame turns the current touch into per-button
 * states that are delivered through callbacks. Each registered object keeps its mesh bounds in its
 * own local space. update converts the touch point with cCoordinate.ScreenToObject, refreshes each
 * active button's world rectangle and sorts the buttons by depth. It then runs a small state
 * machine per button. pushLayer and popLayer make all current buttons inactive while a newer set
 * is on top. A single static instance is reached through the capitalised static wrappers; Setup
 * must run before any wrapper that dereferences it.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Rebirth1
{
namespace Sys
{
/// <summary>
/// State handed to a button's callback: the object, its current touch state, seconds the touch has
/// been held, the raw Input.mousePosition, and caller-set data from SetUserData.
/// </summary>
public class cButtonInfo
{
	public GameObject		m_obj;
	public eButtonStat		m_stat;
	public float			m_touchTime;
	public Vector3			m_mousePosition;
	public System.Object	m_userData;

	public cButtonInfo( GameObject obj )
	{
		m_obj		= obj;
		m_stat		= eButtonStat.NONE;
		m_userData	= null;
	}
}


/// <summary>
/// Keeps the registered buttons; m_delete gathers entries to remove so that m_buttons is never
/// changed inside its own foreach.
/// </summary>
public class cButtonReceiver
{
	/// <summary>
	/// One registered button. Its cButtonInfo is what callbacks receive, and the properties below
	/// forward to it.
	/// </summary>
	class cButton
	{
		public	cButtonInfo			m_info;
		public	Bounds				m_lBounds;	// Local Bounds
		public	dButtonReceiverCB	m_callback;
		/// <summary>
		/// Number of layers pushed since this button was registered; the button takes input only at
		/// 0, and goes below 0 when popped past the layer it was added on.
		/// </summary>
		public	int					m_overlap;
		public	Matrix4x4			m_l2wMat;	// Local to World Matrix
		public	Rect				m_wRect;	// GUI座標 World Rect
		/// <summary>
		/// Depth key for sorting: the mean world z of the bounds times 100, truncated.
		/// </summary>
		public	int					m_intZ;

		public cButton( GameObject obj, Bounds bounds, dButtonReceiverCB cb )
		{
			m_info		= new cButtonInfo( obj );
			m_lBounds	= bounds;
			m_callback	= cb;
			m_overlap	= 0;
			// Matrix4x4.zero never equals a transform's localToWorldMatrix, whose bottom-right
			// element is 1, so the first updateRect always computes the rectangle.
			m_l2wMat	= Matrix4x4.zero;
		}

		public GameObject obj
		{
			get{ return m_info.m_obj; }
			set{ m_info.m_obj = value; }
		}

		public eButtonStat stat
		{
			get{ return m_info.m_stat; }
			set{ m_info.m_stat = value; }
		}

		public float touchTime
		{
			get{ return m_info.m_touchTime; }
			set{ m_info.m_touchTime = value; }
		}

		public Vector3 mousePosition
		{
			get{ return m_info.m_mousePosition; }
			set{ m_info.m_mousePosition = value; }
		}
		
		public System.Object userData
		{
			get{ return m_info.m_userData; }
			set{ m_info.m_userData = value; }
		}

	}

	//------------------------------

	List<cButton> m_buttons;
	List<cButton> m_delete;
	Vector3	m_mousePos;
	bool	m_anyKeyDown;
	bool	m_anyKey;
	bool	m_prevKey;
	bool	m_doneCB;

	public cButtonReceiver()
	{
		m_buttons = new List<cButton>();
		m_delete  = new List<cButton>();
	}

	private static	cButtonReceiver s_inst = null;

    /// <summary>
    /// Registering an object again drops the old entry, so state and user data start fresh and the
    /// button moves to the end of the list.
    /// </summary>
    public void regist( GameObject obj, Bounds bounds, dButtonReceiverCB cb )
    {
		cButton b = search( obj );
		if( b != null )
		{
			m_buttons.Remove( b );
		}
		b = new cButton( obj, bounds, cb );
        m_buttons.Add( b );
    }

	public void setUserData( GameObject obj, System.Object data )
	{
		cButton b = search( obj );
		if( b != null )
		{
			b.userData = data;
		}
	}

	/// <summary>
	/// If obj is not registered, search returns null and List.Remove(null) simply returns false.
	/// </summary>
	public void release( GameObject obj )
	{
		cButton b = search( obj );
		m_buttons.Remove( b );
	}
	
	/// <summary>
	/// Clears states so that a button held down when the layer is pushed cannot fire TAP later.
	/// </summary>
	public void pushLayer()
	{
		foreach( cButton b in m_buttons )
		{
			b.m_overlap++;
			b.stat = eButtonStat.NONE;
		}
	}

    /// <summary>
    /// Buttons registered after the matching push have 0 and fall to -1, so they are removed.
    /// Example: push, register a dialog button, pop; the dialog button is removed and the older
    /// buttons go from 1 back to 0.
    /// </summary>
    public void popLayer()
    {
		foreach( cButton b in m_buttons )
		{
			b.m_overlap--;
			if( b.m_overlap < 0 )
			{
				// PopLayerしたのにPushされていないボタン
				m_delete.Add( b );
			}
		}
		delete();
    }

	public void clear()
	{
		m_buttons.Clear();
	}
	
    public void update()
    {
		//------------------------------
		// ScreenToObject() を使うらしく、GUI.Positionではない

		Vector3 touchPos;
		// A touch-down frame also counts as touching, so m_anyKey is true on the first frame too.
		m_anyKeyDown = cInput.GetTouchDown( out touchPos );
		if( m_anyKeyDown )
		{
			m_anyKey = true;
		}
		else
		{
			m_anyKey = cInput.GetTouch( out touchPos );
		}
		if( m_anyKey )
		{
			m_mousePos = cCoordinate.ScreenToObject( touchPos );
		}

		foreach( cButton b in m_buttons )
		{
			// A destroyed GameObject compares false here, so its entry is queued and removed after
			// the loop.
			if( b.obj )
			{
				if( b.obj.activeInHierarchy && (b.m_overlap == 0) )
				{
					updateRect( b );
				}
				else
				{
					b.stat = eButtonStat.NONE;
				}
			}
			else
			{
				m_delete.Add( b );
			}
		}
		delete();

		//------------------------------

		// Sort
		m_buttons.Sort( (a,b)=>( a.m_intZ - b.m_intZ ) );

        // Reset every frame; once any callback returns true, no later button in the sorted order
        // gets a callback this frame.
        m_doneCB = false;
		for( int i = 0 ; i < m_buttons.Count ; i++ )
		{
			cButton b = m_buttons[i];
			if( b.obj.activeInHierarchy && (b.m_overlap == 0) )
			{
        		updateButton( b );
			}
		}
        m_prevKey = m_anyKey;
    }


	private void updateRect( cButton b )
	{
		Transform trans = b.obj.transform;
		// The rectangle is rebuilt only when the transform moved. It holds the world x/y of the
		// transformed bounds corners and is compared against ScreenToObject touch points.
		if( !b.m_l2wMat.Equals( trans.localToWorldMatrix ) )
		{
			b.m_l2wMat = trans.localToWorldMatrix;
			Vector3 min = b.m_l2wMat.MultiplyPoint3x4( b.m_lBounds.min ); 
			Vector3 max = b.m_l2wMat.MultiplyPoint3x4( b.m_lBounds.max ); 
			b.m_wRect.xMin = min.x;
			b.m_wRect.yMin = min.y;
			b.m_wRect.xMax = max.x;
			b.m_wRect.yMax = max.y;
			b.m_intZ = (int)((min.z + max.z)/2*100);
		}
	}

	/// <summary>
	/// While touching inside, a touch-down sets TOUCH and resets the timer; later frames add to
	/// touchTime and fire the callback each frame. A finger sliding in keeps NONE but still gets
	/// callbacks. Leaving while in TOUCH sends RELEASE once and then sets NONE. Lifting the finger
	/// while in TOUCH sends TAP; TAP becomes NONE on the next untouched frame.
	/// </summary>
	private void updateButton( cButton b )
	{
		if( m_anyKey )	// あらゆる指の触っている
		{
			if( b.m_wRect.Contains( m_mousePos ) )
			{
				if( (b.stat != eButtonStat.TOUCH) && m_anyKeyDown )
				{
					b.stat = eButtonStat.TOUCH;
					b.touchTime = 0;
				}
				else
				{
					b.touchTime += Time.deltaTime;
				}
				if( !m_doneCB )
				{
					b.mousePosition = Input.mousePosition;
					m_doneCB = b.m_callback( b.m_info );
				}
			}
			else
			{
				if( b.stat == eButtonStat.TOUCH )
				{
					b.stat = eButtonStat.RELEASE;
					if( !m_doneCB )
					{
						b.mousePosition = Input.mousePosition;
						m_doneCB = b.m_callback( b.m_info );
					}
				}
				b.stat = eButtonStat.NONE;
			}
		}
        else
		{
			if( b.stat == eButtonStat.TOUCH )
			{
				b.stat = eButtonStat.TAP;
				if( !m_doneCB )
				{
					b.mousePosition = Input.mousePosition;
					m_doneCB = b.m_callback( b.m_info );
				}
			}
			else
			{
				b.stat = eButtonStat.NONE;
			}
		}
	}

	cButton search( GameObject obj )
	{
		foreach( cButton b in m_buttons )
		{
			if( b.obj == obj )
			{
				return b;
			}
		}
		return null;
	}

	void delete()
	{
		foreach( cButton b in m_delete )
		{
			m_buttons.Remove( b );
		}
		m_delete.Clear();
	}

	/// <summary>
	/// Logs each button caught in a non-NONE state before clearing it.
	/// </summary>
	void reset()
	{
		foreach( cButton b in m_buttons )
		{
			if( b.stat != eButtonStat.NONE )
			{
				Logger.warning( "cButtonReciever.reset:" + b.obj.name + " stat:" + b.stat );
			}
			b.stat = eButtonStat.NONE;
		}
	}

	/// <summary>
	/// Recomputes the rectangle on demand, so the result is correct even before the next update.
	/// </summary>
	private bool isContain( GameObject obj, Vector2 pos )
	{
		cButton b = search( obj );
		if( b != null )
		{
			updateRect( b );
			Vector3 screen = cCoordinate.ScreenToObject( pos );
			return b.m_wRect.Contains( screen );
		}
		return false;
	}

	//------------------------------
	// static
	public static cButtonReceiver instance
	{
		get{ return s_inst;	}
	}

	/// <summary>
	/// A second Setup keeps the instance and empties its button list.
	/// </summary>
	public static void Setup()
	{
		if( s_inst == null )
		{
			s_inst = new cButtonReceiver();
		}
		else
		{
			s_inst.clear();
		}
	}

	public static void Remove()
	{
		if( s_inst != null )
		{
			s_inst.clear();
			s_inst = null;
		}
	}

	public static void Update()
	{
		if( s_inst != null )
		{
			s_inst.update();
		}
	}

	public static void Clear()
	{
		s_inst.clear();
	}

	public static void PushLayer()
	{
		s_inst.pushLayer();
	}

	public static void PopLayer()
	{
		s_inst.popLayer();
	}

	public static void Regist( GameObject obj )
	{
		Bounds bounds = GetBounds( obj );
		Regist( obj, bounds, null );
	}
	
	public static void Release( GameObject obj )
	{
		s_inst.release( obj );
	}

	public static void Regist( GameObject obj, dButtonReceiverCB cb )
	{
		Bounds bounds = GetBounds( obj );
		Regist( obj, bounds, cb );
	}
		
	public static void Regist( GameObject obj, Bounds bounds, dButtonReceiverCB cb )
	{
        if( cb == null )
        {
			cb = DefaultCallback;
        }
		s_inst.regist( obj, bounds, cb );
    }

	public static void SetUserData( GameObject obj, System.Object data )
	{
		s_inst.setUserData( obj, data );
	}

	static Bounds tmp;
	/// <summary>
	/// Builds obj-local bounds that enclose every active child mesh. Each mesh's bounds corners are
	/// mapped from child local to world and then into obj's space. Example: a child at local offset
	/// (10,0) with a mesh spanning -5..5 gives x from 5 to 15. If there is no active mesh, min
	/// stays +infinity and max -infinity.
	/// </summary>
	public static Bounds GetBounds( GameObject obj )
	{
		if( obj == null )
		{
			Logger.error( "no obj" );
		}

		Vector3 min = new Vector3( float.PositiveInfinity , float.PositiveInfinity , float.PositiveInfinity  );
		Vector3 max = new Vector3( float.NegativeInfinity , float.NegativeInfinity , float.NegativeInfinity  );
		
		Matrix4x4 mat = obj.transform.worldToLocalMatrix ;

		MeshFilter[] meshFilters = obj.GetComponentsInChildren<MeshFilter>();
		if( meshFilters == null || meshFilters.Length == 0 )
		{
			Logger.error( "no mesh filter" );
		}

		foreach( MeshFilter mf in meshFilters )
		{
			Mesh mesh = mf.mesh;
			if( mesh != null ) 
			{
				if( mf.gameObject.activeInHierarchy )
				{
					mesh.RecalculateBounds();

					// Local->WorldしてからObj原点相対にする
					Matrix4x4 m = mat * mf.gameObject.transform.localToWorldMatrix ;
					Vector3 m_min = m.MultiplyPoint3x4( mesh.bounds.min ); 
					Vector3 m_max = m.MultiplyPoint3x4( mesh.bounds.max ); 

					// 値を更新
					min = Vector3.Min( min, m_min );
					max = Vector3.Max( max, m_max );
				}
			}
		}

		// z is flattened to 0, so the world rectangle and the depth key come from the object's
		// transform alone.
		min.z = 0;
		max.z = 0;

		tmp.min = min;
		tmp.max = max;

		return tmp;
	}

	/// <summary>
	/// Used when Regist gets a null callback. It sends Touch or Tap to the object with no receiver
	/// required and always returns true, so it claims the frame for that button.
	/// </summary>
	private static bool DefaultCallback( cButtonInfo info )
    {
        GameObject gameObject = info.m_obj;
        switch( info.m_stat )
        {
        case eButtonStat.TOUCH:
            gameObject.SendMessage( "Touch", null, SendMessageOptions.DontRequireReceiver );
            break;
        case eButtonStat.TAP:
            gameObject.SendMessage( "Tap", null, SendMessageOptions.DontRequireReceiver );
            break;
        }
		return true;
    }

	public static void Reset()
	{
		if( s_inst != null )
		{
			s_inst.reset();
		}
	}

    public static bool IsContain( GameObject obj, Vector2 pos )
    {
		return ( s_inst != null ) && s_inst.isContain( obj, pos );
    }

}

}	// namespace Sys
}	// namespace Rebirth1
