/*
 * Sends a /sell_material request listing item ids with counts. Callers build SellMaterial entries
 * through create or the setters, and the constructor turns each entry into an id/count table for
 * Data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class SellMaterialRequest : UnityLibs.Network.ContainerHttpRequest
{
    /// <summary>
    /// Holds one item id and how many of that item to sell.
    /// </summary>
    public class SellMaterial
	{
		public SellMaterial() {}

		public long Id { get; set;} 
		public long Count { get; set;} 
		/// <summary>
		/// The Item's string Id is parsed to long, so it must be numeric, while count is stored as
		/// given.
		/// </summary>
		public static SellMaterial create(Item item, long count)
		{
			SellMaterial obj = new SellMaterial();
			obj.Id = long.Parse(item.Id);
			obj.Count = count;
			return obj;
		}

		/// <summary>
		/// Produces the table for one entry, so Id 5 with Count 2 becomes {"id":5,"count":2}.
		/// </summary>
		public Dictionary<string,long> createTable () {
			Dictionary<string, long> table = new Dictionary<string, long>();
			table.Add("id", this.Id);
			table.Add("count", this.Count);
			return table;
		}
	
	}

	public SellMaterialRequest (List<SellMaterial> sellMaterials)
		: base(GameConfig.Game_Server_Url + "/sell_material")
	{
		this.Body ["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		List<Dictionary<string,long>> ids = new List<Dictionary<string,long>> ();
		// Entries keep the list's order, and an empty list sends an empty sell_materials.
		foreach (SellMaterial m in sellMaterials) {
			ids.Add (m.createTable());
		}
		this.Data ["sell_materials"] = ids;
	}

	#region アクセス先設定

	public static void send(DefaultHttpRequest.IEventListener target , List<SellMaterial> sellMaterials)
	{       
		CipherHttpRequest.send (new SellMaterialRequest(sellMaterials), target);
	}

	#endregion 

}
