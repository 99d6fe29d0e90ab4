using UnityEngine;
using System.Security.Cryptography;
using Rebirth1;
using Rebirth1.Chase;
using Rebirth1.GM;

/// <summary>
/// Holds one enemy placement for a chase stage and can temporarily force that enemy type's stage
/// parameters to fixed values. pushExParam saves the current values from a cMakeMap and writes the
/// forced ones; popExParam writes the saved values back. The static table below links each
/// eChaseEnemy value to an item kind and to the stage-parameter keys read and written for that
/// kind.
/// </summary>
public class cChaseEnemyOne
{
	/// <summary>
	/// The item kind of this enemy. getKeyConvert matches it against the ItemKind entries of the
	/// table to pick which stage-parameter keys push and pop touch, so it must not change between a
	/// push and its pop.
	/// </summary>
	public cChaseItem.eItemKind kind;
	public int lane;
	public int delay;
	/// <summary>
	/// Holds a copy of the constructor's array, not the caller's array, so later changes by the
	/// caller don't reach this object.
	/// </summary>
	public int[] target;
	public int index;
	public int group;
	public int popCount;
	/// <summary>
	/// Always starts at 0 in the constructor; unlike the fields above it, it is not taken as an
	/// argument.
	/// </summary>
	public int dropLap;

	// 強制パラメータ有効
	public bool ExEnable;
	/// <summary>
	/// The forced values below are read only by pushExParam, and only when ExEnable is true.
	/// </summary>
	public int ExHP;
	/// <summary>
	/// A single value written to every attack key of the matched row. A row with five attack keys
	/// gets this same number in all five slots.
	/// </summary>
	public int ExAttackPower;
	public int ExDefencePower;
	public int ExEnergy;
	public int ExEnergyParticle;

	// 退避
	private bool EscapedEnable = false;
	/// <summary>
	/// The snapshot taken by pushExParam, restored by popExParam. EscapedEnable marks that a
	/// snapshot is held. It stops a second push from overwriting the saved originals with the
	/// forced values already in place, and it makes a pop with no push before it do nothing.
	/// </summary>
	private float EscapedHP;
	/// <summary>
	/// Sized by pushExParam to the matched row's attack-key count. It is filled in the same order
	/// as keyAttackPower, so index i in this array and keyAttackPower[i] always refer to the same
	/// parameter.
	/// </summary>
	private float[] EscapedAttackPower;
	private float EscapedDefencePower;
	private float EscapedEnergy;
	private float EscapedEnergyParticle;


	/// <summary>
	/// Copies _target element by element, so a null _target throws on its Length. An empty array
	/// yields an empty target. The other arguments are stored unchanged, and dropLap is reset to 0.
	/// </summary>
	public cChaseEnemyOne(cChaseItem.eItemKind _kind, int _lane, int _delay, int[] _target, int _index, int _group, int _popCount)
	{
		kind = _kind;
		lane = _lane;
		delay = _delay;
		// A new array of the same length is filled below, so this object does not share storage
		// with the caller's array.
		target = new int[_target.Length];
		for (int i = 0; i < _target.Length; i ++)
		{	target[i] = _target[i];	}
		index = _index;
		group = _group;
		popCount = _popCount;
		dropLap = 0;
	}

