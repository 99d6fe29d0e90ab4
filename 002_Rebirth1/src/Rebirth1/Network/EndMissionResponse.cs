/*
 * Turns the server's end-of-mission reply into score, rank, experience, reward, event and raid
 * results, and pushes the rest of the reply into shared game state held by UniqueComponent<gv>.
 * success reads the fields in order and builds the nested objects: score details, materia growth,
 * mission rewards sorted through MissionReward.CompareTo, and event reward steps. It also gathers
 * supporter and skill rows as SQL replace statements. Before handing off to synchronizeTable, it
 * records the selected raid's pre-mission point and ranking in BeforeRaidData. synchronizeTable
 * then finds the post-mission raid row, fills AfterRaidData and its ranking change, applies the
 * tables, runs the gathered SQL and only then fires the completion callback.
 */
using Rebirth1.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network
{
	/// <summary>
	/// ミッション終了Web API
	/// </summary>
	public partial class EndMissionResponse : ResponseBase
	{
		#region プロパティ

		/// <summary>
		/// クリアランク
		/// </summary>
		public long ClearRank { get; set; }

		/// <summary>
		/// ミッション総獲得スコア
		/// </summary>
		public long TotalScore { get; set; }

		/// <summary>
		/// 最高ミッション総獲得スコア
		/// </summary>
		public long MaxTotalScore { get; set; }

		/// <summary>
		/// スコア詳細リスト
		/// </summary>
		public List<EvaluationParameter> ScoreDetails { get; set; }

		/// <summary>
		/// ランク条件達成に必要なスコアのリスト
		/// </summary>
		public List<long> RankNeedTotalScore { get; set; }

		/// <summary>
		/// レベルアップフラグ
		/// </summary>
		public bool IsLevelUp { get; set; }

		/// <summary>
		/// 増加経験値
		/// </summary>
		public long AddExperience { get; set; }

		/// <summary>
		/// ユーザーレベル（変更前）
		/// </summary>
		public long PreLevel { get; set; }

		/// <summary>
		/// 経験値（変更前）
		/// </summary>
		public long PreExperience { get; set; }

		/// <summary>
		/// 次のレベルまでの経験値（変更前）
		/// </summary>
		public long PreNextExperience { get; set; }

		/// <summary>
		/// このレベルの経験値（変更前）
		/// </summary>
		public long PreNeedExperience { get; set; }

		/// <summary>
		/// このレベルの経験値（変更後）
		/// </summary>
		public long PostNeedExperience { get; set; }

		/// <summary>
		/// 増加ギル
		/// </summary>
		public long AddGil { get; set; }

		/// <summary>
		/// ミッション報酬
		/// </summary>
		public List<MissionReward> MissionRewardList { get; set; }

		/// <summary>
		/// Materiaの増加経験値
		/// </summary>
		public long AddMateriaExperience { get; set; }

		/// <summary>
		/// Materiaのパラメータ
		/// </summary>
		public List<MateriaGrowthParameter> MateriaParams { get; set; }

		/// <summary>
		/// サポーター
		/// </summary>
		public List<Supporter> Supporter { get; set; }

		/// <summary>
		/// ボーナスタイムフラグ
		/// </summary>
		public bool IsBonusTime { get; set; }

		/// <summary>
		/// スコア倍率
		/// </summary>
		public float ScoreMagnification { get; set; }

		/// <summary>
		/// イベントのスコア重複獲得防止処理の情報
		/// </summary>
		public long EventMissionGetScore { get; set; }

		/// <summary>
		/// ミッション開始前のイベントのスコア
		/// </summary>
		public long BeforeEventScore { get; set; }

		/// <summary>
		/// ミッション終了時のイベントのスコア
		/// </summary>
		public long AfterEventScore { get; set; }

		/// <summary>
		/// ミッション開始前のイベントのランク
		/// </summary>
		public long BeforeEventRank { get; set; }

		/// <summary>
		/// ミッション終了時のイベントのランク
		/// </summary>
		public long AfterEventRank { get; set; }

		/// <summary>
		/// イベントの報酬情報の作成
		/// </summary>
		public List<EventReward> EventRewards { get; set; }

		/// <summary>
		/// イベントの報酬情報の作成
		/// </summary>
		public List<EventReward> EventCommonRewards { get; set; }

		/// <summary>
		/// Snapshot of the selected running or rescue raid, taken in success before the reply's
		/// tables are applied; it stays null when no raid is selected.
		/// </summary>
		public BeforeRaid BeforeRaidData { get; set; }
		/// <summary>
		/// Raid state after the mission, filled by synchronizeTable from the first matching
		/// running, rescue or end raid row; it stays null when no row matches the selected raid's
		/// user raid id.
		/// </summary>
		public RaidBase AfterRaidData { get; set; }
		#endregion

		/// <summary>
		/// ミッション報酬ソート用データクラス
		/// </summary>
		public partial class MissionReward : IComparable
		{
			public MissionReward()
			{
			}

			/// <summary>
			/// One reward entry of "mission_reward"; numbers may come as text or JSON numbers.
			/// </summary>
			public MissionReward(Dictionary<string, object> d)
			{
				// Every key read here is required; a missing one throws KeyNotFoundException and
				// aborts the whole reply.
				ItemId = d["item_id"].ToString();
				Type = (GameEnum.Item)int.Parse(d["item_type"].ToString());
				Count = long.Parse(d["count"].ToString());
				Rarity = (GameEnum.Rarity)int.Parse(d["rarity"].ToString());
				IconBackground = (GameEnum.IconBackground)int.Parse(d["icon_background"].ToString());
				Name = d["name"].ToString();
				Level = long.Parse(d["level"].ToString());
				CompositionCount = long.Parse(d["composition_count"].ToString());
				ItemUseType = (GameEnum.ItemUseType)int.Parse(d["use_type"].ToString());
				RewardType = (GameEnum.RewardType)int.Parse(d["reward_type"].ToString());
			}

			#region プロパティ

			/// <summary>
			/// アイテムID
			/// </summary>
			public string ItemId { get; set; }

			/// <summary>
			/// アイテム種別
			/// </summary>
			public GameEnum.Item Type { get; set; }

			/// <summary>
			/// アイテム個数
			/// </summary>
			public long Count { get; set; }

			/// <summary>
			/// レアリティ
			/// </summary>
			public GameEnum.Rarity Rarity { get; set; }

			/// <summary>
			/// 背景
			/// </summary>
			public GameEnum.IconBackground IconBackground { get; set; }

			/// <summary>
			/// 名前
			/// </summary>
			public string Name { get; set; }

			/// <summary>
			/// アイテムのレベル
			/// </summary>
			public long Level { get; set; }

			/// <summary>
			/// 合成回数
			/// </summary>
			public long CompositionCount { get; set; }

			/// <summary>
			/// アイテムの使用タイプ
			/// </summary>
			public GameEnum.ItemUseType ItemUseType { get; set; }

			/// <summary>
			/// 報酬タイプ
			/// </summary>
			public GameEnum.RewardType RewardType { get; set; }

			#endregion

			/// <summary>
			/// ミッション報酬の並び替えを行う。
			/// [IComparableインターフェース実装メソッド]
			/// </summary>
			/// <param name="obj">IComparableオブジェクト</param>
			/// <returns>比較結果</returns>
			public int CompareTo(object obj)
			{
				// The cast throws for anything that is not a MissionReward, and a null argument
				// throws on the first property access, so the sorted list must hold only non-null
				// MissionReward items.
				MissionReward item = (MissionReward) obj;

				#region 報酬タイプ
				// Reward type decides first, and a lower table rank sorts earlier: FirstClear (1)
				// against Normal (5) gives 1 - 5 = -4, so the first-clear reward comes first. A
				// type in the table sorts ahead of one outside it; if neither is in the table,
				// comparison falls through to item kind.
				if (RewardType != item.RewardType)
				{
					Dictionary<GameEnum.RewardType, int> directory = new Dictionary<GameEnum.RewardType, int>();
					directory[GameEnum.RewardType.FirstClear] = 1;
					directory[GameEnum.RewardType.RareDropDefinite] = 2;
					directory[GameEnum.RewardType.RareDropTreasure] = 3;
					directory[GameEnum.RewardType.Bonus] = 4;
					directory[GameEnum.RewardType.Normal] = 5;

					if (directory.ContainsKey(RewardType) && directory.ContainsKey(item.RewardType))
					{
						if (directory[RewardType] != directory[item.RewardType])
						{
							return directory[RewardType] - directory[item.RewardType];
						}
					}
					else
					{
						if (directory.ContainsKey(RewardType))
						{
							return -1;
						}
						if (directory.ContainsKey(item.RewardType))
						{
							return 1;
						}
					}
				}
				#endregion

				#region 種別
				// Item kind is compared next by the same scheme, from Crystal (1) first to Gil
				// (10) last. Consume and Material share rank 8, so they tie here and are split by
				// use type below.
				if (Type != item.Type)
				{
					Dictionary<GameEnum.Item, int> directory = new Dictionary<GameEnum.Item, int>();
					directory[GameEnum.Item.Crystal] = 1;
					directory[GameEnum.Item.Icon] = 2;
					directory[GameEnum.Item.Supporter] = 3;
					directory[GameEnum.Item.Costume] = 4;
					directory[GameEnum.Item.Weapon] = 5;
					directory[GameEnum.Item.Bike] = 6;
					directory[GameEnum.Item.Materia] = 7;
					directory[GameEnum.Item.Consume] = 8;
					directory[GameEnum.Item.Material] = 8;
					directory[GameEnum.Item.AchievementPoint] = 9;
					directory[GameEnum.Item.Gil] = 10;

					if (directory.ContainsKey(Type) && directory.ContainsKey(item.Type))
					{
						if (directory[Type] != directory[item.Type])
						{
							return directory[Type] - directory[item.Type];
						}
					}
					else
					{
						if (directory.ContainsKey(Type))
						{
							return -1;
						}
						if (directory.ContainsKey(item.Type))
						{
							return 1;
						}
					}
				}
				#endregion

				#region アイテムタイプ
				// Reached with a consumable or material only when the other reward is also a
				// consumable or material, because every other mix has already returned. Use types
				// rank ConsumptionItem, Custom, MakoStone and MakoStoneCrumb in that order, and
				// listed use types go ahead of unlisted ones.
				if (Type == GameEnum.Item.Consume || Type == GameEnum.Item.Material)
				{
					Dictionary<GameEnum.ItemUseType, int> directory = new Dictionary<GameEnum.ItemUseType, int>();
					directory[GameEnum.ItemUseType.ConsumptionItem] = 1;
					directory[GameEnum.ItemUseType.Custom] = 2;
					directory[GameEnum.ItemUseType.MakoStone] = 3;
					directory[GameEnum.ItemUseType.MakoStoneCrumb] = 4;

					if (directory.ContainsKey(ItemUseType) && directory.ContainsKey(item.ItemUseType))
					{
						if (directory[ItemUseType] != directory[item.ItemUseType])
						{
							return directory[ItemUseType] - directory[item.ItemUseType];
						}
					}
					else
					{
						if (directory.ContainsKey(ItemUseType))
						{
							return -1;
						}
						if (directory.ContainsKey(item.ItemUseType))
						{
							return 1;
						}
					}
				}
				#endregion

				#region レアリティ
				// Rarity is compared as other minus this, so the higher enum value sorts first:
				// rarity 5 against 3 gives 3 - 5 = -2.
				if (Rarity != item.Rarity)
				{
					return (int) item.Rarity - (int) Rarity;
				}
				#endregion

				#region ID
				// Remaining ties fall back to ascending numeric item id, so ItemId must parse as a
				// long whenever the two ids differ as text.
				if (ItemId != item.ItemId)
				{
					return (int) (long.Parse(ItemId) - long.Parse(item.ItemId));
				}
				#endregion

				//個数
				return (int) (item.Count - Count);
			}
		}

		/// <summary>
		/// 評価パラメータ
		/// </summary>
		public class EvaluationParameter
		{
			public EvaluationParameter(Dictionary<string, object> dic)
			{
				Type = (GameEnum.EvaluationType) int.Parse(dic["evaluation_type"].ToString());
				// score and max_score are unboxed directly, so they must arrive as boxed long
				// values, whereas evaluation_type is accepted as text or number through ToString.
				Score = (long) dic["score"];
				MaxScore = (long) dic["max_score"];
			}

			/// <summary>
			/// 評価タイプ
			/// </summary>
			public GameEnum.EvaluationType Type { get; set; }

			/// <summary>
			/// スコア
			/// </summary>
			public long Score { get; set; }

			/// <summary>
			/// 最大取得可能スコア
			/// </summary>
			public long MaxScore { get; set; }
		}

		/// <summary>
		/// Materiaの成長パラメータ
		/// </summary>
		public class MateriaGrowthParameter
		{
			public MateriaGrowthParameter(Dictionary<string, object> dic)
			{
				Id = dic["id"].ToString();
				MateriaId = dic["materia_id"].ToString();
				AssetBundleName = dic["asset_bundle_name"].ToString();
				PreLevel = (long) dic["pre_level"];
				PreExperience = (long) dic["pre_experience"];
				// pre_need_experience is optional and becomes 0 when the reply omits it.
				PreNeedExperience = dic.ContainsKey("pre_need_experience") ? (long) dic["pre_need_experience"] : 0;
				Level = (long) dic["level"];
				Experience = (long) dic["experience"];
				NextExperience = (long) dic["next_experience"];
				// A missing post_need_experience falls back to NextExperience, which is read just
				// above, so this line must stay after that one.
				PostNeedExperience = dic.ContainsKey("post_need_experience") ? (long) dic["post_need_experience"] : NextExperience;
			}

			/// <summary>
			/// ID
			/// </summary>
			public string Id { get; set; }

			/// <summary>
			/// マスタMateria情報　ID
			/// </summary>
			public string MateriaId { get; set; }

			/// <summary>
			/// アセットバンドル名
			/// </summary>
			public string AssetBundleName { get; set; }

			/// <summary>
			/// Materiaのレベル（変更前）
			/// </summary>
			public long PreLevel { get; set; }

			/// <summary>
			/// Materiaの経験値（変更前）
			/// </summary>
			public long PreExperience { get; set; }

			/// <summary>
			/// このレベルの経験値（変更前）
			/// </summary>
			public long PreNeedExperience { get; set; }

			/// <summary>
			/// Materiaのレベル（変更後）
			/// </summary>
			public long Level { get; set; }

			/// <summary>
			/// Materiaの経験値（変更後）
			/// </summary>
			public long Experience { get; set; }

			/// <summary>
			/// 次のレベルまでの経験値（変更後）
			/// </summary>
			public long NextExperience { get; set; }

			/// <summary>
			/// このレベルの経験値（変更後）
			/// </summary>
			public long PostNeedExperience { get; set; }
		}

		/// <summary>
		/// おすすめの強化素材の情報クラス
		/// </summary>
		public class RecommendEquipmentMaterial : IAssetBundleIcon
		{
			#region プロパティ

			/// <summary>
			/// おすすめ素材かどうか
			/// </summary>
			public bool IsRecommend { get; set; }

			/// <summary>
			/// 指定個数
			/// </summary>
			public long Count { get; set; }

			/// <summary>
			/// 所有数
			/// </summary>
			public long MyCount { get; set; }

			/// <summary>
			/// レアリティ
			/// </summary>
			public GameEnum.Rarity Rarity { get; set; }

			/// <summary>
			/// 背景
			/// </summary>
			public GameEnum.IconBackground IconBackground { get; set; }
			public string AssetName { get; set; }
			#endregion
		}

		/// <summary>
		/// イベントの報酬データ
		/// </summary>
		public partial class EventReward
		{
			/// <summary>
			/// イベントの報酬閾値
			/// </summary>
			public long EventRewardThreshold { get; set; }

			/// <summary>
			/// イベントで獲得できる通常報酬データ
			/// </summary>
			public List<EventRewardInformation> EventRewardInformationDataList { get; set; }

			/// <summary>
			/// A personal reward step: "threshold" and its "reward" items.
			/// </summary>
			public static EventReward createEventReward(Dictionary<string, object> d)
			{
				EventReward eventReward = new EventReward();
				eventReward.EventRewardThreshold = long.Parse(d["threshold"].ToString());
				eventReward.EventRewardInformationDataList = new List<EventRewardInformation>();
				// Each dictionary in the reward list becomes one EventRewardInformation, kept in
				// reply order; a missing threshold or reward key throws before anything is
				// returned.
				foreach (Dictionary<string, object> r in d["reward"] as List<object>)
				{
					EventRewardInformation info = new EventRewardInformation();
					info.ItemId = r["item_id"].ToString();
					info.ItemType = (GameEnum.Item)int.Parse(r["item_type"].ToString());
					info.Name = r["name"].ToString();
					info.AssetName = r["asset_bundle_name"].ToString();
					info.Rarity = (GameEnum.Rarity)int.Parse(r["rarity"].ToString());
					info.Count = long.Parse(r["count"].ToString());
					eventReward.EventRewardInformationDataList.Add(info);
				}
				return eventReward;
			}

			/// <summary>
			/// A common (ranking) reward step; it is sent in the same form as a personal one.
			/// </summary>
			public static EventReward createEventCommonReward(Dictionary<string, object> d)
			{
				return createEventReward(d);
			}

			/// <summary>
			/// イベント情報クラス
			/// </summary>
			public class EventRewardInformation : IAssetBundleIcon
			{
				#region プロパティ

				/// <summary>
				/// 報酬ID
				/// </summary>
				public string ItemId { get; set; }

				/// <summary>
				/// アイテムタイプ
				/// </summary>
				public GameEnum.Item ItemType { get; set; }

				/// <summary>
				/// 報酬の名前
				/// </summary>
				public string Name { get; set; }

				/// <summary>
				/// 素材のアセット名
				/// </summary>
				public string AssetName { get; set; }

				/// <summary>
				/// レアリティ
				/// </summary>
				public GameEnum.Rarity Rarity { get; set; }

				/// <summary>
				/// 各個数
				/// </summary>
				public long Count { get; set; }

				#endregion
			}

		}

		/// <summary>
		/// Keeps only the point, ranking and rescue user list of a raid, taken from either a
		/// running or a rescue raid, so that the ranking change can be measured after the raid
		/// tables are refreshed.
		/// </summary>
		public class BeforeRaid
		{
			public BeforeRaid(RunningRaid data)
			{
				Point = data.Point;
				PointRanking = data.PointRanking;
				RescueUserRankingList = data.RescueUserRankingList;
			}

			public BeforeRaid(RescueRaid data)
			{
				Point = data.Point;
				PointRanking = data.PointRanking;
				RescueUserRankingList = data.RescueUserRankingList;
			}

			public long Point { get; set; }
			public long PointRanking { get; set; }
			public List<RaidBase.RescueUser> RescueUserRankingList;
		}

		/// <summary>
		/// Achievementにunlockを通知する
		/// </summary>
		/// <param name="response">通信データ</param>
		private void unlockAchievement(Dictionary<string, object> response)
		{
			// Achievements are reported only when the reply carries the key and the player is
			// signed in to the social platform; otherwise the list is ignored and not kept.
			if (response.ContainsKey("social_platform_achievement"))
			{
				Boolean isLogin = false;
				isLogin = UniqueComponent<SocialPlatforms>.Instance.isSignedIn();
				if (isLogin)
				{
					var ap = response["social_platform_achievement"] as List<object>;
					foreach (Dictionary<string, object> d in ap)
					{
						//実績ID
						if (d.ContainsKey("achievement_id"))
						{
							var idList = d["achievement_id"] as List<object>;
							for (int i = 0; i < idList.Count; i++)
							{
								// An id of "0" is skipped, and every other id in each entry's
								// achievement_id list is unlocked in turn; the entries must be
								// strings, because the cast throws on any other type.
								if ((string) idList[i] != "0")
								{
									var id = (string) idList[i];
									UniqueComponent<SocialPlatforms>.Instance.unlockAchievement(id);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// テーブルを同期する
		/// </summary>
		/// <param name="complete">コールバック</param>
		/// <param name="response">レスポンス</param>
		/// <param name="sql">SQL</param>
		private void synchronizeTable(HttpRequestCompleteCallback complete, Dictionary<string, object> response, List<string> sql)
		{
			//tables[データベーステーブル]
			if (response.ContainsKey("tables"))
			{
				// Raid and event-mission values are read from the raw tables here, before
				// RequestHelper.updateTables applies them further down.
				Dictionary<string, object> responseTables = (Dictionary<string, object>) response["tables"];

				//event_mission[EventMission]
				if (responseTables.ContainsKey("event_mission"))
				{
					var eventMission = responseTables["event_mission"] as List<object>;
					foreach (Dictionary<string, object> d in eventMission)
					{
						// Each event_mission row overwrites the selected event mission's counts,
						// so with several rows the last one wins; nothing is written when no event
						// mission is selected.
						if (UniqueComponent<gv>.Instance.SelectedEventMissionData != null)
						{
							UniqueComponent<gv>.Instance.SelectedEventMissionData.Count = (long) d["count"];
							UniqueComponent<gv>.Instance.SelectedEventMissionData.NextRewardCount = (long) d["next_reward_count"];
						}
					}
				}

				// end_user_raid[EndRaid]
				if (responseTables.ContainsKey("end_user_raid"))
				{
					if (UniqueComponent<gv>.Instance.SelectedRunningRaidData != null
					    || UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
					{
						var endRaids = responseTables["end_user_raid"] as List<object>;
						// When both a running and a rescue raid are selected, the running raid's
						// id is used.
						var raidId = UniqueComponent<gv>.Instance.SelectedRunningRaidData == null
							? UniqueComponent<gv>.Instance.SelectedRescueRaidData.UserRaidId
							: UniqueComponent<gv>.Instance.SelectedRunningRaidData.UserRaidId;
						foreach (Dictionary<string, object> d in endRaids)
						{
							// Row ids arrive as longs and are compared as decimal text with the
							// stored string id; the first match sets the kill flags, point and
							// reward state, then the loop stops.
							if (((long) d["user_raid_id"]).ToString() == raidId)
							{
								UniqueComponent<gv>.Instance.IsRaidBossKilled = (bool)d["is_kill"];
								UniqueComponent<gv>.Instance.IsRaidBossOverKilled = (bool)d["is_over_kill"];
								UniqueComponent<gv>.Instance.RaidBossPoint = (long)d["point"];
								// reward_state is unboxed as a long and narrowed to int before the
								// enum cast.
								UniqueComponent<gv>.Instance.RaidBossRewardState = (GameEnum.RaidBossRewardState)(int)(long)d["reward_state"];
								break;
							}
						}
					}
				}

				if (UniqueComponent<gv>.Instance.SelectedRunningRaidData != null
				    || UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
				{
					// The post-mission raid is searched in the running, then rescue, then end
					// tables. Each later search runs only while AfterRaidData is still null, and
					// the running and rescue searches also need that kind of raid to be selected,
					// so a raid that ended during the mission is found as an EndRaid.
					var raidId = UniqueComponent<gv>.Instance.SelectedRunningRaidData == null
						? UniqueComponent<gv>.Instance.SelectedRescueRaidData.UserRaidId
						: UniqueComponent<gv>.Instance.SelectedRunningRaidData.UserRaidId;
				
					// running_user_raid[RunningRaid]
					if (responseTables.ContainsKey("running_user_raid") && UniqueComponent<gv>.Instance.SelectedRunningRaidData != null)
					{
						var runningRaids = responseTables["running_user_raid"] as List<object>;
						foreach (Dictionary<string, object> d in runningRaids)
						{
							if (((long) d["user_raid_id"]).ToString() == raidId)
							{
								AfterRaidData = new RunningRaid(d);
								break;
							}
						}
					}

					// rescue_user_raid[RescueRaid]
					if (AfterRaidData == null && responseTables.ContainsKey("rescue_user_raid")
					                          && UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
					{
						var rescueRaids = responseTables["rescue_user_raid"] as List<object>;
						foreach (Dictionary<string, object> d in rescueRaids)
						{
							if (((long) d["user_raid_id"]).ToString() == raidId)
							{
								AfterRaidData = new RescueRaid(d);
								break;
							}
						}
					}

					// end_user_raid[EndRaid]
					if (AfterRaidData == null && responseTables.ContainsKey("end_user_raid"))
					{
						var endRaids = responseTables["end_user_raid"] as List<object>;
						foreach (Dictionary<string, object> d in endRaids)
						{
							if (((long) d["user_raid_id"]).ToString() == raidId)
							{
								AfterRaidData = new EndRaid(d);
								break;
							}
						}
					}
				}
				
				if (AfterRaidData != null)
				{
					Logger.info("====AfterRaidData 取得成功！！====");
					// レイド戦の中間報酬取得なら順位も取得する
					if (BeforeRaidData != null)
					{
						// The ranking change is after minus before, so moving from 10th to 4th
						// gives 4 - 10 = -6; a before ranking of 0 always yields -1 instead of the
						// difference.
						var rankingDiff = AfterRaidData.PointRanking - BeforeRaidData.PointRanking;
						if (BeforeRaidData.PointRanking == 0)
						{
							rankingDiff = -1;
						}
						AfterRaidData.RankingDiff = rankingDiff;
					}
				}

				// Tables are applied first, then the gathered SQL runs, and only then is complete
				// invoked; the else branch skips the table step but keeps the SQL-then-callback
				// order.
				RequestHelper.updateTables((Dictionary<string, object>) response["tables"], () =>
				{
					Database.Instance.execute(sql, () =>
					{
						complete.Invoke();
					});
				});
			} else
			{
				Database.Instance.execute(sql, () =>
				{
					complete.Invoke();
				});
			}
		}

		/// <summary>
		/// ミッション報酬の生成
		/// </summary>
		/// <param name="response">レスポンス</param>
		public void getMissionRewardList(Dictionary<string, object> response)
		{
			// The list is always created, so it is empty rather than null when mission_reward is
			// absent.
			MissionRewardList = new List<MissionReward>();
			if (response.ContainsKey("mission_reward"))
			{
				var missionRewardLeast = response["mission_reward"] as List<object>;
				foreach (Dictionary<string, object> d in missionRewardLeast)
				{
					MissionRewardList.Add(new MissionReward(d));
				}
			}
			// The sort uses MissionReward.CompareTo: reward type, item kind, use type, rarity with
			// high first, item id, then count with the larger count first.
			MissionRewardList.Sort();
		}


		/// <summary>
		/// 通信成功時処理を行う。
		/// </summary>
		/// <param name="complete">処理完了コールバック</param>
		/// <param name="field">リクエストフィールド</param>
		/// <param name="response">レスポンスデータ</param>
		public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
		{
			// Collects SQL replace statements for supporters and their skills; synchronizeTable
			// runs them after the tables are updated.
			var sql = new List<string>();
			//===実績への通知===
			unlockAchievement(response);

			//is_level_up[conversion]ユーザレベル上昇
			IsLevelUp = (bool) response["is_level_up"];
			//clear_rank[conversion]クリアランク
			ClearRank = long.Parse(response["clear_rank"].ToString());
			//add_gil[conversion]増加ギル
			AddGil = (long) response["add_gil"];
			//add_experience[conversion]増加経験値
			AddExperience = (long) response["add_experience"];
			//add_materia_experience[conversion]増加経験値
			AddMateriaExperience = (long) response["add_materia_experience"];
			//pre_level[conversion]ユーザレベル（変更前）
			PreLevel = (long) response["pre_level"];
			//pre_experience[conversion]ユーザ経験値（変更前）
			PreExperience = (long) response["pre_experience"];
			//pre_next_experience[conversion]次レベルまでの必要経験値（変更前）
			PreNextExperience = (long) response["pre_next_experience"];
			//pre_need_experience[conversion]ユーザ経験値（変更前）
			PreNeedExperience = response.ContainsKey("pre_need_experience") ? (long) response["pre_need_experience"] : 0;
			//post_need_experience[conversion]ユーザ経験値（変更後）
			PostNeedExperience = response.ContainsKey("post_need_experience") ? (long) response["post_need_experience"] : PreNextExperience;
			//score[conversion]総スコア
			TotalScore = (long) response["score"];
			// max_score[conversion]最大スコア
			MaxTotalScore = (long) response["max_score"];
			//スコア詳細リストの作成
			ScoreDetails = new List<EvaluationParameter>();
			// evaluation_parameter and materia_growth_parameter are required and a missing key
			// throws, while rank_need_score below is optional and leaves an empty list.
			foreach (var responseScoreDetail in response["evaluation_parameter"] as List<object>)
			{
				ScoreDetails.Add(new EvaluationParameter(responseScoreDetail as Dictionary<string, object>));
			}
			//ランク条件達成に必要なスコアのリストの作成
			RankNeedTotalScore = new List<long>();
			if (response.ContainsKey("rank_need_score"))
			{
				foreach (var responseRankNeedScore in response["rank_need_score"] as List<object>)
				{
					// Each needed score is parsed from its text, so both string and numeric
					// entries are accepted.
					RankNeedTotalScore.Add(long.Parse(responseRankNeedScore.ToString()));
				}
			}
			//materia_growth_parameter[conversion]Materia成長パラメータ
			MateriaParams = new List<MateriaGrowthParameter>();
			foreach (var responseMateria in response["materia_growth_parameter"] as List<object>)
			{
				MateriaParams.Add(new MateriaGrowthParameter(responseMateria as Dictionary<string, object>));
			}

			// ミッション報酬リストの生成
			getMissionRewardList(response);

			//supporter[Supporter, SupporterSkill]サポーター
			if (response.ContainsKey("supporter"))
			{
				// Supporter keeps its earlier value when the reply has no supporter key. Each
				// supporter adds one replace statement followed by one per skill, and every
				// supporter must carry a skills list.
				Supporter = new List<Model.Supporter>();
				var s = response["supporter"] as List<object>;
				foreach (Dictionary<string, object> d in s)
				{
					Model.Supporter supporter = Model.Supporter.createSupporter(d);
					sql.Add(SqlBuilder.replace(supporter.TableName, supporter.serialize().ToArray(), null));
					List<object> skills = d["skills"] as List<object>;
					foreach (Dictionary<string, object> e in skills)
					{
						Model.SupporterSkill skill = Model.SupporterSkill.createSupporterSkill(e);
						sql.Add(SqlBuilder.replace(skill.TableName, skill.serialize().ToArray(), null));
					}
				}
			}

			if (response.ContainsKey("event_mission_reward_gifts"))
			{
				// The shared gift list is replaced, not appended to, whenever the key is present.
				UniqueComponent<gv>.Instance.EventMissionRewardGift = new List<Gift>();
				var giftsSource = response["event_mission_reward_gifts"] as List<object>;
				foreach (Dictionary<string, object> dic in giftsSource)
				{
					UniqueComponent<gv>.Instance.EventMissionRewardGift.Add(Gift.createGift(dic));
				}
			}

			//ボーナスタイム
			if (response.ContainsKey("is_bonus_time"))
			{
				IsBonusTime = (bool) response["is_bonus_time"];
			}
			//スコア倍率
			if (response.ContainsKey("score_magnification"))
			{
				//倍率で返ってくる数値を 1.0 == 100% の少数に変換.
				ScoreMagnification = (long) response["score_magnification"] / 100f;
			}
			//イベントのスコア重複獲得防止処理の情報
			if (response.ContainsKey("event_mission_get_score"))
			{
				EventMissionGetScore = (long) response["event_mission_get_score"];
			}
			//ミッション開始前のイベントのスコア
			if (response.ContainsKey("before_event_score"))
			{
				// before_event_score and after_event_score must arrive as strings, because the
				// cast throws on a numeric value; the ranks below are unboxed directly as longs
				// instead.
				BeforeEventScore = long.Parse((string)response["before_event_score"]);
			}
			//ミッション終了時のイベント情報中の最終スコア
			if (response.ContainsKey("after_event_score"))
			{
				AfterEventScore = long.Parse((string)response["after_event_score"]);
			}
			//ミッション開始前のイベント情報中のランク
			if (response.ContainsKey("before_event_rank"))
			{
				BeforeEventRank = (long)response["before_event_rank"];
			}
			//ミッション終了時のイベント情報中のランク
			if (response.ContainsKey("after_event_rank"))
			{
				AfterEventRank = (long)response["after_event_rank"];
			}

			//イベントの個人報酬リストの作成
			if (response.ContainsKey("event_reward"))
			{
				EventRewards = new List<EventReward>();
				var eventReward = response["event_reward"] as List<object>;
				foreach (Dictionary<string, object> d in eventReward)
				{
					EventRewards.Add(EventReward.createEventReward(d));
				}
			}

			//イベントの特別篇の無課金ユーザー用ランキング報酬リストの作成
			if (response.ContainsKey("event_common_reward"))
			{
				EventCommonRewards = new List<EventReward>();
				var eventReward = response["event_common_reward"] as List<object>;
				foreach (Dictionary<string, object> d in eventReward)
				{
					EventCommonRewards.Add(EventReward.createEventCommonReward(d));
				}
			}

			if (response.ContainsKey("ranking_event_info"))
			{
				var info = response["ranking_event_info"] as Dictionary<string, object>;
				// RankingEventData is assigned first because IsResultAnnouncement is copied from
				// it; bonus_time is a count of seconds, so 3600 becomes a one-hour TimeSpan.
				UniqueComponent<gv>.Instance.RankingEventData = new gv.RankingEventInfo(info);
				UniqueComponent<gv>.Instance.IsResultAnnouncement = UniqueComponent<gv>.Instance.RankingEventData.IsResultAnnouncement;
				UniqueComponent<gv>.Instance.BonusTimeStartDate = DateTime.Parse((string) info["bonus_time_start_date"]);
				UniqueComponent<gv>.Instance.BonusTime = TimeSpan.FromSeconds((long) info["bonus_time"]);
			}
			if (response.ContainsKey("chapter_clear"))
			{
				UniqueComponent<gv>.Instance.ChapterClear = (bool) response["chapter_clear"];
			}
			if (response.ContainsKey("new_chapter"))
			{
				UniqueComponent<gv>.Instance.NewChapter = (bool) response["new_chapter"];
			}
			if (response.ContainsKey("clear_chapter_name"))
			{
				// clear_chapter_name arrives as a number and is stored as its decimal text.
				UniqueComponent<gv>.Instance.ClearChapterName = ((long) response["clear_chapter_name"]).ToString();
			}
			// The snapshot comes from the selected raid before synchronizeTable runs, so it holds
			// the pre-mission values; a running raid takes priority over a rescue raid, matching
			// the id choice in synchronizeTable.
			if (UniqueComponent<gv>.Instance.SelectedRunningRaidData != null)
			{
				BeforeRaidData = new BeforeRaid(UniqueComponent<gv>.Instance.SelectedRunningRaidData);
			}
			else if (UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
			{
				BeforeRaidData = new BeforeRaid(UniqueComponent<gv>.Instance.SelectedRescueRaidData);
			}

			if (response.ContainsKey("login_bonus"))
			{
				Dictionary<string, object> dic = response["login_bonus"] as Dictionary<string, object>;
				// day_count is unboxed as a long and narrowed to int.
				UniqueComponent<gv>.Instance.LoginBonusDayCount = (int) (long) dic["day_count"];
				UniqueComponent<gv>.Instance.setLoginBonus(dic["bonus_list"] as List<object>);
			}
			if (response.ContainsKey("campaign_login_bonus"))
			{
				UniqueComponent<gv>.Instance.CampaignLoginBonus = new gv.CampaignLoginBonusData(response["campaign_login_bonus"] as Dictionary<string, object>);
			}
			if (response.ContainsKey("fixed_day_login_bonus"))
			{
				UniqueComponent<gv>.Instance.FixedDayLoginBonus = new gv.CampaignLoginBonusData(response["fixed_day_login_bonus"] as Dictionary<string, object>);
			}
			#region カスタムセットアップ
			UniqueComponent<gv>.Instance.setCustomEquipment(response);
			#endregion

			// Captures the forced-tutorial flag before My may be replaced, so that a change caused
			// by this reply can be detected.
			var wasOrderly = UniqueComponent<gv>.Instance.My.Tutorial.IsForce;
			//user[User]
			if (response.ContainsKey("user"))
			{
				UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
			}
			// Only a switch from forced to not forced sets the end-of-tutorial flags and sends the
			// tracking event; without a user key My is unchanged and nothing fires.
			if (wasOrderly && UniqueComponent<gv>.Instance.My.Tutorial.IsForce == false)
			{
				UniqueComponent<gv>.Instance.IsTutorial = true;
				UniqueComponent<gv>.Instance.TutorialEndMessage = true;
				Partytrack.sendEvent(GameConfig.PartyTrack_Id_Tutorial);
			}

			// Must come last: it reads BeforeRaidData set above and ends by invoking complete.
			synchronizeTable(complete, response, sql);
		}
	}
}
