/*
 * Nine-part window from the atlas parts "win_message0" to "win_message8", shared through one
 * static instance; GenerateObj returns null until Setup has run and after Remove.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	public class cCommonWindow2 : cCommonWindow2Base
	{
		public cCommonWindow2() : base("CommonWindow2", "win_message")
		{
		}

		private	static	cCommonWindow2	s_inst	= null;

		public static void Setup()
		{
			if(s_inst == null){
				s_inst = new cCommonWindow2();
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
