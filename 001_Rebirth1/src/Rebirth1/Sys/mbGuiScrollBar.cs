/*
 * Builds a vertical scroll bar from four prefab pieces: a top, a stretched middle, a bottom and a
 * knob. It turns mouse-wheel, mouse-drag or first-touch drag input inside a rectangle into a
 * scroll value clamped to a range. checkParameter first corrects a cScrollBarParameter, then setup
 * copies it into the component and positions and scales the pieces. Use create, so the pieces
 * exist before setup places them. Each Update reads input, changes m_ScrollPoint and calls
 * updateKnob, which maps the value linearly onto the knob track.
 */
using UnityEngine;
using Rebirth1.GM;

namespace Rebirth1.Sys
{
/// <summary>
/// Settings passed to mbGuiScrollBar.setup. The defaults give a 320-unit bar with a 128-unit knob
/// over a 0 to 200 range.
/// </summary>
public class cScrollBarParameter
{
	public float default_scroll , scroll_min;
	
	public float scroll_max = 200.0f;
	
	/// <summary>
	/// Multiplier on vertical drag distance: at 1.0, a 10-unit drag moves the scroll value by 10.
	/// </summary>
	public float swipe_ratio = 1.0f;
	
	/// <summary>
	/// When true, the mouse-wheel direction is flipped and the knob is placed from the far end of
	/// its track.
	/// </summary>
	public bool knob_reverse = true;
	
	public eLayout touch_layout;
	public Rect touch_area = new Rect( 0.0f, 0.0f, 500.0f, 500.0f );
	
	public eLayout visual_layout;
	public Vector3 visual_pos = new Vector3(0.0f, 0.0f, -100.0f );
	public float visual_length = 320.0f;
	
	public float knob_length = 128.0f;
	
	/// <summary>
	/// Corrects the fields in place and returns false if any were changed, so the object is usable
	/// either way. The steps run in order: swap an inverted range, clamp default_scroll into it,
	/// raise visual_length to at least 72 (three 24-unit bar pieces), then fit knob_length. The
	/// lower knob bound of 22 is applied last, so it wins when the bar is too short for both.
	/// </summary>
	public bool checkParameter()
	{
		bool success = true;
		
		if( scroll_min > scroll_max )
		{
			Logger.info("scroll: (min,max) = (" + scroll_min + " , " + scroll_max + " )");
			float tempf = scroll_max;
			scroll_max = scroll_min;
			scroll_min = tempf;
			success = false;
		}
		
		if( default_scroll < scroll_min )
		{
			Logger.info("default_scroll(" + default_scroll +") < scroll_min(" + scroll_min + ")");
			default_scroll = scroll_min;
			success = false;
		}
		
		if( default_scroll > scroll_max )
		{
			Logger.info("default_scroll(" + default_scroll +") > scroll_max(" + scroll_max + ")");
			default_scroll = scroll_max;
			success = false;
		}
		
		float min_visual_length = mbGuiScrollBar.BAR_TOP_HEIGHT + mbGuiScrollBar.BAR_MIDDLE_HEIGHT + mbGuiScrollBar.BAR_BOTTOM_HEIGHT;
		if( visual_length < min_visual_length )
		{
			visual_length = min_visual_length;
			success = false;
		}
		
		// Room for the knob on the track: with visual_length 320 this is 320 - 25 - 24 - 1 = 270.
		float scorll_bar_length = visual_length - mbGuiScrollBar.KNOB_OFFSET_Y - mbGuiScrollBar.BAR_TOP_HEIGHT- 1.0f;
		
		if( knob_length > scorll_bar_length )
		{
		
			knob_length = scorll_bar_length;
			success = false;
		}
		
		if( knob_length < mbGuiScrollBar.KNOB_HEIGHT )
		{
			knob_length = mbGuiScrollBar.KNOB_HEIGHT;
			success = false;
		}
		
		return success;
	}
	
}

// スクロールバーは上部から始まる
public class mbGuiScrollBar : MonoBehaviour
{
	/// <summary>
	/// Sizes of the prefab pieces in layout units. setup divides by these to get scale factors.
	/// </summary>
	public const float BAR_WIDTH = 24.0f;
	public const float BAR_TOP_HEIGHT = 24.0f;
	public const float BAR_MIDDLE_HEIGHT = 24.0f;
	public const float BAR_BOTTOM_HEIGHT = 24.0f;
	public const float KNOB_WIDTH = 11.0f;
	public const float KNOB_HEIGHT = 22.0f;
	public const float KNOB_OFFSET_X = 6.0f;
	public const float KNOB_OFFSET_Y = 25.0f;
	
