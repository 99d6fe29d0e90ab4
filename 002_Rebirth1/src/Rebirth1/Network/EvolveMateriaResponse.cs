/*
 * Handles a successful materia evolution reply. It replaces the shared user, stores fever state,
 * marks a great success when quality equals 1, and keeps the first evolve_materia entry as the
 * result. If a weapon is being customised, a matching user_weapon row refreshes it. The reply's
 * tables are then applied before complete runs.
 */
using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class EvolveMateriaResponse : ResponseBase
	{
		#region プロパティ

		/// <summary>
		/// 完成したマテリア
		/// </summary>
		public Materia EvolveMateria { get; set; }

		#endregion

		/// <summary>
		/// フィーバー情報
		/// </summary>
		/// <param name="feverInfo">データ</param>
		private void createFeverInfoData(Dictionary<string, object> feverInfo)
		{
			UniqueComponent<gv>.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
		}

		/// <summary>
		/// マテリア進化通信成功処理
		/// </summary>
		/// <param name="complete">コンプリート</param>
		/// <param name="field">フィールド</param>
		/// <param name="response">レスポンス</param>
		public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
		{
			UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
			Dictionary<string, object> responseTables = response["tables"] as Dictionary<string, object>;
			createFeverInfoData(response["fever_info"] as Dictionary<string, object>);
			UniqueComponent<gv>.Instance.IsGreatSuccess = (long) response["quality"] == 1L;
			var responseEvolveMateria = response["evolve_materia"] as List<object>;
			// Only the first entry is read, and an empty list throws.
			EvolveMateria = Materia.createMateria(responseEvolveMateria[0] as Dictionary<string, object>);

			//武器強化画面で強化した場合は強化素材になるため更新する
			if (UniqueComponent<gv>.Instance.CustomSelectedWeapon != null && responseTables.ContainsKey("user_weapon"))
			{
				var weapons = responseTables["user_weapon"] as List<object>;
				foreach (Dictionary<string, object> d in weapons)
				{
					// Row ids are longs compared as text with the weapon's string id; the first
					// match replaces the selected weapon and the loop stops.
					if (UniqueComponent<gv>.Instance.CustomSelectedWeapon.Id == ((long) d["id"]).ToString())
					{
						UniqueComponent<gv>.Instance.CustomSelectedWeapon = Weapon.createWeapon(d);
						break;
					}
				}
			}

			RequestHelper.updateTables(responseTables, () =>
			{
				complete();
			});
		}
	}
}
