/*
 * Holds a chase-only escort's id, HP and defence values. The constructor fixes HP and physical
 * defence at 1000 and zero-fills both element arrays of ten.
 */
using GameEnum;
using Rebirth1.Duel;

namespace Rebirth1.GM
{
	/// <summary>
	/// チェイス専用の施設、避けるだけで防御する味方っぽいもの
	/// </summary>
	public class cEscort
	{
		private	const	int		ELEMENT_SIZE	= 10;

		public cEscort( eChaseEscort id )
		{
			this.id		= id;

			hp		= 1000;
			physicDef	= 1000;

			elementDef	= new long[ ELEMENT_SIZE ];
			elementAtr	= new ElementAttribute[ ELEMENT_SIZE ];
		}

		public eChaseEscort id {
			get;
			private set;
		}


		/// <summary> HP </summary>
		public long hp {
			get;
			set;
		}


		/// <summary> 防御力 </summary>
		public long physicDef {
			get;
			set;
		}

		/// <summary> 属性防御力 </summary>
		public long[] elementDef {
			get;
			set;
		}

		/// <summary> 属性 </summary>
		public ElementAttribute[] elementAtr {
			get;
			set;
		}

		/// <summary>
		/// Replaces only physical and element defence and leaves elementAtr as it is. Unlike
		/// cEnemy, a null elementDef is stored as given, not replaced with an array.
		/// </summary>
		public void setDefence( long physicDef, long[] elementDef )
		{
			this.physicDef	= physicDef;
			this.elementDef	= elementDef;
		}
	}
}
