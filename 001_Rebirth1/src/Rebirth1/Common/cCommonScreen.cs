using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common{

/// <summary>
/// The shared menu screen: character model, bottom menu, user status and message line, opened
/// and closed together. The caption names the current menu, whose button the bottom menu disables.
/// </summary>
public class cCommonScreen
{
	private static eCaption				s_caption	= eCaption.NONE;
	private static string				s_message	= string.Empty;
	private static eCommonScreenFlag	s_flag		= eCommonScreenFlag.DEFAULT;
	private static bool					s_isOpen	= false;

	public static eCaption caption
	{
		get{ return s_caption; }
		set{
			s_caption = value;
			cCommonMenu.SetDisableCaption( value );
		}
	}

	public static string message
	{
		get{ return s_message; }
		set{
			s_message = value;
			cCommonMessage.SetMessage( value );
		}
	}

	/* ---------- -------- */
	public static void Open()
	{
		Open( eCommonScreenFlag.DEFAULT );
	}

	public static void Open( eCommonScreenFlag flag )
	{
		s_flag = flag;
		if( hasFlag( eCommonScreenFlag.NO_CHARA_MODEL ) ){
			cCommonModel.Hide();
		} else {
			cCommonModel.Open();
		}
		if( hasFlag( eCommonScreenFlag.NO_COMMON_MENU ) ){
			cCommonMenu.Close();
		} else {
			cCommonMenu.Open();
		}
		if( hasFlag( eCommonScreenFlag.NO_USER_STATUS ) ){
			cUserStatus.Close();
		} else {
			cUserStatus.Open();
		}
		cCommonMessage.Open();
		s_isOpen = true;
	}

	/* ---------- -------- */
	public static void Close()
	{
		cCommonModel.Close();
		cCommonMenu.Close();
		cUserStatus.Close();
		cCommonMessage.Close();
		s_isOpen = false;
	}

	/* ---------- -------- */
	public static void Remove()
	{
		cCommonModel.Remove();
		cCommonMenu.Remove();
		cUserStatus.Remove();
		cCommonMessage.Remove();
		s_isOpen = false;
	}

	/// <summary>
	/// True once Open has been called and the screen has not been closed or removed since.
	/// </summary>
	public static bool IsReady()
	{
		return s_isOpen;
	}

	private static bool hasFlag( eCommonScreenFlag flag )
	{
		return ( s_flag & flag ) == flag;
	}
}

}
