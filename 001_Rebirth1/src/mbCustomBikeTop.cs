/*
 * Scene with a vertical menu on the right and a back button. Each menu name maps by position to a
 * scene in m_NextScenes, which is loaded when that item is selected. The back button loads
 * m_PrevScene instead.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;

public class mbCustomBikeTop : MonoBehaviour
{
	// ボタンのスタイル
	GUIStyle m_ButtonStyle = null;
	// メニュー項目と遷移先シーン

	string[]	m_MenuItems	= { "00entry" };
	string[]	m_NextScenes = { "00entry" };
	string		m_PrevScene	= "Custom";
	cViewerSelectItem m_VerticalMenu = new cViewerSelectItem();


	void Awake()
	{
		m_VerticalMenu.Layout = eLayout.RIGHT;
		createList();
		cLayout.GUILayoutLeft();
	}

	void Start()
	{
	}

	void Update()
	{
		m_VerticalMenu.update();
		cViewerItemData item = m_VerticalMenu.getSelectedItem();
		if( item != null )
		{
			string next = "00entry";
			int i = 0;
			// m_MenuItems and m_NextScenes are parallel arrays, so the scene is found through the
			// index of the matching name.
			for( ; i < m_MenuItems.Length; i++ )
			{
				if( m_MenuItems[i] == item.Name )
				{
					break;
				}
			}
			next = m_NextScenes[i];
			Application.LoadLevel( next );
		}
	}

	void OnGUI()
	{
		// The style is built lazily because GUI.skin can only be read inside OnGUI.
		if( m_ButtonStyle == null )
		{
			m_ButtonStyle = new GUIStyle( GUI.skin.button );
			m_ButtonStyle.fontSize = 24;
			m_VerticalMenu.m_GuiStyle = m_ButtonStyle;
		}
		cLayout.GUILayoutRight();
		if( GUI.Button( new Rect( 725, 16, 128, 80 ), "戻る" , m_ButtonStyle) )
		{
			Application.LoadLevel( m_PrevScene );
			// Returning here skips drawing the menu in the frame the scene change is requested.
			return;
		}
		m_VerticalMenu.draw();
	}




	public void createList()
	{
		cViewerItemData[] a_list = new cViewerItemData[m_MenuItems.Length];
		for ( int j = 0; j < a_list.Length; j++ )
		{
			a_list[j] = new cViewerItemData();
			a_list[j].Size = new Vector2( 280.0f, 80.0f );
			a_list[j].Node = new cResourceTreeNode();
			a_list[j].Node.Name = m_MenuItems[j];
		}
		m_VerticalMenu.setup( a_list, new Rect( 509, 116, 344, 376 ));
	}

	public string PrevScene
	{
		get
		{
			return m_PrevScene;
		}
		set
		{
			m_PrevScene = value;
		}
	}
}
