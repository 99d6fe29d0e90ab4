/*
 * Creates materia with serial numbers from one static counter that starts at 0 and grows by one
 * per creation; getNextMateriaSerial reads it without advancing.
 */
using UnityEngine;

namespace Rebirth1.GM
{
	public class cItemDeal
	{
		static int	s_MateriaSerial = 0;
		public static cMateria createMateria( Duel.eMateria id )
		{
			cMateria materia = new cMateria();
			materia.initialize( id, s_MateriaSerial ++ );
			return materia;
		}
		
		public static void deleteMateria( ref cMateria materia )
		{
			materia = null;
		}
		
		public static int getNextMateriaSerial()
		{
			return s_MateriaSerial;
		}
	}
}
