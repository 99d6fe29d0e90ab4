/*
 * Drives a model viewer that shows one prefab from m_Prefabs at a time, chosen by a rank (three
 * names) and a type (eleven names). Rank changes come from a row of OnGUI buttons. Type changes
 * come from a vertical menu polled in Update. Either path calls loadModel, which swaps the
 * controller's target. m_Prefabs is indexed as three ranks per type, so showing every combination
 * needs 33 entries in that order.
 */
using Rebirth1.GM;
using Rebirth1.Model;
using Rebirth1.Sys;
using UnityEngine;
using Rebirth1;
using Rebirth1.Duel;



namespace Rebirth1.GM
{
	public class mbViewerTargetManager : MonoBehaviour
	{
		private cViewerModelController m_Controller = new cViewerModelController();
		private int m_Rank = 0;
		private int m_Type = 0;
		public GameObject[] m_Prefabs;
		/// <summary>
		/// Rank names by index; the index is the rank part of the prefab index.
		/// </summary>
		private string[] ranks = { "Normal", "High", "Rare" };
		/// <summary>
		/// Type names by index; they label the vertical menu, and a selected item's name is looked
		/// up here to get m_Type.
		/// </summary>
		private string[] types = { "Fire", "ModelFire", "SceneFire", "Ice", "ModelIce", "SceneIce", "Bolt", "SceneBolt", "破晄撃", "凶斬り", "神羅ビル脱出"};
		private cViewerSelectItem m_VerticalMenu = new cViewerSelectItem();

		void Awake()
		{
			// Done in Awake so the menu holds its items before Update first polls it.
			m_VerticalMenu.Layout = eLayout.RIGHT;
            createList();
		}

		// Use this for initialization
		void Start()
		{
			// Shows the default model, prefab 0 (Normal, Fire), before any selection is made.
			this.loadModel();
			 m_Controller.Mode = cViewerModelController.eMode.Move;
		}

		// Update is called once per frame
		void Update()
		{
			m_Controller.update();
			m_VerticalMenu.update();

			cViewerItemData item = m_VerticalMenu.getSelectedItem();
			if (item != null)
			{
                int l = 0;
                // Linear search for the selected name; l ends as the matching type index.
                for( l=0;l<types.Length;l++ )
                {
                    if( item.Name == types[l] )
                    {
                        break;
                    }
                }

                m_Type = l;
                loadModel();
			}
		}

        void OnGUI()
        {
            m_Controller.draw();

			cLayout.GUILayoutLeft();
			{//default
				int w = 128;
				int h = 128;

				int x = 4;
				int y = 640 - h - 4;

				GUIStyle normalButtonStyle = new GUIStyle(GUI.skin.button);
				if (GUI.Button(new Rect(x, y, w, h), "Exit", normalButtonStyle))
				{
					Application.LoadLevel("00Entry");
				}
			}

            string strRank = ranks[m_Rank];
            string strType = types[m_Type];

            GUI.Label(new Rect(16, 16, 256, 32), "Rank:" + strRank);
            GUI.Label(new Rect(16, 48, 256, 32), "Type:" + strType);
            // Same formula loadModel uses: for example, Rare (2) with Ice (3) gives 2 + 3 * 3 =
            // 11.
            GUI.Label(new Rect(16, 80, 256, 32), "Index:" + (m_Rank + (m_Type * 3)));

			cLayout.GUILayoutRight();
            {//label
                int w = 128;
                int h = 64;

                int x = 853 - w - 4;
                int y = 16;

                GUI.Label(new Rect(x - 380, y, w, h), "Select Rank");
            }
            {//default
                int w = 128;
                int h = 64;

                int x = 853 - w - 4;
                int y = 16;

                // Rank buttons run right to left from x 721: Normal at 721, High at 571, Rare at
                // 421. Pressing the rank already shown does nothing.
                for (int i = 0; i < 3; ++i)
                {
                    if (GUI.Button(new Rect(x - (i * 150), y, w, h), ranks[i]))
                    {
                        if (m_Rank != i)
                        {
                            m_Rank = i;
                            loadModel();
                        }
                    }
                }
            }

            {//label
                int w = 128;
                int h = 64;

                int x = 853 - w - 4;
                int y = 16;

                GUI.Label(new Rect(x, y + 100, w, h), "Select Type");
            }
            {//default
                m_VerticalMenu.draw();
            }
                
        }

        private void loadModel()
        {
            if (m_Controller.Target != null)
            {
                // The old model is destroyed first, so only one is on screen at a time.
                Destroy(m_Controller.Target);
                m_Controller.Target = null;
            }

			GameObject obj = (GameObject)Instantiate(m_Prefabs[m_Rank + m_Type * 3]);
            obj.transform.position = new Vector3(0, 0, 1.7f);
            m_Controller.Target = obj;
        }

        public void createList()
        {
            cViewerItemData[] items = new cViewerItemData[types.Length];

            for (int i = 0; i < items.Length; i++)
            {
                items[i] = new cViewerItemData();
                items[i].Size = new Vector2(128, 64);
                items[i].Node = new cResourceTreeNode();
                items[i].Node.Name = types[i];
            }

            m_VerticalMenu.setup(items, new Rect(661, 132, 160, 480));
        }
	}
}
