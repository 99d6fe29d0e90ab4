/*
 * Runs a duel quick time event in one of two modes and reports the damage ratio that results from
 * it. After initialize creates the shared information object and the barrier, play builds tap
 * actions linked to that information object (ReCalc mode), and playBarrier instead starts the
 * barrier with timing data (RealTime mode). While the game is not paused, Update drives the
 * objects of the active mode every frame, and OnGUI draws the actions. end tears down the active
 * mode and returns to None, and getDamageRatio reads the ratio from whichever source the current
 * mode uses.
 */
using UnityEngine;

namespace Rebirth1.Duel
{
	//**************************************
	//クイックタイムイベント管理
	//**************************************
	public class mbQuickTimeEvent : MonoBehaviour
	{
		////////////////////////////////////////
		//public methods

		public void initialize()
		{
			// This must run before play or playBarrier, which use m_Info and m_Barrier without
			// null checks.
			m_Type = eDamageType.None;
			m_Info = new cQteInfomation();
			m_Barrier = new cQteBarrier();
			m_Actions = null;
		}

		/// <summary>
		/// リアルタイムクイックタイムイベント開始
		/// </summary>
		public void playBarrier(cQtePlayData[] datas)
		{
			// When GUI deterrence is on, the call returns at once and leaves the current mode
			// unchanged.
			if( Common.isGuiDeterrence() ) return;

			m_Type = eDamageType.RealTime;

			m_Barrier.start();
			m_Barrier.addTimingData( datas );
		}

		/// <summary>
		/// 通常計算のクイックタイムイベント開始
		/// </summary>
		public void play( cQtePlayData[] datas )
		{
			if( Common.isGuiDeterrence() ) return;

			if( datas == null ) return;

			m_Type = eDamageType.ReCalc;

			// The information object is reset and entered before any action links to it; end later
			// calls eject to balance this enter.
			m_Info.reset();
            m_Info.enter();

            // Each slot matches one entry of datas; entries of any type other than the two tap
            // types leave their slot null, and every loop over the array skips null slots.
            m_Actions = new cQuickTimeAction[datas.Length];
			for( int ii = 0; ii < m_Actions.Length; ++ii )
			{
				switch( datas[ii].Type )
				{
				case eQteType.PlayerAttack_EasyTap:
				case eQteType.PlayerGuard_EasyTap:
					{
						m_Actions[ii] = new cQuickTimeActionTap( datas[ii].Type );
						m_Actions[ii].setEndTime( datas[ii].EndTime );
						m_Actions[ii].linkInfomation( m_Info );
					}
					break;
				}
			}
		}

		public void end()
		{
			switch( m_Type )
			{
			case eDamageType.ReCalc:
				{
                    m_Info.eject();
                    if( m_Actions != null )
					{
						for( int ii = 0; ii < m_Actions.Length; ++ii )
						{
							if( m_Actions[ii] != null )
							{
								m_Actions[ii].clear();
								m_Actions[ii] = null;
							}
						}
                        m_Actions = null;
                    }
				}
                break;
			case eDamageType.RealTime:
				{
					m_Barrier.end();
				}
				break;
			}
			// The mode returns to None in every case; None and Pinpoint have no teardown branch.
			m_Type = eDamageType.None;
		}

		//////////////////////////////////////////
		////protected methods
		void Start()
		{
        }

		void Update()
		{
			// While paused, nothing advances, not even the shared information object.
			if( Rebirth1.Sys.cPauseManager.isPause ) return;

			switch( m_Type )
			{
			case eDamageType.ReCalc:
				{
					if( m_Actions != null )
					{
						for( int ii = 0; ii < m_Actions.Length; ++ii )
						{
							if( m_Actions[ii] != null )
							{
								m_Actions[ii].update();
							}
						}
					}
				}
                break;
			case eDamageType.RealTime:
				{
					if( m_Barrier != null )
					{
						m_Barrier.update();
					}
					// Actions are also updated in this mode whenever the array is set.
					if( m_Actions != null )
					{
						for( int ii = 0; ii < m_Actions.Length; ++ii )
						{
							if( m_Actions[ii] != null )
							{
								m_Actions[ii].update();
							}
						}
					}
				}
				break;
			}

			// The shared information object is updated on every unpaused frame, whatever the mode,
			// including None.
			if( m_Info != null )
			{
				m_Info.update();
			}
		}

		void OnGUI()
		{
			Rebirth1.Sys.cLayout.GUILayout( Rebirth1.Sys.eLayout.RIGHT );

			if( m_Actions != null )
			{
				for( int ii = 0; ii < m_Actions.Length; ++ii )
				{
					if( m_Actions[ii] != null )
					{
						m_Actions[ii].onGUI();
					}
				}
			}
		}

		//////////////////////////////////////////
		//public methods
		public float getDamageRatio()
		{
			// For example, in ReCalc the ratio comes from the information object, in RealTime from
			// the barrier, and in None or Pinpoint the result is 1.0f.
			switch( m_Type )
			{
			case eDamageType.ReCalc:
				return m_Info.getDamageRatio();
			case eDamageType.RealTime:
				return m_Barrier.getDamageRatio();
			}
			return 1.0f;
		}

		public eDamageType getType()
		{
			return m_Type;
		}

		public void hit( Vector3 position )
		{
			// Hits are passed on only in RealTime mode and are ignored in every other mode.
			if( m_Type == eDamageType.RealTime )
			{
				m_Barrier.hit( position );
			}
		}

		/// <summary>
		/// Afterwards m_Info and m_Barrier are null, so initialize must run again before this
		/// component is reused.
		/// </summary>
		public void destroy()
		{
			if( m_Info != null )
			{
				m_Info.clean();
				m_Info = null;
			}
			if( m_Barrier != null )
			{
				m_Barrier.clean();
				m_Barrier = null;
			}
		}

		/// <summary>
		/// Unlike end, this clears only the actions and leaves m_Type and the information object as
		/// they are, without calling eject.
		/// </summary>
		public void cancel()
		{
			if( m_Actions != null )
			{
				for( int ii = 0; ii < m_Actions.Length; ++ii )
				{
					if( m_Actions[ii] != null )
					{
						m_Actions[ii].clear();
						m_Actions[ii] = null;
					}
				}
				m_Actions = null;
			}
		}

        //スキップ処理
        public void procSkip( float time )
        {
            if( m_Type == eDamageType.RealTime )
            {
                if( m_Barrier != null )
                {
                    m_Barrier.procSkip( time );
                }
            }
        }

        public bool isRealTimeType()
        {
            return m_Type == eDamageType.RealTime;
        }

        //
        //protected variables
        private cQuickTimeAction[] m_Actions;   //動作制御配列
		/// <summary>
		/// No branch in this class handles Pinpoint, so Update, end and getDamageRatio treat it the
		/// same as None.
		/// </summary>
		public enum eDamageType
		{
			None,       //ダメージ計算無し
			ReCalc,     //通常計算
			RealTime,	//リアルタイム計算
			Pinpoint,   //ピンポイント
		}
        private eDamageType m_Type; //計算タイプ
		private cQteInfomation m_Info;  //共通情報
        private cQteBarrier m_Barrier;
	}
}
