/*
 * Filter window for the materia change screen; its favourite on and off button handlers each write
 * a log line.
 */
using UnityLibs;
using UnityEngine;

/// <summary>
/// マテリア変更画面。ソート＆フィルタ
/// </summary>
public class UI_ChangeMateriaFilterWindow : MyMonoBehaviour {
	/// <summary>
	/// フィルターの親オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject filterParent;
	
	/// <summary>
	/// 変化させるオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject target;
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	private void OnEnable() {
	}
	
	/// <summary>
	/// お気に入りを優先表示する
	/// </summary>
	public void
	onClick_FavoriteOn()
	{
		Logger.info ("Click => FavoriteOn");
	}
	
	/// <summary>
	/// お気に入りの区別をしない
	/// </summary>
	public void
	onClick_FavoriteOff()
	{
		Logger.info ("Click => FavoriteOff");
	}
}
