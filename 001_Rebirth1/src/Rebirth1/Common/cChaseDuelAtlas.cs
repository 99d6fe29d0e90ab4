using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	/// <summary>
	/// Lazily created single atlas for the chase duel mode; Destroy only drops the cached
	/// reference, so the next access builds a fresh instance.
	/// </summary>
	public class cChaseDuelAtlas :  cAtlasManager
	{
		#region CONSTANT
		const string	PREFAB_PATH = "Assets/ABResources/ChaseDuel/ChaseDuel.prefab";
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
		}
		#endregion
	
		#region PRIVATE_FUNCTION
		#endregion
	}

}
