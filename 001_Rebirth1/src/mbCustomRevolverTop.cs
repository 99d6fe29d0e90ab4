/*
 * Scene menu drawn with Unity's immediate-mode GUI: a vertical list built from m_MenuItems, where
 * a selected entry's name is looked up and the scene at the same index of m_NextScenes is loaded,
 * plus a back button that loads m_PrevScene.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;

// とりあえずのいじくり。
public class mbCustomRevolverTop : MonoBehaviour
{
	GUIStyle						m_ButtonStyle						= null;

	/// <summary>
	/// Parallel arrays: an entry's position in m_MenuItems selects the scene at the same position
	/// in m_NextScenes.
	/// </summary>
	string[] m_MenuItems			= new string[]{ "00entry" };
	string[] m_NextScenes			= new string[]{ "00entry" };

	string m_PrevScene = "Custom";

	private cViewerSelectItem m_VerticalMenu = new cViewerSelectItem();

	// Use this for initialization
	void Awake()
	{
		m_VerticalMenu.Layout = eLayout.RIGHT;

		createList();

		// public eLayout Position プロパティにすると静的だからinspectorでセットできないので。
		cLayout.GUILayoutLeft();
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// とりあえず。
		m_VerticalMenu.update();
		cViewerItemData item = m_VerticalMenu.getSelectedItem();
		if( item != null ){
			string nextScene = "00entry";

			int i = 0;
			// Linear search by name; the index where it stops is then used directly.
			for( ; i < m_MenuItems.Length; ++i ){
				if( m_MenuItems[i] == item.Name ){
					break;
				}
			}

			nextScene = m_NextScenes[i];
			Application.LoadLevel( nextScene);
		}

	}

	// とりあえず。配置が分からぬ。2012/07/28 13:29:38
	void OnGUI()
	{
		// The style is built lazily here because GUI.skin can only be used inside OnGUI.
		if( m_ButtonStyle == null ){
			// ボタンのスタイルを作る。
			m_ButtonStyle = new GUIStyle( GUI.skin.button );
			m_ButtonStyle.fontSize = 24;
			m_VerticalMenu.m_GuiStyle = m_ButtonStyle;
		}

		// ミニルームのTopでは配置後評価で想定通り動くか、あとでテスト。
		cLayout.GUILayoutRight();

		if (GUI.Button( new Rect( 725, 16, 128, 80), "戻る", m_ButtonStyle ) ){
			Application.LoadLevel( m_PrevScene );
			// Returning skips drawing the list once a scene load has been requested.
			return;
		}

		m_VerticalMenu.draw();
	}

	/// とりあえず。
	public void createList()
	{
		cViewerItemData[] datas = new cViewerItemData[ m_MenuItems.Length ];
		for( int i = 0; i < datas.Length; ++i ){
			datas[i] = new cViewerItemData();
			datas[i].Size = new Vector2( 280, 80 );
			datas[i].Node = new cResourceTreeNode();
			datas[i].Node.Name = m_MenuItems[i];
		}
		// Each entry is 280 by 80 inside a 344 by 376 area at 509, 116.
		m_VerticalMenu.setup( datas, new Rect( 509, 116, 344, 376 ) );
	}

	//--------------------------------
	// 前のシーン。自分を起動する側なので、こっちが分からないポイント。
	//---------------------------------
	public string PrevScene
	{
		set{ m_PrevScene = value; }
		get { return m_PrevScene; }
	}
}
