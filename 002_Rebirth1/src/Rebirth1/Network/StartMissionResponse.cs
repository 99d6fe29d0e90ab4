  /*
   * Turns the server's reply to a mission start into data: success fills this object's condition,
   * weapon-skill, rare-drop, rare-pop and raid fields, writes user, limit-break and
   * damage-coefficient values into UniqueComponent<gv>.Instance, and gathers statement strings for
   * received items, supporters and their skills. The statements go to Database.Instance.execute,
   * and complete runs only from its callback, after RequestHelper.updateTables when the reply has
   * "tables". The nested classes other than Stage read one entry dictionary in their constructor;
   * keys read with the indexer must be present and cast values must hold the exact boxed type, or
   * the constructor throws.
   */
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;
  using Rebirth1.Network;

  namespace Rebirth1.Network
  {
      public class StartMissionResponse : ResponseBase
      {
          public StartMissionResponse()
          {
          }

          public List<StartMissionResponse.Stage> Stages { get; set; }

          /// <summary>
          /// Rebuilt from scratch on every success call.
          /// </summary>
          public List<StartMissionResponse.Condition> Conditions { get; set; }

          public List<Rebirth1.Model.Enemy> Enemies { get; set; }

          public List<Rebirth1.Model.Boss> Bosses { get; set; }

          public List<StartMissionResponse.WeaponSkill> WeaponSkills { get; set; }

          public List<StartMissionResponse.RareDrop> RareDrops { get; set; }

          public List<StartMissionResponse.RarePop> RarePops { get; set; }

          public List<StartMissionResponse.RaidAnnounce> RaidAnnounces { get; set; }

          public long RaidDropRate { get; set; }

          /// <summary>
          /// Assigned only when "raid_boss_parameter" is present, so it can still be null after
          /// success; RaidEnemyParameters behaves the same way.
          /// </summary>
          public Dictionary<string, object> RaidBossParameters { get; set; }

          public Dictionary<string, object> RaidEnemyParameters { get; set; }

          /// <summary>
          /// Keeps its previous value, 0 on a new object, when "raid_boss_now_hp" is absent.
          /// </summary>
          public long RaidBossNowHp { get; set; }

          private void createMissionProgressModels(List<object> data)
          {
              foreach (Dictionary<string, object> stage in data)
              {
                  this.Enemies = new List<Rebirth1.Model.Enemy>();
                  foreach (object enemy in stage["enemy"] as List<object>)
                  {
                      this.Enemies.Add(Rebirth1.Model.Enemy.createEnemy(enemy as Dictionary<string, object>));
                  }

                  this.Bosses = new List<Rebirth1.Model.Boss>();
                  foreach (object boss in stage["boss"] as List<object>)
                  {
                      this.Bosses.Add(Rebirth1.Model.Boss.create(boss as Dictionary<string, object>));
                  }
              }

              Logger.info("Mission Enemy Count => " + this.Enemies.Count);
              Logger.info("Mission Boss Count => " + this.Bosses.Count);
          }

          public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
          {
              // "clear_condition" is required: the indexer throws KeyNotFoundException when it is
              // missing, and a non-list value makes dic null so the loop throws.
              List<object> dic = response["clear_condition"] as List<object>;
              Conditions = new List<StartMissionResponse.Condition>();
              // The foreach casts each element to a dictionary, so an entry of any other type
              // throws InvalidCastException.
              foreach (Dictionary<string, object> d in dic)
              {
                  var c = new StartMissionResponse.Condition(d);
                  Conditions.Add(c);
              }

              // Statements are only collected here and run together at the end, before the tables
              // update.
              List<string> sql = new List<string>();

              if (response.ContainsKey("user_item"))
              {
                  List<object> dic2 = response["user_item"] as List<object>;
                  foreach (Dictionary<string, object> e in dic2)
                  {
                      // Each item dictionary becomes a model whose TableName and serialize()
                      // result are passed to SqlBuilder.replace; the resulting string is queued,
                      // not executed.
                      var model = Rebirth1.Model.Item.createItem(e);
                      sql.Add(UnityLibs.SqlBuilder.replace(model.TableName, model.serialize().ToArray(), null));
                  }
              }

              if (response.ContainsKey("user_supporter"))
              {
                  List<object> dic3 = response["user_supporter"] as List<object>;
                  foreach (Dictionary<string, object> f in dic3)
                  {
                      Rebirth1.Model.Supporter model = Rebirth1.Model.Supporter.createSupporter(f);
                      sql.Add(UnityLibs.SqlBuilder.replace(model.TableName, model.serialize().ToArray(), null));

                      // Each supporter entry must carry a "skills" list; its skill statements are
                      // queued right after the supporter's own.
                      List<object> sSkills = f["skills"] as List<object>;
                      foreach (Dictionary<string, object> s in sSkills)
                      {
                          var sModel = Rebirth1.Model.SupporterSkill.createSupporterSkill(s);
                          sql.Add(UnityLibs.SqlBuilder.replace(sModel.TableName, sModel.serialize().ToArray(), null));
                      }
                  }
              }

              if (response.ContainsKey("weapon_skill"))
              {
                  List<object> weaponSkillsDic = response["weapon_skill"] as List<object>;
                  // Created only inside this branch, so a reply without "weapon_skill" leaves the
                  // property as it was, null on a new object.
                  this.WeaponSkills = new List<StartMissionResponse.WeaponSkill>();
                  foreach (Dictionary<string, object> weaponSkill in weaponSkillsDic)
                  {
                      var m = new StartMissionResponse.WeaponSkill(weaponSkill);
                      WeaponSkills.Add(m);
                  }
              }

              if (response.ContainsKey("user"))
              {
                  // Replaces the shared user object as a whole rather than updating its fields.
                  UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
              }

              if (response.ContainsKey("limit_break"))
              {
                  Dictionary<string, object> dic2 = response["limit_break"] as Dictionary<string, object>;
                  // "limit_break" must hold both sub-dictionaries; a missing boss entry throws
                  // after LimitBreakNormal has already been replaced.
                  UniqueComponent<gv>.Instance.LimitBreakNormal = new gv.LimitBreak(dic2["limit_break_normal"] as Dictionary<string, object>);
                  UniqueComponent<gv>.Instance.LimitBreakBoss = new gv.LimitBreak(dic2["limit_break_boss"] as Dictionary<string, object>);
              }

              if (response.ContainsKey("damage_coefficient"))
              {
                  // Replaced only when present; otherwise the previously stored coefficients stay
                  // in place.
                  UniqueComponent<gv>.Instance.DamageCoefficientData = new gv.DamageCoefficient(response["damage_coefficient"] as Dictionary<string, object>);
              }

              // Reset to an empty list before the key check, so callers see an empty list, never
              // null or a previous reply's entries, when "rare_drop" is absent; RarePops and
              // RaidAnnounces follow the same pattern.
              this.RareDrops = new List<StartMissionResponse.RareDrop>();
              if (response.ContainsKey("rare_drop"))
              {
                  List<object> dicRareDrops = response["rare_drop"] as List<object>;
                  foreach (Dictionary<string, object> dicRareDrop in dicRareDrops)
                  {
                      this.RareDrops.Add(new RareDrop(dicRareDrop));
                  }
              }

              this.RarePops = new List<RarePop>();
              if (response.ContainsKey("rare_pop"))
              {
                  List<object> dicRarePops = response["rare_pop"] as List<object>;
                  foreach (Dictionary<string, object> dicRarePop in dicRarePops)
                  {
                      this.RarePops.Add(new RarePop(dicRarePop));
                  }
              }

              // The cast unboxes, so the value must be a boxed long; a boxed int or double throws
              // InvalidCastException.
              this.RaidDropRate = response.ContainsKey("raid_drop_rate") ? (long)response["raid_drop_rate"] : 0;

              this.RaidAnnounces = new List<RaidAnnounce>();
              if (response.ContainsKey("raid_announce"))
              {
                  List<object> dicRaidAnnounces = response["raid_announce"] as List<object>;
                  foreach (Dictionary<string, object> dicRaidAnnounce in dicRaidAnnounces)
                  {
                      this.RaidAnnounces.Add(new RaidAnnounce(dicRaidAnnounce));
                  }
              }

              if (response.ContainsKey("raid_boss_parameter"))
              {
                  List<object> dicBossParams = response["raid_boss_parameter"] as List<object>;
                  this.RaidBossParameters = new Dictionary<string, object>();
                  foreach (Dictionary<string, object> parameter in dicBossParams)
                  {
                      // Keys go through ToString, so a numeric key 5 becomes "5"; Dictionary.Add
                      // throws ArgumentException when two entries share a key.
                      RaidBossParameters.Add(parameter["key"].ToString(), parameter["value"]);
                  }
              }

              if (response.ContainsKey("raid_enemy_parameter"))
              {
                  List<object> dicEnemyParams = response["raid_enemy_parameter"] as List<object>;
                  this.RaidEnemyParameters = new Dictionary<string, object>();
                  foreach (Dictionary<string, object> parameter in dicEnemyParams)
                  {
                      RaidEnemyParameters.Add(parameter["key"].ToString(), parameter["value"]);
                  }
              }

              if (response.ContainsKey("raid_boss_now_hp"))
              {
                  RaidBossNowHp = (long)response["raid_boss_now_hp"];
              }

              // Database work runs first and the tables update starts from its callback, so
              // complete is reached once, through whichever branch applies.
              Database.Instance.execute(sql, delegate()
              {
                  // Without "tables", complete is called straight from the database callback.
                  if (!response.ContainsKey("tables"))
                  {
                      complete();
                      return;
                  }
                  RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
                  {
                      complete();
                  });
              });
          }

          public class Condition
          {
              public Condition(Dictionary<string, object> dic)
              {
                  TargetId = dic["target_id"].ToString();
                  // Values go through ToString and Parse, so need_value of 3 or "3" both give 3;
                  // type is parsed as a long and narrowed to int before the enum cast, so type 2
                  // becomes MissionConditionType value 2.
                  NeedValue = long.Parse(dic["need_value"].ToString());
                  Type = (GameEnum.MissionConditionType)((int)long.Parse(dic["type"].ToString()));
              }

              public string TargetId { get; set; }

              public long NeedValue { get; set; }

              public GameEnum.MissionConditionType Type { get; set; }
          }

          public class Stage
          {
              public Stage(Dictionary<string, object> response)
              {
              }

              public Rebirth1.Model.Boss BossData { get; set; }
          }

          public class Materia
          {
              public Materia(Dictionary<string, object> response)
              {
                  MateriaId = (long)response["materia_id"];
                  Attack = (long)response["attack_power"];
                  // 0 when the entry has no "skill" dictionary; when one is present, its "rate"
                  // must exist and be a boxed long.
                  SkillRate = 0;
                  if (response.ContainsKey("skill"))
                  {
                      Dictionary<string, object> skill = response["skill"] as Dictionary<string, object>;
                      SkillRate = (long)skill["rate"];
                  }
              }

              public long MateriaId { get; set; }

              public long Attack { get; set; }

              public long SkillRate { get; set; }
          }

          public class WeaponSkill
          {
              public WeaponSkill(Dictionary<string, object> response)
              {
                  // Both "type" and "skill_value" are unboxed directly, so each must be a boxed
                  // long.
                  SkillType = (long)response["type"];
                  SkillValue = (long)response["skill_value"];
              }

              public long SkillType { get; set; }

              public long SkillValue { get; set; }
          }

          public class RareDrop
          {
              public RareDrop(Dictionary<string, object> response)
              {
                  EntryIndex = (long)response["entry_index"];
                  // Unboxed as long first, because a boxed long cannot be cast straight to int,
                  // then narrowed for the enum.
                  DropType = (GameEnum.DropType)(int)(long)response["drop_type"];
                  // "drop_flg" must be a boxed bool; a number such as 0 or 1 throws
                  // InvalidCastException.
                  IsDrop = (bool)response["drop_flg"];
                  DropLimitCount = (long)response["drop_limit_count"];
                  LapCount = (long)response["lap_count"];
              }

              public long EntryIndex { get; set; }
              public GameEnum.DropType DropType { get; set; }
              public bool IsDrop { get; set; }
              public long DropLimitCount { get; set; }
              public long LapCount { get; set; }
          }

          public class RarePop
          {
              public RarePop(Dictionary<string, object> response)
              {
                  // Mirrors RareDrop: "entry_index" and "entry_limit_count" must be boxed longs
                  // and "entry_flg" a boxed bool.
                  EntryIndex = (long)response["entry_index"];
                  IsEntry = (bool)response["entry_flg"];
                  EntryLimitCount = (long)response["entry_limit_count"];
              }

              public long EntryIndex { get; set; }
              public bool IsEntry { get; set; }
              public long EntryLimitCount { get; set; }
          }

          public class RaidAnnounce
          {
              public RaidAnnounce(Dictionary<string, object> response)
              {
                  // The string cast accepts null but throws for a non-string value.
                  RaidAnnounceMessage = (string)response["raid_announce_message"];
                  RaidAnnounceType = (GameEnum.RaidAnnounceType)(int)(long)response["raid_announce_type"];
              }

              public string RaidAnnounceMessage { get; set; }
              public GameEnum.RaidAnnounceType RaidAnnounceType { get; set; }
          }
      }
  }