	public const string ASSET_PATH = "Assets/ABResources/Home/scrollbar/";
	
	private bool m_Active = true;
	
	private float m_ScrollPoint;
	private float m_ScrollMin;
	private float m_ScrollMax;
	
	private float m_KnobLength = 32.0f;
	
	private bool m_KnobReverse;
	
	private float m_SwipeRatio;
	
	private eLayout m_TouchLayout;
	private Rect m_TouchArea;
	
	/// <summary>
	/// Total bar height. m_ScrollBarLength below is the distance the knob can travel, worked out in
	/// setup.
	/// </summary>
	private float m_VisualLength;
	private float m_ScrollBarLength; // 実際に使われる
	
	private eLayout m_VisualLayout;
	private Vector3 m_VisualPosition;
	
	private GameObject m_TopPart = null;
	private GameObject m_MiddlePart = null;
	private GameObject m_BottomPart = null;
	private GameObject m_KnobPart = null;
	
	/// <summary>
	/// Per-contact drag state. This class keeps its single drag in entry 0.
	/// </summary>
	private cControllData[] m_Datas = new cControllData[16];
	
	/// <summary>
	/// Fills every slot so Update can read m_Datas[0] before any touch starts.
	/// </summary>
	public mbGuiScrollBar()
	{
		for( int loop = 0 ; loop < m_Datas.Length ; loop ++ )
		{
			m_Datas[loop] = new cControllData();
		}
	}
	
	private void createObject()
	{
		m_TopPart = Instantiate( cResources.Load(ASSET_PATH + "scrollbar_top.prefab") ) as GameObject;
		m_TopPart.name = "top";
		m_TopPart.transform.parent = gameObject.transform;
		
		m_MiddlePart = Instantiate( cResources.Load(ASSET_PATH + "scrollbar_middle.prefab") ) as GameObject;
		m_MiddlePart.name = "middle";
		m_MiddlePart.transform.parent = gameObject.transform;
		
		m_BottomPart = Instantiate( cResources.Load(ASSET_PATH + "scrollbar_bottom.prefab") ) as GameObject;
		m_BottomPart.name = "bottom";
		m_BottomPart.transform.parent = gameObject.transform;
		
		m_KnobPart = Instantiate( cResources.Load(ASSET_PATH + "scrollbar_knob.prefab") ) as GameObject;
		m_KnobPart.name = "knob";
		m_KnobPart.transform.parent = gameObject.transform;
	}
	
