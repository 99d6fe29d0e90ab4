/*
 * Holds one animation clip per key in a fixed key list shared by every duel motion set, and links
 * those clips into an Animation component under their key names. The key list is built once: every
 * demo label name, followed by a duel_attack_ key and a duel_damage_ key for each attack value
 * from 1 up to but not including Max. setMotion fills a slot from an .fbx or .anim file. The
 * camera variant renames keys so that enemy-side clips land on player-side names.
 */
using UnityEngine;
using System;
using System.IO;
using Rebirth1.Sys;

namespace Rebirth1
{
	namespace Duel
	{
		public class mbDuelMotionSet : MonoBehaviour
		{
			public AnimationClip[] m_AnimationClips;

			/// <summary>
			/// The clip array has the same length as the key list, so slot i always belongs to key
			/// i.
			/// </summary>
			public mbDuelMotionSet()
			{
				string[] keys = GetKeys();
				m_AnimationClips = new AnimationClip[keys.Length];
			}

			/// <summary>
			/// Returns false for a null or empty path, an unknown key, a missing file, an fbx
			/// without a legacy Animation, or any other extension; for an fbx, the clip taken is
			/// that Animation's default clip.
			/// </summary>
			public bool setMotion(string key, string motion_path)
			{
				if (motion_path == null)
				{
					return false;
				}
				if (motion_path == string.Empty)
				{
					return false;
				}
				
				int index = GetKeyIndex(key);
				if (index < 0)
				{
					Logger.error(motion_path);
					return false;
				}
				
				AnimationClip obj_clip;
				
				string extension = Path.GetExtension(motion_path);
				
				if (extension == ".fbx")
				{
					
					GameObject obj_hist = cResources.Load(motion_path) as GameObject;
					if (obj_hist == null)
					{
						Logger.error("File Not Exist:" + motion_path);
						return false;
					}
					if (obj_hist.animation == null)
					{
						Logger.error("fbx:" + motion_path + ": check Rig. Is this not Legacy?");
						return false;
					}
					obj_clip = obj_hist.animation.clip;
				}
				else if (extension == ".anim")
				{
					obj_clip = cResources.Load(motion_path) as AnimationClip;
					if (obj_clip == null)
					{
						Logger.error("File Not Exist:" + motion_path);
						return false;
					}
				}
				else
				{
					Logger.error("This is not animation File:" + motion_path);
					return false;
				}
				
				m_AnimationClips[index] = obj_clip;
				
				return true;
			}
			
			//----
			// static
			
			static private string[] s_Keys = null;
			
			public static string[] GetKeys()
			{
				if (s_Keys == null)
				{
					InitKeys();
				}
				return s_Keys;
			}
			
			private static void InitKeys()
			{
				// Example: if eDuelAttack.Max were 4, attacks 1 to 3 would get attack keys at i to
				// i+2 and damage keys at i+3 to i+5, after the demo labels.
				int size = 16 + ((int)eDuelAttack.Max - 1) * 2;
				s_Keys = new string[size];

				int i = 0;
				for (i = 0; i < (int)eDemoLabel.Max; i++)
				{
					s_Keys[i] = ((eDemoLabel)i).ToString();
				}
				for (int j = 1; j < (int)eDuelAttack.Max; j++)
				{
					string attack_name = ((eDuelAttack)j).ToString();
					s_Keys[i + j - 1] = "duel_attack_" + attack_name;
					s_Keys[i + j - 1 + ((int)eDuelAttack.Max - 1)] = "duel_damage_" + attack_name;
				}
			}

			/// <summary>
			/// Linear search; an unknown key logs an info message and returns -1, which setMotion
			/// rejects.
			/// </summary>
			private static int GetKeyIndex(string key)
			{
				string[] keys = GetKeys();
				for (int i = 0; i < keys.Length; ++i)
				{
					string key2 = keys[i];
					if (key2 == key)
					{
						return i;
					}
				}
				Logger.info("cDuelMotionSet: key(" + key + ") is not exist");
				return -1;
			}
			
			public void linkAnimation(Animation anime)
			{
				if (anime == null)
				{
					anime = animation;
				}
				string[] keys = GetKeys();
				// Empty slots are skipped by linkAnimationClip, so only the clips that have been
				// set are linked.
				for (int i = 0; i < m_AnimationClips.Length; ++i)
				{
					linkAnimationClip(anime, m_AnimationClips[i], keys[i]);
				}
			}
			
			public void addEnemyCameraAnimation(Animation anime)
			{
				if (anime == null)
				{
					anime = animation;
				}
				string[] keys = GetKeys();
				for (int i = 0; i < m_AnimationClips.Length; ++i)
				{
					// この関数はカメラに設定する時に使う。
					// カメラは敵とプレイヤーが逆転した時に
					// アニメーションも反転させる必要が出るので
					// 反転用の処理。
					string key = keys[i];
					key = changeKey4EnemyCamera(key);
					linkAnimationClip(anime, m_AnimationClips[i], key);
				}
			}
			
			/// <summary>
			/// Three enemy keys pass through unchanged. Every other key has damage turned into
			/// attack and _enemy turned into _player, for example duel_damage_&lt;name&gt;_enemy
			/// becomes duel_attack_&lt;name&gt;_player.
			/// </summary>
			public static string changeKey4EnemyCamera(string key)
			{
				if (key == "duel_regain_enemy")
				{
					return key;
				}
				if (key == "duel_slot_loop_enemy")
				{
					return key;
				}
				if (key == "mission_start_enemy")
				{
					return key;
				}
				string ret = key.Replace("duel_damage_","duel_attack_");
				ret = ret.Replace("_enemy","_player");
				return ret;
			}
			
			private void linkAnimationClip(Animation anime, AnimationClip clip, string clip_name)
			{
				if (anime == null)
				{
					return;
				}
				if (clip == null)
				{
					return;
				}
				
				// An existing clip with the same name is removed first, so the newest clip
				// replaces it.
				if (anime.GetClip(clip_name) != null)
				{
					anime.RemoveClip(clip_name);
					Logger.info("override clip:" + clip_name);
				}
				
				anime.AddClip(clip, clip_name);
			}
		}
	}
}
