/*
 * Loads a fixed list of icon textures from a remote base path through cWWWResources and lays them
 * out in a grid, showing a placeholder text until each texture is available. Buttons return to the
 * entry scene, release every loaded texture, or queue the list again.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1_Debug
{
	public class mbWWWResourcesTest : MonoBehaviour
	{
	    private cWWWResources m_Resources;
	
	    private string[] IconList = new string[]{
	        "user_icon/icon_Aerith_00.png",
	        "user_icon/icon_Barrett_00.png",
	        "user_icon/icon_CaitSith_00.png",
	        "user_icon/icon_Cid_00.png",
	        "user_icon/icon_Cloud_00.png",
	        "user_icon/icon_Red13_00.png",
	        "user_icon/icon_Sephiroth_00.png",
	        "user_icon/icon_Tifa_00.png",
	        "user_icon/icon_Vincent_00.png",
	        "user_icon/icon_Yuffie_00.png"
	       };
	
		void Awake()
		{
			m_Resources = new cWWWResources("http://resources.example/~devuser/",4);
	        m_Resources.loadTextureList(IconList);
		}
		
		void Update()
		{
		}
		
		void OnGUI()
		{
			cLayout.GUILayoutCenter();
			
			int texSize = 120;
			int screenHei = 640;
			int screenWid = 853;
			
			// With 120 pixel cells on an 853 by 640 area, this gives 7 columns and 5 rows. The
			// leftover space is split evenly: xMargin is (853 - 840) / 2 = 6 and yMargin is (640 -
			// 600) / 2 = 20.
			int wNum = screenWid / texSize;
			int hNum = 640 / texSize;
			
			// 左上のマージン
			int xMargin = (screenWid - texSize * wNum)/2;
			int yMargin = (screenHei - texSize * hNum)/2;
			
			//アイコン表示
	        for(int i=0; i<IconList.Length; i++)
	        {
	            // Icons fill each row left to right. For example, icon 8 lands in row 1, column 1,
	            // at x 126, y 140.
	            int h = i / wNum;
	            int w = i % wNum;
	            
	            float x = xMargin + w * texSize;
	            float y = yMargin + h * texSize;
	            
	            Rect rect = new Rect(x, y, texSize, texSize);
	            Texture ti = m_Resources.getTexture(IconList[i]);
	            if (ti != null)
	            {
	                GUI.Label(rect, ti);
	            }
	            else
	            {
	                GUI.Label(rect, "not loaded");
	            }
	        }
	        
			// 終了ボタン
			if (GUI.Button(new Rect(0, 576, 128, 64), "00entry"))
			{
			  cSceneManager.ChangeScene("00entry", true, false);
			}
			if (GUI.Button(new Rect(160, 576, 128, 64), "delete"))
			{
               m_Resources.releaseAll();
			}
			if (GUI.Button(new Rect(320, 576, 128, 64), "reload"))
			{
	            m_Resources.loadTextureList(IconList);
			}
		}
	}
}