	/// <summary>
	/// Does nothing while deactivated through Activation. The editor reads the mouse and wheel.
	/// Other platforms read only the first touch, where Stationary sets no flag, so a finger held
	/// still leaves the value unchanged.
	/// </summary>
	private void Update()
	{
		if( !m_Active )
		{
			return;
		}
		
		Vector3 pos = Vector3.zero;
		
		bool touch_start = false;
		bool touch_now = false;
		bool touch_end = false;
		
		if( Application.isEditor )
		{
			// マウス
			pos = cLayout.ConvertMousePosition( m_TouchLayout , Input.mousePosition );
			
			touch_start = Input.GetMouseButtonDown(0);
			touch_now   = Input.GetMouseButton(0);
			touch_end   = Input.GetMouseButtonUp(0);
			
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			
			if( wheel != 0 )
			{
				if( m_KnobReverse )
				{
					wheel *= -1.0f;
				}
				
				// Each unit of wheel moves a quarter of the range. With range 200 and wheel 0.1,
				// knob_reverse turns wheel into -0.1 and adds +5; without it the change is -5.
				m_ScrollPoint += -(ScrollRange * 0.25f) * wheel;
					
				if( m_ScrollPoint > m_ScrollMax ) { m_ScrollPoint = m_ScrollMax; }
				if( m_ScrollPoint < m_ScrollMin ) { m_ScrollPoint = m_ScrollMin; }
				
				updateKnob();	// ノブ更新
			}
			
		}
		else
		{
			// タッチ
			
			if( Input.touchCount > 0 )
			{
				Touch touch = Input.GetTouch(0);
				
				pos = cLayout.ConvertMousePosition( m_TouchLayout , new Vector3( touch.position.x , touch.position.y , 0 ) );
				
				switch( touch.phase )
				{
				case TouchPhase.Began:	touch_start = true;
					break;
					
				case TouchPhase.Ended:	// through
				case TouchPhase.Canceled:	touch_end = true;
					break;
					
				case TouchPhase.Moved:	touch_now = true;
					break;
				}
			}
		}
		
		if( touch_start )
		{
			// A press starts a drag only strictly inside the touch area. Presses on its edge or
			// outside leave the drag state as it was.
			if( pos.x > m_TouchArea.xMin )
			{
				if( pos.x < m_TouchArea.xMax )
				{
					if( pos.y > m_TouchArea.yMin )
					{
						if( pos.y < m_TouchArea.yMax )
						{
							m_Datas[0].Active = true;
							m_Datas[0].Start  = pos;
							m_Datas[0].Prev   = pos;
							m_Datas[0].Time   = 0.0f;
						
						}
					}
				}
			}
			
		}
		else if( touch_end )
		{
			// Ending or cancelling stops the drag wherever the finger is.
			m_Datas[0].Active = false;
		}
		else if( m_Datas[0].Active )
		{
			if( touch_now )
			{
				m_Datas[0].Time += Time.deltaTime;
				
				// Prev is set on touch start, so the first move measures from the point where
				// this drag began.
				Vector3 add_pos = pos - m_Datas[0].Prev;
				
				m_Datas[0].Prev = pos;
				
				// Only vertical movement scrolls; horizontal motion is ignored.
				float add_scroll = add_pos.y;
				
				
				// スクロール加算
				m_ScrollPoint += add_scroll * m_SwipeRatio;
				
				if( m_ScrollPoint > m_ScrollMax ) { m_ScrollPoint = m_ScrollMax; }
				if( m_ScrollPoint < m_ScrollMin ) { m_ScrollPoint = m_ScrollMin; }
			
				updateKnob();	// ノブ更新
			}
		}
	}
	
