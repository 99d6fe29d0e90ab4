/*
 * Stores one materia owned by another user in the other_user_materia table. createOtherUserMateria
 * builds an instance from a server dictionary plus the owner's user id. serialize then writes
 * every field as text, and deserialize parses the numbers back from that text. The server key
 * attack_power is kept under the column name attack.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MiniJSON;
using UnityLibs;

namespace Rebirth1.Model
{
    public class OtherUserMateria : ModelBase
    {
        public OtherUserMateria(){}
        
        public override string TableName {
            get{ return "other_user_materia";}
        }
        
        public string Id
        {
            get;
            set;
        }
        
        public string UserId
        {
            get;
            set;
        }
        
        public string MateriaId
        {
            get;
            set;
        }
        
        public string Name
        {
            get;
            set;
        }
        
        public long Hp
        {
            get;
            set;
        }
        
        public long Attack
        {
            get;
            set;
        }
        
        public long Level
        {
            get;
            set;
        }

        public long SkillLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Each numeric field is unboxed with (long), so the dictionary must hold boxed long
        /// values, as MiniJSON gives for JSON integers; an int or a string throws
        /// InvalidCastException. Id and MateriaId keep their decimal text, so 305 becomes "305".
        /// </summary>
        public static OtherUserMateria createOtherUserMateria(Dictionary<string, object> dic,string userId)
        {
            OtherUserMateria otherUserMateria = new OtherUserMateria ();

            otherUserMateria.Id           = ((long)dic["id"]).ToString();
            // The owner id does not come from the dictionary; the caller passes it in.
            otherUserMateria.UserId       = userId;
            otherUserMateria.MateriaId    = ((long)dic["materia_id"]).ToString();
            // The name field is read as text.
            otherUserMateria.Name         = dic["name"].ToString();
            otherUserMateria.Hp           = (long)dic["hp"];
            otherUserMateria.Attack       = (long)dic["attack_power"];
            otherUserMateria.Level        = (long)dic["level"];
            otherUserMateria.SkillLevel   = (long)dic["skill_level"];

            return otherUserMateria;
        }
        
        /// <summary>
        /// Every column is TEXT, numbers included: serialize writes them with ToString, and
        /// deserialize reads them back with long.Parse.
        /// </summary>
        protected override void setSchema(List<Schema> param) {
            var s = new List<Schema>();
            s.Add(new Schema("TEXT", "id", Schema.Attribute.Primary_Key));
            s.Add(new Schema("TEXT", "user_id"));
            s.Add(new Schema("TEXT", "materia_id"));
            s.Add(new Schema("TEXT", "name"));
            s.Add(new Schema("TEXT", "hp"));
            s.Add(new Schema("TEXT", "attack"));
            s.Add(new Schema("TEXT", "level"));
            s.Add(new Schema("TEXT", "skill_level"));
            base.setSchema(s);
        }
        
        /// <summary>
        /// Order matches setSchema; the base serialize then puts update_date in front.
        /// </summary>
        public override List<Column> serialize() {
            var s = new List<Column>();
            s.Add(new Column("id", Id));
            s.Add(new Column("user_id", UserId));
            s.Add(new Column("materia_id", MateriaId));
            s.Add(new Column("name", Name));
            s.Add(new Column("hp", Hp.ToString()));
            s.Add(new Column("attack", Attack.ToString()));
            s.Add(new Column("level", Level.ToString()));
            s.Add(new Column("skill_level", SkillLevel.ToString()));
            return serialize(s);
        }
        
        public override void deserialize(Hashtable param) {
            // The base deserialize loads update_date.
            base.deserialize(param);
            Id = (string)param["id"];
            UserId = (string)param["user_id"];
            MateriaId = (string)param["materia_id"];
            Name = (string)param["name"];
            // Each numeric column must hold digit text; a missing key gives null from the
            // Hashtable, and long.Parse throws.
            Hp = long.Parse((string)param["hp"]);
            Attack = long.Parse((string)param["attack"]);
            Level = long.Parse((string)param["level"]);
            SkillLevel = long.Parse((string)param["skill_level"]);
        }
    }
}
