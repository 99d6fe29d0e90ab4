/*
 * Reads a finished purchase reply into plain properties: count, product id, name, price, and the
 * charge, gem and limit flags. The user is replaced only when the reply includes one, and the
 * reply's tables are applied before complete is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rebirth1.Network
{
	/// <summary>
	/// トランザクション完了通知Web API
	/// </summary>
	public class FinishBridgeTransactionResponse : ResponseBase
	{
		#region プロパティ

		/// <summary>
		/// 購入数
		/// </summary>
		public long Count { get; set; }

		/// <summary>
		/// プロダクトid
		/// </summary>
		public string PrductId { get; set; }

		/// <summary>
		/// 商品名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 購入価格
		/// </summary>
		public long Price { get; set; }

		/// <summary>
		/// 初回課金かどうか
		/// </summary>
		public bool IsFirstCharge { get; set; }

		/// <summary>
		/// 結晶が生成されたかどうか
		/// </summary>
		public bool IsCreatedGem { get; set; }

		/// <summary>
		/// 結晶でgemが使用されたかどうか
		/// </summary>
		public bool IsGem { get; set; }

		/// <summary>
		/// 購入制限の物を購入したかどうか
		/// </summary>
		public bool IsUsed { get; set; }

		#endregion

		public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
		{
			// Each field is unboxed or cast directly, so numbers must be boxed longs and flags
			// must be bools; a missing key throws before any table update.
			Count = (long)response["count"];
			PrductId = (string)response["product_id"];
			Name = (string)response["name"];
			Price = (long)response["price"];
			IsFirstCharge = (bool)response["is_first_charge"];
			IsCreatedGem = (bool)response["is_created_gem"];
			IsGem = (bool)response["is_gem"];
			IsUsed = (bool)response["is_used"];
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
