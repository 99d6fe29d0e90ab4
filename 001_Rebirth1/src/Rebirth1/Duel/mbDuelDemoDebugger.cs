/*
 * Provides a debug overlay for choosing a duel demo phase. It shows a scrolling column of buttons,
 * one per eDemo value below Max, inside m_Area, and pressing a button stores its index, which Demo
 * exposes. Start sizes the scrollbar from the list length. Update scrolls with the mouse wheel on
 * desktop or with a touch drag on iPhone and Android, clamping m_Scroll between 0 and
 * m_ScrollBarLength minus m_ScrollBarClipLength. Exit clears Common.Debugger, destroys the overlay
 * and loads the entry scene. A separate component swaps matching materials on a target's
 * renderers.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Duel
{
	public class mbDuelDemoDebugger : MonoBehaviour
	{
		public enum eDemo : int
		{
			MissionStart = 0,
			defeat,
			mission_end,
			end_loop,
			escape,

			lose,
			lose_loop,

			EnemyAttack,

			PlayerAT_L3,
			PlayerAT_L5,
			PlayerAT_L7,

			LargeAttack,
			SupportAttack,
					
			Max,

			Invalid = -1,
		};

		private Rect m_Area = new Rect( 693, 80, 160, 304 );
		private float m_Margin = 16.0f;

		private eLayout m_Layout = eLayout.RIGHT;
		/// <summary>
		/// Starts at -1, which Demo reads as Invalid. The Demo setter and getter cast directly,
		/// with no range check.
		/// </summary>
		private int m_Phase = -1;
		public eDemo Demo
		{
			set
			{
				m_Phase = (int)value;
			}
			get
			{
				return (eDemo)m_Phase;
			}
		}

		public const float ScrollBarClipMin    =128.0f;
		        public const float ScrollBarWidth      = 14.0f;
		        public const float ScrollBarMargin     =  4.0f;

		        public const float ScrollBarSumWidth   = ScrollBarWidth + ScrollBarMargin;
		public const float PhaseButtonWidth  =128.0f;
		public const float PhaseButtonHeight = 64.0f;
		public float m_ScrollBarClipLength=128.0f;
		private float m_Scroll=0.0f;
		private string[] m_List = null;

		/// <summary>
		/// Only slot 0 is used, for the single touch that is tracked.
		/// </summary>
		private cControllData[] m_Datas = new cControllData[16];

		/// <summary>
		/// When true, Update deactivates cGUIRoot.residentRoot every frame.
		/// </summary>
		public bool GUI_Deterrence = false;
		public float m_ScrollBarLength = 0.0f;
		
		public static cDuelPrefabUnion DebugPlayerUnion = new cDuelPrefabUnion();
		public static cDuelPrefabUnion DebugEnemyUnion = new cDuelPrefabUnion();

		void Start()
		{
			if( m_List == null ){
				return;
			}
			// Worked example with 13 names: 4 + 13*(64+16) = 1044, minus 304 gives 740 of
			// overflow. The thumb length is 304*304/740 ≈ 124.9, which is raised to 128. The total
			// becomes 740 + 128 = 868, so m_Scroll ranges from 0 to 740.
			m_ScrollBarClipLength = 0.0f;
			float BarSumLength = ScrollBarMargin;
			for( int i=0;i < m_List.Length;i++ ){
				BarSumLength += (PhaseButtonHeight + m_Margin);
			}
			BarSumLength -= m_Area.height;
			if( BarSumLength > 0 ){
				// The thumb length is proportional to the visible share. It is clamped between 128
				// and three quarters of the area height.
				m_ScrollBarClipLength = m_Area.height * m_Area.height / BarSumLength;
				if( m_ScrollBarClipLength < ScrollBarClipMin ){
					m_ScrollBarClipLength = ScrollBarClipMin;
				}
				if( m_ScrollBarClipLength > m_Area.height * 0.75f ){
					m_ScrollBarClipLength = m_Area.height * 0.75f;
				}
			}
			// Adding the thumb back makes length minus clip equal the overflow, which is the
			// maximum scroll.
			BarSumLength += m_ScrollBarClipLength;
			m_ScrollBarLength = BarSumLength;
		}

		public mbDuelDemoDebugger()
		{
			for( int i=0;i < m_Datas.Length;i++ ){
				m_Datas[i] = new cControllData();
			}

			m_List = new string[(int)eDemo.Max];
			for( int i=0;i < m_List.Length;i++ ){
				m_List[i] = ((eDemo)i).ToString();
			}
		}

		void Update()
		{
			if( cGUIRoot.residentRoot != null ){
				cGUIRoot.residentRoot.SetActive( ! GUI_Deterrence );
			}

			Vector3 current = Vector3.zero;
			bool down = false;
			bool drag = false;
			bool up = false;
			// Only these platforms reach the touch handling. Every other platform scrolls by wheel
			// and returns before it.
			if( Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android ){
				if( Input.touchCount > 0 ){
					Touch idata = Input.GetTouch(0);
					current = Rebirth1.Sys.cLayout.ConvertMousePosition(m_Layout, new Vector3(idata.position.x, idata.position.y, 0.0f));
					if( idata.phase == TouchPhase.Began ){
						down = true;
					}else
					if( idata.phase == TouchPhase.Ended ||
						idata.phase == TouchPhase.Canceled ){
						up = true;
					}else
					if( idata.phase == TouchPhase.Moved ){
						drag = true;
					}
				}
			}else{
				float sw = Input.GetAxis("Mouse ScrollWheel");
									// The wheel delta is scaled by 640 and negated, so a positive
									// axis value moves the list toward the top.
									m_Scroll	+= -640.0f*sw;
				if( m_Scroll > m_ScrollBarLength - m_ScrollBarClipLength ){
					m_Scroll = m_ScrollBarLength - m_ScrollBarClipLength;
				}
				if( m_Scroll < 0 ){
					m_Scroll = 0;
				}
				return;
			}
			if( down ){
				// A drag is armed only when the touch begins inside m_Area, measured in
				// coordinates converted with RIGHT layout.
				if( current.x > m_Area.xMin &&
					current.x < m_Area.xMax &&
					current.y > m_Area.yMin &&
					current.y < m_Area.yMax ){
					m_Datas[0].Active = true;
					m_Datas[0].Start = current;
				}
			}else if( up ){
				m_Datas[0].Active = false;
			}else if( m_Datas[0].Active && drag ){
				Vector3 dif = current - m_Datas[0].Prev;
										
				m_Datas[0].Prev = current;
								
				// Scrolling waits until the touch is more than 25 units from its start, so taps on
				// buttons don't scroll. Prev still updates, so scrolling then continues from the
				// current point without a jump.
				if( (current - m_Datas[0].Start).magnitude > 25.0f ){
					float rw = dif.y;
						
										m_Scroll	+= rw;
				
					if( m_Scroll > m_ScrollBarLength - m_ScrollBarClipLength ){
						m_Scroll = m_ScrollBarLength - m_ScrollBarClipLength;
					}
					if( m_Scroll < 0 ){
						m_Scroll = 0;
					}
				}
			}
		}
		
		void OnGUI()
		{
			// The whole overlay, including Exit, is skipped when Common.isGuiDeterrence() is true.
			if( Common.isGuiDeterrence() ){
				return;
			}

			cLayout.GUILayoutRight();
			GUILayout.BeginArea(m_Area);
		    if( m_ScrollBarLength > 0 ){
		        float s = GUI.VerticalScrollbar(
					new Rect(
		             m_Area.width - ScrollBarSumWidth, ScrollBarMargin,
		             m_Area.width - ScrollBarMargin , m_Area.height - ScrollBarMargin * 2  ),
						 m_Scroll, m_ScrollBarClipLength, 0, m_ScrollBarLength );
				// The scrollbar's returned value is applied only in the editor; elsewhere the bar
				// just displays m_Scroll.
				if( Application.isEditor ){
					m_Scroll	= s;
				}
			}
			
			// With d=1 and w=0, buttons stack vertically at a fixed x. With d=0 and w=1, they
			// would run horizontally.
			float d = 1;
			float w = 0;
			float offset = -m_Scroll + ScrollBarMargin;
			for( int i=0;i < m_List.Length;i++ ){
				// NextX is where this button's slot ends. A button whose slot ends at or above the
				// area top is skipped, for example with m_Scroll 100 the first ends at -16. The
				// loop stops after the slot passing the bottom.
				float NextX = offset + ( PhaseButtonHeight + m_Margin ) * d + ( PhaseButtonWidth + m_Margin ) * w;
				if( NextX > 0 ){
					// The button is centred in the width left of the scrollbar: (160-128-18)/2 =
					// 7.
					float dx = (m_Area.width-PhaseButtonWidth-ScrollBarSumWidth)*d/2.0f;
					float sc = (m_Area.height-PhaseButtonHeight-ScrollBarSumWidth)*w/2.0f;
			    	if( GUI.Button( new Rect(dx + offset * w,sc + offset * d, PhaseButtonWidth, PhaseButtonHeight),  m_List[i] ) ){
						m_Phase = i;
			    	}
				}
				offset = NextX;
				if( NextX > m_Area.height ){
					break;
				}
			}
			
			GUILayout.EndArea();
			
			// This button is drawn after EndArea, so its rectangle is in screen layout rather than
			// inside m_Area.
			if(GUI.Button(new Rect(725, 512, 128, 128), "Exit"))
			{
				Rebirth1.Duel.Common.Debugger = null;
				Destroy( this.gameObject );
				
				mbDuelMode.Finalize();
				Application.LoadLevel("00Entry");
			}
		}
	}

	[System.Serializable]
	public class cDuelMaterialChangerData
	{
		public string               dummy;
		public string               TargetObjectName;
		public Material             TargetMaterial;
		public Material             ChangeMaterial;
	}

	public class mbDuelMaterialChanger : MonoBehaviour
	{
		public cDuelMaterialChangerData[] m_Datas;
		
		/// <summary>
		/// Out-of-range indexes, null entries and an unfound named object all return silently. An
		/// empty name targets this object. Every renderer below the target whose material name
		/// matches TargetMaterial gets ChangeMaterial.
		/// </summary>
		public void exchangeMaterial( int index )
		{
			if( m_Datas == null ){
				return;
			}
			if( index < 0 || index >= m_Datas.Length ){
				return;
			}
			cDuelMaterialChangerData data = m_Datas[index];
			if( data == null ){
				return;
			}
			GameObject target;
			if( string.IsNullOrEmpty( data.TargetObjectName ) ){
				target = this.gameObject;
			}else{
				target = GameObject.Find( data.TargetObjectName );
				if( target == null ){
					return;
				}
			}
			Renderer[] rends = target.GetComponentsInChildren<Renderer>();
			if( rends == null ){
				return;
			}
			foreach( Renderer rend in rends ){
				if( rend == null ){
					continue;
				}
				if( rend.material == null ){
					continue;
				}
				// Reading Renderer.material gives a per-renderer instance named with a "
				// (Instance)" suffix, so the suffix is stripped before comparing.
				string nm = rend.material.name.Replace(" (Instance)", string.Empty);
				if( nm == data.TargetMaterial.name ){
					rend.material = data.ChangeMaterial;					
				}
			}
		}
	}

}
