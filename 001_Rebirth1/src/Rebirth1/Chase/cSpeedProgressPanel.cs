/*
 * Drives the race HUD panel that shows remaining time, remaining distance and the player and boss
 * positions on a progress bar. setTime(current, limit) is meant to be called every frame. It
 * recolours the timer by the time left, plays a countdown sound as each whole second passes in the
 * last ten, spawns "hurry up" popups at fixed checkpoints, starts the final countdown once, and
 * finally formats the clamped time. Spawned popups are tracked in a fixed array so that
 * clearMission can destroy them together. The checkpoint and sound-counter state is only consumed,
 * never reset, so each instance serves a single run.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1_Debug;

using Rebirth1.GM;

using Rebirth1.Common;


namespace Rebirth1.Chase
{
	public class cSpeedProgressPanel
	{
		private const string PREFAB_PATH = "Assets/ABResources/ChaseUI4c/SpeedProgressPanel/SpeedProgressPanel.prefab";

		public const int WIDTH  = 280;
		public const int HEIGHT = 155;

		const int MAX_SPEED		= 230;

		private UnityEngine.GameObject m_obj;
		private mbSpeedProgressPanel m_script;
		private mbProgressParts m_progress;

		private cCommonString m_genSpd;
		private cCommonString m_genTime;
		private cCommonString m_genRemain;

		private int m_remainNow = 0;

		private bool m_FinalCountDown;
		/// <summary>
		/// Checkpoints in seconds remaining. Each one fires at most once and is then overwritten
		/// with float.MaxValue.
		/// </summary>
		private float[] m_CountDownPoints = {60f, 30f, 20f, 10f};
		/// <summary>
		/// Holds the last whole second announced. It counts down from 9, and a sound plays as the
		/// time left drops past each whole second.
		/// </summary>
		private int m_SeCountDown = 9;

		/// <summary>
		/// Fixed capacity for tracked popups. If all ten slots are full, addSubObject ignores any
		/// further objects.
		/// </summary>
		private UnityEngine.GameObject[] m_CountDownObjects = new UnityEngine.GameObject[10];

		public cSpeedProgressPanel()
		{
			m_obj = cMisc.CreateObj(PREFAB_PATH);

			m_script = m_obj.GetComponent<mbSpeedProgressPanel>();
			cDebug.Assert(m_script!=null,"no script");

			m_progress = m_script.m_progress;
			cDebug.Assert(m_progress!=null,"no script");

			m_genSpd = getGenSpeedText();
			m_genTime = getGenTimeText();
			m_genRemain = getGenRemainText();

			float x = 426.0f;
			float y = 10.0f;
			float z = -100.0f;
			cLayout.SetPosition( m_obj.transform,eLayout.CENTER,x,y,z );
			cLayout.SetScale( m_obj.transform );
		}

		public void Destroy()
		{
			cMisc.DestroyObj( ref m_obj );
			m_script = null;
			m_progress = null;
		}


		public void setSpeed( float _speed,float max )
		{
		}

		public void setTime( float second )
		{
			if( !obj.activeSelf ) return;
			// The minutes and seconds are drawn at font size 20, and the hundredths at 15, which
			// is three quarters of 20.
			string txt = getTimeStr( second,20 );
			m_genTime.changeObj( m_progress.m_time,txt, eOriginIs.CENTER );
		}

		public void setTime( float current,float limit )
		{
			if ( !obj.activeSelf ) return;
			// A limit of zero returns early, before any colour, sound or popup work.
			if ( limit == 0 ) return;
			float	time = limit - current;
			if ( time <= 10f )
			{
				m_genTime.mojiColor = Color.red;
				m_progress.m_timeBlink = true;
				m_progress.m_timeEffect.SetActive( true );
				m_progress.m_effectColor = Color.red;
				//---  カウントダウンカッコ  ---//
				m_progress.m_timeFrame.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
				bool flg1 = true;
				// Example: with time at 8.85, (int)(8.95) is 8, which is below 9, so the counter
				// drops to 8. If a frame jumps from 9.0 to 6.5, the counter falls three steps to
				// 6, but flg1 lets the sound play only once in that frame.
				while ( (int)(time + 0.1f) < m_SeCountDown )
				{
					m_SeCountDown--;
					if (flg1 == true)
					{
						cSe.PlayOneShot(m_script.m_CountDownSe);
						flg1 = false;
					}
				}
			}
			else if ( time <= 30f )
			{
				m_genTime.mojiColor = Color.yellow;
				m_progress.m_timeBlink = false;
				m_progress.m_timeEffect.SetActive( true );
				m_progress.m_effectColor = Color.yellow;
			}
			else
			{
				m_genTime.mojiColor = Color.white;
				m_progress.m_timeBlink = false;
			}

			//--- 各分岐点到達　「あと●秒」  ---//
			for( int i = 0; i < m_CountDownPoints.Length; i++ )
			{
				// Checkpoints at or above the limit are skipped. With a 30 s limit, for example,
				// only the 20 s and 10 s popups can fire.
				if( m_CountDownPoints[i] >= limit ) continue;
				
				// Once the time is at or below point + 0.3, the checkpoint is consumed. The popup
				// only appears if the time is still at or above point - 1. For the 60 s
				// checkpoint, a first reading of 59.8 fires the popup, but a first reading of 58.5
				// consumes it silently.
				if( ( m_CountDownPoints[i]+0.3f ) >= time )
				{
					if( m_CountDownPoints[i]-1f <= time )
					{
						mbHurryUp cScript = mbHurryUp.createObj( time );
						addSubObject( cScript.gameObject );
						cSe.PlayOneShot( m_script.m_PopupSe );
					}
					m_CountDownPoints[i] = float.MaxValue;
				}
			}

			//--- Ｇｏ！  ---//
			if ( m_FinalCountDown == false && time <= 4.1f )
			{
				mbTimeUpCountDown cScript = mbTimeUpCountDown.createObj();
				addSubObject( cScript.gameObject );
				m_FinalCountDown = true;
			}

			//--- 超えた時は０に  ---//
			if ( time < 0 ) time = 0;
			// This goes through the one-argument overload, which checks activeSelf again and
			// formats the clamped time.
			setTime( time );
		}

		public void setTimeActive( bool flag )
		{
			if(m_progress.m_time != null)
			{
				UnityEngine.Transform root = m_progress.m_time.transform.parent;
				if(root != null && root.gameObject != null)
				{
					root.gameObject.SetActive( flag );
				}
			}
		}

		public void changeBoss2Guest()
		{
			m_progress.changeBoss2Guest();
		}

		public static string getTimeStr( float second,int fontsize )
		{
			// The small font is three quarters of fontsize, using integer maths: a fontsize of 20
			// gives 15.
			int s = (fontsize*3)/4;

			int min = (int)(second/60);
			second -= min*60;

			int sec = (int)second;
			second -= sec;

			// Example: 75.456 s gives min 1, sec 15 and msec RoundToInt(45.6) = 46, which produces
			// "[f20]1:15[f15].46".
			int msec = Mathf.RoundToInt(second*100);

			string str = string.Format( "[f{3}]{0}:{1:00}[f{4}].{2:00}",min,sec,msec,fontsize,s );

			return str;
		}

		public void setPlayerLocation( float remainDistance,float allDistance )
		{
			// The rate is the fraction of the course covered: 300 m remaining out of 1000 m gives
			// 0.7.
			setPlayerLocation( 1-(remainDistance/allDistance) );

			string	str = getRemainStr( (int)remainDistance );
			m_genRemain.changeObj( m_progress.m_remainText, str, eOriginIs.CENTER );
		}

		public void setPlayerLocation( float rate )
		{
			m_progress.setPlayerLocation( rate );
		}

		public void setDistanceNumberActive( bool flag )
		{
			m_progress.m_remain.SetActive( flag );
		}

		public void setBossLocation( float rate )
		{
			m_progress.setBossLocation( rate );
		}

		public void setBossVisible( bool f )
		{
			m_progress.setBossVisible( f );
		}

		public UnityEngine.GameObject obj { get { return m_obj; } }

		public void addSubObject( UnityEngine.GameObject obj )
		{
			// Stores the object in the first empty slot only. Once it is tracked here,
			// clearMission can destroy it.
			for( int i = 0; i < m_CountDownObjects.Length; i++ )
			{
				if( m_CountDownObjects[i] != null ) continue;
				m_CountDownObjects[i] = obj;
				return;
			}
		}
		public void clearMission()
		{
			// Destroys every tracked popup and frees its slot, so later popups can be added again.
			for( int i = 0; i < m_CountDownObjects.Length; i++ )
			{
				if( m_CountDownObjects[i] != null )
				{
					Object.Destroy( m_CountDownObjects[i] );
					m_CountDownObjects[i] = null;
				}
			}
		}

		public static cCommonString getGenSpeedText()
		{
			cCommonString	cs	=	new cCommonString( eFont.NRODIN1 );
			cs.fontSize	=	32;
			return	cs;
		}
		public static cCommonString getGenTimeText()
		{
			cCommonString	cs	=	new cCommonString( eFont.NRODIN1 );
			cs.fontSize	=	20;
			return	cs;
		}
		public static cCommonString getGenRemainText()
		{
			cCommonString	cs	=	new cCommonString( eFont.NRODIN1 );
			cs.readAttr("e#000000 c#c30007");
			return	cs;
		}
		public static string getRemainStr( int remain )
		{
			// The distance is clamped to four digits and zero-padded: 42 becomes
			// "[f24]0042[f20]m", and 12345 shows as 9999.
			remain = Mathf.Clamp(remain,0,9999);
			return string.Format( "[f24]{0:0000}[f20]m",remain );
		}
	}
}
