/*
 * Builds enemy name panels from a damage panel prefab loaded once in the constructor. For each
 * call, generateObj clones the prefab, swaps the panel's first number text for a generated string
 * that holds the name, plays the opening animation when there is one, and registers the result
 * with the GUI root.
 */
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Common
{
	/// <summary>
	/// ネームプレートの汎用部分
	/// </summary>
	public class cChaseNamePanel
	{
		// プレハブパス
		private const string PREFAB_PATH = "Assets/ABResources/ChaseUI4c/EnemyDamagePanel/EnemyDamagePanel.prefab";

		// パネル基礎のフォントデータ
		cCommonString m_genNum1 = new cCommonString(eFont.NRODIN1);

		// パネルのプレハブデータ
		GameObject	m_prefab = null;

		/// <summary>
		/// コンストラクタ。初期化する。
		/// </summary>
		public cChaseNamePanel()
		{
			m_genNum1.readAttr("f32 c#ffffff e#2e2e2e");
			
			m_prefab = cResources.Load( PREFAB_PATH ) as GameObject;
			Rebirth1_Debug.cDebug.Assert( m_prefab != null, "no prefab" );
		}

		/// <summary>
		/// ネームパネルを生成する。
		/// </summary>
		/// <returns></returns>
		public GameObject	generateObj( Vector3 pos, string panelName )
		{
			GameObject	obj = GameObject.Instantiate( m_prefab ) as GameObject;
			// Subtracting -1 moves the panel one unit forward in Z.
			pos.z -= -1;
			obj.transform.position = pos;
			cLayout.SetScale( obj.transform );

			float	scale = 0.75f;

			var panel = obj.GetComponent<mbEnemyDamagePanel>();
			// The swap happens only when the panel and both number slots exist; otherwise the
			// plain clone is registered as it is.
			if(panel != null && panel.m_numA != null && panel.m_numB != null)
			{
				// 名前使用テキストを流用する
				GameObject	old = panel.m_numA;
				
				// The new text takes over the old text's parent and local position at 0.75 scale,
				// and the old object is destroyed afterward.
				panel.m_numA = m_genNum1.generateObj( panelName, eOriginIs.CENTER );
				panel.m_numA.transform.parent = old.transform.parent;
				panel.m_numA.transform.localPosition = old.transform.localPosition;
				panel.m_numA.transform.localScale = new Vector3( scale, scale, 1 );
				
				GameObject.Destroy( old );
				
				if( panel.m_anim != null )
				{
					panel.playAnim( "EnemyDamageOpen1" );
				}
			}

			// The panel is registered with the GUI root whether or not the swap happened.
			cGUIRoot.Add( obj );
			return ( obj );
		}
	}
}
