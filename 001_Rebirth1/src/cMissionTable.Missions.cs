/*
 * Static helpers for the mission tables: they return briefing text for a mission file name, unlock
 * every mission in the raid, versus and normal themes, and record a clear. ClearMission finds the
 * mission by file name through find, then releases the entry one index earlier in
 * cMissionSelect.m_MissionTable, so that table opens from its end toward index 0. It also sets
 * cMissionSelect.s_UserTestMessage for the step just opened. The theme arrays start null and must
 * be filled before OpenAllMission or GetDefault is called.
 */
using UnityEngine;

//==============================================================================
/// <summary>
/// ミッション情報テーブル
/// </summary>
public partial class cMissionTable {
    /// <summary>
    /// Static, so once index 0 has been cleared it stays set for the rest of the run, and message 5
    /// is raised only that once.
    /// </summary>
    private static bool s_allClear;
    //- public ------------------------------------------------------------------
    //- static ------------------------------
    /// <summary>
    /// ミッション一覧、説明文取得
    /// </summary>
    /// <param name="missionFile">ミッションファイル</param>
    /// <returns>ミッション説明文</returns>
    public static string GetFlavorText(string missionFile) {
        // Matching is exact on the file name; any other name, including null, falls to the
        // default, whose text is the same as mission0001.
        switch (missionFile) {
        case 	"mission0001":
            return "逃亡した軍用兵器獣がモンスター化し、住民の安全を脅かしているらしい。\n発見次第、掃討してくれ。なお我社の防衛兵器がお前を敵とみなして攻撃してくる恐れがある。\nその場合は残念だが破壊を許可する。";
        case 	"mission0002":
            return "モンスター化した軍用兵器獣を処分する為に放った自律型兵器にプログラムミスがあり、あろうことかモンスターどもと連携して、市民を襲っているらしい。\nこのままでは我社の信用に関わる。即刻、自律型兵器を破壊してくれ。";
        case 	"mission0003":
            return "最近続いていたハイウェイ上でのモンスター出現にはどうやら黒幕がいるらしい…\n厳重に管理されていたはずの自爆兵器…ボムが野に放たれた！\n被害が拡がる前に一掃して欲しい。";
        case 	"mission0004":
            return "極秘実験動物を研究施設に至急護送しなければならない。\nだが、一連のモンスター騒ぎでハイウェイを神羅警備兵が封鎖している。\n強行突破して護送車を護りぬかなければならない。";
        case 	"mission0005":
            return "一連のモンスター異常発生の原因は突き止めた。我社の研究開発員に裏切り者が潜んでいたのだ。\nタークスが秘密裏に始末をつけようとしたがしくじったらしい。\n犯人は主力級機動戦闘車両を奪取し逃走中だ。どうやらお前の出番の様だな！";
        case    "mission0006":
            return "ハイウェイにはまたモンスターが出没している。\nそんな中、君には契約書配達のため、指定地点まで生き延びて到達せよ。\n特にボムには注意が必要なので[<c#00FFFF]『ブリザド』[>]を装着していったほうが良いぞ。";
        case    "mission0007":
            return "ガードハウンド除去作業の効果測定のため、ハイウェイの状況を確認したい。\n状況視察のため、1 分以内に指定地点まで到達せよ。\n開始直後に登場するガードハウンドは駆除可。\nガードハウンド除去用障害物とその先のガードハウンドは回避に専念すべし。";
        case    "mission0008":
            return "ガードハウンドが落ちついたと思ったら今度はボムが大量に発生した。\nボムの排除を行なってもらいたい。\n以前のボムに比べて強力になっているので注意が必要だが、\n[<c#00FFFF]『ブリザド』[>]を装着した[<c#FFFF00]『ルーンブレイド』[>]ならば楽勝だ。\n";
        case    "mission0009":
            return "直接的なモンスター排除作戦を行なう事となった。\nここではなるべく多くのエネミーを駆逐してほしい。\n[<c#FF0000]『ファイア』[>]と[<c#FF99FF]『ぜんたいか』[>]を装着した[<c#FFFF00]『ルーンブレイド』[>]ならば\n効率的に駆逐できるだろう。";
        case    "mission0010":
            return "一連のモンスター異常発生の原因は突き止めた。\nまたも、我社の研究開発員に裏切り者が潜んでいたのだ。\nタークスが秘密裏に始末をつけようとしたがしくじったらしい。\n犯人は主力級機動戦闘車両を奪取し逃走中だ。どうやらお前の出番の様だな！";
        case    "mission0011":
            return "またハイウェイにはまたモンスターが出没している。\nそんな中、君には受領書配達のため、指定地点まで生き延びて到達せよ。\n特にボムには注意が必要なので[<c#00FFFF]『ブリザド』[>]を装着していったほうが良いぞ。";
        case    "mission0012":
            return "ガードハウンド除去作業２の効果測定のため、ハイウェイの状況を確認したい。\n状況視察のため、1 分以内に指定地点まで到達せよ。\n開始直後に登場するガードハウンドは駆除可。\nガードハウンド除去用障害物とその先のガードハウンドは回避に専念すべし。";
        case    "mission0013":
            return "ガードハウンドが落ちついたと思ったら、またボムが大量に発生した。\nボムの排除を行なってもらいたい。\n以前のボムに比べて強力になっているので注意が必要だが、\n[<c#00FFFF]『ブリザド』[>]を装着した[<c#FFFF00]『ルーンブレイド』[>]ならば楽勝だ。\n";
        case    "mission0014":
            return "再度、直接的なモンスター排除作戦を行なう事となった。\nここではなるべく多くのエネミーを駆逐してほしい。\n[<c#FF0000]『ファイア』[>]と[<c#FF99FF]『ぜんたいか』[>]を装着した[<c#FFFF00]『ルーンブレイド』[>]ならば\n効率的に駆逐できるだろう。";
        case    "mission0015":
            return "一連のモンスター異常発生の原因は突き止めた。\n三度、我社の研究開発員に裏切り者が潜んでいたのだ。\nタークスが秘密裏に始末をつけようとしたがしくじったらしい。\n犯人は主力級機動戦闘車両を奪取し逃走中だ。どうやらお前の出番の様だな！";
        default:
            return "逃亡した軍用兵器獣がモンスター化し、住民の安全を脅かしているらしい。\n発見次第、掃討してくれ。なお我社の防衛兵器がお前を敵とみなして攻撃してくる恐れがある。\nその場合は残念だが破壊を許可する。";
        }
    }

