/*
 * Represents one ingredient by its id alone. Name and price are fetched from cIngredientDB with
 * that id on each call, so initialize should set the id before they are used.
 */
using UnityEngine;

namespace Rebirth1.GM
{
	//===============================================================================
	//==========オブジェクトクラス=mod="../misc/__replace/cIngredient.cs"=============
	//===============================================================================

	/// <summary> アイテム情報格納クラス </summary>
	public class cIngredient
	{
		//IDの移動------------------
		private eIngredient			m_ID;		//アイテムの種類番号---cIngredientDB.csとメンバのインデックスは完全に一致している。
		//--------------------------
		private int					m_SerialNumber;     // 固有番号


	    /// <summary>
	    /// Until initialize runs, m_ID stays at enum value 0, and getName and getPrice look up that
	    /// entry.
	    /// </summary>
	    public cIngredient()
	    {
	    }

	    private static int m_TempSerial = 0;

		//(ここから関数定義)-------------------------
		//IDの移動-----------
		/** IDのゲットセット */
		public	eIngredient	getID() { return m_ID; }
		//-------------------
	   /**初期化の関数*/
		public	void	initialize(eIngredient id) { this.m_ID = id; }
	   /**名前をゲットする関数*/
	   	public	string	getName()		{ return cIngredientDB.getName(m_ID); }
	   /**アイテム価格を取得する関数*/
	   	public	int		getPrice()      { return cIngredientDB.getPrice(m_ID); }
		//-------------------------------------------
	}
}
