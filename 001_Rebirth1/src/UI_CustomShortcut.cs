/*
 * Places the customize shortcut prefab under a parent at a given local position. Each button
 * handler logs the click and has MenuController switch to the matching customize menu by name.
 * This class contains no tutorial step advance and no button enabling or disabling.
 */
using UnityEngine;

public class UI_CustomShortcut : MonoBehaviour
{
		/// <summary>
		/// インスタンスを作成
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="pos">ポジション</param>
		public static void create (
				GameObject parent,
				Vector3 pos)
		{
				// 各カスタムメニューへのショートカットボタンを表示する
				
				GameObject obj = PrefabFactory.create ("Prefabs/UI/UI_CustomShortcut", "UI_CustomShortcut", parent, true);
				obj.transform.localPosition = pos;
		}
	
		/// <summary>
		/// (ウエポンボタン)ショートカットボタンが押されたときの処理
		/// </summary>
		public void onClick_Weapon()
		{
				Logger.info ("Click => Shortcut Weapon");
			
				// The menu names match those used by the customize top menu's own buttons, so a
				// shortcut opens the same screen.
				UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopWeapon", true);
		}
	
		/// <summary>
		/// (マテリアボタン)ショートカットボタンが押されたときの処理
		/// </summary>
		public void onClick_Materia()
		{
				Logger.info ("Click => Shortcut Materia");
			
				UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopMateria", true);
		}
	
		/// <summary>
		/// (ロボボタン)ショートカットボタンが押されたときの処理
		/// </summary>
		public void onClick_Bike()
		{
				Logger.info ("Click => Shortcut Bike");
			
				UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopBike", true);
		}
	
		/// <summary>
		/// (コスチュームボタン)ショートカットボタンが押されたときの処理
		/// </summary>
		public void onClick_Costume()
		{
				Logger.info ("Click => Shortcut Costume");
			
				UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopCostume", true);
		}
	
		/// <summary>
		/// (素材ボタン)ショートカットボタンが押されたときの処理
		/// </summary>
		public void onClick_Material()
		{
				Logger.info ("Click => Shortcut Material");
			
				UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopMaterial", true);
		}
}
