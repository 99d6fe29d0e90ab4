/*
 * Holds one duel unit's look as a union kind (player or enemy) plus three category/type number
 * pairs for character, bike and weapon, and converts between those numbers and the enum names that
 * identify resources. Constructors and the set methods read the numbers out of an enum's name at
 * fixed character positions. The name builders go the other way: they pad each number to three
 * digits and prepend a letter prefix. The get methods parse a built name back into an enum; when
 * no such member exists, they retry with type numbers reset to 1, then log and return a fixed
 * default. Attack choice, motion redirect and sound attach node pass the resulting union enum to
 * the per-side database classes.
 */
using UnityEngine;
using System;

namespace Rebirth1
{
		namespace Duel
		{
				/// <summary>
				/// A mutable holder whose lookups retry on copies made with the copy constructor,
				/// so setting a type back to 1 during a retry never changes this instance.
				/// </summary>
				public class cDuelPrefabUnion
				{
						// Properties.
						private eDuelUnionType m_UnionType;
						public eDuelUnionType UnionType
						{
								set{ m_UnionType = value; }
								get{ return m_UnionType; }
						}

						/// <summary>
						/// Numbers are printed with at least three digits, so values from 0 to 999
						/// keep the seven-character and twenty-character names the parsers read
						/// back; a bike or weapon category of 0 means that part is absent.
						/// </summary>
						private int m_CharaCategory;
						public int CharaCategory
						{
								set{ m_CharaCategory = value; }
								get{ return m_CharaCategory; }
						}

						private int m_CharaType;
						public int CharaType
						{
								set{ m_CharaType = value; }
								get{ return m_CharaType; }
						}

						private int m_BikeCategory;
						public int BikeCategory
						{
								set{ m_BikeCategory = value; }
								get{ return m_BikeCategory; }
						}

						private int m_BikeType;
						public int BikeType
						{
								set{ m_BikeType = value; }
								get{ return m_BikeType; }
						}

						private int m_WeaponCategory;
						public int WeaponCategory
						{
								set{ m_WeaponCategory = value; }
								get{ return m_WeaponCategory; }
						}

						private int m_WeaponType;
						public int WeaponType
						{
								set{ m_WeaponType = value; }
								get{ return m_WeaponType; }
						}

						/// <summary>
						/// Stores the values as given, without checking them against any enum, the
						/// same as setting does.
						/// </summary>
						public cDuelPrefabUnion(eDuelUnionType union_type,
                    int chara_category, int chara_type, int bike_category, int bike_type,
                    int weapon_category, int weapon_type)
						{
								m_UnionType = union_type;
								// Chara.
								m_CharaCategory = chara_category;
								m_CharaType = chara_type;
								// Bike.
								m_BikeCategory = bike_category;
								m_BikeType = bike_type;
								// Weapon.
								m_WeaponCategory = weapon_category;
								m_WeaponType = weapon_type;
						}

						/// <summary>
						/// Only the union type is set and the numbers stay 0, so isValid returns
						/// false and the character and union name builders return empty strings.
						/// </summary>
						public cDuelPrefabUnion()
						{
								m_UnionType = eDuelUnionType.None;
						}

						public cDuelPrefabUnion(cDuelPrefabUnion original)
						{
								// A null source is logged and leaves every field at its default
								// instead of throwing.
								if (original == null) {
										Logger.warning("original is null");
										return;
								}
								m_UnionType = original.m_UnionType;
								// Chara.
								m_CharaCategory = original.m_CharaCategory;
								m_CharaType = original.m_CharaType;
								// Bike.
								m_BikeCategory = original.m_BikeCategory;
								m_BikeType = original.m_BikeType;
								// Weapon.
								m_WeaponCategory = original.m_WeaponCategory;
								m_WeaponType = original.m_WeaponType;
						}

						/// <summary>
						/// A None argument makes setPlayerUnion return early, leaving every field
						/// at its default.
						/// </summary>
						public cDuelPrefabUnion(eDuelPlayerUnion pu)
						{
								setPlayerUnion(pu);
						}
						
						public cDuelPrefabUnion(eDuelEnemyUnion eu)
						{
								setEnemyUnion(eu);
						}
						
