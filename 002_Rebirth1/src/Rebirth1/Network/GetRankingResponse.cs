/*
 * Parses the reply's "ranking" array into Ranking rows exposed as RankingList. It sets
 * MyRankingIndex when the reply carries it and replaces gv.Instance.RankingEventData when ranking
 * event info is present. complete is called after all three.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class GetRankingResponse : Rebirth1.Network.ResponseBase
    {
        public class Ranking
        {
            public Ranking()
            {

            }

            public long Rank { get; set; }
            
            public string Name { get; set; }
            
            public long TotalScore { get; set; }
            
            public string AssetBundleName { get; set; }
        }

        public List<Ranking> RankingList { get; set; }

        public long MyRankingIndex { get; set; }
    
        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            List<object> ranking = (List<object>)response["ranking"];

            var dataList = new List<Ranking>();

            foreach(Dictionary<string, object> obj in ranking)
            {
                var data = new Ranking();
                // rank must already be a boxed long, while total_score is parsed from text, so
                // only total_score also accepts a string value.
                data.Rank = (long)obj["rank"];

                data.Name =obj["name"].ToString();
			
                data.TotalScore = long.Parse(obj["total_score"].ToString());
                // A non-string asset_bundle_name fails the cast; a JSON null gives a null name.
                data.AssetBundleName = (string)obj["asset_bundle_name"];
			
                dataList.Add(data);
            }

            // The whole list is built locally first and assigned at once, so a failing row leaves
            // RankingList as it was.
            this.RankingList = dataList;

            // When the key is absent, MyRankingIndex keeps its earlier value, which is 0 on a new
            // instance.
            if (response.ContainsKey("my_ranking_index"))
            {
                this.MyRankingIndex = (long)response["my_ranking_index"];
            }

			if (response.ContainsKey("ranking_event_info"))
			{
				var rankingEventInfo = response["ranking_event_info"] as Dictionary<string, object>;

				gv.Instance.RankingEventData = new gv.RankingEventInfo(rankingEventInfo);
				// Here the announcement flag is overwritten outright, so a reply whose event no
				// longer announces results clears it; KeepAliveResponse only ever sets it.
				gv.Instance.IsResultAnnouncement = gv.Instance.RankingEventData.IsResultAnnouncement;
			}

            complete();
        }
    }
}