	/// <summary>
	/// 全ミッション開放
	/// </summary>
	public static void OpenAllMission() {
		// The challenge theme array is not opened here. Each of these three arrays must be
		// non-null, because foreach over a null array throws.
		OpenAllMission(m_RaidTheme);
		OpenAllMission(m_VersusTheme);
		OpenAllMission(m_NormalTheme);
	}
	private static void OpenAllMission( cMissionThemeInformation[] themes ) {
		foreach( cMissionThemeInformation x in themes ) {
			OpenAllMission( x.m_Mission );
			// The theme itself is released after all of its missions.
			x.m_Release = true;
		}
	}
	private static void OpenAllMission( cMissionInformation[] missions ) {
		foreach( cMissionInformation mission in missions ) {
			mission.m_Release = true;
		}
	}
	/// <summary>
	///  ミッションクリアーにより、ミッション解放を行なう
	/// </summary>
	/// <param name="info">クリアーしたミッション情報</param>
	public static void ClearMission( cMissionInformation info ) {
		info.m_Clear = true;
		cMissionInformation[] list = cMissionSelect.m_MissionTable;
		int idx;
		// The lookup compares m_MissionFile, not the reference, so an equal copy of the info also
		// matches. On -1 nothing is unlocked, though m_Clear has already been set.
		if( (idx = find( list, info )) >= 0 ) {
			if( 0 < idx ) {
				Debug.Log( "ClearMission:" + idx );
				// The message is set only when the earlier entry was still locked, so replaying a
				// cleared mission does not repeat it. For example, clearing index 3 opens index 2
				// and sets the message to 2.
				if( false == list[idx - 1].m_Release ) {
					// テストユーザーのコメントを出す
					cMissionSelect.s_UserTestMessage = 5-idx;
				}
				list[idx - 1].m_Release = true;
			} else if( false == s_allClear ) {
				s_allClear = true;
				cMissionSelect.s_UserTestMessage = 5;
			}
		}
	}
	/// <summary>
	/// Returns the first index whose m_MissionFile equals the info's, or -1 when the list or info
	/// is null or nothing matches. A null entry in the list throws.
	/// </summary>
	private static int find( cMissionInformation[] list, cMissionInformation info ) {
		if( (null != list) && (null != info) ) {
			for( int i = 0; i < list.Length; i++ ) {
				if( list[i].m_MissionFile == info.m_MissionFile ) {
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// デフォルトミッション取得
	/// </summary>
	public static cMissionInformation GetDefault() {
		// Fourth theme, fifth mission; this throws if m_NormalTheme is null or either array is
		// shorter than that.
		return m_NormalTheme[3].m_Mission[4];
	}

	#region 入力不許可
	public static cMissionThemeInformation[] m_RaidTheme = null;
	public static cMissionThemeInformation[] m_VersusTheme = null;
	public static cMissionThemeInformation[] m_NormalTheme = null;
	/// <summary>
	/// OpenAllMission leaves this array untouched.
	/// </summary>
	public static cMissionThemeInformation[] m_ChallengeTheme = null;
	public static cMissionCategoryInformation[] m_MissionCategory = null;
	#endregion
}