						/// <summary>
						/// Character 0 of each name is a one-letter prefix, characters 1-3 are the
						/// category and 4-6 the type, so p001002 gives category 1 and type 2. None
						/// inputs are first swapped for the 001001 members so there is always a
						/// name to parse; a name shorter than seven characters makes Substring
						/// throw.
						/// </summary>
						public cDuelPrefabUnion(Rebirth1.GM.eCharaId cid, Rebirth1.GM.eBike bike, Rebirth1.GM.eWeapon weapon)
						{
								if (cid == Rebirth1.GM.eCharaId.None) {
										cid = Rebirth1.GM.eCharaId.p001001;
								}
								if (bike == Rebirth1.GM.eBike.None) {
										bike = Rebirth1.GM.eBike.b001001;
								}
								if (weapon == Rebirth1.GM.eWeapon.None) {
										weapon = Rebirth1.GM.eWeapon.w001001;
								}
								string cid_str = cid.ToString();
								string self_charara_category = cid_str.Substring(1, 3);
								string self_charara_type = cid_str.Substring(4, 3);
								string bike_str = bike.ToString();
								string self_bike_category = bike_str.Substring(1, 3);
								string self_bike_type = bike_str.Substring(4, 3);
								string weapon_str = weapon.ToString();
								string self_weapon_category = weapon_str.Substring(1, 3);
								string self_weapon_type = weapon_str.Substring(4, 3);
								this.setting(eDuelUnionType.Player,
										int.Parse(self_charara_category), int.Parse(self_charara_type),
										int.Parse(self_bike_category), int.Parse(self_bike_type),
										int.Parse(self_weapon_category), int.Parse(self_weapon_type)
								);
						}

						/// <summary>
						/// Same parsing as the constructor above, over the duel enums instead of
						/// the GM ones; the result is always a Player union.
						/// </summary>
						public cDuelPrefabUnion(eDuelPlayer cid, eDuelBike bike, eDuelWeapon weapon)
						{
								if (cid == eDuelPlayer.None) {
										cid = eDuelPlayer.p001001;
								}
								if (bike == eDuelBike.None) {
										bike = eDuelBike.b001001;
								}
								if (weapon == eDuelWeapon.None) {
										weapon = eDuelWeapon.w001001;
								}
								string cid_str = cid.ToString();
								string self_charara_category = cid_str.Substring(1, 3);
								string self_charara_type = cid_str.Substring(4, 3);
								string bike_str = bike.ToString();
								string self_bike_category = bike_str.Substring(1, 3);
								string self_bike_type = bike_str.Substring(4, 3);
								string weapon_str = weapon.ToString();
								string self_weapon_category = weapon_str.Substring(1, 3);
								string self_weapon_type = weapon_str.Substring(4, 3);
								this.setting(eDuelUnionType.Player,
										int.Parse(self_charara_category), int.Parse(self_charara_type),
										int.Parse(self_bike_category), int.Parse(self_bike_type),
										int.Parse(self_weapon_category), int.Parse(self_weapon_type)
								);
						}
						/// <summary>
						/// The one method that overwrites all seven fields; the enum-parsing
						/// constructors and both set methods end here.
						/// </summary>
						public void setting(eDuelUnionType union_type,
								int chara_category, int chara_type, int bike_category, int bike_type,
								int weapon_category, int weapon_type)
						{
								m_UnionType = union_type;
								// Chara.
								m_CharaCategory = chara_category;
								m_CharaType = chara_type;
								// Bike.
								m_BikeCategory = bike_category;
								m_BikeType = bike_type;
								// Weapon.
								m_WeaponCategory = weapon_category;
								m_WeaponType = weapon_type;
						}
						/// <summary>
						/// Player union names have a two-letter prefix followed by six three-digit
						/// fields. For up001002003004005006, offsets 2, 5, 8, 11, 14 and 17 yield
						/// chara 1/2, bike 3/4 and weapon 5/6. None returns without touching any
						/// field.
						/// </summary>
						public void setPlayerUnion(eDuelPlayerUnion player_union)
						{
								if (player_union == eDuelPlayerUnion.None) {
										return;
								}
								string py_union_str = player_union.ToString();
								string py_charara_category = py_union_str.Substring(2, 3);
								string py_charara_type = py_union_str.Substring(5, 3);
								string py_bike_category = py_union_str.Substring(8, 3);
								string py_bike_type = py_union_str.Substring(11, 3);
								string py_weapon_category = py_union_str.Substring(14, 3);
								string py_weapon_type = py_union_str.Substring(17, 3);
								this.setting(eDuelUnionType.Player,
										int.Parse(py_charara_category), int.Parse(py_charara_type),
										int.Parse(py_bike_category), int.Parse(py_bike_type),
										int.Parse(py_weapon_category), int.Parse(py_weapon_type)
								);
						}
						/// <summary>
						/// Same layout as setPlayerUnion, but the union type is set to Enemy
						/// whatever letters the name starts with.
						/// </summary>
						public void setEnemyUnion(eDuelEnemyUnion enemy_union)
						{
								if (enemy_union == eDuelEnemyUnion.None) {
										return;
								}
								string py_union_str = enemy_union.ToString();
								string py_charara_category = py_union_str.Substring(2, 3);
								string py_charara_type = py_union_str.Substring(5, 3);
								string py_bike_category = py_union_str.Substring(8, 3);
								string py_bike_type = py_union_str.Substring(11, 3);
								string py_weapon_category = py_union_str.Substring(14, 3);
								string py_weapon_type = py_union_str.Substring(17, 3);
								this.setting(eDuelUnionType.Enemy,
										int.Parse(py_charara_category), int.Parse(py_charara_type),
										int.Parse(py_bike_category), int.Parse(py_bike_type),
										int.Parse(py_weapon_category), int.Parse(py_weapon_type)
								);
						}

