/*
 * Loads rare drop slots for a boss or raid fight and checks them during battle. The constructor
 * passes the drop list from the start mission response in cMissionStartBridge to
 * setupBossRareDropParam, which rebuilds the slot arrays only for a boss goal or a raid.
 * drawRareDrop then keeps up to two hits, sorts them into a non-definite position d0 and a
 * definite position d1, and records taken rares in cBattleParam; in a raid each call also advances
 * AttackCount, so successive calls walk through laps.
 */
namespace Rebirth1.Chase
{
	using System.Collections.Generic;

	public class cChaseDuelCalcAdapter
	{
		/** レアドロップパラメータ */
		public cRareDropParam	BossRareDropParam;

		public cChaseDuelCalcAdapter()
		{
			BossRareDropParam = new cRareDropParam();

			Rebirth1.Network.StartMissionResponse stp_mis_res = cMissionStartBridge.s_startMissionRes;

			if (stp_mis_res != null)
			{
				if (stp_mis_res.RareDrops != null)
				{
					// ボスとの戦闘データ
					setupBossRareDropParam(BossRareDropParam, stp_mis_res.RareDrops);
				}
			}
		}


		public void Finalize()
		{
			BossRareDropParam = null;
		}


		/**
		* 敵データにレアパラメータを挿入
		*/
		public static void setupBossRareDropParam(cRareDropParam boss_rdp, List<Rebirth1.Network.StartMissionResponse.RareDrop> RareDropList)
		{
			if (boss_rdp == null) {
				Logger.error("Boss RareDropParam is null");
				return;
			}

			if (cMakeMap.m_MissionGoal == Rebirth1.GM.eMissionGoal.BOSS
				|| cMissionStartBridge.isRaid)	// Raidはbossじゃないけど判定が必要
			{
				// Example: a raid with 3 entries gets 3 slots and one with 1 entry gets 2; a
				// non-raid boss gets 2, so list entries past the second are never read.
				int buf_count = (cMissionStartBridge.isRaid)? UnityEngine.Mathf.Max(RareDropList.Count, 2)	// レイドならNetWorkData側の個数を優先
																: 2								// レア1と2で２個固定
																;
				boss_rdp.m_RareDrop = new bool[buf_count];
				boss_rdp.m_RareDropLap = new int[buf_count];
				boss_rdp.m_RareDropIndex = new int[buf_count];
				boss_rdp.m_RareDropType = new GameEnum.DropType[buf_count];

				// Every slot starts as no drop, lap -1, index -1, Definite, so unfilled slots fail
				// DropCheck on the index and are skipped by the raid lap search.
				for (int i = 0; i < buf_count; i++)
				{
					boss_rdp.m_RareDrop[i] = false;
					boss_rdp.m_RareDropLap[i] = -1;
					boss_rdp.m_RareDropIndex[i] = -1;
					boss_rdp.m_RareDropType[i] = GameEnum.DropType.Definite;
				}

				int drop_count = 0;

				for (int i = 0; i < buf_count; i++) {
					if (i >= RareDropList.Count)	break;
					Rebirth1.Network.StartMissionResponse.RareDrop rd = RareDropList[i];
					// Definite entries are skipped, and only the listed types are packed
					// from slot 0, so slot numbers need not match list positions.
					if (rd.DropType == GameEnum.DropType.Roulette
						|| rd.DropType == GameEnum.DropType.DefiniteRaidBoss
						|| rd.DropType == GameEnum.DropType.RouletteRaidBoss
						|| rd.DropType == GameEnum.DropType.DefiniteBoss
					) {
						boss_rdp.m_RareDrop[drop_count] =  rd.IsDrop;
						boss_rdp.m_RareDropType[drop_count] = rd.DropType;
						// A raid keeps the server's entry index and lap; a boss gets index 0 and
						// lap 0, so DropCheck passes its index test and cBattleParam lookups use
						// lap 0.
						if (cMissionStartBridge.isRaid == true) {
							boss_rdp.m_RareDropIndex[drop_count] = (int)rd.EntryIndex;
							boss_rdp.m_RareDropLap[drop_count] = (int)rd.LapCount;
						} else {
							// ボスなので配置位置は０
							boss_rdp.m_RareDropIndex[drop_count] = 0;
							boss_rdp.m_RareDropLap[drop_count] = 0;
						}
						++drop_count;
					}
				}
			}
		}


