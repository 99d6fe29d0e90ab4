/*
 * Builds an auto-play toggle from two sprites. createObj places a new GameObject and calls setup,
 * which parents the "on" and "off" sprites at its origin and registers tap handlers that flip
 * Activity. Activity reads and writes the shared flag cMakeMap.m_IsAutoPlay and shows only the
 * matching sprite. When mission data exists, it also saves the value per mission and passes it to
 * cMisc.SetNeverSleep. setup must run before Activity is set, because the setter touches both
 * sprites. destroy releases the handlers and destroys the sprites.
 */
using System;
using UnityEngine;
using Rebirth1;
using Rebirth1.Sys;
using Rebirth1.Common;
using Object = UnityEngine.Object;

namespace Rebirth1.Chase
{
	/// <summary>
	/// オートボタンのクラス
	/// </summary>
	public class mbAutoPlayButton : MonoBehaviour
	{
		GameObject	m_OnButton;
		GameObject	m_OffButton;

		/// <summary>
		/// The first set of Activity skips the unchanged-value check and the toggle sound, so the
		/// sprites are always updated once even if the flag already matches.
		/// </summary>
		bool	m_AtFirst = true;
		

		/// <summary>
		/// ボタン表示の生成
		/// </summary>
		void setup()
		{
			this.m_OnButton  = cChaseDuelAtlas.instance.GenerateObj("bt_at2A",  eOriginIs.CENTER, 0.0f, 0.0f,false);
			this.m_OffButton = cChaseDuelAtlas.instance.GenerateObj("bt_at1",  eOriginIs.CENTER, 0.0f, 0.0f,false);

			this.m_OnButton.transform.parent  	 = this.transform;
			this.m_OnButton.transform.localScale = Vector3.one;
			this.m_OnButton.transform.localPosition = Vector3.zero;

			this.m_OffButton.transform.parent  	 = this.transform;
			this.m_OffButton.transform.localScale = Vector3.one;
			this.m_OffButton.transform.localPosition = Vector3.zero;

			
			cButtonReceiver.Regist( this.m_OnButton,
				delegate(cButtonInfo info)
				{
					// Tapping the visible "on" sprite turns auto play off. Returning true reports
					// the tap as handled.
					if(info.m_stat == eButtonStat.TAP)
					{
						this.Activity = false;
						
						return true;
					}
					return false;
				});

			cButtonReceiver.Regist( this.m_OffButton,
				delegate(cButtonInfo info)
				{
					// Tapping the "off" sprite turns auto play on.
					if(info.m_stat == eButtonStat.TAP)
					{
						this.Activity = true;
						
						return true;
					}
					return false;
				});
			
			return ;
		}

		/// <summary>
		/// 自動プレイ中かどうか
		/// </summary>
		public bool	Activity
		{
			get
			{
				return cMakeMap.m_IsAutoPlay;
			}
			set
			{
				if( this.m_AtFirst == true )
				{
					this.m_AtFirst = false;
				}
				else
				{
					if( cMakeMap.m_IsAutoPlay == value )
					{
						return ;	// 変化無し
					}
					// The toggle sound plays only on later, real changes, and only if a pause
					// manager exists.
					var pauseMgr = cPauseManager.instance;
					if( pauseMgr != null )
					{
						pauseMgr.playToggleSe();
					}
				}
				
				cMakeMap.m_IsAutoPlay = value;
				this.m_OnButton.SetActive( value );
				this.m_OffButton.SetActive( !value );

				// The per-mission setting is saved only when both the gv instance and its mission
				// data are present.
				if(UniqueComponent<gv>.Instance!=null && UniqueComponent<gv>.Instance.MissionData!=null){
					GameSetting.AutoPlay[UniqueComponent<gv>.Instance.MissionData]=value;
				}

				cMisc.SetNeverSleep( value );
			}
		}

		/// <summary>
		/// オートボタンの削除
		/// </summary>
		public void destroy()
		{
			// Each sprite's tap handler is released before the sprite is destroyed.
			if( this.m_OnButton != null )
			{
				cButtonReceiver.Release( this.m_OnButton );
				cMisc.DestroyObj( ref this.m_OnButton );
			}
			
			if( this.m_OffButton != null )
			{
				cButtonReceiver.Release( this.m_OffButton );
				cMisc.DestroyObj( ref this.m_OffButton );
			}
			
			return ;
		}
		
		/// <summary>
		/// 生成
		/// </summary>
		public static mbAutoPlayButton createObj()
		{
			GameObject		mb = new GameObject( "mbAutoPlayButton" );

			cLayout.SetScale( mb.transform );
			cLayout.SetPosition( mb.transform, eLayout.RIGHT, 597.0f, 96.0f, -100.0f );
			
			var e  = (mbAutoPlayButton)mb.AddComponent( typeof( mbAutoPlayButton ) );
			// セットアップ
			e.setup();

			return e;
		}
	}
}
