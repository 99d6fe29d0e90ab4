/*
 * Resolves a numeric mission id to one cMissionInformation entry held in two static theme tables,
 * using a fixed switch rather than a search. Ids 1 to 91 address m_NormalTheme counted backward
 * from its last theme, five missions per theme, while every other listed id addresses a fixed slot
 * in m_ChallengeTheme[0].m_Mission. Any id without a case gets the same entry as id 1. The method
 * only reads, so both tables must be filled before any call, and the normal ids up to 91 need at
 * least 19 themes to stay in range.
 */
using UnityEngine;
//------------------------------------------------------------

public partial class cMissionTable
{
	//==============================================================
	//==============================================================
	public static cMissionInformation					getLocalMission(
		                                                int									id
		                                                                                                                )
	{
		// Read once before the switch because every normal case counts themes back from the end of
		// m_NormalTheme. It is read for every id, including challenge ids that never use it, so
		// m_NormalTheme must already be assigned for any call; with a null array the call fails
		// here before the switch is reached. Because themes are counted from the end, appending
		// themes to m_NormalTheme changes which themes ids 1 to 91 reach.
		int nrLength = m_NormalTheme.Length;
		// Each case returns directly, so there is no fall-through and the order of the case labels
		// has no effect on which entry an id reaches; only the literal indices matter. C# rejects
		// duplicate case labels, so each id appears at most once. Ids 1 to 91 follow one
		// arithmetic pattern over m_NormalTheme, and every larger listed id is a hand-written slot
		// in m_ChallengeTheme[0].
		switch( id)
		{
		// Id 1 stands alone: it takes mission 0 of the last theme, and no other case reads
		// m_NormalTheme[nrLength - 1]. The fallback after the switch reads this same slot, so from
		// the return value alone a caller cannot tell an unlisted id from id 1.
		case 1:		return m_NormalTheme[  nrLength - 1].m_Mission[ 0];
		// From id 2 on, each theme serves five ids and the mission index runs downward: theme =
		// nrLength - 2 - (id - 2) / 5 and mission = 4 - (id - 2) % 5, with integer division. With
		// 20 themes, id 2 gives 0 / 5 = 0 and 0 % 5 = 0, so theme 18 and mission 4. Id 6 gives 4 /
		// 5 = 0 and 4 % 5 = 4, so theme 18 and mission 0. Each theme from nrLength - 2 down to
		// nrLength - 19 therefore needs at least five missions.
		case 2:		return m_NormalTheme[  nrLength - 2].m_Mission[ 4];
		case 3:		return m_NormalTheme[  nrLength - 2].m_Mission[ 3];
		case 4:		return m_NormalTheme[  nrLength - 2].m_Mission[ 2];
		case 5:		return m_NormalTheme[  nrLength - 2].m_Mission[ 1];
		case 6:		return m_NormalTheme[  nrLength - 2].m_Mission[ 0];
		// Id 7 starts the next theme back: (7 - 2) / 5 = 1 and 5 % 5 = 0, so with 20 themes it
		// reads theme 17, mission 4, and id 11 reads theme 17, mission 0. Larger ids move toward
		// the front of m_NormalTheme, and within one theme a larger id means a smaller mission
		// index, the reverse of array order.
		case 7:		return m_NormalTheme[  nrLength - 3].m_Mission[ 4];
		case 8:		return m_NormalTheme[  nrLength - 3].m_Mission[ 3];
		case 9:		return m_NormalTheme[  nrLength - 3].m_Mission[ 2];
		case 10:	return m_NormalTheme[  nrLength - 3].m_Mission[ 1];
		case 11:	return m_NormalTheme[  nrLength - 3].m_Mission[ 0];
		case 12:	return m_NormalTheme[  nrLength - 4].m_Mission[ 4];
		case 13:	return m_NormalTheme[  nrLength - 4].m_Mission[ 3];
		case 14:	return m_NormalTheme[  nrLength - 4].m_Mission[ 2];
		case 15:	return m_NormalTheme[  nrLength - 4].m_Mission[ 1];
		case 16:	return m_NormalTheme[  nrLength - 4].m_Mission[ 0];
		case 17:	return m_NormalTheme[  nrLength - 5].m_Mission[ 4];
		case 18:	return m_NormalTheme[  nrLength - 5].m_Mission[ 3];
		case 19:	return m_NormalTheme[  nrLength - 5].m_Mission[ 2];
		case 20:	return m_NormalTheme[  nrLength - 5].m_Mission[ 1];
		case 21:	return m_NormalTheme[  nrLength - 5].m_Mission[ 0];
		case 22:	return m_NormalTheme[  nrLength - 6].m_Mission[ 4];
		case 23:	return m_NormalTheme[  nrLength - 6].m_Mission[ 3];
		case 24:	return m_NormalTheme[  nrLength - 6].m_Mission[ 2];
		case 25:	return m_NormalTheme[  nrLength - 6].m_Mission[ 1];
		case 26:	return m_NormalTheme[  nrLength - 6].m_Mission[ 0];
		case 27:	return m_NormalTheme[  nrLength - 7].m_Mission[ 4];
		case 28:	return m_NormalTheme[  nrLength - 7].m_Mission[ 3];
		case 29:	return m_NormalTheme[  nrLength - 7].m_Mission[ 2];
		case 30:	return m_NormalTheme[  nrLength - 7].m_Mission[ 1];
		case 31:	return m_NormalTheme[  nrLength - 7].m_Mission[ 0];
		// Id 32 checks the pattern: (32 - 2) / 5 = 6 gives theme nrLength - 8, and 30 % 5 = 0
		// gives mission 4. Each theme offset from nrLength - 2 to nrLength - 19 appears in exactly
		// five consecutive cases, so 18 themes of five ids plus id 1 make up the 91 normal ids.
		case 32:	return m_NormalTheme[  nrLength - 8].m_Mission[ 4];
		case 33:	return m_NormalTheme[  nrLength - 8].m_Mission[ 3];
		case 34:	return m_NormalTheme[  nrLength - 8].m_Mission[ 2];
		case 35:	return m_NormalTheme[  nrLength - 8].m_Mission[ 1];
		case 36:	return m_NormalTheme[  nrLength - 8].m_Mission[ 0];
		case 37:	return m_NormalTheme[  nrLength - 9].m_Mission[ 4];
		case 38:	return m_NormalTheme[  nrLength - 9].m_Mission[ 3];
		case 39:	return m_NormalTheme[  nrLength - 9].m_Mission[ 2];
		case 40:	return m_NormalTheme[  nrLength - 9].m_Mission[ 1];
		case 41:	return m_NormalTheme[  nrLength - 9].m_Mission[ 0];
		// Id 42 sits mid-range: (42 - 2) / 5 = 8 and 40 % 5 = 0, giving theme nrLength - 10 and
		// mission 4, as written. Only m_Mission indices 0 to 4 are read from a normal theme, so
		// missions stored past index 4 in those themes cannot be reached through this method.
		case 42:	return m_NormalTheme[  nrLength - 10].m_Mission[ 4];
		case 43:	return m_NormalTheme[  nrLength - 10].m_Mission[ 3];
		case 44:	return m_NormalTheme[  nrLength - 10].m_Mission[ 2];
		case 45:	return m_NormalTheme[  nrLength - 10].m_Mission[ 1];
		case 46:	return m_NormalTheme[  nrLength - 10].m_Mission[ 0];
		case 47:	return m_NormalTheme[  nrLength - 11].m_Mission[ 4];
		case 48:	return m_NormalTheme[  nrLength - 11].m_Mission[ 3];
		case 49:	return m_NormalTheme[  nrLength - 11].m_Mission[ 2];
		case 50:	return m_NormalTheme[  nrLength - 11].m_Mission[ 1];
		case 51:	return m_NormalTheme[  nrLength - 11].m_Mission[ 0];
		case 52:	return m_NormalTheme[  nrLength - 12].m_Mission[ 4];
		case 53:	return m_NormalTheme[  nrLength - 12].m_Mission[ 3];
		case 54:	return m_NormalTheme[  nrLength - 12].m_Mission[ 2];
		case 55:	return m_NormalTheme[  nrLength - 12].m_Mission[ 1];
		case 56:	return m_NormalTheme[  nrLength - 12].m_Mission[ 0];
		case 57:	return m_NormalTheme[  nrLength - 13].m_Mission[ 4];
		case 58:	return m_NormalTheme[  nrLength - 13].m_Mission[ 3];
		case 59:	return m_NormalTheme[  nrLength - 13].m_Mission[ 2];
		case 60:	return m_NormalTheme[  nrLength - 13].m_Mission[ 1];
		case 61:	return m_NormalTheme[  nrLength - 13].m_Mission[ 0];
		case 62:	return m_NormalTheme[  nrLength - 14].m_Mission[ 4];
		case 63:	return m_NormalTheme[  nrLength - 14].m_Mission[ 3];
		case 64:	return m_NormalTheme[  nrLength - 14].m_Mission[ 2];
		case 65:	return m_NormalTheme[  nrLength - 14].m_Mission[ 1];
		case 66:	return m_NormalTheme[  nrLength - 14].m_Mission[ 0];
		case 67:	return m_NormalTheme[  nrLength - 15].m_Mission[ 4];
		case 68:	return m_NormalTheme[  nrLength - 15].m_Mission[ 3];
		case 69:	return m_NormalTheme[  nrLength - 15].m_Mission[ 2];
		case 70:	return m_NormalTheme[  nrLength - 15].m_Mission[ 1];
		case 71:	return m_NormalTheme[  nrLength - 15].m_Mission[ 0];
		case 72:	return m_NormalTheme[  nrLength - 16].m_Mission[ 4];
		case 73:	return m_NormalTheme[  nrLength - 16].m_Mission[ 3];
		case 74:	return m_NormalTheme[  nrLength - 16].m_Mission[ 2];
		case 75:	return m_NormalTheme[  nrLength - 16].m_Mission[ 1];
		case 76:	return m_NormalTheme[  nrLength - 16].m_Mission[ 0];
		case 77:	return m_NormalTheme[  nrLength - 17].m_Mission[ 4];
		case 78:	return m_NormalTheme[  nrLength - 17].m_Mission[ 3];
		case 79:	return m_NormalTheme[  nrLength - 17].m_Mission[ 2];
		case 80:	return m_NormalTheme[  nrLength - 17].m_Mission[ 1];
		case 81:	return m_NormalTheme[  nrLength - 17].m_Mission[ 0];
		case 82:	return m_NormalTheme[  nrLength - 18].m_Mission[ 4];
		case 83:	return m_NormalTheme[  nrLength - 18].m_Mission[ 3];
		case 84:	return m_NormalTheme[  nrLength - 18].m_Mission[ 2];
		case 85:	return m_NormalTheme[  nrLength - 18].m_Mission[ 1];
		case 86:	return m_NormalTheme[  nrLength - 18].m_Mission[ 0];
		// Id 87 opens the last block of the normal range: (87 - 2) / 5 = 17 gives theme nrLength -
		// 2 - 17 = nrLength - 19, and 85 % 5 = 0 gives mission 4.
		case 87:	return m_NormalTheme[  nrLength - 19].m_Mission[ 4];
		case 88:	return m_NormalTheme[  nrLength - 19].m_Mission[ 3];
		case 89:	return m_NormalTheme[  nrLength - 19].m_Mission[ 2];
		case 90:	return m_NormalTheme[  nrLength - 19].m_Mission[ 1];
		// Id 91 is the highest normal id and reads the deepest theme, nrLength - 19, mission 0.
		// With exactly 19 themes this is theme 0. With 18 themes the index is -1, which is out of
		// range, and the call fails rather than reaching the fallback. Themes before index
		// nrLength - 19 are never reached by any id.
		case 91:	return m_NormalTheme[  nrLength - 19].m_Mission[ 0];
		// Challenge ids all read the single theme m_ChallengeTheme[0]; no other element of
		// m_ChallengeTheme is used, and nrLength plays no part. This first block of sixteen runs
		// backward, from 99990001 at mission 15 down to 99990016 at mission 0, and it is the only
		// challenge block whose indices fall as the ids rise. Across all challenge cases, each
		// index from 0 to 676 is used exactly once, so theme 0 needs at least 677 missions.
		case 99990001:	return m_ChallengeTheme[ 0].m_Mission[ 15];
		case 99990002:	return m_ChallengeTheme[ 0].m_Mission[ 14];
		case 99990003:	return m_ChallengeTheme[ 0].m_Mission[ 13];
		case 99990004:	return m_ChallengeTheme[ 0].m_Mission[ 12];
		case 99990005:	return m_ChallengeTheme[ 0].m_Mission[ 11];
		case 99990006:	return m_ChallengeTheme[ 0].m_Mission[ 10];
		case 99990007:	return m_ChallengeTheme[ 0].m_Mission[ 9];
		case 99990008:	return m_ChallengeTheme[ 0].m_Mission[ 8];
		case 99990009:	return m_ChallengeTheme[ 0].m_Mission[ 7];
		case 99990010:	return m_ChallengeTheme[ 0].m_Mission[ 6];
		case 99990011:	return m_ChallengeTheme[ 0].m_Mission[ 5];
		case 99990012:	return m_ChallengeTheme[ 0].m_Mission[ 4];
		case 99990013:	return m_ChallengeTheme[ 0].m_Mission[ 3];
		case 99990014:	return m_ChallengeTheme[ 0].m_Mission[ 2];
		case 99990015:	return m_ChallengeTheme[ 0].m_Mission[ 1];
		case 99990016:	return m_ChallengeTheme[ 0].m_Mission[ 0];

		// From here on, indices rise with the ids and continue where the previous block stopped:
		// 99990101 to 99990104 take 16 to 19, right after the 0 to 15 above. An entry inserted
		// into the middle of m_Mission would shift every later slot, so each later literal index
		// here would have to move with it. A new id placed after the last slot starts at 677.
		case 99990101:						return m_ChallengeTheme[ 0].m_Mission[ 16];
		case 99990102:						return m_ChallengeTheme[ 0].m_Mission[ 17];
		case 99990103:						return m_ChallengeTheme[ 0].m_Mission[ 18];
		case 99990104:						return m_ChallengeTheme[ 0].m_Mission[ 19];

		// 99990201 to 99990204 take 20 to 23, so the suffixes 01 to 04 within one hundred map to
		// four consecutive slots.
		case 99990201:						return m_ChallengeTheme[ 0].m_Mission[ 20];
		case 99990202:						return m_ChallengeTheme[ 0].m_Mission[ 21];
		case 99990203:						return m_ChallengeTheme[ 0].m_Mission[ 22];
		case 99990204:						return m_ChallengeTheme[ 0].m_Mission[ 23];


		// Slot order follows the order of the blocks in this switch, not the numeric order of the
		// ids. 99991001 to 99991006 sit between the 99990200 and 99990300 blocks, so they take
		// slots 24 to 29, ahead of 99990301 at 30. Finding an id's slot therefore means finding
		// its case; the slot cannot be computed from the id.
		case 99991001:	return m_ChallengeTheme[ 0].m_Mission[ 24];
		case 99991002:	return m_ChallengeTheme[ 0].m_Mission[ 25];
		case 99991003:	return m_ChallengeTheme[ 0].m_Mission[ 26];
		case 99991004:	return m_ChallengeTheme[ 0].m_Mission[ 27];
		case 99991005:	return m_ChallengeTheme[ 0].m_Mission[ 28];
		case 99991006:	return m_ChallengeTheme[ 0].m_Mission[ 29];

		// 99990301 to 99990304 continue at 30 to 33, after the six-slot block above. Block sizes
		// vary (four, five, six, nine, ten, fifty, one hundred), so a suffix's slot cannot be
		// derived from its hundreds digit alone.
		case 99990301:	return m_ChallengeTheme[ 0].m_Mission[ 30];
		case 99990302:	return m_ChallengeTheme[ 0].m_Mission[ 31];
		case 99990303:	return m_ChallengeTheme[ 0].m_Mission[ 32];
		case 99990304:	return m_ChallengeTheme[ 0].m_Mission[ 33];


		// 99990401 to 99990404 take 34 to 37, the last of the four-id blocks in this early run.
		case 99990401:	return m_ChallengeTheme[ 0].m_Mission[ 34];
		case 99990402:	return m_ChallengeTheme[ 0].m_Mission[ 35];
		case 99990403:	return m_ChallengeTheme[ 0].m_Mission[ 36];
		case 99990404:	return m_ChallengeTheme[ 0].m_Mission[ 37];

		// This block stops at suffix 05, with slots 38 to 42. Its continuation, 99990506 to
		// 99990510, appears further down and takes 48 to 52, so ids sharing a prefix do not always
		// have adjacent slots.
		case 99990501:	return m_ChallengeTheme[ 0].m_Mission[ 38];
		case 99990502:	return m_ChallengeTheme[ 0].m_Mission[ 39];
		case 99990503:	return m_ChallengeTheme[ 0].m_Mission[ 40];
		case 99990504:	return m_ChallengeTheme[ 0].m_Mission[ 41];
		case 99990505:	return m_ChallengeTheme[ 0].m_Mission[ 42];

		// 99990601 to 99990605 take 43 to 47. They fill the slots between the two halves of the
		// 99990500 ids, which is why those halves are five slots apart.
		case 99990601:	return m_ChallengeTheme[ 0].m_Mission[ 43];
		case 99990602:	return m_ChallengeTheme[ 0].m_Mission[ 44];
		case 99990603:	return m_ChallengeTheme[ 0].m_Mission[ 45];
		case 99990604:	return m_ChallengeTheme[ 0].m_Mission[ 46];
		case 99990605:	return m_ChallengeTheme[ 0].m_Mission[ 47];




		// Second half of the 99990500 ids. 99990506 reads slot 48 because it follows the 99990600
		// block in slot order. A worked check: 99990510 is 99990510 - 99990506 = 4 steps after 48,
		// so slot 52.
		case 99990506:	return m_ChallengeTheme[ 0].m_Mission[ 48];
		case 99990507:	return m_ChallengeTheme[ 0].m_Mission[ 49];
		case 99990508:	return m_ChallengeTheme[ 0].m_Mission[ 50];
		case 99990509:	return m_ChallengeTheme[ 0].m_Mission[ 51];
		case 99990510:	return m_ChallengeTheme[ 0].m_Mission[ 52];


		// Each block of five from here to 99991205 takes the next five slots: 99990701 starts at
		// 53, 99990801 at 58, 99990901 at 63, 99991101 at 68 and 99991201 at 73. The 99991000
		// hundred was already placed near the top, so 99991101 follows 99990905 directly.
		case 99990701:	return m_ChallengeTheme[ 0].m_Mission[ 53];
		case 99990702:	return m_ChallengeTheme[ 0].m_Mission[ 54];
		case 99990703:	return m_ChallengeTheme[ 0].m_Mission[ 55];
		case 99990704:	return m_ChallengeTheme[ 0].m_Mission[ 56];
		case 99990705:	return m_ChallengeTheme[ 0].m_Mission[ 57];


		case 99990801:	return m_ChallengeTheme[ 0].m_Mission[ 58];
		case 99990802:	return m_ChallengeTheme[ 0].m_Mission[ 59];
		case 99990803:	return m_ChallengeTheme[ 0].m_Mission[ 60];
		case 99990804:	return m_ChallengeTheme[ 0].m_Mission[ 61];
		case 99990805:	return m_ChallengeTheme[ 0].m_Mission[ 62];


		case 99990901:	return m_ChallengeTheme[ 0].m_Mission[ 63];
		case 99990902:	return m_ChallengeTheme[ 0].m_Mission[ 64];
		case 99990903:	return m_ChallengeTheme[ 0].m_Mission[ 65];
		case 99990904:	return m_ChallengeTheme[ 0].m_Mission[ 66];
		case 99990905:	return m_ChallengeTheme[ 0].m_Mission[ 67];

		case 99991101:	return m_ChallengeTheme[ 0].m_Mission[ 68];
		case 99991102:	return m_ChallengeTheme[ 0].m_Mission[ 69];
		case 99991103:	return m_ChallengeTheme[ 0].m_Mission[ 70];
		case 99991104:	return m_ChallengeTheme[ 0].m_Mission[ 71];
		case 99991105:	return m_ChallengeTheme[ 0].m_Mission[ 72];

		case 99991201:	return m_ChallengeTheme[ 0].m_Mission[ 73];
		case 99991202:	return m_ChallengeTheme[ 0].m_Mission[ 74];
		case 99991203:	return m_ChallengeTheme[ 0].m_Mission[ 75];
		case 99991204:	return m_ChallengeTheme[ 0].m_Mission[ 76];
		case 99991205:	return m_ChallengeTheme[ 0].m_Mission[ 77];


		// The nine ids 99999991 to 99999999 take slots 78 to 86 in rising order. 99999990,
		// numerically just below this group, is not here; it closes the next block at slot 96.
		case 99999991:	return m_ChallengeTheme[ 0].m_Mission[ 78];
		case 99999992:	return m_ChallengeTheme[ 0].m_Mission[ 79];
		case 99999993:	return m_ChallengeTheme[ 0].m_Mission[ 80];
		case 99999994:	return m_ChallengeTheme[ 0].m_Mission[ 81];
		case 99999995:	return m_ChallengeTheme[ 0].m_Mission[ 82];
		case 99999996:	return m_ChallengeTheme[ 0].m_Mission[ 83];
		case 99999997:	return m_ChallengeTheme[ 0].m_Mission[ 84];
		case 99999998:	return m_ChallengeTheme[ 0].m_Mission[ 85];
		case 99999999:	return m_ChallengeTheme[ 0].m_Mission[ 86];

		// 99999981 to 99999990 take 87 to 96: ten ids, the last ending in 90 rather than 80. The
		// same shape returns further down, where 99999971 to 99999980, 99999961 to 99999970 and
		// 99999951 to 99999960 each fill ten consecutive slots, so each run of ten covers suffix 1
		// through the next multiple of ten.
		case 99999981:	return m_ChallengeTheme[ 0].m_Mission[ 87];
		case 99999982:	return m_ChallengeTheme[ 0].m_Mission[ 88];
		case 99999983:	return m_ChallengeTheme[ 0].m_Mission[ 89];
		case 99999984:	return m_ChallengeTheme[ 0].m_Mission[ 90];
		case 99999985:	return m_ChallengeTheme[ 0].m_Mission[ 91];
		case 99999986:	return m_ChallengeTheme[ 0].m_Mission[ 92];
		case 99999987:	return m_ChallengeTheme[ 0].m_Mission[ 93];
		case 99999988:	return m_ChallengeTheme[ 0].m_Mission[ 94];
		case 99999989:	return m_ChallengeTheme[ 0].m_Mission[ 95];
		case 99999990:	return m_ChallengeTheme[ 0].m_Mission[ 96];


		// Eight blocks of five, 99991301 to 99992005, continue from slot 97 and end at 136. Block
		// n of this run, counted from 0, starts at 97 + 5 × n, so 99991701 with n = 4 starts at
		// 117, as written below.
		case 99991301:	return m_ChallengeTheme[ 0].m_Mission[ 97];
		case 99991302:	return m_ChallengeTheme[ 0].m_Mission[ 98];
		case 99991303:	return m_ChallengeTheme[ 0].m_Mission[ 99];
		case 99991304:	return m_ChallengeTheme[ 0].m_Mission[ 100];
		case 99991305:	return m_ChallengeTheme[ 0].m_Mission[ 101];

		case 99991401:	return m_ChallengeTheme[ 0].m_Mission[ 102];
		case 99991402:	return m_ChallengeTheme[ 0].m_Mission[ 103];
		case 99991403:	return m_ChallengeTheme[ 0].m_Mission[ 104];
		case 99991404:	return m_ChallengeTheme[ 0].m_Mission[ 105];
		case 99991405:	return m_ChallengeTheme[ 0].m_Mission[ 106];

		case 99991501:	return m_ChallengeTheme[ 0].m_Mission[ 107];
		case 99991502:	return m_ChallengeTheme[ 0].m_Mission[ 108];
		case 99991503:	return m_ChallengeTheme[ 0].m_Mission[ 109];
		case 99991504:	return m_ChallengeTheme[ 0].m_Mission[ 110];
		case 99991505:	return m_ChallengeTheme[ 0].m_Mission[ 111];

		case 99991601:	return m_ChallengeTheme[ 0].m_Mission[ 112];
		case 99991602:	return m_ChallengeTheme[ 0].m_Mission[ 113];
		case 99991603:	return m_ChallengeTheme[ 0].m_Mission[ 114];
		case 99991604:	return m_ChallengeTheme[ 0].m_Mission[ 115];
		case 99991605:	return m_ChallengeTheme[ 0].m_Mission[ 116];

		case 99991701:	return m_ChallengeTheme[ 0].m_Mission[ 117];
		case 99991702:	return m_ChallengeTheme[ 0].m_Mission[ 118];
		case 99991703:	return m_ChallengeTheme[ 0].m_Mission[ 119];
		case 99991704:	return m_ChallengeTheme[ 0].m_Mission[ 120];
		case 99991705:	return m_ChallengeTheme[ 0].m_Mission[ 121];

		case 99991801:	return m_ChallengeTheme[ 0].m_Mission[ 122];
		case 99991802:	return m_ChallengeTheme[ 0].m_Mission[ 123];
		case 99991803:	return m_ChallengeTheme[ 0].m_Mission[ 124];
		case 99991804:	return m_ChallengeTheme[ 0].m_Mission[ 125];
		case 99991805:	return m_ChallengeTheme[ 0].m_Mission[ 126];

		case 99991901:	return m_ChallengeTheme[ 0].m_Mission[ 127];
		case 99991902:	return m_ChallengeTheme[ 0].m_Mission[ 128];
		case 99991903:	return m_ChallengeTheme[ 0].m_Mission[ 129];
		case 99991904:	return m_ChallengeTheme[ 0].m_Mission[ 130];
		case 99991905:	return m_ChallengeTheme[ 0].m_Mission[ 131];

		case 99992001:	return m_ChallengeTheme[ 0].m_Mission[ 132];
		case 99992002:	return m_ChallengeTheme[ 0].m_Mission[ 133];
		case 99992003:	return m_ChallengeTheme[ 0].m_Mission[ 134];
		case 99992004:	return m_ChallengeTheme[ 0].m_Mission[ 135];
		case 99992005:	return m_ChallengeTheme[ 0].m_Mission[ 136];

		// The 50000000 ids come after the 99990000 ids in slot order even though they are
		// numerically smaller: 50000101 takes 137, right after 99992005 at 136. Ten blocks of five
		// run to 50001005 at slot 186, each starting at 137 + 5 × (hundreds - 1). So 50000601
		// starts at 137 + 25 = 162.
		case 50000101:	return m_ChallengeTheme[ 0].m_Mission[ 137];
		case 50000102:	return m_ChallengeTheme[ 0].m_Mission[ 138];
		case 50000103:	return m_ChallengeTheme[ 0].m_Mission[ 139];
		case 50000104:	return m_ChallengeTheme[ 0].m_Mission[ 140];
		case 50000105:	return m_ChallengeTheme[ 0].m_Mission[ 141];

		case 50000201:	return m_ChallengeTheme[ 0].m_Mission[ 142];
		case 50000202:	return m_ChallengeTheme[ 0].m_Mission[ 143];
		case 50000203:	return m_ChallengeTheme[ 0].m_Mission[ 144];
		case 50000204:	return m_ChallengeTheme[ 0].m_Mission[ 145];
		case 50000205:	return m_ChallengeTheme[ 0].m_Mission[ 146];

		case 50000301:	return m_ChallengeTheme[ 0].m_Mission[ 147];
		case 50000302:	return m_ChallengeTheme[ 0].m_Mission[ 148];
		case 50000303:	return m_ChallengeTheme[ 0].m_Mission[ 149];
		case 50000304:	return m_ChallengeTheme[ 0].m_Mission[ 150];
		case 50000305:	return m_ChallengeTheme[ 0].m_Mission[ 151];

		case 50000401:	return m_ChallengeTheme[ 0].m_Mission[ 152];
		case 50000402:	return m_ChallengeTheme[ 0].m_Mission[ 153];
		case 50000403:	return m_ChallengeTheme[ 0].m_Mission[ 154];
		case 50000404:	return m_ChallengeTheme[ 0].m_Mission[ 155];
		case 50000405:	return m_ChallengeTheme[ 0].m_Mission[ 156];

		case 50000501:	return m_ChallengeTheme[ 0].m_Mission[ 157];
		case 50000502:	return m_ChallengeTheme[ 0].m_Mission[ 158];
		case 50000503:	return m_ChallengeTheme[ 0].m_Mission[ 159];
		case 50000504:	return m_ChallengeTheme[ 0].m_Mission[ 160];
		case 50000505:	return m_ChallengeTheme[ 0].m_Mission[ 161];

		case 50000601:	return m_ChallengeTheme[ 0].m_Mission[ 162];
		case 50000602:	return m_ChallengeTheme[ 0].m_Mission[ 163];
		case 50000603:	return m_ChallengeTheme[ 0].m_Mission[ 164];
		case 50000604:	return m_ChallengeTheme[ 0].m_Mission[ 165];
		case 50000605:	return m_ChallengeTheme[ 0].m_Mission[ 166];

		case 50000701:	return m_ChallengeTheme[ 0].m_Mission[ 167];
		case 50000702:	return m_ChallengeTheme[ 0].m_Mission[ 168];
		case 50000703:	return m_ChallengeTheme[ 0].m_Mission[ 169];
		case 50000704:	return m_ChallengeTheme[ 0].m_Mission[ 170];
		case 50000705:	return m_ChallengeTheme[ 0].m_Mission[ 171];

		case 50000801:	return m_ChallengeTheme[ 0].m_Mission[ 172];
		case 50000802:	return m_ChallengeTheme[ 0].m_Mission[ 173];
		case 50000803:	return m_ChallengeTheme[ 0].m_Mission[ 174];
		case 50000804:	return m_ChallengeTheme[ 0].m_Mission[ 175];
		case 50000805:	return m_ChallengeTheme[ 0].m_Mission[ 176];

		case 50000901:	return m_ChallengeTheme[ 0].m_Mission[ 177];
		case 50000902:	return m_ChallengeTheme[ 0].m_Mission[ 178];
		case 50000903:	return m_ChallengeTheme[ 0].m_Mission[ 179];
		case 50000904:	return m_ChallengeTheme[ 0].m_Mission[ 180];
		case 50000905:	return m_ChallengeTheme[ 0].m_Mission[ 181];

		case 50001001:	return m_ChallengeTheme[ 0].m_Mission[ 182];
		case 50001002:	return m_ChallengeTheme[ 0].m_Mission[ 183];
		case 50001003:	return m_ChallengeTheme[ 0].m_Mission[ 184];
		case 50001004:	return m_ChallengeTheme[ 0].m_Mission[ 185];
		case 50001005:	return m_ChallengeTheme[ 0].m_Mission[ 186];


		// Fifty consecutive ids, 50010001 to 50010050, map to slots 187 to 236, so here slot = id
		// - 50010001 + 187. For example, 50010025 gives 24 + 187 = 211, matching its case. The
		// numerically next ids, 50010051 to 50010100, are placed much later at 457 to 506, so this
		// formula does not extend past 50010050.
		case 50010001:	return m_ChallengeTheme[ 0].m_Mission[ 187];
		case 50010002:	return m_ChallengeTheme[ 0].m_Mission[ 188];
		case 50010003:	return m_ChallengeTheme[ 0].m_Mission[ 189];
		case 50010004:	return m_ChallengeTheme[ 0].m_Mission[ 190];
		case 50010005:	return m_ChallengeTheme[ 0].m_Mission[ 191];
		case 50010006:	return m_ChallengeTheme[ 0].m_Mission[ 192];
		case 50010007:	return m_ChallengeTheme[ 0].m_Mission[ 193];
		case 50010008:	return m_ChallengeTheme[ 0].m_Mission[ 194];
		case 50010009:	return m_ChallengeTheme[ 0].m_Mission[ 195];
		case 50010010:	return m_ChallengeTheme[ 0].m_Mission[ 196];
		case 50010011:	return m_ChallengeTheme[ 0].m_Mission[ 197];
		case 50010012:	return m_ChallengeTheme[ 0].m_Mission[ 198];
		case 50010013:	return m_ChallengeTheme[ 0].m_Mission[ 199];
		case 50010014:	return m_ChallengeTheme[ 0].m_Mission[ 200];
		case 50010015:	return m_ChallengeTheme[ 0].m_Mission[ 201];
		case 50010016:	return m_ChallengeTheme[ 0].m_Mission[ 202];
		case 50010017:	return m_ChallengeTheme[ 0].m_Mission[ 203];
		case 50010018:	return m_ChallengeTheme[ 0].m_Mission[ 204];
		case 50010019:	return m_ChallengeTheme[ 0].m_Mission[ 205];
		case 50010020:	return m_ChallengeTheme[ 0].m_Mission[ 206];
		case 50010021:	return m_ChallengeTheme[ 0].m_Mission[ 207];
		case 50010022:	return m_ChallengeTheme[ 0].m_Mission[ 208];
		case 50010023:	return m_ChallengeTheme[ 0].m_Mission[ 209];
		case 50010024:	return m_ChallengeTheme[ 0].m_Mission[ 210];
		case 50010025:	return m_ChallengeTheme[ 0].m_Mission[ 211];
		case 50010026:	return m_ChallengeTheme[ 0].m_Mission[ 212];
		case 50010027:	return m_ChallengeTheme[ 0].m_Mission[ 213];
		case 50010028:	return m_ChallengeTheme[ 0].m_Mission[ 214];
		case 50010029:	return m_ChallengeTheme[ 0].m_Mission[ 215];
		case 50010030:	return m_ChallengeTheme[ 0].m_Mission[ 216];
		case 50010031:	return m_ChallengeTheme[ 0].m_Mission[ 217];
		case 50010032:	return m_ChallengeTheme[ 0].m_Mission[ 218];
		case 50010033:	return m_ChallengeTheme[ 0].m_Mission[ 219];
		case 50010034:	return m_ChallengeTheme[ 0].m_Mission[ 220];
		case 50010035:	return m_ChallengeTheme[ 0].m_Mission[ 221];
		case 50010036:	return m_ChallengeTheme[ 0].m_Mission[ 222];
		case 50010037:	return m_ChallengeTheme[ 0].m_Mission[ 223];
		case 50010038:	return m_ChallengeTheme[ 0].m_Mission[ 224];
		case 50010039:	return m_ChallengeTheme[ 0].m_Mission[ 225];
		case 50010040:	return m_ChallengeTheme[ 0].m_Mission[ 226];
		case 50010041:	return m_ChallengeTheme[ 0].m_Mission[ 227];
		case 50010042:	return m_ChallengeTheme[ 0].m_Mission[ 228];
		case 50010043:	return m_ChallengeTheme[ 0].m_Mission[ 229];
		case 50010044:	return m_ChallengeTheme[ 0].m_Mission[ 230];
		case 50010045:	return m_ChallengeTheme[ 0].m_Mission[ 231];
		case 50010046:	return m_ChallengeTheme[ 0].m_Mission[ 232];
		case 50010047:	return m_ChallengeTheme[ 0].m_Mission[ 233];
		case 50010048:	return m_ChallengeTheme[ 0].m_Mission[ 234];
		case 50010049:	return m_ChallengeTheme[ 0].m_Mission[ 235];
		case 50010050:	return m_ChallengeTheme[ 0].m_Mission[ 236];

		// These blocks of four are written two per group without a blank line between them, but
		// they still take consecutive slots: 50010101 to 50010104 take 237 to 240, and 50010201 to
		// 50010204 continue at 241 to 244. 50010101 is numerically one past 50010100, yet the two
		// are 269 slots apart (237 against 506).
		case 50010101:	return m_ChallengeTheme[ 0].m_Mission[ 237];
		case 50010102:	return m_ChallengeTheme[ 0].m_Mission[ 238];
		case 50010103:	return m_ChallengeTheme[ 0].m_Mission[ 239];
		case 50010104:	return m_ChallengeTheme[ 0].m_Mission[ 240];
		case 50010201:	return m_ChallengeTheme[ 0].m_Mission[ 241];
		case 50010202:	return m_ChallengeTheme[ 0].m_Mission[ 242];
		case 50010203:	return m_ChallengeTheme[ 0].m_Mission[ 243];
		case 50010204:	return m_ChallengeTheme[ 0].m_Mission[ 244];

		case 50010301:	return m_ChallengeTheme[ 0].m_Mission[ 245];
		case 50010302:	return m_ChallengeTheme[ 0].m_Mission[ 246];
		case 50010303:	return m_ChallengeTheme[ 0].m_Mission[ 247];
		case 50010304:	return m_ChallengeTheme[ 0].m_Mission[ 248];
		case 50010401:	return m_ChallengeTheme[ 0].m_Mission[ 249];
		case 50010402:	return m_ChallengeTheme[ 0].m_Mission[ 250];
		case 50010403:	return m_ChallengeTheme[ 0].m_Mission[ 251];
		case 50010404:	return m_ChallengeTheme[ 0].m_Mission[ 252];

		// This group has six ids, 50010501 to 50010506 at 253 to 258, so 50010601 starts at 259
		// rather than 257. A block's size cannot be assumed from its neighbours.
		case 50010501:	return m_ChallengeTheme[ 0].m_Mission[ 253];
		case 50010502:	return m_ChallengeTheme[ 0].m_Mission[ 254];
		case 50010503:	return m_ChallengeTheme[ 0].m_Mission[ 255];
		case 50010504:	return m_ChallengeTheme[ 0].m_Mission[ 256];
		case 50010505:	return m_ChallengeTheme[ 0].m_Mission[ 257];
		case 50010506:	return m_ChallengeTheme[ 0].m_Mission[ 258];
		case 50010601:	return m_ChallengeTheme[ 0].m_Mission[ 259];
		case 50010602:	return m_ChallengeTheme[ 0].m_Mission[ 260];
		case 50010603:	return m_ChallengeTheme[ 0].m_Mission[ 261];
		case 50010604:	return m_ChallengeTheme[ 0].m_Mission[ 262];

		case 50010701:	return m_ChallengeTheme[ 0].m_Mission[ 263];
		case 50010702:	return m_ChallengeTheme[ 0].m_Mission[ 264];
		case 50010703:	return m_ChallengeTheme[ 0].m_Mission[ 265];
		case 50010704:	return m_ChallengeTheme[ 0].m_Mission[ 266];
		case 50010801:	return m_ChallengeTheme[ 0].m_Mission[ 267];
		case 50010802:	return m_ChallengeTheme[ 0].m_Mission[ 268];
		case 50010803:	return m_ChallengeTheme[ 0].m_Mission[ 269];
		case 50010804:	return m_ChallengeTheme[ 0].m_Mission[ 270];

		case 50010901:	return m_ChallengeTheme[ 0].m_Mission[ 271];
		case 50010902:	return m_ChallengeTheme[ 0].m_Mission[ 272];
		case 50010903:	return m_ChallengeTheme[ 0].m_Mission[ 273];
		case 50010904:	return m_ChallengeTheme[ 0].m_Mission[ 274];
		// Three four-id blocks, 50010901 to 50011104, fill 271 to 282 in one unbroken run.
		case 50011001:	return m_ChallengeTheme[ 0].m_Mission[ 275];
		case 50011002:	return m_ChallengeTheme[ 0].m_Mission[ 276];
		case 50011003:	return m_ChallengeTheme[ 0].m_Mission[ 277];
		case 50011004:	return m_ChallengeTheme[ 0].m_Mission[ 278];
		case 50011101:	return m_ChallengeTheme[ 0].m_Mission[ 279];
		case 50011102:	return m_ChallengeTheme[ 0].m_Mission[ 280];
		case 50011103:	return m_ChallengeTheme[ 0].m_Mission[ 281];
		case 50011104:	return m_ChallengeTheme[ 0].m_Mission[ 282];

		// 50011201 to 50011204 take 283 to 286, which closes the 50010000 ids placed in this part
		// of the switch.
		case 50011201:	return m_ChallengeTheme[ 0].m_Mission[ 283];
		case 50011202:	return m_ChallengeTheme[ 0].m_Mission[ 284];
		case 50011203:	return m_ChallengeTheme[ 0].m_Mission[ 285];
		case 50011204:	return m_ChallengeTheme[ 0].m_Mission[ 286];




		// Ten-id blocks begin here. For an id 60000000 + 100 × n + k, with n from 0 to 4 and k
		// from 1 to 10, slot = 286 + 10 × n + k. So 60000305 gives 286 + 30 + 5 = 321, and
		// 60000410 gives 286 + 40 + 10 = 336, both matching their cases.
		case 60000001:	return m_ChallengeTheme[ 0].m_Mission[ 287];
		case 60000002:	return m_ChallengeTheme[ 0].m_Mission[ 288];
		case 60000003:	return m_ChallengeTheme[ 0].m_Mission[ 289];
		case 60000004:	return m_ChallengeTheme[ 0].m_Mission[ 290];
		case 60000005:	return m_ChallengeTheme[ 0].m_Mission[ 291];
		case 60000006:	return m_ChallengeTheme[ 0].m_Mission[ 292];
		case 60000007:	return m_ChallengeTheme[ 0].m_Mission[ 293];
		case 60000008:	return m_ChallengeTheme[ 0].m_Mission[ 294];
		case 60000009:	return m_ChallengeTheme[ 0].m_Mission[ 295];
		case 60000010:	return m_ChallengeTheme[ 0].m_Mission[ 296];

		case 60000101:	return m_ChallengeTheme[ 0].m_Mission[ 297];
		case 60000102:	return m_ChallengeTheme[ 0].m_Mission[ 298];
		case 60000103:	return m_ChallengeTheme[ 0].m_Mission[ 299];
		case 60000104:	return m_ChallengeTheme[ 0].m_Mission[ 300];
		case 60000105:	return m_ChallengeTheme[ 0].m_Mission[ 301];
		case 60000106:	return m_ChallengeTheme[ 0].m_Mission[ 302];
		case 60000107:	return m_ChallengeTheme[ 0].m_Mission[ 303];
		case 60000108:	return m_ChallengeTheme[ 0].m_Mission[ 304];
		case 60000109:	return m_ChallengeTheme[ 0].m_Mission[ 305];
		case 60000110:	return m_ChallengeTheme[ 0].m_Mission[ 306];

		case 60000201:	return m_ChallengeTheme[ 0].m_Mission[ 307];
		case 60000202:	return m_ChallengeTheme[ 0].m_Mission[ 308];
		case 60000203:	return m_ChallengeTheme[ 0].m_Mission[ 309];
		case 60000204:	return m_ChallengeTheme[ 0].m_Mission[ 310];
		case 60000205:	return m_ChallengeTheme[ 0].m_Mission[ 311];
		case 60000206:	return m_ChallengeTheme[ 0].m_Mission[ 312];
		case 60000207:	return m_ChallengeTheme[ 0].m_Mission[ 313];
		case 60000208:	return m_ChallengeTheme[ 0].m_Mission[ 314];
		case 60000209:	return m_ChallengeTheme[ 0].m_Mission[ 315];
		case 60000210:	return m_ChallengeTheme[ 0].m_Mission[ 316];

		case 60000301:	return m_ChallengeTheme[ 0].m_Mission[ 317];
		case 60000302:	return m_ChallengeTheme[ 0].m_Mission[ 318];
		case 60000303:	return m_ChallengeTheme[ 0].m_Mission[ 319];
		case 60000304:	return m_ChallengeTheme[ 0].m_Mission[ 320];
		case 60000305:	return m_ChallengeTheme[ 0].m_Mission[ 321];
		case 60000306:	return m_ChallengeTheme[ 0].m_Mission[ 322];
		case 60000307:	return m_ChallengeTheme[ 0].m_Mission[ 323];
		case 60000308:	return m_ChallengeTheme[ 0].m_Mission[ 324];
		case 60000309:	return m_ChallengeTheme[ 0].m_Mission[ 325];
		case 60000310:	return m_ChallengeTheme[ 0].m_Mission[ 326];

		case 60000401:	return m_ChallengeTheme[ 0].m_Mission[ 327];
		case 60000402:	return m_ChallengeTheme[ 0].m_Mission[ 328];
		case 60000403:	return m_ChallengeTheme[ 0].m_Mission[ 329];
		case 60000404:	return m_ChallengeTheme[ 0].m_Mission[ 330];
		case 60000405:	return m_ChallengeTheme[ 0].m_Mission[ 331];
		case 60000406:	return m_ChallengeTheme[ 0].m_Mission[ 332];
		case 60000407:	return m_ChallengeTheme[ 0].m_Mission[ 333];
		case 60000408:	return m_ChallengeTheme[ 0].m_Mission[ 334];
		case 60000409:	return m_ChallengeTheme[ 0].m_Mission[ 335];
		case 60000410:	return m_ChallengeTheme[ 0].m_Mission[ 336];


		// The 99990000 ids resume after the 60000000 run: 99992101 to 99993005 are ten blocks of
		// five at 337 to 386, with 99992101 taking the slot right after 60000410 at 336.
		case 99992101:	return m_ChallengeTheme[ 0].m_Mission[ 337];
		case 99992102:	return m_ChallengeTheme[ 0].m_Mission[ 338];
		case 99992103:	return m_ChallengeTheme[ 0].m_Mission[ 339];
		case 99992104:	return m_ChallengeTheme[ 0].m_Mission[ 340];
		case 99992105:	return m_ChallengeTheme[ 0].m_Mission[ 341];

		case 99992201:	return m_ChallengeTheme[ 0].m_Mission[ 342];
		case 99992202:	return m_ChallengeTheme[ 0].m_Mission[ 343];
		case 99992203:	return m_ChallengeTheme[ 0].m_Mission[ 344];
		case 99992204:	return m_ChallengeTheme[ 0].m_Mission[ 345];
		case 99992205:	return m_ChallengeTheme[ 0].m_Mission[ 346];

		case 99992301:	return m_ChallengeTheme[ 0].m_Mission[ 347];
		case 99992302:	return m_ChallengeTheme[ 0].m_Mission[ 348];
		case 99992303:	return m_ChallengeTheme[ 0].m_Mission[ 349];
		case 99992304:	return m_ChallengeTheme[ 0].m_Mission[ 350];
		case 99992305:	return m_ChallengeTheme[ 0].m_Mission[ 351];

		case 99992401:	return m_ChallengeTheme[ 0].m_Mission[ 352];
		case 99992402:	return m_ChallengeTheme[ 0].m_Mission[ 353];
		case 99992403:	return m_ChallengeTheme[ 0].m_Mission[ 354];
		case 99992404:	return m_ChallengeTheme[ 0].m_Mission[ 355];
		case 99992405:	return m_ChallengeTheme[ 0].m_Mission[ 356];


		case 99992501:	return m_ChallengeTheme[ 0].m_Mission[ 357];
		case 99992502:	return m_ChallengeTheme[ 0].m_Mission[ 358];
		case 99992503:	return m_ChallengeTheme[ 0].m_Mission[ 359];
		case 99992504:	return m_ChallengeTheme[ 0].m_Mission[ 360];
		case 99992505:	return m_ChallengeTheme[ 0].m_Mission[ 361];


		case 99992601:	return m_ChallengeTheme[ 0].m_Mission[ 362];
		case 99992602:	return m_ChallengeTheme[ 0].m_Mission[ 363];
		case 99992603:	return m_ChallengeTheme[ 0].m_Mission[ 364];
		case 99992604:	return m_ChallengeTheme[ 0].m_Mission[ 365];
		case 99992605:	return m_ChallengeTheme[ 0].m_Mission[ 366];

		case 99992701:	return m_ChallengeTheme[ 0].m_Mission[ 367];
		case 99992702:	return m_ChallengeTheme[ 0].m_Mission[ 368];
		case 99992703:	return m_ChallengeTheme[ 0].m_Mission[ 369];
		case 99992704:	return m_ChallengeTheme[ 0].m_Mission[ 370];
		case 99992705:	return m_ChallengeTheme[ 0].m_Mission[ 371];

		case 99992801:	return m_ChallengeTheme[ 0].m_Mission[ 372];
		case 99992802:	return m_ChallengeTheme[ 0].m_Mission[ 373];
		case 99992803:	return m_ChallengeTheme[ 0].m_Mission[ 374];
		case 99992804:	return m_ChallengeTheme[ 0].m_Mission[ 375];
		case 99992805:	return m_ChallengeTheme[ 0].m_Mission[ 376];

		case 99992901:	return m_ChallengeTheme[ 0].m_Mission[ 377];
		case 99992902:	return m_ChallengeTheme[ 0].m_Mission[ 378];
		case 99992903:	return m_ChallengeTheme[ 0].m_Mission[ 379];
		case 99992904:	return m_ChallengeTheme[ 0].m_Mission[ 380];
		case 99992905:	return m_ChallengeTheme[ 0].m_Mission[ 381];

		case 99993001:	return m_ChallengeTheme[ 0].m_Mission[ 382];
		case 99993002:	return m_ChallengeTheme[ 0].m_Mission[ 383];
		case 99993003:	return m_ChallengeTheme[ 0].m_Mission[ 384];
		case 99993004:	return m_ChallengeTheme[ 0].m_Mission[ 385];
		case 99993005:	return m_ChallengeTheme[ 0].m_Mission[ 386];

		// 99999971 to 99999980 take 387 to 396, another ten-slot run that ends on the id divisible
		// by ten. 99999980 sits at 396, while its numeric neighbour 99999981 sits at 87.
		case 99999971:	return m_ChallengeTheme[ 0].m_Mission[ 387];
		case 99999972:	return m_ChallengeTheme[ 0].m_Mission[ 388];
		case 99999973:	return m_ChallengeTheme[ 0].m_Mission[ 389];
		case 99999974:	return m_ChallengeTheme[ 0].m_Mission[ 390];
		case 99999975:	return m_ChallengeTheme[ 0].m_Mission[ 391];
		case 99999976:	return m_ChallengeTheme[ 0].m_Mission[ 392];
		case 99999977:	return m_ChallengeTheme[ 0].m_Mission[ 393];
		case 99999978:	return m_ChallengeTheme[ 0].m_Mission[ 394];
		case 99999979:	return m_ChallengeTheme[ 0].m_Mission[ 395];
		case 99999980:	return m_ChallengeTheme[ 0].m_Mission[ 396];

		// The 60000000 ids resume at 60000501 with slot 397 and run in six ten-id blocks to
		// 60001010 at 456. The earlier formula does not carry over: it would give 286 + 50 + 1 =
		// 337 for 60000501, but this case reads 397, sixty slots later.
		case 60000501:	return m_ChallengeTheme[ 0].m_Mission[ 397];
		case 60000502:	return m_ChallengeTheme[ 0].m_Mission[ 398];
		case 60000503:	return m_ChallengeTheme[ 0].m_Mission[ 399];
		case 60000504:	return m_ChallengeTheme[ 0].m_Mission[ 400];
		case 60000505:	return m_ChallengeTheme[ 0].m_Mission[ 401];
		case 60000506:	return m_ChallengeTheme[ 0].m_Mission[ 402];
		case 60000507:	return m_ChallengeTheme[ 0].m_Mission[ 403];
		case 60000508:	return m_ChallengeTheme[ 0].m_Mission[ 404];
		case 60000509:	return m_ChallengeTheme[ 0].m_Mission[ 405];
		case 60000510:	return m_ChallengeTheme[ 0].m_Mission[ 406];

		case 60000601:	return m_ChallengeTheme[ 0].m_Mission[ 407];
		case 60000602:	return m_ChallengeTheme[ 0].m_Mission[ 408];
		case 60000603:	return m_ChallengeTheme[ 0].m_Mission[ 409];
		case 60000604:	return m_ChallengeTheme[ 0].m_Mission[ 410];
		case 60000605:	return m_ChallengeTheme[ 0].m_Mission[ 411];
		case 60000606:	return m_ChallengeTheme[ 0].m_Mission[ 412];
		case 60000607:	return m_ChallengeTheme[ 0].m_Mission[ 413];
		case 60000608:	return m_ChallengeTheme[ 0].m_Mission[ 414];
		case 60000609:	return m_ChallengeTheme[ 0].m_Mission[ 415];
		case 60000610:	return m_ChallengeTheme[ 0].m_Mission[ 416];

		case 60000701:	return m_ChallengeTheme[ 0].m_Mission[ 417];
		case 60000702:	return m_ChallengeTheme[ 0].m_Mission[ 418];
		case 60000703:	return m_ChallengeTheme[ 0].m_Mission[ 419];
		case 60000704:	return m_ChallengeTheme[ 0].m_Mission[ 420];
		case 60000705:	return m_ChallengeTheme[ 0].m_Mission[ 421];
		case 60000706:	return m_ChallengeTheme[ 0].m_Mission[ 422];
		case 60000707:	return m_ChallengeTheme[ 0].m_Mission[ 423];
		case 60000708:	return m_ChallengeTheme[ 0].m_Mission[ 424];
		case 60000709:	return m_ChallengeTheme[ 0].m_Mission[ 425];
		case 60000710:	return m_ChallengeTheme[ 0].m_Mission[ 426];

		case 60000801:	return m_ChallengeTheme[ 0].m_Mission[ 427];
		case 60000802:	return m_ChallengeTheme[ 0].m_Mission[ 428];
		case 60000803:	return m_ChallengeTheme[ 0].m_Mission[ 429];
		case 60000804:	return m_ChallengeTheme[ 0].m_Mission[ 430];
		case 60000805:	return m_ChallengeTheme[ 0].m_Mission[ 431];
		case 60000806:	return m_ChallengeTheme[ 0].m_Mission[ 432];
		case 60000807:	return m_ChallengeTheme[ 0].m_Mission[ 433];
		case 60000808:	return m_ChallengeTheme[ 0].m_Mission[ 434];
		case 60000809:	return m_ChallengeTheme[ 0].m_Mission[ 435];
		case 60000810:	return m_ChallengeTheme[ 0].m_Mission[ 436];

		case 60000901:	return m_ChallengeTheme[ 0].m_Mission[ 437];
		case 60000902:	return m_ChallengeTheme[ 0].m_Mission[ 438];
		case 60000903:	return m_ChallengeTheme[ 0].m_Mission[ 439];
		case 60000904:	return m_ChallengeTheme[ 0].m_Mission[ 440];
		case 60000905:	return m_ChallengeTheme[ 0].m_Mission[ 441];
		case 60000906:	return m_ChallengeTheme[ 0].m_Mission[ 442];
		case 60000907:	return m_ChallengeTheme[ 0].m_Mission[ 443];
		case 60000908:	return m_ChallengeTheme[ 0].m_Mission[ 444];
		case 60000909:	return m_ChallengeTheme[ 0].m_Mission[ 445];
		case 60000910:	return m_ChallengeTheme[ 0].m_Mission[ 446];

		case 60001001:	return m_ChallengeTheme[ 0].m_Mission[ 447];
		case 60001002:	return m_ChallengeTheme[ 0].m_Mission[ 448];
		case 60001003:	return m_ChallengeTheme[ 0].m_Mission[ 449];
		case 60001004:	return m_ChallengeTheme[ 0].m_Mission[ 450];
		case 60001005:	return m_ChallengeTheme[ 0].m_Mission[ 451];
		case 60001006:	return m_ChallengeTheme[ 0].m_Mission[ 452];
		case 60001007:	return m_ChallengeTheme[ 0].m_Mission[ 453];
		case 60001008:	return m_ChallengeTheme[ 0].m_Mission[ 454];
		case 60001009:	return m_ChallengeTheme[ 0].m_Mission[ 455];
		case 60001010:	return m_ChallengeTheme[ 0].m_Mission[ 456];

		// Second half of the fifty-id run: 50010051 to 50010100 take 457 to 506, so slot = id -
		// 50010051 + 457 here. 50010051 is numerically one above 50010050 at slot 236 but lands
		// 221 slots later, after the blocks placed in between.
		case 50010051:	return m_ChallengeTheme[ 0].m_Mission[ 457];
		case 50010052:	return m_ChallengeTheme[ 0].m_Mission[ 458];
		case 50010053:	return m_ChallengeTheme[ 0].m_Mission[ 459];
		case 50010054:	return m_ChallengeTheme[ 0].m_Mission[ 460];
		case 50010055:	return m_ChallengeTheme[ 0].m_Mission[ 461];
		case 50010056:	return m_ChallengeTheme[ 0].m_Mission[ 462];
		case 50010057:	return m_ChallengeTheme[ 0].m_Mission[ 463];
		case 50010058:	return m_ChallengeTheme[ 0].m_Mission[ 464];
		case 50010059:	return m_ChallengeTheme[ 0].m_Mission[ 465];
		case 50010060:	return m_ChallengeTheme[ 0].m_Mission[ 466];
		case 50010061:	return m_ChallengeTheme[ 0].m_Mission[ 467];
		case 50010062:	return m_ChallengeTheme[ 0].m_Mission[ 468];
		case 50010063:	return m_ChallengeTheme[ 0].m_Mission[ 469];
		case 50010064:	return m_ChallengeTheme[ 0].m_Mission[ 470];
		case 50010065:	return m_ChallengeTheme[ 0].m_Mission[ 471];
		case 50010066:	return m_ChallengeTheme[ 0].m_Mission[ 472];
		case 50010067:	return m_ChallengeTheme[ 0].m_Mission[ 473];
		case 50010068:	return m_ChallengeTheme[ 0].m_Mission[ 474];
		case 50010069:	return m_ChallengeTheme[ 0].m_Mission[ 475];
		case 50010070:	return m_ChallengeTheme[ 0].m_Mission[ 476];
		case 50010071:	return m_ChallengeTheme[ 0].m_Mission[ 477];
		case 50010072:	return m_ChallengeTheme[ 0].m_Mission[ 478];
		case 50010073:	return m_ChallengeTheme[ 0].m_Mission[ 479];
		case 50010074:	return m_ChallengeTheme[ 0].m_Mission[ 480];
		case 50010075:	return m_ChallengeTheme[ 0].m_Mission[ 481];
		case 50010076:	return m_ChallengeTheme[ 0].m_Mission[ 482];
		case 50010077:	return m_ChallengeTheme[ 0].m_Mission[ 483];
		case 50010078:	return m_ChallengeTheme[ 0].m_Mission[ 484];
		case 50010079:	return m_ChallengeTheme[ 0].m_Mission[ 485];
		case 50010080:	return m_ChallengeTheme[ 0].m_Mission[ 486];
		case 50010081:	return m_ChallengeTheme[ 0].m_Mission[ 487];
		case 50010082:	return m_ChallengeTheme[ 0].m_Mission[ 488];
		case 50010083:	return m_ChallengeTheme[ 0].m_Mission[ 489];
		case 50010084:	return m_ChallengeTheme[ 0].m_Mission[ 490];
		case 50010085:	return m_ChallengeTheme[ 0].m_Mission[ 491];
		case 50010086:	return m_ChallengeTheme[ 0].m_Mission[ 492];
		case 50010087:	return m_ChallengeTheme[ 0].m_Mission[ 493];
		case 50010088:	return m_ChallengeTheme[ 0].m_Mission[ 494];
		case 50010089:	return m_ChallengeTheme[ 0].m_Mission[ 495];
		case 50010090:	return m_ChallengeTheme[ 0].m_Mission[ 496];
		case 50010091:	return m_ChallengeTheme[ 0].m_Mission[ 497];
		case 50010092:	return m_ChallengeTheme[ 0].m_Mission[ 498];
		case 50010093:	return m_ChallengeTheme[ 0].m_Mission[ 499];
		case 50010094:	return m_ChallengeTheme[ 0].m_Mission[ 500];
		case 50010095:	return m_ChallengeTheme[ 0].m_Mission[ 501];
		case 50010096:	return m_ChallengeTheme[ 0].m_Mission[ 502];
		case 50010097:	return m_ChallengeTheme[ 0].m_Mission[ 503];
		case 50010098:	return m_ChallengeTheme[ 0].m_Mission[ 504];
		case 50010099:	return m_ChallengeTheme[ 0].m_Mission[ 505];
		case 50010100:	return m_ChallengeTheme[ 0].m_Mission[ 506];

		// One hundred consecutive ids, 50020001 to 50020100, take 507 to 606, the largest single
		// run. Slot = id - 50020001 + 507, so 50020050 reads 49 + 507 = 556, matching its case.
		case 50020001:	return m_ChallengeTheme[ 0].m_Mission[ 507];
		case 50020002:	return m_ChallengeTheme[ 0].m_Mission[ 508];
		case 50020003:	return m_ChallengeTheme[ 0].m_Mission[ 509];
		case 50020004:	return m_ChallengeTheme[ 0].m_Mission[ 510];
		case 50020005:	return m_ChallengeTheme[ 0].m_Mission[ 511];
		case 50020006:	return m_ChallengeTheme[ 0].m_Mission[ 512];
		case 50020007:	return m_ChallengeTheme[ 0].m_Mission[ 513];
		case 50020008:	return m_ChallengeTheme[ 0].m_Mission[ 514];
		case 50020009:	return m_ChallengeTheme[ 0].m_Mission[ 515];
		case 50020010:	return m_ChallengeTheme[ 0].m_Mission[ 516];
		case 50020011:	return m_ChallengeTheme[ 0].m_Mission[ 517];
		case 50020012:	return m_ChallengeTheme[ 0].m_Mission[ 518];
		case 50020013:	return m_ChallengeTheme[ 0].m_Mission[ 519];
		case 50020014:	return m_ChallengeTheme[ 0].m_Mission[ 520];
		case 50020015:	return m_ChallengeTheme[ 0].m_Mission[ 521];
		case 50020016:	return m_ChallengeTheme[ 0].m_Mission[ 522];
		case 50020017:	return m_ChallengeTheme[ 0].m_Mission[ 523];
		case 50020018:	return m_ChallengeTheme[ 0].m_Mission[ 524];
		case 50020019:	return m_ChallengeTheme[ 0].m_Mission[ 525];
		case 50020020:	return m_ChallengeTheme[ 0].m_Mission[ 526];
		case 50020021:	return m_ChallengeTheme[ 0].m_Mission[ 527];
		case 50020022:	return m_ChallengeTheme[ 0].m_Mission[ 528];
		case 50020023:	return m_ChallengeTheme[ 0].m_Mission[ 529];
		case 50020024:	return m_ChallengeTheme[ 0].m_Mission[ 530];
		case 50020025:	return m_ChallengeTheme[ 0].m_Mission[ 531];
		case 50020026:	return m_ChallengeTheme[ 0].m_Mission[ 532];
		case 50020027:	return m_ChallengeTheme[ 0].m_Mission[ 533];
		case 50020028:	return m_ChallengeTheme[ 0].m_Mission[ 534];
		case 50020029:	return m_ChallengeTheme[ 0].m_Mission[ 535];
		case 50020030:	return m_ChallengeTheme[ 0].m_Mission[ 536];
		case 50020031:	return m_ChallengeTheme[ 0].m_Mission[ 537];
		case 50020032:	return m_ChallengeTheme[ 0].m_Mission[ 538];
		case 50020033:	return m_ChallengeTheme[ 0].m_Mission[ 539];
		case 50020034:	return m_ChallengeTheme[ 0].m_Mission[ 540];
		case 50020035:	return m_ChallengeTheme[ 0].m_Mission[ 541];
		case 50020036:	return m_ChallengeTheme[ 0].m_Mission[ 542];
		case 50020037:	return m_ChallengeTheme[ 0].m_Mission[ 543];
		case 50020038:	return m_ChallengeTheme[ 0].m_Mission[ 544];
		case 50020039:	return m_ChallengeTheme[ 0].m_Mission[ 545];
		case 50020040:	return m_ChallengeTheme[ 0].m_Mission[ 546];
		case 50020041:	return m_ChallengeTheme[ 0].m_Mission[ 547];
		case 50020042:	return m_ChallengeTheme[ 0].m_Mission[ 548];
		case 50020043:	return m_ChallengeTheme[ 0].m_Mission[ 549];
		case 50020044:	return m_ChallengeTheme[ 0].m_Mission[ 550];
		case 50020045:	return m_ChallengeTheme[ 0].m_Mission[ 551];
		case 50020046:	return m_ChallengeTheme[ 0].m_Mission[ 552];
		case 50020047:	return m_ChallengeTheme[ 0].m_Mission[ 553];
		case 50020048:	return m_ChallengeTheme[ 0].m_Mission[ 554];
		case 50020049:	return m_ChallengeTheme[ 0].m_Mission[ 555];
		case 50020050:	return m_ChallengeTheme[ 0].m_Mission[ 556];
		case 50020051:	return m_ChallengeTheme[ 0].m_Mission[ 557];
		case 50020052:	return m_ChallengeTheme[ 0].m_Mission[ 558];
		case 50020053:	return m_ChallengeTheme[ 0].m_Mission[ 559];
		case 50020054:	return m_ChallengeTheme[ 0].m_Mission[ 560];
		case 50020055:	return m_ChallengeTheme[ 0].m_Mission[ 561];
		case 50020056:	return m_ChallengeTheme[ 0].m_Mission[ 562];
		case 50020057:	return m_ChallengeTheme[ 0].m_Mission[ 563];
		case 50020058:	return m_ChallengeTheme[ 0].m_Mission[ 564];
		case 50020059:	return m_ChallengeTheme[ 0].m_Mission[ 565];
		case 50020060:	return m_ChallengeTheme[ 0].m_Mission[ 566];
		case 50020061:	return m_ChallengeTheme[ 0].m_Mission[ 567];
		case 50020062:	return m_ChallengeTheme[ 0].m_Mission[ 568];
		case 50020063:	return m_ChallengeTheme[ 0].m_Mission[ 569];
		case 50020064:	return m_ChallengeTheme[ 0].m_Mission[ 570];
		case 50020065:	return m_ChallengeTheme[ 0].m_Mission[ 571];
		case 50020066:	return m_ChallengeTheme[ 0].m_Mission[ 572];
		case 50020067:	return m_ChallengeTheme[ 0].m_Mission[ 573];
		case 50020068:	return m_ChallengeTheme[ 0].m_Mission[ 574];
		case 50020069:	return m_ChallengeTheme[ 0].m_Mission[ 575];
		case 50020070:	return m_ChallengeTheme[ 0].m_Mission[ 576];
		case 50020071:	return m_ChallengeTheme[ 0].m_Mission[ 577];
		case 50020072:	return m_ChallengeTheme[ 0].m_Mission[ 578];
		case 50020073:	return m_ChallengeTheme[ 0].m_Mission[ 579];
		case 50020074:	return m_ChallengeTheme[ 0].m_Mission[ 580];
		case 50020075:	return m_ChallengeTheme[ 0].m_Mission[ 581];
		case 50020076:	return m_ChallengeTheme[ 0].m_Mission[ 582];
		case 50020077:	return m_ChallengeTheme[ 0].m_Mission[ 583];
		case 50020078:	return m_ChallengeTheme[ 0].m_Mission[ 584];
		case 50020079:	return m_ChallengeTheme[ 0].m_Mission[ 585];
		case 50020080:	return m_ChallengeTheme[ 0].m_Mission[ 586];
		case 50020081:	return m_ChallengeTheme[ 0].m_Mission[ 587];
		case 50020082:	return m_ChallengeTheme[ 0].m_Mission[ 588];
		case 50020083:	return m_ChallengeTheme[ 0].m_Mission[ 589];
		case 50020084:	return m_ChallengeTheme[ 0].m_Mission[ 590];
		case 50020085:	return m_ChallengeTheme[ 0].m_Mission[ 591];
		case 50020086:	return m_ChallengeTheme[ 0].m_Mission[ 592];
		case 50020087:	return m_ChallengeTheme[ 0].m_Mission[ 593];
		case 50020088:	return m_ChallengeTheme[ 0].m_Mission[ 594];
		case 50020089:	return m_ChallengeTheme[ 0].m_Mission[ 595];
		case 50020090:	return m_ChallengeTheme[ 0].m_Mission[ 596];
		case 50020091:	return m_ChallengeTheme[ 0].m_Mission[ 597];
		case 50020092:	return m_ChallengeTheme[ 0].m_Mission[ 598];
		case 50020093:	return m_ChallengeTheme[ 0].m_Mission[ 599];
		case 50020094:	return m_ChallengeTheme[ 0].m_Mission[ 600];
		case 50020095:	return m_ChallengeTheme[ 0].m_Mission[ 601];
		case 50020096:	return m_ChallengeTheme[ 0].m_Mission[ 602];
		case 50020097:	return m_ChallengeTheme[ 0].m_Mission[ 603];
		case 50020098:	return m_ChallengeTheme[ 0].m_Mission[ 604];
		case 50020099:	return m_ChallengeTheme[ 0].m_Mission[ 605];
		// 50020100 closes this run at slot 606, and the next case, 99993101, picks up at 607.
		case 50020100:	return m_ChallengeTheme[ 0].m_Mission[ 606];




		// Ten blocks of five, 99993101 to 99994005, cover 607 to 656. The block for hundreds h,
		// counted from 31, starts at 607 + 5 × (h - 31), so 99993601 starts at 607 + 25 = 632.
		case 99993101:	return m_ChallengeTheme[ 0].m_Mission[ 607];
		case 99993102:	return m_ChallengeTheme[ 0].m_Mission[ 608];
		case 99993103:	return m_ChallengeTheme[ 0].m_Mission[ 609];
		case 99993104:	return m_ChallengeTheme[ 0].m_Mission[ 610];
		case 99993105:	return m_ChallengeTheme[ 0].m_Mission[ 611];

		case 99993201:	return m_ChallengeTheme[ 0].m_Mission[ 612];
		case 99993202:	return m_ChallengeTheme[ 0].m_Mission[ 613];
		case 99993203:	return m_ChallengeTheme[ 0].m_Mission[ 614];
		case 99993204:	return m_ChallengeTheme[ 0].m_Mission[ 615];
		case 99993205:	return m_ChallengeTheme[ 0].m_Mission[ 616];

		case 99993301:	return m_ChallengeTheme[ 0].m_Mission[ 617];
		case 99993302:	return m_ChallengeTheme[ 0].m_Mission[ 618];
		case 99993303:	return m_ChallengeTheme[ 0].m_Mission[ 619];
		case 99993304:	return m_ChallengeTheme[ 0].m_Mission[ 620];
		case 99993305:	return m_ChallengeTheme[ 0].m_Mission[ 621];

		case 99993401:	return m_ChallengeTheme[ 0].m_Mission[ 622];
		case 99993402:	return m_ChallengeTheme[ 0].m_Mission[ 623];
		case 99993403:	return m_ChallengeTheme[ 0].m_Mission[ 624];
		case 99993404:	return m_ChallengeTheme[ 0].m_Mission[ 625];
		case 99993405:	return m_ChallengeTheme[ 0].m_Mission[ 626];


		case 99993501:	return m_ChallengeTheme[ 0].m_Mission[ 627];
		case 99993502:	return m_ChallengeTheme[ 0].m_Mission[ 628];
		case 99993503:	return m_ChallengeTheme[ 0].m_Mission[ 629];
		case 99993504:	return m_ChallengeTheme[ 0].m_Mission[ 630];
		case 99993505:	return m_ChallengeTheme[ 0].m_Mission[ 631];


		case 99993601:	return m_ChallengeTheme[ 0].m_Mission[ 632];
		case 99993602:	return m_ChallengeTheme[ 0].m_Mission[ 633];
		case 99993603:	return m_ChallengeTheme[ 0].m_Mission[ 634];
		case 99993604:	return m_ChallengeTheme[ 0].m_Mission[ 635];
		case 99993605:	return m_ChallengeTheme[ 0].m_Mission[ 636];

		case 99993701:	return m_ChallengeTheme[ 0].m_Mission[ 637];
		case 99993702:	return m_ChallengeTheme[ 0].m_Mission[ 638];
		case 99993703:	return m_ChallengeTheme[ 0].m_Mission[ 639];
		case 99993704:	return m_ChallengeTheme[ 0].m_Mission[ 640];
		case 99993705:	return m_ChallengeTheme[ 0].m_Mission[ 641];

		case 99993801:	return m_ChallengeTheme[ 0].m_Mission[ 642];
		case 99993802:	return m_ChallengeTheme[ 0].m_Mission[ 643];
		case 99993803:	return m_ChallengeTheme[ 0].m_Mission[ 644];
		case 99993804:	return m_ChallengeTheme[ 0].m_Mission[ 645];
		case 99993805:	return m_ChallengeTheme[ 0].m_Mission[ 646];

		case 99993901:	return m_ChallengeTheme[ 0].m_Mission[ 647];
		case 99993902:	return m_ChallengeTheme[ 0].m_Mission[ 648];
		case 99993903:	return m_ChallengeTheme[ 0].m_Mission[ 649];
		case 99993904:	return m_ChallengeTheme[ 0].m_Mission[ 650];
		case 99993905:	return m_ChallengeTheme[ 0].m_Mission[ 651];

		case 99994001:	return m_ChallengeTheme[ 0].m_Mission[ 652];
		case 99994002:	return m_ChallengeTheme[ 0].m_Mission[ 653];
		case 99994003:	return m_ChallengeTheme[ 0].m_Mission[ 654];
		case 99994004:	return m_ChallengeTheme[ 0].m_Mission[ 655];
		case 99994005:	return m_ChallengeTheme[ 0].m_Mission[ 656];

		// Two ten-id runs close the switch: 99999961 to 99999970 at 657 to 666, then 99999951 to
		// 99999960 at 667 to 676. The lower-numbered group comes second, so in slot order 99999960
		// follows 99999970.
		case 99999961:	return m_ChallengeTheme[ 0].m_Mission[ 657];
		case 99999962:	return m_ChallengeTheme[ 0].m_Mission[ 658];
		case 99999963:	return m_ChallengeTheme[ 0].m_Mission[ 659];
		case 99999964:	return m_ChallengeTheme[ 0].m_Mission[ 660];
		case 99999965:	return m_ChallengeTheme[ 0].m_Mission[ 661];
		case 99999966:	return m_ChallengeTheme[ 0].m_Mission[ 662];
		case 99999967:	return m_ChallengeTheme[ 0].m_Mission[ 663];
		case 99999968:	return m_ChallengeTheme[ 0].m_Mission[ 664];
		case 99999969:	return m_ChallengeTheme[ 0].m_Mission[ 665];
		case 99999970:	return m_ChallengeTheme[ 0].m_Mission[ 666];
		case 99999951:	return m_ChallengeTheme[ 0].m_Mission[ 667];
		case 99999952:	return m_ChallengeTheme[ 0].m_Mission[ 668];
		case 99999953:	return m_ChallengeTheme[ 0].m_Mission[ 669];
		case 99999954:	return m_ChallengeTheme[ 0].m_Mission[ 670];
		case 99999955:	return m_ChallengeTheme[ 0].m_Mission[ 671];
		case 99999956:	return m_ChallengeTheme[ 0].m_Mission[ 672];
		case 99999957:	return m_ChallengeTheme[ 0].m_Mission[ 673];
		case 99999958:	return m_ChallengeTheme[ 0].m_Mission[ 674];
		case 99999959:	return m_ChallengeTheme[ 0].m_Mission[ 675];
		// 99999960 takes slot 676, the highest index read from m_ChallengeTheme[0].m_Mission. If
		// m_Mission holds fewer than 677 entries, the ids whose slots lie past its end are out of
		// range and are not sent to the fallback below.
		case 99999960:	return m_ChallengeTheme[ 0].m_Mission[ 676];


		}

		// Reached for every id without a case: zero, negatives, 92 up to 50000100, and unlisted
		// ids in the higher ranges such as 99990017 or 50010105. It returns the same entry as id
		// 1, so m_NormalTheme needs at least one theme with at least one mission. With an empty
		// m_NormalTheme, nrLength - 1 is -1 and this line fails as well.
		return m_NormalTheme[ nrLength - 1].m_Mission[ 0];
	}
};