		/**
		* レアドロップパラメータをもとに戦闘データのレアドロップチェック
		*/
		public static void drawRareDrop(cRareDropParam rdp, int DataIndex, bool is_rarepop, out int d0, out int d1)
		{
			// d0 and d1 start at -1 for no hit and end as positions 0 or 1 in raid_rare_point: d0
			// for the first non-definite hit, d1 for the first definite one.
			d0 = -1;
			d1 = -1;

			if (rdp == null) {
				return;
			}

			// raid用
			bool[] raid_rare_drop = new bool[2];		// レイド用の一時的なデータ
			int[] raid_rare_point = { -1, -1 };			// レイド用の一時的な検索データ

			// Read before the raid increment, so a raid's AddTakeRare below records the matched
			// lap; a boss goal records the slot's lap instead and other goals record nothing.
			int AttackCount = Rebirth1.GM.cBattleParam.instance.AttackCount;

			if (cMissionStartBridge.isRaid) {
				// LAPが一致するものを検索
				int raid_rare_no = 0;
				// In a raid, raid_rare_no advances per matching slot, so up to two matches for this
				// lap are kept, in slot order.
				for (int i = 0; i < rdp.m_RareDrop.Length; i++) {
					if (!rdp.m_RareDrop[i])	continue;		// レアが発生しない
					if (rdp.m_RareDropLap[i] != Rebirth1.GM.cBattleParam.instance.AttackCount)	continue;	// 現在Lapじゃない
					raid_rare_point[raid_rare_no++] = i;		// raid用に、ポインタは別バッファへ
					if (raid_rare_no >= raid_rare_point.Length)	break;
				}
				++Rebirth1.GM.cBattleParam.instance.AttackCount;	// Lap数の加算
			} else {
				// Outside a raid, positions 0 and 1 are slots 0 and 1, so the arrays need two
				// slots, as both the defaults and the boss setup give; the is_rarepop record below
				// uses slot 0's lap whatever DropCheck returned.
				raid_rare_point[0] = (rdp.DropCheck(DataIndex, 0)==true)? 0 : -1;
				raid_rare_point[1] = (rdp.DropCheck(DataIndex, 1)==true)? 1 : -1;
				// RAre1のポップが観測された
				if (is_rarepop == true) {
					// ボス種類のみLAPを記録
					Rebirth1.GM.cBattleParam.instance.AddTakeRare(DataIndex, rdp.m_RareDropLap[0]);
				}
			}

			// 目的とするレアアイテムのポップがない
			if (raid_rare_point[0] < 0 && raid_rare_point[1] < 0) {
				return;
			}

			// レアアイテムの種類判別
			for(int ii = 0; ii < 2; ++ii) {
				// Example: points {0, 1} with slot 0 Roulette and slot 1 DefiniteBoss give d0 = 0
				// and d1 = 1; two definite hits give d1 = 0 and leave d0 at -1.
				int buf_point = raid_rare_point[ii];
				if (buf_point < 0)	continue;
				if (rdp.m_RareDropType[buf_point] == GameEnum.DropType.Definite
				 	|| rdp.m_RareDropType[buf_point] == GameEnum.DropType.DefiniteRaidBoss
				 	|| rdp.m_RareDropType[buf_point] == GameEnum.DropType.DefiniteBoss
				) {
				 	if(d1 < 0) {
				 		d1 = ii;
				 	}
				} else {
				 	if(d0 < 0) {
				 		d0 = ii;
				 	} 
				}
			}

			if (d0 >= 0) {
				if (cMissionStartBridge.isRaid) {
					Rebirth1.GM.cBattleParam.instance.AddTakeRare(DataIndex, AttackCount);
				} else if (cMakeMap.m_MissionGoal == Rebirth1.GM.eMissionGoal.BOSS) {
					Rebirth1.GM.cBattleParam.instance.AddTakeRare(DataIndex, rdp.m_RareDropLap[d0]);
				}
			}
			if (d1 >= 0) {
				if (cMissionStartBridge.isRaid) {
					Rebirth1.GM.cBattleParam.instance.AddTakeRare(DataIndex, AttackCount);
				} else if (cMakeMap.m_MissionGoal == Rebirth1.GM.eMissionGoal.BOSS) {
					Rebirth1.GM.cBattleParam.instance.AddTakeRare(DataIndex, rdp.m_RareDropLap[d1]);
				}
			}
		}


