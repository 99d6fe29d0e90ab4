/*
 * Parses a roulette spin reply into one RoulettePocket per roulette_pocket entry and keeps the hit
 * pocket, rare value and roulette name. It replaces the shared user when user is sent. complete
 * runs after RequestHelper.updateTables has applied the returned tables.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public partial class RouletteResponse : ResponseBase
	{
		public RouletteResponse()
		{
		}

		public List<RoulettePocket> RoulettePockets { get; set; }
		public long HitPocket { get; set; }
		public long IsRare { get; set; }
		public string HitRouletteName { get; set; }

		public class RoulettePocket
		{
			public RoulettePocket(Dictionary<string, object> dic)
			{
				this.ItemId              = dic["item_id"].ToString();
				// type and rarity must be boxed as long, because the unboxing to long comes before
				// the narrowing to int; any other boxed type throws InvalidCastException.
				this.Type                = (GameEnum.Item)(int)(long)dic["type"];
				// count, level, composition_count and pocket go through ToString and long.Parse,
				// so either numeric text or a number is accepted.
				this.Count               = long.Parse(dic["count"].ToString());
				this.Rarity              = (GameEnum.Rarity)(int)(long)dic["rarity"];
				// An absent icon_background maps to enum value 0.
				this.IconBackground      = (GameEnum.IconBackground)(dic.ContainsKey("icon_background") ? (int)(long)dic["icon_background"] : 0);
				this.Name                = dic["name"].ToString();
				this.Level               = long.Parse(dic["level"].ToString());
				this.CompositionCount    = long.Parse(dic["composition_count"].ToString());
				// Absent date keys fall back to a fixed default string parsed the same way;
				// present values must be strings that DateTime.Parse accepts.
				this.AntiEnemyStartDate  = DateTime.Parse(!dic.ContainsKey("anti_enemy_id_start_date") ? "2000/1/1 0:0:0" : (string)dic["anti_enemy_id_start_date"]);
				this.AntiEnemyEndDate    = DateTime.Parse(!dic.ContainsKey("anti_enemy_id_end_date") ? "2000/1/1 0:0:0" : (string)dic["anti_enemy_id_end_date"]);
				this.Pocket              = long.Parse(dic["pocket"].ToString());
			}

			public string ItemId { get; set; }
			public GameEnum.Item Type { get; set; }
			public long Count { get; set; }
			public GameEnum.Rarity Rarity { get; set; }
			public GameEnum.IconBackground IconBackground { get; set; }
			public string Name { get; set; }
			public long Level { get; set; }
			public long CompositionCount { get; set; }
			public DateTime AntiEnemyStartDate { get; set; }
			public DateTime AntiEnemyEndDate { get; set; }
			public long Pocket { get; set; }
		}

		public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
		{
			RoulettePockets = new List<RoulettePocket>();
			foreach (Dictionary<string, object> d in response["roulette_pocket"] as List<object>)
			{
				RoulettePockets.Add(new RoulettePocket(d));
			}
			// These are direct casts, so hit_pocket and is_rare must be boxed longs and
			// hit_roulette_name a string.
			HitPocket = (long)response["hit_pocket"];
			IsRare = (long)response["is_rare"];
			HitRouletteName = (string)response["hit_roulette_name"];
			if (response.ContainsKey("user"))
			{
				gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
			}
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
			{
				complete();
			});
		}
	}
}