	/// <summary>
	/// Applies a parameter set to the pieces made by createObject, so it must run after it. The
	/// parameter object is corrected in place, and the return value of checkParameter is not used.
	/// </summary>
	public void setup( cScrollBarParameter param )
	{
		param.checkParameter();
		
		m_TouchLayout = param.touch_layout;
		m_TouchArea = param.touch_area;
		m_ScrollPoint = param.default_scroll;
		m_ScrollMin = param.scroll_min;
		m_ScrollMax = param.scroll_max;
		m_SwipeRatio = param.swipe_ratio;
		m_KnobReverse = param.knob_reverse;
		
		m_VisualLayout   = param.visual_layout;
		m_VisualPosition = param.visual_pos;
		m_VisualLength   = param.visual_length;
		
		float middle_length = m_VisualLength - ( BAR_TOP_HEIGHT + BAR_BOTTOM_HEIGHT );
		
		m_KnobLength = param.knob_length;
		// Knob travel: with visual_length 320 and knob 128, middle_length is 272 and travel is 272
		// - 128 - 2 = 142.
		m_ScrollBarLength = middle_length - m_KnobLength - 2.0f;
		
		cLayout.SetPosition( m_TopPart.transform , m_VisualLayout , m_VisualPosition.x , m_VisualPosition.y , m_VisualPosition.z );
		cLayout.SetPosition( m_MiddlePart.transform , m_VisualLayout , m_VisualPosition.x , m_VisualPosition.y + BAR_TOP_HEIGHT , m_VisualPosition.z );
		// The bottom sits below the stretched middle, at y + 24 + 272 = y + 296 for the default
		// length.
		cLayout.SetPosition( m_BottomPart.transform , m_VisualLayout , m_VisualPosition.x , m_VisualPosition.y + BAR_TOP_HEIGHT + middle_length , m_VisualPosition.z );
		cLayout.SetPosition( m_KnobPart.transform , m_VisualLayout , m_VisualPosition.x + KNOB_OFFSET_X , m_VisualPosition.y + KNOB_OFFSET_Y , m_VisualPosition.z );
		
		
		m_TopPart.transform.localScale = Vector3.one;
		cLayout.SetScale( m_TopPart.transform );

		// The 24-unit middle prefab is stretched to fill the gap: 272 / 24 is about 11.33.
		m_MiddlePart.transform.localScale = new Vector3( 1.0f , middle_length / BAR_MIDDLE_HEIGHT , 1.0f);
		cLayout.SetScale( m_MiddlePart.transform );
		
		m_BottomPart.transform.localScale = Vector3.one;
		cLayout.SetScale( m_BottomPart.transform );
		
		// With no range, the knob is stretched over the whole track, e.g. (320 - 25 - 24 - 2) / 22
		// is about 12.23, leaving it no room to move.
		if( ScrollRange == 0 )
		{
			// 強制的にスクロールできないように
			float knob_scale_y = ( m_VisualLength - KNOB_OFFSET_Y - BAR_TOP_HEIGHT - 2.0f ) / KNOB_HEIGHT;
			
			m_KnobPart.transform.localScale = new Vector3( 1.0f , knob_scale_y , 1.0f);
			cLayout.SetScale( m_KnobPart.transform );
		}
		else
		{
			m_KnobPart.transform.localScale = new Vector3( 1.0f , m_KnobLength / KNOB_HEIGHT , 1.0f);
			cLayout.SetScale( m_KnobPart.transform );
		}
		
		updateKnob();
		
	}
	
	/// <summary>
	/// Makes a new object named scroll_bar, adds this component, builds the pieces, then applies
	/// param, so callers get a ready bar.
	/// </summary>
	public static mbGuiScrollBar create( cScrollBarParameter param )
	{
		GameObject go = new GameObject();
		go.name = "scroll_bar";
		
		mbGuiScrollBar script = go.AddComponent<mbGuiScrollBar>();
		
		script.createObject();
		script.setup( param );
		
		return script;
	}
	
	// ============================================
	
	public bool Activation
	{
		get{ return m_Active; }
		set{ m_Active = value; }
	}
	
	/// <summary>
	/// Setting stores the value as given. The knob moves the next time updateKnob runs.
	/// </summary>
	public float ScrollPoint
	{
		get{ return m_ScrollPoint; }
		set{ m_ScrollPoint = value; }
	}
	
	private float ScrollRange
	{
		get{ return m_ScrollMax - m_ScrollMin; }
	}
	
	// スクロールバーの現在位置の go_obj 移動
	private void updateKnob()
	{
		// Maps the value to an offset along the track. A range of 0 to 200, value 50 and travel
		// 142 give 35.5, or 106.5 when reversed. With zero range the knob stays at offset 0.
		float pos = 0.0f;
		
		if( ScrollRange != 0 )
		{
			pos = ( m_ScrollPoint - m_ScrollMin ) / ScrollRange * m_ScrollBarLength;	// 移動制限*0-1
			
			if( m_KnobReverse )
			{
				pos = m_ScrollBarLength - pos;	// 逆
			}
		}
		
		cLayout.SetPosition( m_KnobPart.transform , m_VisualLayout , m_VisualPosition.x + KNOB_OFFSET_X , pos + m_VisualPosition.y + KNOB_OFFSET_Y , m_VisualPosition.z );
		
	}
	
	/// <summary>
	/// Seconds the current or last drag has been moving. It is reset on each press inside the area
	/// and added to only on Moved frames.
	/// </summary>
	public float getHoldTime(){ return m_Datas[0].Time; }
}

}
