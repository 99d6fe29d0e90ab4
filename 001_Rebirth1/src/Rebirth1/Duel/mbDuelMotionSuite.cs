/*
 * Holds a fixed set of inspector-assigned animation clips and registers them on an Animation
 * component under fixed state names, so that other code can play states such as duel_start by
 * name. Each clip is registered under the name of its field. An unassigned clip is skipped with a
 * log message and does not stop the remaining clips.
 */
using UnityEngine;

namespace Rebirth1.Duel {
	public class mbDuelMotionSuite : MonoBehaviour {
		
		public AnimationClip duel_start;
		public AnimationClip duel_loop;
		public AnimationClip duel_mr_lv3;
		public AnimationClip duel_restart_E;
		public AnimationClip duel_loop2;
		public AnimationClip duel_mr_lv3_damage;
		public AnimationClip duel_restart_P;
		public AnimationClip duel_win;
		public AnimationClip duel_lose;
		public AnimationClip duel_escape;
		public AnimationClip duel_end;
		public AnimationClip duel_end_loop;
		public AnimationClip duel_mr_lv5;
		public AnimationClip duel_mr_lv7;
		public AnimationClip duel_mr_lv5_damage;
		public AnimationClip duel_mr_lv7_damage;
		public AnimationClip mission_start;
		public AnimationClip mission_start_as_enemy;

		//==============================================================================
		/// animationコンポーネントにクリップを登録
		public void linkAnimation(Animation anime) {
			if (anime == null) {
				// A null argument falls back to this object's own Animation through the legacy
				// animation property.
				anime = animation;
			}

			linkAnimationClip(anime, duel_start, "duel_start");
			linkAnimationClip(anime, duel_loop, "duel_loop");
			linkAnimationClip(anime, duel_mr_lv3, "duel_mr_lv3");
			linkAnimationClip(anime, duel_restart_E, "duel_restart_E");
			linkAnimationClip(anime, duel_loop2, "duel_loop2");
			linkAnimationClip(anime, duel_mr_lv3_damage, "duel_mr_lv3_damage");
			linkAnimationClip(anime, duel_restart_P, "duel_restart_P");
			linkAnimationClip(anime, duel_win, "duel_win");
			linkAnimationClip(anime, duel_lose, "duel_lose");
			linkAnimationClip(anime, duel_escape, "duel_escape");
			linkAnimationClip(anime, duel_end, "duel_end");
			linkAnimationClip(anime, duel_end_loop, "duel_end_loop");
			linkAnimationClip(anime, duel_mr_lv5, "duel_mr_lv5");
			linkAnimationClip(anime, duel_mr_lv7, "duel_mr_lv7");
			linkAnimationClip(anime, duel_mr_lv5_damage, "duel_mr_lv5_damage");
			linkAnimationClip(anime, duel_mr_lv7_damage, "duel_mr_lv7_damage");
			linkAnimationClip(anime, mission_start, "mission_start");
			linkAnimationClip(anime, mission_start_as_enemy, "mission_start_as_enemy");
		}

		//==============================================================================
		/// animationコンポーネントにクリップを登録
		private void linkAnimationClip(Animation anime, AnimationClip clip, string clip_name) {
			// Checked for each clip, so a missing Animation logs once for each of the 18 clips.
			if (anime == null) {
				Logger.info("linkAnimationClip: anime is not found!!!!!");
				return;
			}
			if (clip == null) {
				Logger.info("linkAnimationClip: clip[" + clip_name + "]is not found!!!!!");
				return;
			}
			// AddClip adds the clip as a playable state under clip_name.
			anime.AddClip(clip, clip_name);
		}

		//==============================================================================
        public void Awake()
        {
    	}
	}
}