		/// <summary>
		/// Checks data index 0 with no rare pop, then counts: a definite hit adds 1 to RareDropVal1
		/// and a non-definite hit adds 1 to RareDropVal2.
		/// </summary>
		public void drawRareDropDuel(out int d0, out int d1)
		{
			drawRareDrop(BossRareDropParam, 0, false, out d0, out d1);
			
			if (d1 >= 0) {
				cMakeMap.RareDropVal1 += 1;
			}
			if(d0 >= 0) {
				cMakeMap.RareDropVal2 += 1;
			}
		}


		// 障壁計算後のダメージ計算
		public static long calcDamageBarrier(long natural_damage, Rebirth1.GM.cAttackParam ap)
		{
			return calcDamageBarrier(natural_damage, ap.physicPow, ap.elementPow[0]);
		}


		/************************************************
		*  障壁計算後のダメージ計算 (直接値変数渡しVer)
		************************************************/
		public static long calcDamageBarrier(long natural_damage, float physical_power, float normal_power)
		{
			long rval = 0;
			// Combined power above zero goes to the cChaseMateria0012Beh barrier, zero or below to
			// cChaseMateria0013Beh; a barrier with HP 0 or less passes damage through unchanged,
			// so physical 10, normal 0 and 0012 HP 0 return natural_damage.
			if (physical_power + normal_power > 0.0f) {
				if (cChaseMateria0012Beh.m_HP > 0) {
					rval = cChaseMateria0012Beh.SetDamage(natural_damage);
				} else {
					rval = natural_damage;
				}
			} else {
				if (cChaseMateria0013Beh.m_HP > 0) {
					rval = cChaseMateria0013Beh.SetDamage(natural_damage);
				} else {
					rval = natural_damage;
				}
			}
			return rval;
		}
	}

	

	/**
	* レアドロップ管理構造体
	*/
	public class cRareDropParam
	{
		public	bool[]	m_RareDrop = new bool[2];		// レアドロップ有無
		public	GameEnum.DropType[]	m_RareDropType = new GameEnum.DropType[2]{ GameEnum.DropType.Definite, GameEnum.DropType.Definite };	// レアドロップの種類
		public	int[]	m_RareDropLap = new int[2]{ -1, -1 };			// レアドロップの0n時ローカル
		public	int[]	m_RareDropIndex = new int[2]{ -1, -1 };		// レアドロップの配置場所


		public cRareDropParam()
		{
		}


		/**
		* レア発生情報取得
		*/
		public bool DropCheck(int DataIndex, int idx)
		{
			// True only when the slot is flagged, has an index of 0 or more, and cBattleParam
			// finds no rare taken for this data index and the slot's lap; idx must be inside the
			// arrays.
			if (m_RareDrop[idx] == false)		return(false);	// レアが発生しない場合（例外）

			if (m_RareDropIndex[idx] < 0)		return(false);	// 配置位置がない場合

			// すでに取得されているので発生しない
			return(!(Rebirth1.GM.cBattleParam.instance.FoundDropRare(DataIndex, m_RareDropLap[idx])));
		}
	}
}
