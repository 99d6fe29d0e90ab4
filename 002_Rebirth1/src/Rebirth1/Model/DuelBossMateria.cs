/*
 * Holds one materia slot's values for a duel boss in memory, under the table name
 * duel_boss_materia.
 */
using System.Collections.Generic;
using UnityLibs;
using System.Collections;

namespace Rebirth1.Model
{
	public class DuelBossMateria : ModelBase
	{
		public override string TableName {
			get{ return "duel_boss_materia"; }
		}
		public long SlotNo{ get; set; }

		public string MateriaId{ get; set; }

		public string MateriaName{ get; set; }

		public long Rarity{ get; set; }

		public long Attack{ get; set; }

		public long SkillRate{ get; set; }

		public DuelBossMateria ()
		{
		}

		protected override void setSchema (List<Schema> param)
		{
		}

		public override List<Column> serialize ()
		{
			return null;
		}

		public override void deserialize (Hashtable param)
		{
		}
	}
}
