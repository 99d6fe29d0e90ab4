/*
 * Builds a duel character's scene objects from up to three prefab unions (player, enemy and
 * support) that each component holds. initialize copies any union IDs set in the inspector into
 * the unions, clears those IDs and calls constructData. constructData destroys the existing
 * children and passes the unions to the static ConstructData. ConstructData picks the union that
 * matches Category and loads its character, bike and weapon model prefabs under the given object.
 * Unless only models are wanted, it then adds per-label animation clips to the character, bike and
 * duel cameras, gives sound-effect prefabs to a new mbSePlayerManager and installs the camera demo
 * parameters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rebirth1
{
	namespace Duel
	{
		public class mbDuelCharacterResource : MonoBehaviour
		{
			/// <summary>
			/// Category decides which union ConstructData shows as the character, and which
			/// inspector ID each union setter resets.
			/// </summary>
			public eCommonObject Category;
			public eDuelPlayerUnion PlayerUnionID;
			public eDuelEnemyUnion EnemyUnionID;
			public eDuelPlayerUnion SupportUnionID;

			private void Start()
			{
			}

			private void Update()
			{
			}
			
			/// <summary>
			/// An inspector ID is applied only when it is not None, and all three IDs are then
			/// reset to None, so a second call does not push them into the unions again;
			/// constructData runs every time. Example: if only PlayerUnionID is set, only
			/// m_PlayerUnion is updated before the rebuild.
			/// </summary>
			public void initialize ()
			{
				if (PlayerUnionID != eDuelPlayerUnion.None)
				{
					m_PlayerUnion.setPlayerUnion(PlayerUnionID);
				}
				if (EnemyUnionID != eDuelEnemyUnion.None)
				{
					m_EnemyUnion.setEnemyUnion(EnemyUnionID);
				}
				if (SupportUnionID != eDuelPlayerUnion.None)
				{
					m_SupportUnion.setPlayerUnion(SupportUnionID);
				}
				
				EnemyUnionID = eDuelEnemyUnion.None;
				PlayerUnionID = eDuelPlayerUnion.None;
				SupportUnionID = eDuelPlayerUnion.None;
				
				constructData();
			}
			
			public static eBikeType getBikeType(eDuelBike bikeID)
			{
				// Maps the bike's DB category number to a bike type; any category other than the
				// three listed gives None.
				switch (cDuelBikeDB.getCategory(bikeID))
				{
				case 1:
					return eBikeType.Basic;
				case 2:
					return eBikeType.Fenrir;
				case 601:
					return eBikeType.Tuna;
				default:
					return eBikeType.None;
				}
			}

			//--------
			// data
			
			public cDuelPrefabUnion PlayerUnion
			{
				get { return m_PlayerUnion; }
				// Replaces the union object and resets one inspector ID, EnemyUnionID when
				// Category is Enemy and PlayerUnionID otherwise, so a later initialize does not
				// apply that ID.
				set
				{
					m_PlayerUnion = value;
					if (Category != eCommonObject.Enemy)
					{
						PlayerUnionID = eDuelPlayerUnion.None;
					}
					else
					{
						EnemyUnionID = eDuelEnemyUnion.None;
					}
				}
			}
			
			/// <summary>
			/// Each union starts as an empty cDuelPrefabUnion, so these fields are not null unless
			/// a setter assigns null.
			/// </summary>
			private cDuelPrefabUnion m_PlayerUnion = new cDuelPrefabUnion ();
			
			public cDuelPrefabUnion EnemyUnion
			{
				get { return m_EnemyUnion; }
				set
				{
					// Both branches reset EnemyUnionID, which is the ID that initialize would
					// apply to m_EnemyUnion.
					m_EnemyUnion = value;
					if (Category == eCommonObject.Enemy)
					{
						EnemyUnionID = eDuelEnemyUnion.None;
					}
					else
					{
						EnemyUnionID = eDuelEnemyUnion.None;
					}
				}
			}
			
			private cDuelPrefabUnion m_EnemyUnion = new cDuelPrefabUnion ();
			
			public cDuelPrefabUnion SupportUnion
			{
				get { return m_SupportUnion; }
				set
				{
					// Resets PlayerUnionID when Category is Support and SupportUnionID otherwise.
					m_SupportUnion = value;
					if (Category == eCommonObject.Support)
					{
						PlayerUnionID = eDuelPlayerUnion.None;
					}
					else
					{
						SupportUnionID = eDuelPlayerUnion.None;
					}
				}
			}
			
			private cDuelPrefabUnion m_SupportUnion = new cDuelPrefabUnion ();
			
			//------
			
			public void constructData()
			{
				// Existing children are destroyed first so that a rebuild does not leave the
				// previous character, bike or SE manager next to the new ones; the camera flag is
				// always true on this path.
				killChildren();

				ConstructData(this.gameObject, Category, m_PlayerUnion, m_EnemyUnion, m_SupportUnion, true);
			}
			
			public static void ConstructData(GameObject _gameObject,
			                                 eCommonObject _Category,
			                                 cDuelPrefabUnion player_union,
			                                 cDuelPrefabUnion enemy_union,
			                                 cDuelPrefabUnion support_union,
			                                 bool _camera,
			                                 bool model_only = false)
			{

				// A union whose ID is None is treated as absent, so the category switch below can
				// end with self null.
				if (player_union != null)
				{
					if (player_union.getPlayerUnion() == eDuelPlayerUnion.None)
					{
						player_union = null;
					}
				}
				if (enemy_union != null)
				{
					if (enemy_union.getEnemyUnion() == eDuelEnemyUnion.None)
					{
						enemy_union = null;
					}
				}
				if (support_union != null)
				{
					if (support_union.getPlayerUnion() == eDuelPlayerUnion.None)
					{
						support_union = null;
					}
				}

				cDuelPrefabUnion self = null;
				cDuelPrefabUnion other = null;
				
				// The Player and Support categories pair with the enemy union and Enemy pairs with
				// the player union; an unknown Category logs an error and leaves self null.
				switch (_Category)
				{
				case eCommonObject.Player:
					self = player_union;
					other = enemy_union;
					break;
				case eCommonObject.Enemy:
					self = enemy_union;
					other = player_union;
					break;
				case eCommonObject.Support:
					self = support_union;
					other = enemy_union;
					break;
				default:
					Logger.error("Category error");
					break;
				}
				// With no usable union, only an empty child named character is created; no
				// animation, sound or camera setup happens.
				if (self == null)
				{
					GameObject character = new GameObject("character");
					character.transform.parent = _gameObject.transform;
					return;
				}
				
				string chara_file_name = self.getCharacterFileName();
				string bike_file_name = self.getBikeFileName();
				string weapon_file_name = self.getWeaponFileName();
				// Each model path is ModelPrefabPath plus the union's file name plus .prefab; when
				// a load returns null, that part is skipped below.
				GameObject chara = load (cDuelResourceModule.ModelPrefabPath + chara_file_name + ".prefab");
				GameObject bike = load (cDuelResourceModule.ModelPrefabPath + bike_file_name + ".prefab");

				Rebirth1.Map.cMap.SetReflection(bike);

				GameObject weapon = load (cDuelResourceModule.ModelPrefabPath + weapon_file_name + ".prefab");
				
				if (chara != null)
				{
					// The character is renamed to character and gets an Animation component if it
					// lacks one, because label clips are added to it later.
					chara.transform.parent = _gameObject.transform;
					chara.name = "character";
					if (chara.animation == null)
					{
						chara.AddComponent<Animation>();
					}
				}
				if (bike != null)
				{
					bike.transform.parent = _gameObject.transform;
					bike.name = "bike";
					if (bike.animation == null)
					{
						bike.AddComponent<Animation>();
					}
				}
				// The weapon needs the character because it hangs under the character node named
				// by the weapon's attach node, or under the character root when that node is not
				// found.
				if (weapon != null && chara != null)
				{
					string weapon_attach_node_name = "wpn";
					string attach_node = cDuelResourceModule.getAttachNode(self.getWeapon());
					GameObject attach_node_obj = chara.FindOffspring(attach_node);
					if (attach_node_obj != null)
					{
						// 一応 Attachment を探して削除する
						Transform Attachment = attach_node_obj.transform.FindChild (weapon_attach_node_name);
						if (Attachment != null)
						{
							// Detaching before Destroy takes the old wpn child off the node at
							// once, since Destroy only takes effect later in the frame; the new
							// weapon then has no sibling with the same name.
							Attachment.parent = null;
							GameObject.Destroy (Attachment.gameObject);
						}

						weapon.transform.parent = attach_node_obj.transform;
					}
					else
					{
						weapon.transform.parent = chara.transform;
					}
					weapon.name = weapon_attach_node_name;
				}

				// With model_only the result is just the models; sound, clips and camera
				// parameters are skipped.
				if (model_only == true)
				{
					return;
				}
				
				// SE精査

				GameObject se_manager = new GameObject("mbSePlayerManager");
				// The SE manager is placed under the character node named by the union's SE attach
				// node when that node is found; otherwise it stays at the scene root.
				mbSePlayerManager se_player_manager = se_manager.AddComponent<mbSePlayerManager>();
				string se_attach = self.getSeAttachNode();
				GameObject attach_gobj = chara.FindOffspring(se_attach);
				if (attach_gobj != null)
				{
					se_manager.transform.parent = attach_gobj.transform;
				}
				
				eDuelAttack player_atk = eDuelAttack.None;
				eDuelAttack enemy_atk = eDuelAttack.None;
				eDuelAttack support_atk = eDuelAttack.None;
				// Without duel settings all three attacks stay None, so GetLabels returns only the
				// demo labels.
				if(mbDuelMode.Settings != null)
				{
					player_atk = mbDuelMode.Settings.PlayerAttack;
					enemy_atk = mbDuelMode.Settings.EnemyAttack;
					support_atk = mbDuelMode.Settings.SupportAttack;
				}
				
				string[] list = mbDuelSituationAssets.GetLabels(player_atk, enemy_atk, support_atk);
				
				Dictionary<string, GameObject> obj_list = new Dictionary<string, GameObject>();
				
				for (int i = 0; i < list.Length; ++i)
				{
					// Each label has its own situation prefab, named from the union's redirected
					// motion name plus _ plus the label; labels with no prefab, or whose prefab
					// has no mbDuelSituationAssets, are skipped.
					GameObject prefab = loadSituationPrefab(self, list[i]);
					if (prefab == null)
					{
						continue;
					}
					mbDuelSituationAssets asset = prefab.GetComponent<mbDuelSituationAssets>();
					if (asset == null)
					{
						continue;
					}
					
					if (chara != null && asset.CharacterMotion != null)
					{
						// Clips are added under the label name itself, so the character and the
						// bike use the same key for a label.
						chara.animation.AddClip(asset.CharacterMotion, list[i]);
					}
					if (bike != null && asset.BikeMotion != null)
					{
						bike.animation.AddClip(asset.BikeMotion, list[i]);
					}
					
					// The SE prefab is stored even when it is null, keyed by label; a repeated
					// label overwrites the earlier entry.
					obj_list[list[i]] = asset.SePrefab;
					
					if (_camera)
					{
						// カメラのアニメーション設定
						string motion_key = list[i];
						// An enemy's camera clips are stored under the swapped key from
						// changeKey4EnemyCamera, for example duel_damage_<name> becomes
						// duel_attack_<name>.
						if (_Category == eCommonObject.Enemy)
						{
							motion_key = mbDuelMotionSet.changeKey4EnemyCamera(list[i]);
						}
						
						if (asset.MainCameraMotion != null)
						{
							Common.DuelCamera.MainCamera.animation.AddClip(asset.MainCameraMotion, motion_key);
						}
						if (asset.SubCameraMotion != null)
						{
							Common.DuelCamera.SubCamera.animation.AddClip(asset.SubCameraMotion, motion_key);
						}
					}
					
					// The loaded situation object is destroyed once its clips and SE prefab
					// reference have been taken.
					GameObject.Destroy(prefab);
				}
				
				// The dictionary is complete before createChildren is called.
				se_player_manager.m_Objects = obj_list;
				se_player_manager.createChildren();

				// サブパラメータ(カメラの距離調整用)
				
				if (_camera)
				{
					// The demo parameter object is parented under the duel camera and stored in
					// the Common slot for this Category; if it has no mbDuelDemoParameter, it is
					// left where it was loaded.
					GameObject param_obj = loadSubParam(self);
					if(param_obj != null)
					{
						mbDuelDemoParameter param = param_obj.GetComponent<mbDuelDemoParameter>();
						if(param != null)
						{
							switch (_Category)
							{
							case eCommonObject.Player:
								Common.DemoParamPlayer = param;
								param.name = "PlayerDemoParam";
								param.transform.parent = Common.DuelCamera.transform;
								break;
							case eCommonObject.Enemy:
								Common.DemoParamEnemy = param;
								param.name = "EnemyDemoParam";
								param.transform.parent = Common.DuelCamera.transform;
								break;
							case eCommonObject.Support:
								Common.DemoParamSupport = param;
								param.name = "SupportDemoParam";
								param.transform.parent = Common.DuelCamera.transform;
								break;
							}
						}
					}
				}
			}
			
			static private GameObject load (string path)
			{
				return cDuelResourceModule.loadPrefab(path);
			}
			
			/// <summary>
			/// Tries the redirected motion name first, then falls back step by step on the clone:
			/// weapon type 1, then bike type 1, then character type 1, with each step keeping the
			/// earlier changes. Example: with weapon 3 and bike 2, the tries are the redirect name,
			/// then weapon 1, then weapon 1 with bike 1, then all three types at 1. Fallback names
			/// come from getUnionName, not from the redirect.
			/// </summary>
			static private GameObject loadMotion(cDuelPrefabUnion prefab_union)
			{
				cDuelPrefabUnion union_clone = new cDuelPrefabUnion(prefab_union);
				string union_name = union_clone.solveMotionRedirect();
				string header = string.Empty;
				GameObject obj = load (cDuelResourceModule.MotionPrefabPath + header + union_name + ".prefab");
				if (obj == null && union_clone.WeaponType > 0)
				{
					union_clone.WeaponType = 1;
					union_name = union_clone.getUnionName();
					obj = load (cDuelResourceModule.MotionPrefabPath + header + union_name + ".prefab");
				}
				if (obj == null && union_clone.BikeType > 0)
				{
					union_clone.BikeType = 1;
					union_name = union_clone.getUnionName();
					obj = load (cDuelResourceModule.MotionPrefabPath + header + union_name + ".prefab");
				}
				if (obj == null)
				{
					union_clone.CharaType = 1;
					union_name = union_clone.getUnionName();
					obj = load (cDuelResourceModule.MotionPrefabPath + header + union_name + ".prefab");
				}
				if (obj == null)
				{
					Logger.warning("motion:" + prefab_union.getUnionName() + "not exist");
				}
				return obj;
			}
			
			/// <summary>
			/// Uses the same fallback order as loadMotion, but the names carry the sbp_ prefix
			/// under SubParamPrefabPath.
			/// </summary>
			static private GameObject loadSubParam(cDuelPrefabUnion prefab_union)
			{
				cDuelPrefabUnion union_clone = new cDuelPrefabUnion(prefab_union);
				string union_name = union_clone.solveMotionRedirect();
				string header = "sbp_";
				
				GameObject obj = load (cDuelResourceModule.SubParamPrefabPath + header + union_name + ".prefab");
				if (obj == null && union_clone.WeaponType > 0)
				{
					union_clone.WeaponType = 1;
					union_name = union_clone.getUnionName();
					obj = load (cDuelResourceModule.SubParamPrefabPath + header + union_name + ".prefab");
				}
				if (obj == null && union_clone.BikeType > 0)
				{
					union_clone.BikeType = 1;
					union_name = union_clone.getUnionName();
					obj = load (cDuelResourceModule.SubParamPrefabPath + header + union_name + ".prefab");
				}
				if (obj == null)
				{
					union_clone.CharaType = 1;
					union_name = union_clone.getUnionName();
					obj = load (cDuelResourceModule.SubParamPrefabPath + header + union_name + ".prefab");
				}
				if (obj == null)
				{
					Logger.warning("sub_param:" + prefab_union.getUnionName() + "not exist");
				}
				return obj;
			}
			
			/// <summary>
			/// Uses the same fallback order with the se_ prefix under SePrefabPath, except that the
			/// first try uses getUnionName instead of the redirected name.
			/// </summary>
			static private GameObject loadSePrefab(cDuelPrefabUnion prefab_union)
			{
				cDuelPrefabUnion union_clone = new cDuelPrefabUnion(prefab_union);
				string union_name = union_clone.getUnionName();
				string header = "se_";
				string file_path = cDuelResourceModule.SePrefabPath;
				
				GameObject obj = load (file_path + header + union_name + ".prefab");
				if (obj == null && union_clone.WeaponType > 0)
				{
					union_clone.WeaponType = 1;
					union_name = union_clone.getUnionName();
					obj = load (file_path + header + union_name + ".prefab");
				}
				if (obj == null && union_clone.BikeType > 0)
				{
					union_clone.BikeType = 1;
					union_name = union_clone.getUnionName();
					obj = load (file_path + header + union_name + ".prefab");
				}
				if (obj == null)
				{
					union_clone.CharaType = 1;
					union_name = union_clone.getUnionName();
					obj = load (file_path + header + union_name + ".prefab");
				}
				if (obj == null)
				{
					Logger.warning("se_prefab:" + prefab_union.getUnionName() + "not exist");
				}
				return obj;
			}
			
			/// <summary>
			/// Example: redirect name N with label L loads SituationPrefabPath + N_L.prefab.
			/// </summary>
			public static GameObject loadSituationPrefab(cDuelPrefabUnion self, string label)
			{
				string name = self.solveMotionRedirect();
				string node = cDuelResourceModule.SituationPrefabPath + name + "_" + label + ".prefab";
				return cDuelResourceModule.loadPrefab(node);
			}
			
			private void killChildren()
			{
				// Counts down from the last child using a cached count; Destroy is deferred, so
				// the child list does not shrink during the loop.
				int max = this.gameObject.transform.childCount;
				while (max > 0)
				{
					GameObject.Destroy(this.gameObject.transform.GetChild(--max).gameObject);
				}
			}
		}
	}
}
