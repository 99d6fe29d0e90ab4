/*
 * Lazily builds one shared atlas manager over the chase-duel prefab and caches its bar_expand
 * entry; Destroy drops the reference, so the next instance access builds a new one.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	public class cChaseDuelAtlas :  cAtlasManager
	{
		#region CONSTANT
		const string	PREFAB_PATH = "Assets/ABResources/ChaseDuel/ChaseDuel.prefab";
		const string	BAR_EXPAND = "bar_expand";
		#endregion
	
		#region PUBLIC_MEMBER
		/// <summary>
		/// Entry of the bar background that is stretched to the bar's length.
		/// </summary>
		public cAtlasInfo					m_BarExpand;
		#endregion
	
		#region STATIC
		static cChaseDuelAtlas				s_inst					= null;
		public static cChaseDuelAtlas instance
		{
			get
			{
				if (s_inst == null)
				{
					s_inst = new cChaseDuelAtlas();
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
		public cChaseDuelAtlas() : base(PREFAB_PATH)
		{
			// Looked up once, after the base constructor has run with the prefab path.
			m_BarExpand			= GetInfo(BAR_EXPAND);
		}
		#endregion
	
		#region PRIVATE_FUNCTION
		#endregion
	}

}
