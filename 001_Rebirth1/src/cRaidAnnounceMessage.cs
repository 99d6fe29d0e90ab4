/*
 * Shows raid announcements from the mission start response one at a time through a single static
 * instance. CreateRaidAnnounce builds a fresh instance on mission start and otherwise only updates
 * the map reference; either way it then calls FinishAnnounce. Each FinishAnnounce call advances to
 * the next announcement and creates an announce message with a random delay, passing this instance
 * as the receiver.
 */
using Rebirth1.Chase;
using UnityEngine;
using Network = Rebirth1.Network;

internal class cRaidAnnounceMessage : cPostFinishedAnnounceReciever
{
	const int		ANNOUNCE_DELAY_MIN_SEC = 3;
	const int		ANNOUNCE_DELAY_MAX_SEC = 10;

	cMakeMap m_makeMap;
	/// <summary>
	/// Index of the last announcement shown. It starts at -1, so the first FinishAnnounce shows
	/// entry 0.
	/// </summary>
	int m_announceID	= -1;


	private cRaidAnnounceMessage( cMakeMap makeMap )
	{
		m_announceID = -1;
		m_makeMap = makeMap;
	}

	private static cRaidAnnounceMessage s_instance =  null;

	public static void CreateRaidAnnounce( cMakeMap makeMap )
	{
		// A mission start replaces the instance, which resets the index to -1. Later map creations
		// keep the index and only swap the map reference.
		if( cMakeMap.EntryReservation == eChaseEntry.MissionStart )
		{
			///	生成は一回しか呼び出されないので、スロット進行で進めて良い
			s_instance = new cRaidAnnounceMessage( makeMap );			
		}
		else if( s_instance != null )
		{
			///	マルチゲートの事を考慮して、マップ生成ごとにマップの参照を更新する
			s_instance.m_makeMap = makeMap;
		}

		if( s_instance != null )
		{
			///	最初のマップ生成か、復帰時のマップ生成で呼ばれる
			s_instance.FinishAnnounce();
		}
	}
	
	private eChaseAnnounceMessageType getAnnounceType( GameEnum.RaidAnnounceType announceType )
	{
		switch( announceType )
		{
		case GameEnum.RaidAnnounceType.StartRaid: return eChaseAnnounceMessageType.RAID_ENCOUNT;
		// Any type other than StartRaid is shown as a report.
		default: return eChaseAnnounceMessageType.RAID_REPORT;
		}
	}

	
	private void createRaidAnnounce( Network.StartMissionResponse.RaidAnnounce announce )
	{
		///	表示タイミングをランダムに決定
		int	announceDelay = Random.Range( ANNOUNCE_DELAY_MIN_SEC, ANNOUNCE_DELAY_MAX_SEC + 1 );

		mbChaseAnnounceMessage.CreateObj( announce.RaidAnnounceMessage, announceDelay, m_makeMap, getAnnounceType( announce.RaidAnnounceType ), this );
	}

	private Network.StartMissionResponse getRaidAnnounce()
	{
		Network.StartMissionResponse startMissionRes = cMissionStartBridge.s_startMissionRes;
		// Returns null both when the response is missing and when it has no announcements, so
		// FinishAnnounce only checks for null.
		if( startMissionRes == null || startMissionRes.RaidAnnounces == null )
		{
			Logger.error( "RaidAnnounce is null." );
			return null;
		}

		int raidAnnounceNum = startMissionRes.RaidAnnounces.Count;
		if( raidAnnounceNum == 0 )
		{
			Logger.info( "RaidAnnounce Count = 0" );
			return null;
		}
		
		return startMissionRes;
	}

	public override void FinishAnnounce()
	{
		Network.StartMissionResponse startMissionRes = getRaidAnnounce();

		if( startMissionRes == null )
		{
			return;
		}
	
		

		// The index grows on every call, including calls made when a map is created, so each call
		// moves on by one entry. Once it passes the last entry, nothing more is shown.
		m_announceID++;
		if( m_announceID >= startMissionRes.RaidAnnounces.Count )
		{
			return;
		}
		
		createRaidAnnounce( startMissionRes.RaidAnnounces[ m_announceID ] );
	}

}
