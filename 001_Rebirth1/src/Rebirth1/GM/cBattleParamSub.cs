/*
 * Keeps the current mission name and flattens cBattleParam's evaluation details into a fixed int
 * array for the result screen. Indices 0..13 hold (score, max score) pairs in SCORE_ORDER order,
 * and index 14 holds the overall rank. getMissionScore reads cBattleParam afresh on every call, so
 * it reflects whatever mission results are current.
 */
using System.Collections.Generic;

namespace Rebirth1.GM
{
	/// <summary>
	/// cBattleParam の補助。今のミッション名と、リザルト表示用の評価スコア配列を扱う
	/// </summary>
	public static class cBattleParamSub
	{
		/// <summary> 評価スコア配列で、項目ごとに (スコア, 最大スコア) を置く並び </summary>
		private static readonly GameEnum.EvaluationType[] SCORE_ORDER = {
			GameEnum.EvaluationType.ClearTime,					// 0,1
			GameEnum.EvaluationType.DamagedRatio,				// 2,3
			GameEnum.EvaluationType.CoolActionCount,			// 4,5
			GameEnum.EvaluationType.KillEnemyCount,				// 6,7
			GameEnum.EvaluationType.MaxDamageValue,				// 8,9
			GameEnum.EvaluationType.EscortTargetDamagedRatio,	// 10,11
			GameEnum.EvaluationType.SurvivalDistance,			// 12,13
		};
		/// <summary> 総合評価 (eMissionEvaluation) の入る添字 </summary>
		public const int EVALUATION_INDEX = 14;

		/// <summary>
		/// Only SetMission writes this, and it stays null until SetMission is first called.
		/// </summary>
		public static string missionName { get; private set; }

		/// <summary> 次に走るミッションを今のミッションにする </summary>
		public static void SetMission( string name )
		{
			missionName = name;
		}

		/// <summary>
		/// 評価スコア配列。項目ごとのスコアと最大スコア（無い項目は 0）、最後に総合評価
		/// </summary>
		public static int[] getMissionScore()
		{
			// The length is 15 (seven pairs plus the rank), and any evaluation type missing from
			// the details list leaves its pair at 0.
			int[] ret = new int[ EVALUATION_INDEX + 1 ];
			List<cBattleParam.cEvalParam> list = cBattleParam.getMissionScoreDetails();
			for( int i = 0; i < SCORE_ORDER.Length; i++ )
			{
				foreach( cBattleParam.cEvalParam p in list )
				{
					// The break means the first entry of a type wins and later duplicates are
					// ignored. The casts truncate the scores to int.
					if( p.Type != SCORE_ORDER[i] ) continue;
					ret[ i * 2 ]		= (int)p.Score;
					ret[ i * 2 + 1 ]	= (int)p.MaxScore;
					break;
				}
			}
			// Any rank other than S, A, B or C is stored as eMissionEvaluation.None.
			ret[ EVALUATION_INDEX ] = (int)toEvaluation( cBattleParam.getMissionClearRank() );
			return ret;
		}

		private static eMissionEvaluation toEvaluation( GameEnum.ClearRank rank )
		{
			switch( rank )
			{
				case GameEnum.ClearRank.S:	return eMissionEvaluation.RankS;
				case GameEnum.ClearRank.A:	return eMissionEvaluation.RankA;
				case GameEnum.ClearRank.B:	return eMissionEvaluation.RankB;
				case GameEnum.ClearRank.C:	return eMissionEvaluation.RankC;
			}
			return eMissionEvaluation.None;
		}
	}
}