	/// <summary>
	/// Lookup table, one row per enemy item kind. Each row holds its eChaseEnemy-to-ItemKind pair
	/// or pairs, plus the stage-parameter keys for HP, attack slots, defence, energy, particle and
	/// attribute. The number of attack keys differs by row: ENEMY_020_01 has one, ENEMY_014_01 has
	/// five. Every shown row lists exactly one enum pair, and every ItemKind appears in only one
	/// row. Some eChaseEnemy values, such as z018001, appear in several rows. Searches scan rows in
	/// order, so the earliest matching row is the one used.
	/// </summary>
	private static cKeyConvertTable[] _KeyConvertTable = new cKeyConvertTable[]
	{
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z001001, cChaseItem.eItemKind.ENEMY_001_01), }, cChaseStageParam.eStageParamKind.ENEMY_001_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_001_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_001_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_001_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_001_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_001_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_001_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z001002, cChaseItem.eItemKind.ENEMY_002_01), }, cChaseStageParam.eStageParamKind.ENEMY_002_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_002_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_002_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_002_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_002_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_002_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_002_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z001003, cChaseItem.eItemKind.ENEMY_003_01), }, cChaseStageParam.eStageParamKind.ENEMY_003_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_003_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_003_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_003_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_003_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_003_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_003_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z002001, cChaseItem.eItemKind.ENEMY_004_01), }, cChaseStageParam.eStageParamKind.ENEMY_004_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_004_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_004_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_004_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_004_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_004_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_004_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z002002, cChaseItem.eItemKind.ENEMY_005_01), }, cChaseStageParam.eStageParamKind.ENEMY_005_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_005_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_005_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_005_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_005_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_005_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_005_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z002003, cChaseItem.eItemKind.ENEMY_006_01), }, cChaseStageParam.eStageParamKind.ENEMY_006_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_006_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_006_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_006_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_006_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_006_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_006_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z003001, cChaseItem.eItemKind.ENEMY_007_01), }, cChaseStageParam.eStageParamKind.ENEMY_007_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_007_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_007_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_007_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_007_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_007_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_007_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z003002, cChaseItem.eItemKind.ENEMY_008_01), }, cChaseStageParam.eStageParamKind.ENEMY_008_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_008_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_008_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_008_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_008_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_008_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_008_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z003004, cChaseItem.eItemKind.ENEMY_010_01), }, cChaseStageParam.eStageParamKind.ENEMY_010_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_010_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_010_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_010_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_010_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_010_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_010_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z004001, cChaseItem.eItemKind.ENEMY_011_01), }, cChaseStageParam.eStageParamKind.ENEMY_011_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_011_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_011_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_011_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_011_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_011_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_011_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z004002, cChaseItem.eItemKind.ENEMY_012_01), }, cChaseStageParam.eStageParamKind.ENEMY_012_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_012_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_012_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_012_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_012_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_012_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_012_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z005001, cChaseItem.eItemKind.ENEMY_014_01), }, cChaseStageParam.eStageParamKind.ENEMY_014_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_014_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_014_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_014_ATTACK3, cChaseStageParam.eStageParamKind.ENEMY_014_ATTACK4, cChaseStageParam.eStageParamKind.ENEMY_014_ATTACK5, }, cChaseStageParam.eStageParamKind.ENEMY_014_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_014_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_014_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_014_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z005002, cChaseItem.eItemKind.ENEMY_015_01), }, cChaseStageParam.eStageParamKind.ENEMY_015_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_015_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_015_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_015_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_015_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_015_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_015_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z005003, cChaseItem.eItemKind.ENEMY_016_01), }, cChaseStageParam.eStageParamKind.ENEMY_016_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_016_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_016_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_016_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_016_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_016_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_016_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z006001, cChaseItem.eItemKind.ENEMY_017_01), }, cChaseStageParam.eStageParamKind.ENEMY_017_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_017_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_017_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_017_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_017_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_017_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_017_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z006002, cChaseItem.eItemKind.ENEMY_018_01), }, cChaseStageParam.eStageParamKind.ENEMY_018_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_018_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_018_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_018_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_018_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_018_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_018_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z006003, cChaseItem.eItemKind.ENEMY_019_01), }, cChaseStageParam.eStageParamKind.ENEMY_019_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_019_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_019_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_019_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_019_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_019_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_019_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z007001, cChaseItem.eItemKind.ENEMY_020_01), }, cChaseStageParam.eStageParamKind.ENEMY_020_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_020_ATTACK1, }, cChaseStageParam.eStageParamKind.ENEMY_020_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_020_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_020_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_020_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z007002, cChaseItem.eItemKind.ENEMY_021_01), }, cChaseStageParam.eStageParamKind.ENEMY_021_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_021_ATTACK1, }, cChaseStageParam.eStageParamKind.ENEMY_021_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_021_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_021_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_021_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z008001, cChaseItem.eItemKind.ENEMY_022_01), }, cChaseStageParam.eStageParamKind.ENEMY_022_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_022_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_022_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_022_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_022_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_022_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_022_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z008002, cChaseItem.eItemKind.ENEMY_023_01), }, cChaseStageParam.eStageParamKind.ENEMY_023_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_023_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_023_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_023_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_023_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_023_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_023_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z009001, cChaseItem.eItemKind.ENEMY_024_01), }, cChaseStageParam.eStageParamKind.ENEMY_024_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_024_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_024_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_024_ATTACK3, cChaseStageParam.eStageParamKind.ENEMY_024_ATTACK4, }, cChaseStageParam.eStageParamKind.ENEMY_024_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_024_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_024_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_024_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z009002, cChaseItem.eItemKind.ENEMY_025_01), }, cChaseStageParam.eStageParamKind.ENEMY_025_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_025_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_025_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_025_ATTACK3, cChaseStageParam.eStageParamKind.ENEMY_025_ATTACK4, }, cChaseStageParam.eStageParamKind.ENEMY_025_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_025_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_025_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_025_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z010001, cChaseItem.eItemKind.ENEMY_026_01), }, cChaseStageParam.eStageParamKind.ENEMY_026_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_026_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_026_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_026_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_026_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_026_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_026_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z010002, cChaseItem.eItemKind.ENEMY_027_01), }, cChaseStageParam.eStageParamKind.ENEMY_027_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_027_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_027_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_027_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_027_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_027_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_027_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z011001, cChaseItem.eItemKind.ENEMY_028_01), }, cChaseStageParam.eStageParamKind.ENEMY_028_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_028_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_028_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_028_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_028_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_028_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_028_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z012001, cChaseItem.eItemKind.ENEMY_029_01), }, cChaseStageParam.eStageParamKind.ENEMY_029_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_029_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_029_ATTACK2, }, cChaseStageParam.eStageParamKind.ENEMY_029_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_029_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_029_PARTICLE, cChaseStageParam.eStageParamKind.ENEMY_029_ATTRIBUTE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z005003, cChaseItem.eItemKind.ENEMY_030_01), }, cChaseStageParam.eStageParamKind.ENEMY_030_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_030_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_030_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_030_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_030_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_030_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_030_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z005005, cChaseItem.eItemKind.ENEMY_031_01), }, cChaseStageParam.eStageParamKind.ENEMY_031_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_031_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_031_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_031_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_031_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_031_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_031_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z005006, cChaseItem.eItemKind.ENEMY_032_01), }, cChaseStageParam.eStageParamKind.ENEMY_032_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_032_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_032_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_032_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_032_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_032_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_032_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z005004, cChaseItem.eItemKind.ENEMY_033_01), }, cChaseStageParam.eStageParamKind.ENEMY_033_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_033_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_033_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_033_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_033_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_033_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_033_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z010002, cChaseItem.eItemKind.ENEMY_044_01), }, cChaseStageParam.eStageParamKind.ENEMY_044_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_044_ATTACK1, }, cChaseStageParam.eStageParamKind.ENEMY_044_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_044_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_044_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z016002, cChaseItem.eItemKind.ENEMY_046_01), }, cChaseStageParam.eStageParamKind.ENEMY_046_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_046_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_046_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_046_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_046_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_046_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_046_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z018001, cChaseItem.eItemKind.ENEMY_047_01), }, cChaseStageParam.eStageParamKind.ENEMY_047_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_047_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_047_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_047_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_047_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_047_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_047_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z013001, cChaseItem.eItemKind.ENEMY_052_01), }, cChaseStageParam.eStageParamKind.ENEMY_052_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_052_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_052_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_052_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_052_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_052_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_052_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z014001, cChaseItem.eItemKind.ENEMY_056_01), }, cChaseStageParam.eStageParamKind.ENEMY_056_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_056_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_056_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_056_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_056_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_056_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_056_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z014002, cChaseItem.eItemKind.ENEMY_057_01), }, cChaseStageParam.eStageParamKind.ENEMY_057_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_057_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_057_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_057_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_057_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_057_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_057_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z018001, cChaseItem.eItemKind.ENEMY_058_01), }, cChaseStageParam.eStageParamKind.ENEMY_058_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_058_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_058_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_058_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_058_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_058_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_058_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z015001, cChaseItem.eItemKind.ENEMY_060_01), }, cChaseStageParam.eStageParamKind.ENEMY_060_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_060_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_060_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_060_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_060_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_060_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_060_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z016002, cChaseItem.eItemKind.ENEMY_065_01), }, cChaseStageParam.eStageParamKind.ENEMY_065_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_065_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_065_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_065_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_065_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_065_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_065_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z017001, cChaseItem.eItemKind.ENEMY_068_01), }, cChaseStageParam.eStageParamKind.ENEMY_068_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_068_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_068_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_068_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_068_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_068_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_068_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z018001, cChaseItem.eItemKind.ENEMY_072_01), }, cChaseStageParam.eStageParamKind.ENEMY_072_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_072_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_072_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_072_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_072_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_072_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_072_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z022001, cChaseItem.eItemKind.ENEMY_076_01), }, cChaseStageParam.eStageParamKind.ENEMY_076_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_076_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_076_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_076_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_076_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_076_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_076_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z020001, cChaseItem.eItemKind.ENEMY_080_01), }, cChaseStageParam.eStageParamKind.ENEMY_080_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_080_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_080_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_080_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_080_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_080_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_080_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z021001, cChaseItem.eItemKind.ENEMY_084_01), }, cChaseStageParam.eStageParamKind.ENEMY_084_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_084_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_084_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_084_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_084_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_084_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_084_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
		new cKeyConvertTable(new cEnumConvertTable[]{new cEnumConvertTable(eChaseEnemy.z022001, cChaseItem.eItemKind.ENEMY_088_01), }, cChaseStageParam.eStageParamKind.ENEMY_088_HP, new cChaseStageParam.eStageParamKind[]{cChaseStageParam.eStageParamKind.ENEMY_088_ATTACK1, cChaseStageParam.eStageParamKind.ENEMY_088_ATTACK2, cChaseStageParam.eStageParamKind.ENEMY_088_ATTACK3, }, cChaseStageParam.eStageParamKind.ENEMY_088_DEFENSE, cChaseStageParam.eStageParamKind.ENEMY_088_ENERGY, cChaseStageParam.eStageParamKind.ENEMY_088_PARTICLE, cChaseStageParam.eStageParamKind.NONE), 
	};

	/// <summary>
	/// One pairing of an eChaseEnemy value with the cChaseItem.eItemKind it converts to. Both
	/// lookups compare against these fields.
	/// </summary>
	private class cEnumConvertTable
	{
		public eChaseEnemy ChaseEnemy;
		public cChaseItem.eItemKind ItemKind;

		public cEnumConvertTable(eChaseEnemy _chaseenemy, cChaseItem.eItemKind _itemkind)
		{
			ChaseEnemy = _chaseenemy;
			ItemKind = _itemkind;
		}
	}

	/// <summary>
	/// One table row. It holds the enum pairs that select the row and the cChaseStageParam keys
	/// that pushExParam and popExParam read and write for that enemy.
	/// </summary>
	private class cKeyConvertTable
	{
		/// <summary>
		/// Enum pairs that select this row. getKeyConvert matches on their ItemKind, and
		/// convertChaseEnemy2ItemKind matches on their ChaseEnemy.
		/// </summary>
		public cEnumConvertTable[] EnumTable;

        public cChaseStageParam.eStageParamKind keyHp;
		/// <summary>
		/// Any number of attack keys per row. pushExParam sizes EscapedAttackPower from this
		/// array's length, and both push and pop loop over it.
		/// </summary>
		public cChaseStageParam.eStageParamKind[] keyAttackPower;
		public cChaseStageParam.eStageParamKind keyDefencePower;
		public cChaseStageParam.eStageParamKind keyEnergy;
		public cChaseStageParam.eStageParamKind keyEnergyParticle;
		/// <summary>
		/// Defaults to NONE when a row leaves it out. The later rows in the table pass NONE
		/// explicitly instead.
		/// </summary>
		public cChaseStageParam.eStageParamKind keyAttribute;

		/// <summary>
		/// Stores the given arrays as references, not copies. The table rows build their arrays
		/// inline, so nothing else refers to those arrays.
		/// </summary>
		public cKeyConvertTable(cEnumConvertTable[] _enumTable, cChaseStageParam.eStageParamKind _keyHp, cChaseStageParam.eStageParamKind[] _keyAttackPower, cChaseStageParam.eStageParamKind _keyDefencePower, cChaseStageParam.eStageParamKind _keyEnergy, cChaseStageParam.eStageParamKind _keyEnergyParticle, cChaseStageParam.eStageParamKind _keyAttribute = cChaseStageParam.eStageParamKind.NONE)
		{
			EnumTable = _enumTable;
			keyHp = _keyHp;
			keyAttackPower = _keyAttackPower;
			keyDefencePower = _keyDefencePower;
			keyEnergy = _keyEnergy;
			keyEnergyParticle = _keyEnergyParticle;
			keyAttribute = _keyAttribute;
		}
	}

	/// <summary>
	/// Finds the table row for this object's kind. It scans rows in table order, and within each
	/// row it checks every enum pair; the first pair whose ItemKind equals kind returns its whole
	/// row. Each ItemKind appears in only one row, so any listed kind has a single possible result.
	/// For example, kind ENEMY_024_01 returns the row with four attack keys.
	/// </summary>
	private cKeyConvertTable getKeyConvert()
	{
		for (int i = 0; i < _KeyConvertTable.Length; i++)
		{
			cKeyConvertTable keys = _KeyConvertTable[i];
			for (int e = 0; e < keys.EnumTable.Length; e++)
			{
				if (keys.EnumTable[e].ItemKind == kind)		{	return	keys;	}
			}
		}
		// Reached for any kind that is not listed in the table. Both push and pop treat this null
		// as "nothing to do".
		return null;
	}

	/// <summary>
	/// Converts an eChaseEnemy value to its item kind with the same ordered scan, but matching on
	/// ChaseEnemy instead. The first match wins. For example, z018001 appears in the rows for
	/// ENEMY_047_01, ENEMY_058_01 and ENEMY_072_01, and it returns ENEMY_047_01 because that row
	/// comes first. Values not in the table return NONE.
	/// </summary>
	public static cChaseItem.eItemKind convertChaseEnemy2ItemKind(eChaseEnemy ChaseEnemy)
	{
		for (int i = 0; i < _KeyConvertTable.Length; i++)
		{
			cKeyConvertTable keys = _KeyConvertTable[i];
			for (int e = 0; e < keys.EnumTable.Length; e++)
			{
				// Returns the ItemKind from the same pair that matched, not from some other pair
				// in the row.
				if (keys.EnumTable[e].ChaseEnemy == ChaseEnemy)		{	return	keys.EnumTable[e].ItemKind;	}
			}
		}
		// NONE is the not-found result. Callers must check for it, because no row has NONE as its
		// ItemKind.
		return cChaseItem.eItemKind.NONE;
	}
	
	/// <summary>
	/// Saves the current stage parameters for this enemy's kind from MakeMap, then writes the Ex*
	/// values over them. Pair each call with a later popExParam on the same cMakeMap, keeping kind
	/// unchanged. The restore uses the row found at that time and indexes the snapshot by that
	/// row's attack count.
	/// </summary>
	public void pushExParam(cMakeMap MakeMap)
	{	
		// Without the forced-parameter flag, MakeMap is left untouched and no snapshot is taken. A
		// later pop then also does nothing.
		if (ExEnable == false)		{	return;	}
		// A snapshot is already held. Taking another now would read back the forced values and
		// lose the originals, so a repeated push changes nothing until popExParam clears the flag.
		if (EscapedEnable == true)	{	return;	}
		cKeyConvertTable keys = getKeyConvert();
		// The kind has no table row, so there are no keys to save or overwrite. EscapedEnable
		// stays false, so the matching pop also exits early.
		if (keys == null)			{	return;	}

		// Set before any reads so the snapshot state is marked as taken. The reads and writes
		// below run with no further checks.
		EscapedEnable = true;
		EscapedHP = MakeMap.GetStageParam(keys.keyHp);
		// A fresh array for each push, sized to this row's attack keys. With kind ENEMY_014_01 it
		// has five slots, and with ENEMY_020_01 it has one.
		EscapedAttackPower = new float[keys.keyAttackPower.Length];
		for (int i = 0; i < keys.keyAttackPower.Length; i++)
		{	EscapedAttackPower[i] = MakeMap.GetStageParam(keys.keyAttackPower[i]);	}
		EscapedDefencePower = MakeMap.GetStageParam(keys.keyDefencePower);
		EscapedEnergy = MakeMap.GetStageParam(keys.keyEnergy);
		EscapedEnergyParticle = MakeMap.GetStageParam(keys.keyEnergyParticle);

		// The overwrite comes only after every original has been read. Writing earlier would put
		// forced values into the snapshot for any key read afterwards.
		MakeMap.SetStageParam(keys.keyHp, ExHP);
		for (int i = 0; i < keys.keyAttackPower.Length; i++)
		{	MakeMap.SetStageParam(keys.keyAttackPower[i], ExAttackPower);	}
		MakeMap.SetStageParam(keys.keyDefencePower, ExDefencePower);
		MakeMap.SetStageParam(keys.keyEnergy, ExEnergy);
		// HP, attack, defence, energy and particle are written here. The row's attribute key is
		// neither saved nor overwritten.
		MakeMap.SetStageParam(keys.keyEnergyParticle, ExEnergyParticle);
	}

	/// <summary>
	/// Writes the values saved by pushExParam back into MakeMap and clears the snapshot flag.
	/// Calling it again, or calling it without a push, does nothing.
	/// </summary>
	public void popExParam(cMakeMap MakeMap)
	{
		// This check uses the current ExEnable. If it was cleared after a push, this returns early
		// and the forced values stay in MakeMap with the snapshot still held.
		if (ExEnable == false)		{	return;	}
		// No snapshot is held: either push was never called or it exited early. The Escaped*
		// fields then hold nothing to restore.
		if (EscapedEnable == false)	{	return;	}
		cKeyConvertTable keys = getKeyConvert();
		// Uses the row for the current kind. It is the same row push used only if kind has not
		// changed since.
		if (keys == null)			{	return;	}

		MakeMap.SetStageParam(keys.keyHp, EscapedHP);
		// Walks the current row's attack keys and reads the snapshot at the same index. This
		// relies on EscapedAttackPower having been sized from this same row during push.
		for (int i = 0; i < keys.keyAttackPower.Length; i++)
		{	MakeMap.SetStageParam(keys.keyAttackPower[i], EscapedAttackPower[i]);	}
		MakeMap.SetStageParam(keys.keyDefencePower, EscapedDefencePower);
		MakeMap.SetStageParam(keys.keyEnergy, EscapedEnergy);
		MakeMap.SetStageParam(keys.keyEnergyParticle, EscapedEnergyParticle);
		// Cleared only after all values are restored, which allows a new push afterwards to take a
		// fresh snapshot.
		EscapedEnable = false;
	}
}
