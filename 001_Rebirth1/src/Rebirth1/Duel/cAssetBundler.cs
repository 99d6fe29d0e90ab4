/*
 * Builds the list of asset-bundle names a duel needs and the list it can unload. From the current
 * settings it fills a cDuelAssetBundleLoadParam, then collects for player, enemy and support the
 * bike, weapon, character and motion bundles, adds one effect-manager bundle for the player-enemy
 * pairing and the common bundle. Every name carries DuelAssetBundlePrefix and is kept only if
 * cVersion reports that bundle. extractAssetBundleAll repeats this over a fixed range of player
 * and enemy unions, and extractUnloadList subtracts a load list from that full set.
 */
using System;
using System.Collections.Generic;
using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
    public abstract class cAssetBundler
    {
        /// <summary>
        /// Prepended to every bundle name, so a bike value B is looked up as Duel_B.
        /// </summary>
        public static string DuelAssetBundlePrefix = "Duel_";

        public static string[] getAssetBundleItems()
        {
            cDuelAssetBundleLoadParam param = new cDuelAssetBundleLoadParam();

            //キャラクターの種類でキャラクターの見た目を変更する準備
            param.PlayerUnion = mbDuelMode.Settings.PlayerUnion;
            param.EnemyUnion = mbDuelMode.Settings.EnemyUnion;
            param.SupportUnion = mbDuelMode.Settings.SupportUnion;

            param.PlayerAttack = mbDuelMode.Settings.PlayerAttack;
            param.EnemyAttack = mbDuelMode.Settings.EnemyAttack;
            param.SupportAttack = mbDuelMode.Settings.SupportAttack;

            // A missing enemy, or one whose union is None, drops the enemy bundles and both attack
            // motions; the support is dropped too unless cBattleParam.checkSupportDemo reports a
            // demo for the AfterPlayerMissionStart timing.
            if ((param.EnemyUnion == null) ||
                    (param.EnemyUnion.getEnemyUnion() == eDuelEnemyUnion.None))
            {
                //みんながダメージを受けるモーションを再生しないようにケイシケテクレ
                param.EnemyUnion = null;
                param.EnemyAttack = eDuelAttack.None;
                param.PlayerAttack = eDuelAttack.None;

                //エネミー不在＝　サポート不在に限定する
                if (!cBattleParam.checkSupportDemo(eSupportDemoTiming.AfterPlayerMissionStart))
                {
                    param.SupportUnion = null;
                    param.SupportAttack = eDuelAttack.None;
                }

            }

            return getAssetBundleItems(param);
        }

        public static string[] getAssetBundleItems(cDuelAssetBundleLoadParam load_param)
        {
            // Each part is built on its own and concatenated without removing duplicates, so a
            // bundle used by two characters appears twice.
            string[] player_items = extractAssetBundleItems(load_param, eCommonObject.Player);
            string[] enemy_items = extractAssetBundleItems(load_param, eCommonObject.Enemy);
            string[] support_items = extractAssetBundleItems(load_param, eCommonObject.Support);
            string[] combination_items = extractAssetBundleCombination(load_param);
            string[] commons = getAssetBundleCommons();

            string[] items = new string[player_items.Length +
                                        enemy_items.Length +
                                        combination_items.Length +
                                        support_items.Length +
                                        commons.Length];

            //まとめて返り値として格納
            player_items.CopyTo(items, 0);
            // Copy order is player, enemy, support, combination, then commons; the sum above lists
            // the same five lengths in another order, which gives the same total.
            enemy_items.CopyTo(items, player_items.Length);
            support_items.CopyTo(items, player_items.Length + enemy_items.Length);
            combination_items.CopyTo(items, player_items.Length + enemy_items.Length + support_items.Length);
            commons.CopyTo(items, player_items.Length + enemy_items.Length + support_items.Length + combination_items.Length);
            return items;
        }


        private static string[] extractAssetBundleItems(cDuelAssetBundleLoadParam load_param, eCommonObject category)
        {
            cDuelPrefabUnion atk_union = null;
            cDuelPrefabUnion def_union = null;
            eDuelAttack atk_type = eDuelAttack.None;
            eDuelAttack def_type = eDuelAttack.None;
            // The attacker is the category's own union; Player and Enemy face each other, while
            // Support faces the enemy but gets no damage motion because def_type stays None.
            switch (category)
            {
                case eCommonObject.Player:
                    {
                        atk_union = load_param.PlayerUnion;
                        def_union = load_param.EnemyUnion;
                        atk_type = load_param.PlayerAttack;
                        def_type = load_param.EnemyAttack;
                    }
                    break;

                case eCommonObject.Enemy:
                    {
                        atk_union = load_param.EnemyUnion;
                        def_union = load_param.PlayerUnion;
                        atk_type = load_param.EnemyAttack;
                        def_type = load_param.PlayerAttack;
                    }
                    break;

                case eCommonObject.Support:
                    {
                        atk_union = load_param.SupportUnion;
                        def_union = load_param.EnemyUnion;
                        atk_type = load_param.SupportAttack;
                    }
                    break;
            }


            // Fixed buffer of 32 names, trimmed to the filled count by Array.Resize at the end.
            string[] items = new string[32];
            int number = 0;
            // No union for this side, such as the enemy removed by the parameterless
            // getAssetBundleItems, yields an empty list.
            if (atk_union == null)
            {
                return new string[0];
            }

            //乗り物
            eDuelBike bike = atk_union.getBike();
            // Each candidate is added only when its value is not None and cVersion lists a bundle
            // of that name.
            if ((bike != eDuelBike.None) &&
                    checkAssetBundleExist(DuelAssetBundlePrefix + bike.ToString()))
            {
                items[number] = DuelAssetBundlePrefix + bike.ToString();
                number++;
            }

            //武器
            eDuelWeapon weapon = atk_union.getWeapon();
            if ((weapon != eDuelWeapon.None) &&
                    checkAssetBundleExist(DuelAssetBundlePrefix + weapon.ToString()))
            {
                items[number] = DuelAssetBundlePrefix + weapon.ToString();
                number++;
            }
            //キャラクター
            string player_name = string.Empty;
            // UnionType picks the player or enemy ID for the character bundle; any other type
            // leaves the name empty and no character bundle is added.
            if (atk_union.UnionType == eDuelUnionType.Player)
            {
                eDuelPlayer name = atk_union.getPlayerID();
                player_name = name.ToString();
            }
            if (atk_union.UnionType == eDuelUnionType.Enemy)
            {
                eDuelEnemy name = atk_union.getEnemyID();
                player_name = name.ToString();
            }
            //キャラ読み込み
            if ((player_name != string.Empty) &&
                    checkAssetBundleExist(DuelAssetBundlePrefix + player_name))
            {
                items[number] = DuelAssetBundlePrefix + player_name;
                number++;
            }

            //モーション
            string motion_name = "Situation_" + atk_union.solveMotionRedirect();
            if (checkAssetBundleExist(DuelAssetBundlePrefix + motion_name + "_Common"))
            {
                items[number] = DuelAssetBundlePrefix + motion_name + "_Common";
                number++;
            }
            //攻撃・必殺技ごとにそれぞれ返り値に格納
            if ((load_param.PlayerAttack == eDuelAttack.Max) || (load_param.EnemyAttack == eDuelAttack.Max) || (load_param.SupportAttack == eDuelAttack.Max))
            {
                string[] keys = mbDuelMotionSet.GetKeys();
                for (int i = 0; i < keys.Length; ++i)
                {
                    if (checkAssetBundleExist(DuelAssetBundlePrefix + motion_name + "_" + keys[i]))
                    {
                        items[number] = DuelAssetBundlePrefix + motion_name + "_" + keys[i];
                        number++;

                    }
                }
            }
            else
            {
                // Attack and damage motions are named Duel_Situation_X_duel_attack_Y and
                // Duel_Situation_X_duel_damage_Y, for motion set X and attack type Y.
                if ((atk_type != eDuelAttack.None) &&
                        checkAssetBundleExist(DuelAssetBundlePrefix + motion_name + "_" + "duel_attack_" + atk_type.ToString()))
                {
                    items[number] = DuelAssetBundlePrefix + motion_name + "_" + "duel_attack_" + atk_type.ToString();
                    number++;
                }

                if ((def_type != eDuelAttack.None) &&
                        checkAssetBundleExist(DuelAssetBundlePrefix + motion_name + "_" + "duel_damage_" + def_type.ToString()))
                {
                    items[number] = DuelAssetBundlePrefix + motion_name + "_" + "duel_damage_" + def_type.ToString();
                    number++;
                }

                // The support's attack is loaded into the player's motion set as an attack and
                // into the enemy's as damage; the Support category itself gets nothing from this
                // block.
                if (load_param.SupportAttack != eDuelAttack.None)
                {
                    //Player Support---duel_attack_*, Enemy----duel_damage_*
                    string support_anim_name = string.Empty;
                    if (category == eCommonObject.Player)
                    {
                        support_anim_name = "_" + "duel_attack_" + load_param.SupportAttack.ToString();
                    }
                    if (category == eCommonObject.Enemy)
                    {
                        support_anim_name = "_" + "duel_damage_" + load_param.SupportAttack.ToString();
                    }
                    if (support_anim_name != string.Empty &&
                            checkAssetBundleExist(DuelAssetBundlePrefix + motion_name + support_anim_name))
                    {
                        items[number] = DuelAssetBundlePrefix + motion_name + support_anim_name;
                        number++;
                    }
                }
            }


            System.Array.Resize(ref items, number);
            return items;
        }


        //返り値を配列で返す
        private static string[] extractAssetBundleCombination(cDuelAssetBundleLoadParam param)
        {
            string[] items = new string[32];
            int number = 0;
            // Without a player no effect-manager bundle is returned; without an enemy a single
            // fixed name is returned without the existence check.
            if (param.PlayerUnion == null)
            {
                return new string[0];
            }
            if (param.EnemyUnion == null)
            {
                return new string[] { DuelAssetBundlePrefix + "eff_up001001001001001001single" };
            }

            eDuelPlayerUnion player_union = param.PlayerUnion.getPlayerUnion();
            eDuelEnemyUnion enemy_union = param.EnemyUnion.getEnemyUnion();

            //リダイレクト
            while (true)
            {
                eDuelPlayerUnion redirect = cDuelPlayerUnionDB.getEffectRedirect(player_union);
                if (redirect == eDuelPlayerUnion.None)
                {
                    break;
                }

                player_union = redirect;
            }
            while (true)
            {
                eDuelEnemyUnion redirect = cDuelEnemyUnionDB.getEffectRedirect(enemy_union);
                if (redirect == eDuelEnemyUnion.None)
                {
                    break;
                }

                enemy_union = redirect;
            }

            //進化版優先
            eDuelPrefabEffectManager effect_manager = eDuelPrefabEffectManager.Max;

            // Scans manager values 0 to 32: an exact player and enemy match wins at once,
            // otherwise the first entry matching the player alone is kept, and Max remains when
            // the player never matches.
            for (int i = 0; i < 33; ++i)
            {
                eDuelPrefabEffectManager man = (eDuelPrefabEffectManager)i;
                eDuelPlayerUnion player = cDuelPrefabEffectManagerDB.getPlayer(man);
                eDuelEnemyUnion enemy = cDuelPrefabEffectManagerDB.getEnemy(man);

                //組み合わせ検索
                if (player == player_union)
                {
                    //見つからないより代替品を進化順で見つけたほうが良い
                    if (enemy == enemy_union)
                    {
                        effect_manager = man;
                        //相方込みで見つかったのだから捜査を終了してエフェクト画像を取りに行く
                        break;
                    }
                    else if (effect_manager == eDuelPrefabEffectManager.Max)
                    {
                        effect_manager = man;
                    }
                }
            }


            // The chosen name is added only if it is not None and cVersion lists it, so this
            // method yields at most one bundle.
            if (effect_manager != eDuelPrefabEffectManager.None &&
                    checkAssetBundleExist(DuelAssetBundlePrefix + effect_manager.ToString()))

            {

                items[number] = DuelAssetBundlePrefix + effect_manager.ToString();
                number++;
            }

            System.Array.Resize(ref items, number);
            return items;
        }

        private static bool checkAssetBundleExist(string name)
        {
            return cVersion.isExistAssetBundle(name);
        }


        public static string[] getAssetBundleCommons()
        {
            string[] items = new string[] { DuelAssetBundlePrefix + "CommonAssets" };
            return items;
        }

        //アセットバンドル化アイテムを全て出力
        public static string[] getAssetBundleAll()
        {
            return extractAssetBundleAll();
        }

        public static string[] extractAssetBundleAll()
        {
            // The HashSet collapses repeats between pairings, and its enumeration order carries
            // into the returned array, so that order is not fixed.
            HashSet<string> items = new HashSet<string>();
            //プレイヤー
            for (int ia = 1; ia < 48; ++ia)
            {
                cDuelPrefabUnion attacker = new cDuelPrefabUnion((eDuelPlayerUnion)ia);
                //エネミー
                for (int id = 1; id < 94; ++id)
                {
                    cDuelPrefabUnion defender = new cDuelPrefabUnion((eDuelEnemyUnion)id);
                    cDuelAssetBundleLoadParam param = new cDuelAssetBundleLoadParam();
                    param.PlayerUnion = attacker;
                    param.EnemyUnion = defender;
                    param.SupportUnion = new cDuelPrefabUnion(eDuelPlayerUnion.up002001000000000000);
                    param.PlayerAttack = eDuelAttack.Max;

                    string[] item_array = getAssetBundleItems(param);
                    foreach (string item in item_array)
                    {
                        items.Add(item);
                    }
                }
            }
            string[] list = new string[items.Count];
            items.CopyTo(list, 0);
            Logger.info("DuelAssetBundleItemNumber = " + items.Count);
            return list;
        }
        //いらないリスト
        public static string[] extractUnloadList(string[] load_list)
        {
            // The full set is rebuilt on every call, repeating all 4371 pairings.
            string[] all_list = getAssetBundleAll();
            HashSet<string> all_items = new HashSet<string>(all_list);
            HashSet<string> load_items = new HashSet<string>(load_list);
            // ExceptWith keeps the names of the full list that are not in the load list. A loaded
            // name missing from the full list is therefore never returned here.
            all_items.ExceptWith(load_items);
            string[] list = new string[all_items.Count];
            all_items.CopyTo(list, 0);
            return list;
        }
    }


    public class cDuelAssetBundleLoadParam
    {
        //誰が誰を攻撃するかによってフォーマットは変わってくる
        public cDuelPrefabUnion PlayerUnion;
        public cDuelPrefabUnion EnemyUnion;
        public cDuelPrefabUnion SupportUnion;

        /// <summary>
        /// A null union makes extractAssetBundleItems return nothing for that side, and an attack
        /// of None skips the matching motion bundle.
        /// </summary>
        public eDuelAttack PlayerAttack;
        public eDuelAttack EnemyAttack;
        public eDuelAttack SupportAttack;
    }
}
