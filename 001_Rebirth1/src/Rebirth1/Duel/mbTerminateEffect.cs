/*
 * Runs the finishing effect from start() as a coroutine. It whitens the screen, shows the boss
 * rare-drop items outside raids, and slows time to one tenth. It then fades back in while a sound
 * plays and the enemy's finish voice is scheduled, and finally restores normal time. Rare drops
 * are read from the mission start response as a two-bit mask, and each set bit launches a name and
 * icon panel pair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Common;
using Rebirth1.Sys;

namespace Rebirth1.Duel {
	public class mbTerminateEffect : MonoBehaviour
	{
		private const float TIME_RATIO = 0.1f;
		public AudioClip m_Se        = null;
		public AudioClip m_SeRareDrop = null;

		// 演出開始
		public void start()
		{
			// コルーチン開始
			StartCoroutine(coroutine());
			
		}
		
		// コルーチン本体
		private IEnumerator coroutine()
		{
			// 暗転
			cScreen.WhiteOut(0.125f);
			yield return null;
			
			// 暗転完了待ち
			while(cScreen.IsFadeExec()) yield return null;
			
			// レアドロップ画面を起動
			launchDropItem();
			
			// ちょっと時間経過低速化
			Time.timeScale = TIME_RATIO;

			// すぐに明るく
			cScreen.WhiteIn(0.25f);
			
			// 少し待ってから完了Voice
			StartCoroutine(playFinishVoice());

			// SE再生
			cSe.PlayOneShot(m_Se);
			yield return null;

			// 明転完了待ち
			while(cScreen.IsFadeExec()) yield return null;


			// とりあえず30msec後に終了
			float count = 0;
			// Counted in scaled time: at timeScale 0.1 the 0.03 s takes about 0.3 s of real time
			// before timeScale goes back to 1.
			while( count < 0.03f ) {
				yield return null;
				count += Time.deltaTime;
			}
			Time.timeScale = 1.0f;
		}
		
		// Voice再生
		private IEnumerator playFinishVoice()
		{
			float count = 0;
			// Time.deltaTime shrinks with timeScale, so at 0.1 the limit of 0.0875 is reached
			// after about 0.875 s of real time. The limit is re-read each frame and grows if
			// timeScale is restored first.
			while(count < 0.875f*Time.timeScale) {
				yield return null;
				count += Time.deltaTime;
			}
			if( Common.Enemy != null ) Common.Enemy.playFinishVoice();
			yield return null;
		}
		
		
		//! ドロップアイテム起動処理
		private void launchDropItem()
		{
			if( cMissionStartBridge.isRaid ) return;
			
			// ボスレアドロップ実施判定
			int is_rare = checkBossRareDrop();
			if (is_rare == 0) return;
			
			// 表示位置決定
			int d0 = (is_rare&(1<<0)) != 0 ? 0 : -1;
			int d1 = (is_rare&(1<<1)) != 0 ? 1 : -1;
			
			// 起動！
			launchRareDropEffect(d0, d1);
		}

		/**
		 * ボスアイテム抽出演出のインターフェース
		 */
		public void launchRareDropEffect(int d0, int d1)
		{
			bool exec_flg = false;
			
			Chase.cRareDropPanel[] d0_panel = new Chase.cRareDropPanel[2];
			Chase.cRareDropPanel[] d1_panel = new Chase.cRareDropPanel[2];
			
			float depth = -20f;
			Vector3 offset = Vector3.zero;
			Vector3 right_up = new Vector3(725, 264, -500);
			
			// Each argument must be -1 to skip, or 0 or 1, since it indexes two-slot arrays.
			if (d0 >= 0) {
				d0_panel[d0] = new Chase.cRareDropPanel();
				d1_panel[d0] = new Chase.cRareDropPanel();
				
				d0_panel[d0].launch2D(21, eLayout.RIGHT, new Vector3(-126,  0, depth) + right_up, d0, 0);	// アイテムの名前
				d1_panel[d0].launch2D(20, eLayout.RIGHT, new Vector3(   2,  0, depth) + right_up , d0, 0);	// それのアイコン
				exec_flg = true;
			}
			if (d1 >= 0) {
				float begin_time = 0;
				float item_y_offset = 0;
				// When both pairs are shown, the second is offset by 48 on y and starts 0.125 s
				// later.
				if (d0 >= 0) {	// 両方出るならずらして発生
					item_y_offset = 48f;
					begin_time = 0.125f;
				}
				
				d0_panel[d1] = new Chase.cRareDropPanel();
				d1_panel[d1] = new Chase.cRareDropPanel();
				
				d0_panel[d1].launch2D(11, eLayout.RIGHT, new Vector3(-126, item_y_offset, depth) + right_up, d1, begin_time);	// アイテムの名前
				d1_panel[d1].launch2D(10, eLayout.RIGHT, new Vector3(   2, item_y_offset, depth) + right_up, d1, begin_time);	// それのアイコン
				exec_flg = true;
			}
			
			if (exec_flg) cSe.PlayOneShot(m_SeRareDrop);
		}

		/**
		 * ボスレアドロップの情報を集計して判定
		 */
		private int checkBossRareDrop()
		{
			// Bit 0 marks the Definite drop types and bit 1 the Roulette types; when
			// Common.Debugger is set, the mask 3 is returned at once.
			int ret = 0;

			// デバッグ強制
			if( Common.Debugger != null ) return 3; 

			Network.StartMissionResponse rep;
			rep = cMissionStartBridge.s_startMissionRes;
			if (rep == null) return ret;
			
			List<Network.StartMissionResponse.RareDrop> rd_list = rep.RareDrops;
			if (rd_list == null) return ret;
			
			foreach(Network.StartMissionResponse.RareDrop rd in rd_list) {
				// Only non-null entries with EntryIndex 0 and IsDrop set count; several matching
				// entries of one kind just set the same bit again.
				if (rd == null) continue;

				// ボス限定
				if (rd.EntryIndex != 0) continue;

				// ドロップしてないのは抜く
				if (!rd.IsDrop) continue;

				// 常設アイテム
				if (rd.DropType == GameEnum.DropType.Definite ||
					rd.DropType == GameEnum.DropType.DefiniteBoss ||
					rd.DropType == GameEnum.DropType.DefiniteRaidBoss) {
					ret |= (1<<0);
				}

				// 常設アイテム
				if (rd.DropType == GameEnum.DropType.Roulette ||
					rd.DropType == GameEnum.DropType.RouletteBoss ||
					rd.DropType == GameEnum.DropType.RouletteRaidBoss) {
					ret |= (1<<1);
				}
			}
			
			return ret;
		}
	}
}
