/*
 * Holds the motion clips and the SE prefab for one situation label, set from resource paths, and
 * builds the label list that selects which situations a duel loads. ConstructData reads these
 * fields from each loaded situation prefab. GetLabels returns either the full key list of
 * mbDuelMotionSet or a shorter list with only the attacks in use.
 */
using UnityEngine;
using System;
using System.IO;
using Rebirth1.Sys;
using Rebirth1.Map;

namespace Rebirth1
{
	namespace Duel
	{
		public class mbDuelSituationAssets : MonoBehaviour
		{
			public AnimationClip MainCameraMotion;
			public AnimationClip SubCameraMotion;
			public AnimationClip CharacterMotion;
			public AnimationClip BikeMotion;
			public GameObject SePrefab;
			
			public void setMainCameraMotion(string motion_path)
			{
				MainCameraMotion = getAnimationClip (motion_path);
			}
			
			public void setSubCameraMotion(string motion_path)
			{
				SubCameraMotion = getAnimationClip (motion_path);
			}
			
			public void setCharacterMotion(string motion_path)
			{
				CharacterMotion = getAnimationClip (motion_path);
			}
			
			public void setBikeMotion(string motion_path)
			{
				BikeMotion = getAnimationClip (motion_path);
			}
			
			public void setSePrefab(string path)
			{
				// A null or empty path clears the SE prefab without logging; a failed load leaves
				// it null and logs an error.
				if (path == null || path == string.Empty)
				{
					SePrefab = null;
					return;
				}
				SePrefab = cResources.Load(path) as GameObject;
				if (SePrefab == null)
				{
					Logger.error("SePrefab: " + path + ": not exist!");
				}
			}

			/// <summary>
			/// True only when all five fields are null.
			/// </summary>
			public bool isEmpty()
			{
				if (MainCameraMotion != null)
				{
					return false;
				}
				if (SubCameraMotion != null)
				{
					return false;
				}
				if (CharacterMotion != null)
				{
					return false;
				}
				if (BikeMotion != null)
				{
					return false;
				}
				if (SePrefab != null)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Follows the same loading rules as mbDuelMotionSet.setMotion but returns null on
			/// failure, so the setters clear their field in that case.
			/// </summary>
			public static AnimationClip getAnimationClip(string motion_path)
			{
				if (motion_path == null)
				{
					return null;
				}
				if (motion_path == string.Empty)
				{
					return null;
				}
				
				AnimationClip obj_clip;
				
				string extension = Path.GetExtension(motion_path);
				
				if (extension == ".fbx")
				{
					
					GameObject obj_hist = cResources.Load(motion_path) as GameObject;
					if (obj_hist == null)
					{
						Logger.error("File Not Exist:" + motion_path);
						return null;
					}
					if (obj_hist.animation == null)
					{
						Logger.error("fbx:" + motion_path + ": check Rig. Is this not Legacy?");
						return null;
					}
					obj_clip = obj_hist.animation.clip;
				}
				else if (extension == ".anim")
				{
					obj_clip = cResources.Load(motion_path) as AnimationClip;
					if (obj_clip == null)
					{
						Logger.error("File Not Exist:" + motion_path);
						return null;
					}
				}
				else
				{
					Logger.error("This is not animation File:" + motion_path);
					return null;
				}
				
				return obj_clip;
			}
			
			public static string[] GetLabels(eDuelAttack player_attack, eDuelAttack enemy_attack, eDuelAttack support_attack)
			{
				// Max for any of the three attacks means all attacks; the cached array from
				// GetKeys itself is returned, not a copy.
				if (player_attack == eDuelAttack.Max
				    || enemy_attack == eDuelAttack.Max
				    || support_attack == eDuelAttack.Max)
				{
					return mbDuelMotionSet.GetKeys();
				}
				else
				{
					int max_size = 16 + ((int)eDuelAttack.Max - 1) * 2;
					string[] ret = new string[max_size];
					
					int i = 0;
					for (i = 0; i < (int)eDemoLabel.Max; ++i)
					{
						ret[i] = ((eDemoLabel)i).ToString();
					}
					// Example: player attack A, enemy None and support B give the demo labels,
					// then duel_attack_A, duel_damage_A, duel_attack_B and duel_damage_B; an
					// attack given twice adds its pair twice.
					addAttack(ref i, ret, player_attack);
					addAttack(ref i, ret, enemy_attack);
					addAttack(ref i, ret, support_attack);
					
					// The array is trimmed to the number of entries actually filled.
					Array.Resize(ref ret, i);
					
					return ret;
				}
			}
			
			private static void addAttack(ref int i, string[] keys, eDuelAttack atk)
			{
				// None adds nothing, so an unused side adds no labels.
				if (atk != eDuelAttack.None)
				{
					keys[i++] = "duel_attack_" + atk.ToString();
					keys[i++] = "duel_damage_" + atk.ToString();
				}
			}
		}
	}
}
