using System;
using System.Collections;
using System.Collections.Generic;
using UnityLibs;

namespace Rebirth1.Model
{
    /// <summary>
    /// Cached enemy definition. It has one element attribute per GameEnum.Element value and a fixed
    /// block of Param_Count numeric parameters.
    /// </summary>
    public class Enemy : ModelBase, IAssetBundleIcon {
        /// <summary>
        /// The param count.
        /// </summary>
        public const Int32 Param_Count = 16;

        /// <summary>
        /// Initializes a new instance of the <see cref="Model.Enemy"/> class.
        /// </summary>
        public Enemy()
            : base()
        {
            // The arrays are sized up front. Serialize and deserialize index them up to
            // ElementCount and Param_Count without bounds checks.
            this.ElementAttribute = new GameEnum.ElementAttribute[ElementCount];
            this.Param = new Int64[Param_Count];
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get
            {
                return "enemy";
            }
        }

        /// <summary>
        /// Gets the element count.
        /// </summary>
        /// <value>The element count.</value>
        public static Int32 ElementCount
        {
            get
            {
                // Derived from the number of names in GameEnum.Element. Adding an enum member adds
                // an element_attribute_N column and grows the array.
                return Enum.GetNames(typeof(GameEnum.Element)).Length;
            }
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the mission identifier.
        /// </summary>
        /// <value>The mission identifier.</value>
        public string MissionId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the hp.
        /// </summary>
        /// <value>The hp.</value>
        public Int64 Hp { get; set; }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>The level.</value>
        public Int64 Level { get; set; }

        /// <summary>
        /// Gets or sets the defence power.
        /// </summary>
        /// <value>The defence power.</value>
        public Int64 DefencePower { get; set; }

        /// <summary>
        /// Gets or sets the element of the attribute.
        /// </summary>
        /// <value>The element of the attribute.</value>
        public GameEnum.ElementAttribute[] ElementAttribute { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public Int64 Category { get; set; }

        /// <summary>
        /// Gets or sets the parameter.
        /// </summary>
        /// <value>The parameter.</value>
        public Int64[] Param { get; set; }

        /// <summary>
        /// Gets or sets the name of the asset.
        /// </summary>
        /// <value>The name of the asset.</value>
        public string AssetName { get; set; }

        /// <summary>
        /// Gets or sets the limit point.
        /// </summary>
        /// <value>The limit point.</value>
        public Int64 LimitPoint { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Model.Enemy"/> is rare enemy.
        /// </summary>
        /// <value><c>true</c> if is rare enemy; otherwise, <c>false</c>.</value>
        public Boolean IsRareEnemy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Model.Enemy"/> is defeated.
        /// </summary>
        /// <value><c>true</c> if is defeated; otherwise, <c>false</c>.</value>
        public Boolean IsDefeated { get; set; }
        
        /// <summary>
        /// Gets or sets the entry identifier.
        /// </summary>
        /// <value>The entry identifier.</value>
        public string EntryId { get; set; }

        public static Enemy createEnemy(Dictionary<string, object> param)
        {
            var enemy = new Enemy();
            enemy.deserialize(enemy.toRecord(param));
            return enemy;
        }

        /// <summary>
        /// Sets the schema.
        /// </summary>
        /// <param name="param">Parameter.</param>
        protected override void setSchema(List<Schema> param)
        {
            // Booleans are stored as INTEGER 0/1. All other values are stored as TEXT and parsed
            // back in deserialize.
            List<Schema> schemaList = new List<Schema> { 
                new Schema("TEXT", "id"),
                new Schema("TEXT", "mission_id"),
                new Schema("TEXT", "name"),
                new Schema("TEXT", "level"),
                new Schema("TEXT", "hp"),
                new Schema("TEXT", "defence_power"),
                new Schema("TEXT", "category"),
                new Schema("TEXT", "asset_bundle_name"),
                new Schema("TEXT", "limit_point"),
                new Schema("INTEGER", "is_rare_enemy"),
                new Schema("INTEGER", "is_defeated"),
                new Schema("TEXT", "entry_id"),
            };

            for (int i = 0; i < ElementCount; i++) {
                schemaList.Add(new Schema("TEXT", "element_attribute_" + (i + 1)));
            }

            // This adds param_1 to param_16, one TEXT column per Param entry.
            for (int i = 0; i < Param_Count; i++) {
                schemaList.Add(new Schema("TEXT", "param_" + (i + 1)));
            }

            // Composite key. A row is unique per entry_id and mission_id pair, so the same entry
            // under two missions gives two rows.
            schemaList.Add(new PrimaryKey("entry_id",
                                          "mission_id"));
            base.setSchema(schemaList);
        }

        /// <summary>
        /// Serialize this instance.
        /// </summary>
        public override List<Column> serialize()
        {
            var schemaList =  new List<Column> { 
                new Column("id", Id),
                new Column("mission_id", MissionId),
                new Column("name", Name),
                new Column("level", Level.ToString()),
                new Column("hp", Hp.ToString()),
                new Column("defence_power", DefencePower.ToString()),
                new Column("category", Category.ToString()),
                new Column("asset_bundle_name", AssetName),
                new Column("limit_point", LimitPoint.ToString()),
                new Column("is_rare_enemy", IsRareEnemy ? 1 : 0),
                new Column("is_defeated", IsDefeated ? 1 : 0),
                new Column("entry_id", EntryId)
            };

            // Enum values are written as their integer text, e.g. an attribute with value 3
            // becomes "3".
            for (int i = 0; i < Enemy.ElementCount; i++) {
                schemaList.Add(new Column("element_attribute_" + (i + 1),
                                          ((int)this.ElementAttribute[i]).ToString()));
            }

            for (int i = 0; i < Enemy.Param_Count; i++) {
                schemaList.Add(new Column("param_" + (i + 1),
                                          this.Param[i].ToString()));
            }
            return serialize(schemaList);
        }

        /// <summary>
        /// Deserialize the specified param.
        /// </summary>
        /// <param name="param">Parameter.</param>
        public override void deserialize(Hashtable param)
        {
            base.deserialize(param);
            this.Id = (string)param["id"];
            this.MissionId = (string)param["mission_id"];
            this.Name = (string)param["name"];
            this.Level = long.Parse((string)param["level"]);
            this.Hp = long.Parse((string)param["hp"]);
            this.DefencePower = long.Parse((string)param["defence_power"]);
            this.Category = long.Parse((string)param["category"]);
            this.AssetName = (string)param["asset_bundle_name"];
            this.LimitPoint = long.Parse((string)param["limit_point"]);
            this.IsRareEnemy = (int)param["is_rare_enemy"] == 1;
            this.IsDefeated = (int)param["is_defeated"] == 1;
            this.EntryId = (string)param["entry_id"];

            // Every element and param column must be present. A missing key makes the string cast
            // yield null, and long.Parse then throws.
            for (int i = 0; i < ElementCount; i++) {
                // Parsed as a long first, then narrowed to int for the enum cast.
                this.ElementAttribute[i] = 
                    (GameEnum.ElementAttribute)(int)long.Parse((string)param["element_attribute_" + (i + 1)]);
            }

            for (int i = 0; i < Param_Count; i++) {
                this.Param[i] = long.Parse((string)param["param_" + (i + 1)]);
            }
        }
    }
}
