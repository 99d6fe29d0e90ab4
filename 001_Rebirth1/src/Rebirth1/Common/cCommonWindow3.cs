/*
 * Nine-part window from the atlas parts "win_t0" to "win_t8", shared through one static instance;
 * GenerateObj returns null until Setup has run and after Remove.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	public class cCommonWindow3 : cCommonWindow2Base
	{
		public cCommonWindow3() : base("CommonWindow3", "win_t")
		{
		}

		private	static	cCommonWindow3	s_inst	= null;

		public static void Setup()
		{
			if(s_inst == null){
				s_inst = new cCommonWindow3();
			}
		}
		
		public static void	Remove()
		{
			s_inst		= null;
		}

		public static GameObject GenerateObj(int wid, int hei, eOriginIs originIs)
		{
			if(s_inst == null){
				return null;
			}
			return s_inst.generateObj(wid, hei, originIs);
		}
	}
}
