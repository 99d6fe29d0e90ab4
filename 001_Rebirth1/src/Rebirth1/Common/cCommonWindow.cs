/*
 * Nine-part window built from the atlas parts "NowLoading_Win0" to "NowLoading_Win8", reached
 * through a static instance that Setup creates once and Remove drops. Every GenerateObj overload
 * returns null while no instance exists; the int overload converts width and height to float for
 * the base build.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	public class cCommonWindow : cCommonWindow2Base
	{
		// tl tc tr
		// ml mc mr
		// bl bc br

		public cCommonWindow() : base("CommonWindow", "NowLoading_Win")
		{
		}

		private	static	cCommonWindow	s_inst	= null;

		/// <summary>
		/// Builds the window through the base nine-part build from width, height and origin.
		/// </summary>
		public GameObject generateObj(float wid, float hei, eOriginIs originIs, bool close, dButtonReceiverCB closeCB)
		{
			return generateObj(wid, hei, originIs);
		}

		public static void Setup()
		{
			if(s_inst == null){
				s_inst = new cCommonWindow();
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
		public static GameObject GenerateObj(float wid, float hei, eOriginIs originIs)
		{
			if(s_inst == null){
				return null;
			}
			return s_inst.generateObj(wid, hei, originIs);
		}

		public static GameObject GenerateObj(float wid, float hei, eOriginIs originIs, bool close, dButtonReceiverCB closeCB)
		{
			if(s_inst == null){
				return null;
			}
			return s_inst.generateObj(wid, hei, originIs, close, closeCB);
		}

	}

}
