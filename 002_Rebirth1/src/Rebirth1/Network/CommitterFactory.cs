/*
 * Maps a server table name to the committer that mirrors that table locally. Each call returns a
 * new instance, so its Completed flag starts unset and committers are never reused between
 * batches. Names that match no case yield null.
 */
namespace Rebirth1.Network
{
	public class CommitterFactory
	{
		#region PUBLIC

		/// <summary>
		/// Create the specified name.
		/// </summary>
		/// <param name="name">Name.</param>
		public static ICommitter create(string name)
		{
			Logger.info("[Committer] Table => " + name);

			// Matching is an exact, case-sensitive string comparison, so a name that differs only
			// in case or spacing falls to the default branch. The compiler rejects duplicate case
			// labels, so each name maps to exactly one committer type.
			switch (name)
			{
				case "user_bike":
					return new BikeCommitter();

				case "config":
					return new ConfigCommitter();

				case "user_costume":
					return new CostumeCommitter();

				case "user_friend":
					return new FriendCommitter();

				case "user_friend_request":
					return new FriendRequestCommitter();

				case "user_gift":
					return new GiftCommitter();

				case "event":
					return new EventInfoCommitter();

				case "mission":
					return new MissionCommitter();

				case "event_mission":
					return new EventMissionCommitter();

				case "user_item":
					return new ItemCommitter();

				case "user_materia":
					return new MateriaCommitter();

				case "mission_progress":
					return new MissionProgressCommitter();

				case "nationality":
					return new NationalityCommitter();

				case "shop":
					return new ShopItemCommitter();

				case "user_supporter":
					return new SupporterCommitter();

				case "supporter_talk":
					return new SupporterTalkCommitter();

				case "supporter_skill":
					return new SupporterSkillCommitter();

				case "unlock_bike":
					return new UnlockBikeCommitter();

				case "unlock_weapon":
					return new UnlockWeaponCommitter();

				case "user_icon":
					return new UserIconCommitter();

				case "user_weapon":
					return new WeaponCommitter();

				case "way_of_take_material":
					return new WayOfTakeMaterialCommitter();

				case "user_achievement" :
					return new AchievementCommitter();

				case "daily_mission_chapter" :
					return new DailyMissionChapterCommitter();

				case "gem_exchange" :
					return new GemExchangeCommitter();

				case "roulette" :
					return new RouletteInfoCommitter();

				case "enemy":
					return new EnemyCommitter();

				case "boss":
					return new BossCommitter();

				case "running_user_raid":
					return new RunningRaidCommitter();

				case "rescue_user_raid":
					return new RescueRaidCommitter();

				case "end_user_raid":
					return new EndRaidCommitter();

				case "gimmick":
					return new GimmickCommitter();

				case "information":
					return new InformationCommitter();

				case "user_material":
					return new MaterialCommitter();

				case "reward":
					return new RewardCommitter();

				case "unlock_bike_material":
					return new UnlockBikeMaterialCommitter();

				case "unlock_weapon_material":
					return new UnlockWeaponMaterialCommitter();

				case "user_weapon_materia":
					return new WeaponMateriaCommitter();

				// Unknown tables are only logged and are not treated as errors.
				default:
					Logger.info("no commit table. name => " + name);
					break;
			}

			// A null name also ends here, because it matches no case. Callers must check for null
			// before staging or committing the result.
			return null;
		}

		#endregion PUBLIC
	}
}
