/*
 * Previews 2D texture pieces picked from a scrolling list on the right of the screen. Awake fills
 * the list with one entry for each eTexScrap value from 0 to 181 and loads four resource modules.
 * Each Update that finds a selected entry maps its name back to an eTexScrap value, destroys the
 * shown object, and creates, positions and scales a new one for that piece. It then tints whatever
 * is shown with m_Color as red, green and blue at full alpha.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.GM;

using Rebirth1.Map;

using Rebirth1.Duel;

public class mbGuiTextureText : MonoBehaviour {
	
	// リストビュアー
	private cViewerSelectItem m_VerticalMenu = new cViewerSelectItem();
	
	private GameObject m_Target;
	public GameObject 	m_3dText;
	public Texture m_Texture;
	public Font m_Font;
	public Vector3 m_Color=Vector3.one; 
	void Awake()
	{
		// ビュアー位置の決定
		m_VerticalMenu.Layout = eLayout.RIGHT;
		// リストの生成
		createList();
		for(int i=0; i<4; i++)
		{
			 c2dResourceManager.load4Module((eModule)i);
		}
	}
	
	void Start () {
		m_Target =cTexObj.Generate(m_Texture, 100, 100, Color.white, eOriginIs.LEFT_TOP);
	}
	
	void Update()
	{
		// ビュアーの更新
		m_VerticalMenu.update();
		// 選択されているトグルを調べる
		cViewerItemData item = m_VerticalMenu.getSelectedItem();
		if (item != null)
		{
			eTexScrap texScrap = eTexScrap.None;
			// createList named the entries from the same enum casts, so matching by name recovers
			// the value. If nothing matches, texScrap stays None.
			for(int i = 0; i < 182; i++)
			{ 
			    if (item.Name == ((eTexScrap)i).ToString())
			    {
    			   texScrap = (eTexScrap)i;
			    }
			}
			
			if (m_Target != null)
			{
			  Destroy(m_Target);
			}
			m_Target =  c2dResourceManager.createTexObj(texScrap);
		    cLayout.SetPosition(m_Target.transform, eLayout.LEFT, 256, 256, -100);
            m_Target.transform.localScale = Vector3.one;
			cLayout.SetScale(m_Target.transform);
		}
		
		if (m_Target != null)
		{
           cAssist.changeColor(m_Target, new Color(m_Color.x, m_Color.y, m_Color.z, 1.0f));
		}
	}
	
	void OnGUI()
	{
		// 終了ボタン
		if (GUI.Button(new Rect(0, 576, 64, 64), "Exit"))
		{
		  Application.LoadLevel("00entry");
		  return;
		}
		m_VerticalMenu.draw();   
	}
	
	// リストを生成する
	public void createList()
	{
	    cViewerItemData[] items = new cViewerItemData[182];
		for(int i = 0; i < items.Length; i++)
		{
			items[i] = new cViewerItemData();
			{
				items[i].Size = new Vector2(256, 80);
				items[i].Node = new cResourceTreeNode();
				items[i].Node.Name = ((eTexScrap)i).ToString();
			}
		}
		// セットアップ
		m_VerticalMenu.setup(items, new Rect(553, 116, 304, 376));
	}
}
