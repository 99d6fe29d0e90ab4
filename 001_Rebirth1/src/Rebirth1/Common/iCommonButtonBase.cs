/*
 * Members a common button exposes: handling a cButtonInfo, registering a dTapCB tap callback,
 * setting its text object, and returning its normal and touch part objects.
 */
using UnityEngine;

namespace Rebirth1.Common
{
	/// <summary>
	/// ********************************************************************
	/// @brief  UI_CommonButtonに参照を実装するためのインターフェース
	/// ********************************************************************
	/// </summary>
	public interface iCommonButtonBase
	{
		bool				onButton( Rebirth1.Sys.cButtonInfo info );		//ButtonInfo支持
		void				setTapCB( cCommonButtonBase.dTapCB cb );		//CallBack登録
		void				setText( GameObject text );						//テキスト設定
		GameObject[]		getNormalParts();								//主要パーツ一覧
		GameObject[]		getTouchParts();								//タッチパーツ一覧
	}
}
