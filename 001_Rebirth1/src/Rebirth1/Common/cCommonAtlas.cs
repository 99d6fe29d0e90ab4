/*
 * Lazily creates one shared atlas manager over the common material prefab; Destroy clears the
 * reference, so the next instance access constructs a new one.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	public class cCommonAtlas :  cAtlasManager
	{
		#region CONSTANT
		const string	PREFAB_PATH = "Common/Material/Common.prefab";
		#endregion
	
		#region STATIC
		static cCommonAtlas				s_inst					= null;
		public static cCommonAtlas instance
		{
			get
			{
				if (s_inst == null)
				{
					s_inst = new cCommonAtlas();
				}
				
				return s_inst;
			}
		}
		
		public static void   Destroy()
		{
			s_inst				= null;
		}
		#endregion
	
		#region PUBLIC_FUNCTION
		/// <summary>
		/// Only passes the prefab path to the base and caches no entries of its own.
		/// </summary>
		public cCommonAtlas() : base(PREFAB_PATH)
		{
		}
		#endregion
	
		#region PRIVATE_FUNCTION
		#endregion
	}

}
