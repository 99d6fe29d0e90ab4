/*
 * Shows a caption message over a horizontal band and takes it through fade-in, hold and fade-out
 * phases. createMessage places the given sprite and a generated band at the screen centre, parents
 * both under this object and makes them transparent. start then moves the phase from None to
 * FadeIn. Update advances one phase at a time by incrementing the enum, can spawn expanding copies
 * of the message during the hold, and destroys this object and the message at the end of the
 * fade-out.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
	/// <summary>
	/// line message.
	/// </summary>
	public class mbLineMessage : MonoBehaviour 
	{
		/// <summary>
		/// Phases advance with ++, so the order of the declarations is the order of the sequence.
		/// </summary>
		enum ePhase
		{
			None = 0,
			FadeIn,
			Wait,
			FadeOut,
			Dead
		};

		public float	m_FadeInTime = 0.25f;
		public float	m_DispTime = 1.5f;
		public float	m_FadeOutTime = 0.25f;

		private Color	m_DefaultColor = Color.white;
		private ePhase	m_Phase = ePhase.None;
		private float	m_Time;

		private GameObject	m_Back;
		private GameObject	m_Message;

		//拡大
		public float    m_ExpandTime = 1.1f;
		/// <summary>
		/// When this is set, the Wait phase spawns an expanding copy of the message once
		/// m_ExpandTime runs out, and then every 0.25 s.
		/// </summary>
		public bool		m_Expand;

		/// <summary>
		/// create the message.
		/// </summary>
		/// <param name="sprite"> Message.</param>
		public void createMessage( GameObject sprite )
		{
			// message.
			m_Message = sprite;

			float scr_x = 426.5f;
			float scr_y = 320.0f;
			cLayout.SetPosition( m_Message.transform, eLayout.CENTER, scr_x, scr_y, -201.0f );


			// back.
			m_Back = cChaseDuelAtlas.instance.GenerateObj( "caption_limit_break_line", eOriginIs.CENTER, 0.0f, 0.0f, false );

			scr_x = 426.5f;
			scr_y = 320.0f;
			cLayout.SetPosition( m_Back.transform, eLayout.LEFT, scr_x, scr_y, -200.0f );
			m_Back.transform.localScale = Vector3.one;
			cLayout.SetScale( m_Back.transform );


			m_Back.transform.parent = this.transform;
			m_Message.transform.parent = this.transform;


			// Both start fully transparent; the fade-in raises the alpha from 0.
			this.gameObject.changeColor( Color.clear );
			m_Message.changeColor( Color.clear );

			this.gameObject.name = "mbLineMessage";
		}

		// Use this for initialization
		void Start () 
		{
		}
		
		// Update is called once per frame
		void Update () 
		{
			m_Time += Time.deltaTime;

			switch( m_Phase )
			{
				case ePhase.FadeIn:
					// Example: with a 0.25 s fade-in, after 0.1 s the alpha is 0.4. m_Time resets
					// at each phase change, so each phase is timed from its own start.
					float	rate = m_Time/m_FadeInTime;
					if( rate >= 1.0f )
					{
						rate = 1.0f;
						m_Phase ++;
						m_Time = 0.0f;
					}

					this.gameObject.changeColor( new Color( m_DefaultColor.r, m_DefaultColor.g, m_DefaultColor.b, rate ) );
					break;

				case ePhase.Wait:
					// Counts down only during Wait, separately from m_Time. Adding 0.25 instead of
					// resetting keeps an even rhythm: the defaults of 1.1 s and a 1.5 s hold spawn
					// copies at 1.1 s and 1.35 s.
					m_ExpandTime -= Time.deltaTime;

					if( m_Expand && m_ExpandTime <= 0.0f)
					{
						m_ExpandTime += 0.25f;

						var exp_obj = new GameObject();
						cLayout.SetPosition( exp_obj.transform, eLayout.CENTER, 426.5f, 320.0f, -200 );
						var exp = exp_obj.AddComponent<mb2dExpand>();
						exp.createMessage( m_Message, Vector3.zero );
						exp.start();
					}

					if( m_Time >= m_DispTime )
					{
						m_Phase ++;
						m_Time = 0.0f;
					}
					break;

				case ePhase.FadeOut:
					// The alpha falls linearly to 0. When it gets there, the object and the
					// message are destroyed and Update returns before it touches the band.
					rate = 1.0f - m_Time/m_FadeOutTime;
					if( rate <= 0.0f )
					{
						rate = 0.0f;
						m_Phase ++;
						m_Time = 0.0f;

						Destroy( this.gameObject );
						Destroy( m_Message );

						return;
					}

					this.gameObject.changeColor( new Color( m_DefaultColor.r, m_DefaultColor.g, m_DefaultColor.b, rate ) );

					// back action.
					float	org_scr_w = 1024;
					float	scr_x = 0;
					float	scr_y = 320.0f;
					cLayout.SetPosition( m_Back.transform, eLayout.LEFT, scr_x, scr_y, -200.0f );
					// Band width follows the screen width relative to 1024, while its height
					// shrinks with the alpha, so the band collapses vertically as it fades.
					m_Back.transform.localScale = new Vector3( (float)Screen.width/org_scr_w, rate, 1.0f );
					cLayout.SetScale( m_Back.transform );

					break;
			}
		}

		/// <summary>
		/// start this instance.
		/// </summary>
		public void start()
		{
			// Starts only from None; any later call is ignored.
			if( m_Phase != ePhase.None )
			{
				return;
			}

			m_Phase ++;
			m_Time = 0.0f;
		}
	}
}
