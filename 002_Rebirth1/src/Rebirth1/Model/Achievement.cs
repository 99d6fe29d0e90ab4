/*
 * Maps an achievement record to the achievement table and converts it both ways. setSchema
 * declares the columns, with id as the primary key, numbers stored as TEXT and flags stored as
 * INTEGER. serialize builds columns with numbers as strings and booleans as 1 or 0. deserialize
 * reads a Hashtable row back, parsing the text numbers, and treats a missing gem column as 0.
 * createAchievement runs a dictionary through toRecord and then deserialize, so its keys must be
 * the column names that deserialize reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Rebirth1.Model
{
    public class Achievement : ModelBase
    {
        public override string TableName
        {
            get
            {
                return "achievement";
            }
        }

        public string Id
        {
            get;
            set;
        }

        public GameEnum.AchievementType Type
        {
            get;
            set;
        }

        public long ConditionCount
        {
            get;
            set;
        }

        public long Point
        {
            get;
            set;
        }

        public long CurrentCount
        {
            get;
            set;
        }

        public bool IsClear
        {
            get;
            set;
        }

        public bool IsReceipt
        {
            get;
            set;
        }

        public long Gem
        {
            get;
            set;
        }

        public static Achievement createAchievement(Dictionary<string, object> param)
        {
            var achievement = new Achievement();
            achievement.deserialize(achievement.toRecord(param));
            return achievement;
        }

        protected override void setSchema(List<UnityLibs.Schema> param)
        {
            var schemas = new List<UnityLibs.Schema>();
            // Counts, point, type and gem are all TEXT, which is why deserialize parses them with
            // long.Parse.
            schemas.Add(new UnityLibs.Schema("TEXT", "id", new UnityLibs.Schema.Attribute[] { UnityLibs.Schema.Attribute.Primary_Key }));
            schemas.Add(new UnityLibs.Schema("TEXT", "type", new UnityLibs.Schema.Attribute[] { }));
            schemas.Add(new UnityLibs.Schema("TEXT", "condition_count", new UnityLibs.Schema.Attribute[] { }));
            schemas.Add(new UnityLibs.Schema("TEXT", "point", new UnityLibs.Schema.Attribute[] { }));
            schemas.Add(new UnityLibs.Schema("TEXT", "current_count", new UnityLibs.Schema.Attribute[] { }));
            schemas.Add(new UnityLibs.Schema("INTEGER", "is_clear", new UnityLibs.Schema.Attribute[] { }));
            schemas.Add(new UnityLibs.Schema("INTEGER", "is_receipt", new UnityLibs.Schema.Attribute[] { }));
            schemas.Add(new UnityLibs.Schema("TEXT", "gem", new UnityLibs.Schema.Attribute[] { }));
            // The full column list is handed to the base class instead of the incoming param list.
            base.setSchema(schemas);
        }

        public override List<UnityLibs.Column> serialize()
        {
            var param = new List<UnityLibs.Column>();
            param.Add(new UnityLibs.Column("id", (Id), UnityLibs.Column.ConditionType.None, UnityLibs.Column.ConjuctionType.None));
            // The enum is stored as its numeric value in text, for example a member with value 3
            // is stored as "3".
            param.Add(new UnityLibs.Column("type", ((long)Type).ToString(), UnityLibs.Column.ConditionType.None, UnityLibs.Column.ConjuctionType.None));
            param.Add(new UnityLibs.Column("condition_count", (ConditionCount).ToString(), UnityLibs.Column.ConditionType.None, UnityLibs.Column.ConjuctionType.None));
            param.Add(new UnityLibs.Column("point", (Point).ToString(), UnityLibs.Column.ConditionType.None, UnityLibs.Column.ConjuctionType.None));
            param.Add(new UnityLibs.Column("current_count", (CurrentCount).ToString(), UnityLibs.Column.ConditionType.None, UnityLibs.Column.ConjuctionType.None));
            // Flags are written as the integers 1 and 0 to match the INTEGER columns.
            param.Add(new UnityLibs.Column("is_clear", IsClear ? 1 : 0, UnityLibs.Column.ConditionType.None, UnityLibs.Column.ConjuctionType.None));
            param.Add(new UnityLibs.Column("is_receipt", IsReceipt ? 1 : 0, UnityLibs.Column.ConditionType.None, UnityLibs.Column.ConjuctionType.None));
            param.Add(new UnityLibs.Column("gem", Gem.ToString(), UnityLibs.Column.ConditionType.None, UnityLibs.Column.ConjuctionType.None));
            return serialize(param);
        }

        public override void deserialize(Hashtable param)
        {
            // The base class deserializes first, then the typed properties are filled in.
            base.deserialize(param);
            Id = (string)param["id"];
            // The text is parsed as a long, narrowed to int, and then cast to the enum type.
            Type = (GameEnum.AchievementType)(int)long.Parse((string)param["type"]);
            ConditionCount = long.Parse((string)param["condition_count"]);
            Point = long.Parse((string)param["point"]);
            CurrentCount = long.Parse((string)param["current_count"]);
            // Unboxing to int requires the row to hold a boxed int. Any other stored type throws
            // InvalidCastException.
            IsClear = (int)param["is_clear"] == 1;
            IsReceipt = (int)param["is_receipt"] == 1;
            // Only a missing key gives 0. If the key is present with a null value, long.Parse
            // receives null and throws.
            Gem = (!param.ContainsKey("gem")) ? 0 : long.Parse((string)param["gem"]);
        }
    }
}