						/// <summary>
						/// Only the union type is checked; all six numbers may still be zero.
						/// </summary>
						public bool isValid()
						{
								if (m_UnionType == eDuelUnionType.None) {
										return false;
								}
								return true;
						}

						public bool isVip()
						{
								// Enemy character categories of 700 and above count as VIP; player
								// unions never do.
								if (m_UnionType == eDuelUnionType.Enemy && m_CharaCategory >= 700) {
										return true;
								}
								return false;
						}

						// ファイル名の取得.
						public string getCharacterFileName()
						{
								// Example: Player with category 12 and type 3 gives p012003. The
								// empty string returned for other types is what getPlayerID and
								// getEnemyID test for.
								switch (m_UnionType) {
								case eDuelUnionType.Player:
										return "p" + m_CharaCategory.ToString("d3") + m_CharaType.ToString("d3");
								case eDuelUnionType.Enemy:
										return "e" + m_CharaCategory.ToString("d3") + m_CharaType.ToString("d3");
								default:
										Logger.info("Error: sDuelPrefabUnion.getCharacterFileName");
										return string.Empty;
								}
						}
						
						public string getBikeFileName()
						{
								// Built without regard to the union type; a category of 0 still
								// yields a b000 name, which is why getBike checks for 0 first.
								return "b" + m_BikeCategory.ToString("d3") + m_BikeType.ToString("d3");
						}
						
						public string getWeaponFileName()
						{
								return "w" + m_WeaponCategory.ToString("d3") + m_WeaponType.ToString("d3");
						}
						
						// ユニット名の取得.
						public string getUnionName()
						{
								// Inverse of setPlayerUnion/setEnemyUnion: an Enemy with numbers
								// 1, 2, 0, 0, 5, 1 gives ue001002000000005001.
								switch (m_UnionType) {
								case eDuelUnionType.Player:
										return "up" + m_CharaCategory.ToString("d3") + m_CharaType.ToString("d3") +
												m_BikeCategory.ToString("d3") + m_BikeType.ToString("d3") +
												m_WeaponCategory.ToString("d3") + m_WeaponType.ToString("d3");
								case eDuelUnionType.Enemy:
										return "ue" + m_CharaCategory.ToString("d3") + m_CharaType.ToString("d3") +
												m_BikeCategory.ToString("d3") + m_BikeType.ToString("d3") +
												m_WeaponCategory.ToString("d3") + m_WeaponType.ToString("d3");
								default:
										Logger.info("Error: sDuelPrefabUnion.getUnionName");
										return string.Empty;
								}
						}

