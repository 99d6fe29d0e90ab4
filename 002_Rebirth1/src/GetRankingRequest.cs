/*
 * Builds the get_ranking call for one event, ranking type, range type, start rank and day, and
 * sends it through CipherHttpRequest.send.
 */
using UnityEngine;
using UnityLibs.Network;

public class GetRankingRequest : ContainerHttpRequest {
	public GetRankingRequest(string eventId, GameEnum.RankingType rankingType, GameEnum.RankingRangeType rankingRangeType, int startRank, System.DateTime date)
		: base(GameConfig.Game_Server_Url + "/get_ranking")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["event_id"] = eventId;
		Data["ranking_type"] = (int)rankingType;
		// Only the calendar day is sent and the time of day is dropped. In a .NET custom format
		// the slash stands for the current culture's date separator, so the text depends on
		// culture settings.
		Data["date"] = date.Date.ToString("yyyy/MM/dd");
		Data["range_type"] = (int)rankingRangeType;
		Data["start_rank"] = startRank;
	}

	public static void send(Rebirth1.Network.DefaultHttpRequest.IEventListener target, string eventId, GameEnum.RankingType rankingType, GameEnum.RankingRangeType rankingRangeType, int startRank, System.DateTime date)
	{
		Rebirth1.Network.CipherHttpRequest.send(new GetRankingRequest(eventId, rankingType, rankingRangeType, startRank, date), target);
	}
}
