/*
 * Removes and then sets up a fixed chain of shared UI helpers in one order, and records in a
 * static flag that setup has finished.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	public class cCommon
	{
		#region STATIC
		static bool s_isDone = false;
		#endregion

		#region PUBLIC_FUNCTION
		public cCommon()
		{
		}
		
		public static void Setup()
		{
			// Removing first means a repeated Setup call starts each helper from its removed
			// state.
			Remove();
			
			_setup();
			// Set only after every helper's Setup has returned, so IsDone reports true once the
			// whole chain has run without throwing.
			s_isDone = true;
		}
		
		public static bool IsDone()
		{
			return s_isDone;
		}
		
		public static void Remove()
		{
			cTextObj.Remove();
			cCommonString.Remove();
			cCommonWindow.Remove();
			cCommonDialog.Remove();
			cCommonButton.Remove();
			cCommonWindow2.Remove();
			cCommonWindow3.Remove();
			cCommonWindow4.Remove();
			cCommonWindow5.Remove();
			cCommonLine.Remove();
		}
		#endregion
		
		#region PRIVATE_FUNCTION
		////// Data //////
		private static void _setup()
		{
			cTextObj.Setup();
			cCommonString.Setup();
			cCommonWindow.Setup();
			cCommonDialog.Setup();
			cCommonButton.Setup();
			cCommonWindow2.Setup();
			cCommonWindow3.Setup();
			cCommonWindow4.Setup();
			cCommonWindow5.Setup();
			cCommonLine.Setup();
		}
		#endregion
	}
}