						// アイテムIDの取得.
						public eDuelBike getBike()
						{
								if (m_BikeCategory == 0) {
										// bikeはない.
										return eDuelBike.None;
								}
								// Enum.Parse throws when the name is not a member; the flag turns
								// that exception into the retry below.
								eDuelBike return_value = eDuelBike.None;
								var fail_flag = false;
								try {
										return_value = (eDuelBike)Enum.Parse(typeof(eDuelBike), this.getBikeFileName());
								} catch (Exception) {
										fail_flag = true;
								}
								if (!fail_flag) {
										return return_value;
								}
								// Retries on a copy with the bike type set to 1, so b004007 falls
								// back to b004001 when that member exists.
								var tmp_union = new cDuelPrefabUnion(this);
								tmp_union.BikeType = 1;
								var tmp_bike_resource_name = tmp_union.getBikeFileName();
								fail_flag = false;
								try {
										return_value = (eDuelBike)Enum.Parse(typeof(eDuelBike), tmp_bike_resource_name);
								} catch (Exception) {
										fail_flag = true;
								}
								if (!fail_flag) {
										return return_value;
								}
								// Both attempts failed: the log shows the original numbers, and a
								// fixed default bike is returned so callers always get a member.
								Logger.error("Bike Parse Error(" + this.BikeCategory.ToString("d3") + ":" + this.BikeType.ToString("d3") + ")");
								return eDuelBike.b001001;
						}
						
						/// <summary>
						/// Same two-step lookup as getBike: exact name, then type 1 in the same
						/// category, then w001001.
						/// </summary>
						public eDuelWeapon getWeapon()
						{
								if (m_WeaponCategory == 0) {
										// weaponはない.
										return eDuelWeapon.None;
								}
								eDuelWeapon return_value = eDuelWeapon.None;
								var fail_flag = false;
								try {
										return_value = (eDuelWeapon)Enum.Parse(typeof(eDuelWeapon), this.getWeaponFileName());
								} catch (Exception) {
										fail_flag = true;
								}
								if (!fail_flag) {
										return return_value;
								}
								var tmp_union = new cDuelPrefabUnion(this);
								tmp_union.WeaponType = 1;
								var tmp_weapon_resource_name = tmp_union.getWeaponFileName();
								fail_flag = false;
								try {
										return_value = (eDuelWeapon)Enum.Parse(typeof(eDuelWeapon), tmp_weapon_resource_name);
								} catch (Exception) {
										fail_flag = true;
								}
								if (!fail_flag) {
										return return_value;
								}
								Logger.error("Weapon Parse Error(" + this.WeaponCategory.ToString("d3") + ":" + this.WeaponType.ToString("d3") + ")");
								return eDuelWeapon.w001001;
						}
						
						/// <summary>
						/// The prefix comes from the union type, so an Enemy instance builds an
						/// e-name here. When neither that name nor the type-1 retry is an
						/// eDuelPlayer member, p001001 is returned after logging.
						/// </summary>
						public eDuelPlayer getPlayerID()
						{
								string resource_name = this.getCharacterFileName();
								if (resource_name == string.Empty) {
										return eDuelPlayer.None;
								}
								eDuelPlayer return_value = eDuelPlayer.None;
								var fail_flag = false;
								try {
										return_value = (eDuelPlayer)Enum.Parse(typeof(eDuelPlayer), resource_name);
								} catch (Exception) {
										fail_flag = true;
								}
								if (!fail_flag) {
										return return_value;
								}
								var tmp_union = new cDuelPrefabUnion(this);
								tmp_union.CharaType = 1;
								resource_name = tmp_union.getCharacterFileName();
								fail_flag = false;
								try {
									return_value = (eDuelPlayer)Enum.Parse(typeof(eDuelPlayer), resource_name);
								} catch (Exception) {
										fail_flag = true;
								}
								if (!fail_flag) {
										return return_value;
								}
								Logger.error("Player Parse Error(" + this.CharaCategory.ToString("d3") + ":" + this.CharaType.ToString("d3") + ")");
								return eDuelPlayer.p001001;
						}
						
						/// <summary>
						/// Mirror of getPlayerID against eDuelEnemy, ending at e001001.
						/// </summary>
						public eDuelEnemy getEnemyID()
						{
								string resource_name = this.getCharacterFileName();
								if (resource_name == string.Empty) {
										return eDuelEnemy.None;
								}
								eDuelEnemy return_value = eDuelEnemy.None;
								var fail_flag = false;
								try {
										return_value = (eDuelEnemy)Enum.Parse(typeof(eDuelEnemy), resource_name);
								} catch (Exception) {
										fail_flag = true;
								}
								if (!fail_flag) {
										return return_value;
								}
								var tmp_union = new cDuelPrefabUnion(this);
								tmp_union.CharaType = 1;
								resource_name = tmp_union.getCharacterFileName();
								fail_flag = false;
								try {
									return_value = (eDuelEnemy)Enum.Parse(typeof(eDuelEnemy), resource_name);
								} catch (Exception) {
										fail_flag = true;
								}
								if (!fail_flag) {
										return return_value;
								}
								Logger.error("Enemy Parse Error(" + this.CharaCategory.ToString("d3") + ":" + this.CharaType.ToString("d3") + ")");
								return eDuelEnemy.e001001;
						}

