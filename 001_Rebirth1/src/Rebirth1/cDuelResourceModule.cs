/*
 * Resolves and loads duel resources: it holds the asset folder paths, maps ids to key names, and
 * picks and instantiates the effect-manager prefab for a player/enemy pairing. createEffectManager
 * follows each side's effect redirects to their ends and asks getEffectManager for the matching
 * table entry. It then loads that entry's prefab through loadPrefab, which reads from the editor's
 * asset path or from the game's resource loader depending on the debug setting.
 */
using UnityEngine;
using System;

namespace Rebirth1
{
		namespace Duel
		{
				public class cDuelResourceModule
				{
						public const string PrefabPath = "Assets/Fixdata/Duel/charcter_prefab/";
						
						/// <summary>
						/// Each folder ends with a slash because callers append a name and
						/// '.prefab' directly.
						/// </summary>
						public static string EffectPrefabPath = "Assets/Fixdata/Duel/effect_prefab/";
						public static string ModelPrefabPath = "Assets/Fixdata/Duel/model_prefab/";
						public static string MotionPrefabPath = "Assets/Fixdata/Duel/motion_prefab/";
						public static string SituationPrefabPath = "Assets/Fixdata/Duel/situation_prefab/";
						public static string SubParamPrefabPath = "Assets/Fixdata/Duel/sub_param/";
						public static string SePrefabPath = "Assets/Fixdata/Duel/se_prefab/";

						// プレイヤーのKey名.
						public static string getKeyName(eDuelPlayer id)
						{
								return id.ToString();
						}
						
						// バイクのKey名.
						public static string getKeyName(eDuelBike id)
						{
								return id.ToString();
						}
						
						// ウェポンのKey名.
						public static string getKeyName(eDuelWeapon id)
						{
								return id.ToString();
						}

						// ウェポンのアタッチノード.
						public static string getAttachNode(eDuelWeapon weapon)
						{
							// The weapon argument is not read; every weapon attaches to skl_all.
							return "skl_all";
						}

            // EffectManager.
            public static mbDuelEffectManager createEffectManager(cDuelPrefabUnion player, cDuelPrefabUnion enemy)
            {
            		// Both units are converted to union enums first; getEnemyUnion throws if the
            		// enemy's numbers name no member.
            		return createEffectManager(player.getPlayerUnion(), enemy.getEnemyUnion());
            }

            public static mbDuelEffectManager createEffectManager(eDuelPlayerUnion player, eDuelEnemyUnion enemy)
            {

            		// リダイレクトがあったらリダイレクトしてから EffectManager を取得する.
            		while (true) {
            				// Walks the redirect chain until the database returns None and keeps
            				// the last non-None member. getEffectManager repeats this walk, which
            				// leaves an already resolved value unchanged.
            				eDuelPlayerUnion red = cDuelPlayerUnionDB.getEffectRedirect(player);
            				if (red == eDuelPlayerUnion.None) {
            						break;
            				}
            				player = red;
            		}
            		while (true) {
            				eDuelEnemyUnion red = cDuelEnemyUnionDB.getEffectRedirect(enemy);
            				if (red == eDuelEnemyUnion.None) {
            						break;
            				}
            				enemy = red;
            		}

                eDuelPrefabEffectManager index = getEffectManager(player, enemy);
                string segen = index.ToString();
                
                GameObject obj = loadPrefab(EffectPrefabPath + segen + ".prefab");
                // When the prefab is missing, a bare object with a new component is created, so
                // callers never receive null.
                if (obj == null) {
                    Logger.error(EffectPrefabPath + segen + ".prefab is not found.");
                    obj = new GameObject("dummy_effect_manager");
                    return obj.AddComponent<mbDuelEffectManager>();
                } else {
                    return obj.GetComponent<mbDuelEffectManager>();
                }
						}

						// EffectManager名の取得.
						public static eDuelPrefabEffectManager getEffectManager(
								eDuelPlayerUnion self, eDuelEnemyUnion enemy)
						{
								Logger.info("self(" + self.ToString() + ") enemy(" + enemy.ToString() + ")");
								
								// リダイレクトがあったらリダイレクトしてから EffectManager を取得する.
								while (true) {
										eDuelPlayerUnion red = cDuelPlayerUnionDB.getEffectRedirect(self);
										if (red == eDuelPlayerUnion.None) {
												break;
										}
										self = red;
								}
								while (true) {
										eDuelEnemyUnion red = cDuelEnemyUnionDB.getEffectRedirect(enemy);
										if (red == eDuelEnemyUnion.None) {
												break;
										}
										enemy = red;
								}
								// Scans table entries 0 to 32: an exact player and enemy match
								// returns at once, and otherwise the first entry matching only the
								// player is kept. Max comes back when no entry names this player.
								eDuelPrefabEffectManager rvalue = eDuelPrefabEffectManager.Max;
								for (int i = 0; i < 33; i++) {
										eDuelPrefabEffectManager em = (eDuelPrefabEffectManager)i;
										eDuelPlayerUnion dbPlayer = cDuelPrefabEffectManagerDB.getPlayer(em);
										eDuelEnemyUnion dbEnemy = cDuelPrefabEffectManagerDB.getEnemy(em);
										if (dbPlayer == self) {
												if (dbEnemy == enemy) {
														return em;
												} else {
														if (rvalue == eDuelPrefabEffectManager.Max) {
																// 自分指定のみ保存.
																rvalue = em;
														}
												}
										}
								}
								return rvalue;
						}

						// ファイルをロード.
						public static GameObject loadPrefab(string path)
						{
								GameObject obj;
								// In the editor with the inclusion setting, assets are read
								// straight from the project path; otherwise the game's own loader
								// handles the same path.
								if (Application.isEditor && Rebirth1_Debug.cDebugSetting.assetBundleFrom == Rebirth1_Debug.eAssetBundleFrom.INCLUSION) {
										Logger.info(path);
										obj = (UnityEngine.Resources.LoadAssetAtPath(path, typeof(GameObject)) as GameObject);
								} else {
										obj = (Rebirth1.Sys.cResources.Load(path) as GameObject);
								}
								if (obj == null) {
										return null;
								}
								// The loaded asset is cloned at the origin, and stripping (Clone)
								// makes the instance's name match the prefab's.
								var new_obj = (GameObject)UnityEngine.Object.Instantiate(obj, Vector3.zero, Quaternion.identity);
								new_obj.name = new_obj.name.Replace("(Clone)", string.Empty);
								return new_obj;
						}
				}
		}
}
