/*
 * Shows the synthesis preview's two buttons and a row of scaled ingredient thumbnails. show builds
 * the buttons, setIngredients lays out the thumbnails, and hide destroys both and resets Result. A
 * button tap only records a choice in Result, which the owner polls and resets to Max.
 */
using UnityEngine;

namespace Rebirth1.Custom
{
    public class cMateriaSynthesisPreview
    {
        //####################################################################################
        //##　定義
        //####################################################################################

        /// <summary>
        /// 選択結果
        /// </summary>
        public enum eSelection
        {
          /// <summary>
          /// The values also act as button indices in setupButton, with 0 for Clear and 1 for
          /// Decide, and they name the button root objects.
          /// </summary>
          Clear,    // 素材リストに戻る
          Decide,   // 決定
          /// <summary>
          /// Max means no choice is pending.
          /// </summary>
          Max,
        };
      
        //####################################################################################
        //##　メンバ変数定義
        //####################################################################################
        /// <summary>
        /// 素材に使用する<c>Materia</c>つまドネイルのインスタンス
        /// </summary>
        private cMateriaThumbnailOld[] m_Ingredients;
        /// <summary>
        /// ＵＩのボタンアセット
        /// </summary>
        private cCustomButton[] m_Buttons = new cCustomButton[2];
        private GameObject[] m_ButtonIcons = new GameObject[2];
        private GameObject[] m_SelectingIcons = new GameObject[2];
        /// <summary>
        /// Stays Max until a button is tapped.
        /// </summary>
        private eSelection m_Result = eSelection.Max;
        private bool m_Active = true;
        
        //####################################################################################
        //##　メンバメソッド
        //####################################################################################
        public void show()
        {
            setupButton();
        }
    
        public void hide()
        {
            // Null checks let hide skip slots that were never built, so it also works before show.
            for(int i = 0; i < 2; i++)
            {
                if(m_Buttons[i] != null)
                {
                    GameObject parent = m_Buttons[i].getParent();
                    m_Buttons[i].clear();
                    m_Buttons[i] = null;
                    if(parent != null){
                        // The root made in setupButton is destroyed after the button is cleared.
                        Object.Destroy(parent);
                    }
                }
                if(m_ButtonIcons[i] != null){
                    Object.Destroy(m_ButtonIcons[i]);
                    m_ButtonIcons[i] = null;
                }
                if(m_SelectingIcons[i] != null){
                    Object.Destroy(m_SelectingIcons[i]);
                    m_SelectingIcons[i] = null;
                }
            }
            destroyIngredients();
            // Resetting here keeps an old choice from being seen the next time the preview is
            // shown.
            m_Result = eSelection.Max;
        }
        
        //#############################################
        //##　プロパティ
        //#############################################
        #region 外部参照用プロパティ定義
        public eSelection Result
        {
            get { return m_Result; }
            set { m_Result = value; }
          
        }

        public bool Activation
        {
            set
            {
                if(m_Active != value)
                {
                    m_Active = value;
                }
            }
            get{ return m_Active; }
        }
        #endregion // 外部参照用プロパティ定義
        
        //#############################################
        //##　補助ルーチン
        //#############################################