						/// <summary>
						/// Falls back in stages on one shared copy, and each stage keeps the resets
						/// made before it: first weapon type 1, then also bike type 1, then also
						/// character type 1. A stage whose category is 0 is skipped because that
						/// part is absent.
						/// </summary>
						public eDuelPlayerUnion getPlayerUnion()
						{
								var py_union_str = this.getUnionName();
								if (py_union_str == string.Empty) {
										// Union文字列がない.
										return eDuelPlayerUnion.None;
								}
								eDuelPlayerUnion return_value = eDuelPlayerUnion.None;
								var fail_flag = false;
								try {
										return_value = (eDuelPlayerUnion)Enum.Parse(typeof(eDuelPlayerUnion), py_union_str);
								} catch (Exception) {
										fail_flag = true;
								}
								if (!fail_flag) {
										return return_value;
								}
								
								var tmp_union = new cDuelPrefabUnion(this);
								
								// Example: up001002003004005006 tries up001002003004005001, then
								// up001002003001005001, then up001001003001005001.
								if (tmp_union.WeaponCategory != 0) {
										tmp_union.WeaponType = 1;
										py_union_str = tmp_union.getUnionName();
										fail_flag = false;
										try {
												return_value = (eDuelPlayerUnion)Enum.Parse(typeof(eDuelPlayerUnion), py_union_str);
										} catch (Exception) {
												fail_flag = true;
										}
										if (!fail_flag) {
												return return_value;
										}
								}

								if (tmp_union.BikeCategory != 0) {
										tmp_union.BikeType = 1;
										py_union_str = tmp_union.getUnionName();
										fail_flag = false;
										try {
												return_value = (eDuelPlayerUnion)Enum.Parse(typeof(eDuelPlayerUnion), py_union_str);
										} catch (Exception) {
												fail_flag = true;
										}
										if (!fail_flag) {
												return return_value;
										}
								}
								
								if (tmp_union.CharaCategory != 0) {
										tmp_union.CharaType = 1;
										py_union_str = tmp_union.getUnionName();
										fail_flag = false;
										try {
												return_value = (eDuelPlayerUnion)Enum.Parse(typeof(eDuelPlayerUnion), py_union_str);
										} catch (Exception) {
												fail_flag = true;
										}
										if (!fail_flag) {
												return return_value;
										}
								}

								// All stages failed: the log shows the original numbers and the
								// all-001 union is returned.
								Logger.error("eDuelPlayerUnion:Parse Error (" + this.CharaCategory.ToString("d3") + ":" + this.CharaType.ToString("d3") + ":" +
                    this.BikeCategory.ToString("d3") + ":" + this.BikeType.ToString("d3") + ":" +
                    this.WeaponCategory.ToString("d3") + ":" + this.WeaponType.ToString("d3") + ")");
								return eDuelPlayerUnion.up001001001001001001;
						}

						/// <summary>
						/// Unlike getPlayerUnion there is no fallback; a name that is not an
						/// eDuelEnemyUnion member makes Enum.Parse throw to the caller.
						/// </summary>
						public eDuelEnemyUnion getEnemyUnion()
						{
								var py_union_str = this.getUnionName();
								if (py_union_str == string.Empty) {
										// Union文字列がない.
										return eDuelEnemyUnion.None;
								}
								eDuelEnemyUnion return_value = (eDuelEnemyUnion)Enum.Parse(typeof(eDuelEnemyUnion), py_union_str);
								return return_value;
		}
		
