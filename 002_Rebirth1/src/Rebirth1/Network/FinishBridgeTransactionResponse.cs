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
	}
}