        private void setupButton()
        {
            Duel.eTexScrap[] icons = new Duel.eTexScrap[] {
                              Duel.eTexScrap.Button00_Clear, Duel.eTexScrap.CustomButton_SynthesisConfirm, Duel.eTexScrap.CustomButton_Cancel,
                          };
            Duel.eTexScrap[] selecting = new Duel.eTexScrap[] {
                              Duel.eTexScrap.Button00_Clear_Selected, Duel.eTexScrap.CustomButton_SynthesisConfirm_Selected, Duel.eTexScrap.CustomButton_Cancel_Selected,
                          };
            //#############################################
            //##    各ボタンで呼び出されるメソッド設定
            //#############################################
            Sys.dButtonReceiverCB[] cbArray = new Sys.dButtonReceiverCB[] {
                                                      tapClear, tapDecide, tapCancel,
                                                  };
            
            // Both buttons share this height and depth and differ only in x.
            float Y = 450.0f;
            Vector3[] pos = new Vector3[2]{
                new Vector3(158.0f,  Y, -200.0f),
                new Vector3(382.0f,  Y, -200.0f),
            };
            // Only the first two entries of each array are used, giving the Clear and Decide
            // buttons.
            for(int i = 0; i < 2; i++)
            {
                // Unity 向け	UI を作成
                m_ButtonIcons[i] = Duel.c2dResourceManager.createTexObj(icons[i]);
                m_SelectingIcons[i] = Duel.c2dResourceManager.createTexObj(selecting[i]);
                Sys.cLayout.SetPosition(m_ButtonIcons[i].transform, Sys.eLayout.CENTER, pos[i].x, pos[i].y, pos[i].z);
                Sys.cLayout.SetPosition(m_SelectingIcons[i].transform, Sys.eLayout.CENTER, pos[i].x, pos[i].y, pos[i].z);
                
                // 親オブジェクト作成
                GameObject root = new GameObject();
                // Casting i to eSelection gives root names such as 2dButton_Clear.
                root.name = "2dButton_" + ((eSelection)i).ToString();
                m_ButtonIcons[i].transform.parent = root.transform;
                // Parenting both icons under one root lets hide remove the whole button by
                // destroying that root.
                m_SelectingIcons[i].transform.parent = root.transform;
                
                // UI 作成
                m_Buttons[i] = new cCustomButton();
                m_Buttons[i].setObject(root, m_ButtonIcons[i], m_SelectingIcons[i]);
                m_Buttons[i].setCallBack(cbArray[i]);
            }
            return;
        }

        private bool tapDecide(Sys.cButtonInfo info)
        {
            // 強化開始
            m_Result = eSelection.Decide;
            return false;
        }

        private bool tapClear(Sys.cButtonInfo info)
        {
            // 素材選択をやり直す
            m_Result = eSelection.Clear;
            return false;
        }

        private bool tapCancel(Sys.cButtonInfo info)
        {
            return false;
        }

        /// <param name="materias"></param>
        /// <param name="num"></param>
        public void setIngredients(GM.cMateria[] materias, int num)
        {
            // Rebuilds thumbnails for the first num materias; materias must hold at least num
            // entries.
            m_Ingredients = new cMateriaThumbnailOld[num];
            float scale = 0.75f;
            float posY = 320.0f;
            float thumbDisX = 150.0f * scale;
            // Centers the row across 853 units, treating a thumbnail as 120 units wide before
            // scaling, with a step of 150 × 0.75 = 112.5. For num = 5, posX = (853 − 450 − 90) / 2
            // = 156.5, so thumbnails sit at 156.5, 269, 381.5, 494 and 606.5, leaving 156.5 on
            // each side.
            float posX = (853.0f - (thumbDisX * (num - 1)) - (120.0f * scale)) / 2.0f;
            for(int i = 0; i < num; i++)
            {
                m_Ingredients[i] = new cMateriaThumbnailOld();
                m_Ingredients[i].setMateria(materias[i]);
                // Each thumbnail is set to show the materia's rarity.
                m_Ingredients[i].changeParam(eMateriaParam.Rarity);
                m_Ingredients[i].setPosition(Sys.eLayout.CENTER, new Vector3(posX + thumbDisX * i, posY, -300.0f));
                // The 0.75 scale is applied to the object after it is positioned.
                m_Ingredients[i].getGameObject().transform.localScale = (scale * Vector3.one);
            }
        }

        public void destroyIngredients()
        {
            // Returns early when no thumbnails exist, such as when hide runs before
            // setIngredients.
            if(m_Ingredients == null){
                return;
            }

            for(int i = 0; m_Ingredients.Length > i; i++)
            {
                m_Ingredients[i].destroyView();
                m_Ingredients[i] = null;
            }
            m_Ingredients = null;
        }
    };
}	// Rebirth1.Custom