		/// <summary>
		/// Levels above 7 are capped at 7, and levels of 0 or below become 8. The loop starts from
		/// the side's base attack and moves to the next enum value while cDuelAttackDB.getLevel is
		/// below the target. Example: level 3 with a base attack at level 1 advances until it
		/// reaches a value whose level is 3 or more.
		/// </summary>
		public eDuelAttack getAttack(int revolver_level)
		{
				if (revolver_level > 7) {
						revolver_level = 7;
				} 
				// 0は強制攻撃緩和.
				if (revolver_level <= 0) {
						revolver_level = 8;
				}
								
				eDuelAttack attack = eDuelAttack.None;
				if (m_UnionType == eDuelUnionType.Player) {
						// Every type other than Player, including None, takes the enemy path.
						attack = cDuelPlayerUnionDB.getAttack(this.getPlayerUnion());
				} else {
						attack = cDuelEnemyUnionDB.getAttack(this.getEnemyUnion());
				}

				for (; cDuelAttackDB.getLevel(attack) < revolver_level; attack+=1) {
						// まだレベルが足りていなければ次の技を選択.
				}

				return attack;
		}
		/// <summary>
		/// Asks for level 1, so the result is the base attack or the first attack after it that
		/// reaches level 1.
		/// </summary>
		public eDuelAttack getAttack()
		{
			return getAttack(1);
		}
		
		/// <summary>
		/// Matching goes through getEnemyID, so a category/type pair without its own member is
		/// checked under its type-1 fallback or under e001001. The grouped cases all fall through
		/// to one true return.
		/// </summary>
		public bool isLargeBoss()
		{
				if (m_UnionType == eDuelUnionType.Enemy) {
						switch (this.getEnemyID()) {
						case eDuelEnemy.e008001:
						case eDuelEnemy.e008002:
						case eDuelEnemy.e009001:
						case eDuelEnemy.e009002:
								
						case eDuelEnemy.e008003:
						case eDuelEnemy.e008004:
						case eDuelEnemy.e009003:
						case eDuelEnemy.e009004:
								
						case eDuelEnemy.e016002:
						case eDuelEnemy.e016003:
						case eDuelEnemy.e016004:
						case eDuelEnemy.e022002:
						case eDuelEnemy.e022003:
						case eDuelEnemy.e022004:
							
						case eDuelEnemy.e016001:
						case eDuelEnemy.e022001:
								return true;
						}
				}
				return false;
		}

		/// <summary>
		/// Follows the side's motion-redirect chain until the database returns None and returns the
		/// name of the last member reached. Example: if A redirects to B and B to None, the result
		/// is B; a union with no redirect gives its own name. The result is empty when the union
		/// resolves to None or the type is neither side.
		/// </summary>
		public string getMotionRedirect()
		{
				if (m_UnionType == eDuelUnionType.Enemy) {
						eDuelEnemyUnion prefab_identify = this.getEnemyUnion();
						eDuelEnemyUnion resource_key = prefab_identify;
						for (var red = prefab_identify; red != eDuelEnemyUnion.None; red = cDuelEnemyUnionDB.getMotionRedirect(red)) {
								resource_key = red;
						}
						if (resource_key == eDuelEnemyUnion.None) {
								return string.Empty;
						}
						return resource_key.ToString();
				} else if (m_UnionType == eDuelUnionType.Player) {
						eDuelPlayerUnion prefab_identify = this.getPlayerUnion();
						eDuelPlayerUnion resource_key = prefab_identify;
						for (var red = prefab_identify; red != eDuelPlayerUnion.None; red = cDuelPlayerUnionDB.getMotionRedirect(red)) {
								resource_key = red;
						}
						if (resource_key == eDuelPlayerUnion.None) {
								return string.Empty;
						}
						return resource_key.ToString();
				}
				return string.Empty;
		}

		/// <summary>
		/// Returns the end of the redirect chain, or the built union name when that chain result is
		/// empty; the built name is itself empty for a None union type.
		/// </summary>
		public string solveMotionRedirect()
		{
				var mot_red = this.getMotionRedirect();
				if (mot_red == string.Empty) {
						// ファイル名を返す.
						mot_red = this.getUnionName();
				}
				return mot_red;
		}

		/// <summary>
		/// Only enemies have a per-union sound attach node; every player uses Hips.
		/// </summary>
		public string getSeAttachNode()
		{
				if (m_UnionType == eDuelUnionType.Enemy) {
						return cDuelEnemyUnionDB.getSeAttachNode(this.getEnemyUnion());
				}
				return "Hips";
		}
	}
}
}
