/*
 * Builds the setup for a duel scene from the running battle state. prepareDefault wraps the
 * player, enemy and unison-support models from the cBattleParam singleton in cDuelPrefabUnion
 * objects, then calls solveAuto to pick each side's attack pattern from whichever unions exist.
 * Scene and MapID only get their defaults of MissionStart and m001003 once prepareDefault runs.
 */
using Rebirth1.GM;
using Rebirth1.Map;
using Rebirth1.Chase;

namespace Rebirth1.Duel {
	public class cDuelSettingParam {
		
		public eDuelScene   Scene;
		
		public cDuelPrefabUnion PlayerUnion;
		public cDuelPrefabUnion EnemyUnion;
		public cDuelPrefabUnion SupportUnion;
		
		public eDuelAttack  PlayerAttack;
		public eDuelAttack  EnemyAttack;
		public eDuelAttack  SupportAttack;
		
		public eMap           MapID = eMap.m001001;
		public bool         SkipMissionStart;
		public bool         MiddleBackGroundOn = true;
		
		public void prepareDefault() {

			Scene = eDuelScene.MissionStart;
			MapID = eMap.m001003;

			if (cBattleParam.instance == null) {
				Logger.error("Rebrith1.GM..cBattleParam is not exsist.");
			}

			PlayerUnion = new cDuelPrefabUnion(cBattleParam.instance.player.ModelParam);
			
			if (cBattleParam.instance.missionGoal == eMissionGoal.CONVOY)	// 護衛なら、なんちゃって敵情報を使う 
			{
				EnemyUnion = new cDuelPrefabUnion(eDuelEnemyUnion.ue700001000000000000);
			}else if(cBattleParam.instance.enemy.ModelParam == null){	// モデルＩＤが取れない場合
				// A null EnemyUnion makes solveAuto leave EnemyAttack at None and skip the
				// large-boss check.
				EnemyUnion = null;
			}else{
				EnemyUnion = new cDuelPrefabUnion(cBattleParam.instance.enemy.ModelParam);
			}
				
			SupportUnion = new cDuelPrefabUnion(cBattleParam.getUnisonCharacter());
			
			solveAuto();
		}
		
		public void solveAuto() {
			
			// All three attacks are reset first, so any side whose union is null ends with None.
			PlayerAttack  = eDuelAttack.None;
			EnemyAttack   = eDuelAttack.None;
			SupportAttack = eDuelAttack.None;

			if (PlayerUnion != null) {
				PlayerAttack  = Rebirth1.GM.cBattleParam.GetLimitBreakPattern(false);
			}

			// The enemy is checked after the player so that a large-boss enemy can override the
			// player's pattern.
			if (EnemyUnion != null) {
				EnemyAttack   = EnemyUnion.getAttack();
				
				bool bit = EnemyUnion.isLargeBoss();
				if (bit) {
					// Against a large boss the player's pattern is fetched again with true,
					// replacing the value set above.
					PlayerAttack  = Rebirth1.GM.cBattleParam.GetLimitBreakPattern(true);
				}
				
    		}

			if (SupportUnion != null) {
				SupportAttack = SupportUnion.getAttack();
			}

		}
		
	}
}
