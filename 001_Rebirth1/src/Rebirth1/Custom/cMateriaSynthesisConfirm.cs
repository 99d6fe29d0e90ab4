/*
 * Presents a three-button choice for materia synthesis: use materia, use an item, or cancel. show
 * builds each button from a normal and a selected image placed under its own holder object. The
 * caller polls Result, which stays Max until a handler records a choice. hide destroys the
 * holders, drops the buttons and resets Result to Max.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.Duel;

namespace Rebirth1.Custom { 
    public class cMateriaSynthesisConfirm {
        /// <summary>
        /// Max serves both as the button count and as "no choice yet" in m_Result.
        /// </summary>
        public enum eSelection {
            UseMateria,
            UseItem,
            Cancel,

            Max,
        }
        
        cCustomButton[] m_Buttons = new cCustomButton[(int)eSelection.Max];
        GameObject[] m_ButtonIcons = new GameObject[(int)eSelection.Max];
        GameObject[] m_SelectingIcons = new GameObject[(int)eSelection.Max];
        
        eSelection m_Result = eSelection.Max;

        bool m_Active = true;

        public cMateriaSynthesisConfirm() {
        }
        
        public void show( ) {
            setupButton();
        }
        public void hide() {
            for ( int i = 0; i < (int)eSelection.Max; ++i) {
                if (m_Buttons[i]!=null) {
                    // The holder is fetched before the button is cleared and dropped. Destroying
                    // it also removes both icons parented under it.
                    GameObject parent = m_Buttons[i].getParent();
                    m_Buttons[i].clear();
                    m_Buttons[i] = null;
                    if (parent!=null) {
                        GameObject.Destroy(parent);
                    }
                }
                m_ButtonIcons[i] = null;
                m_SelectingIcons[i] = null;
            }
            m_Result = eSelection.Max;

        }
        
        
        public bool Activation
        {
            get { return m_Active; }
            set { if (m_Active==value) return; m_Active = value; }
        }

        void setupButton() {
            eTexScrap[] texs = {
                eTexScrap.CustomButton_Synthesis2,
                eTexScrap.CustomButton_Synthesis3,
                eTexScrap.CustomButton_Cancel,
            };

            eTexScrap[] select_texs = {
                eTexScrap.CustomButton_Synthesis2_Selected,
                eTexScrap.CustomButton_Synthesis3_Selected,
                eTexScrap.CustomButton_Cancel_Selected,
            };
            
            dButtonReceiverCB[] callbacks = {
                new dButtonReceiverCB( tapMateria ),
                new dButtonReceiverCB( tapItem ),
                new dButtonReceiverCB( tapCancel ),
            };
            
            // The buttons stack downward from y 350 in steps of 64 (350, 414, 478), at z -100 in
            // centre layout.
            float button_space = 64;
            float x = 302;
            float y_s = 350;
            Vector3[] button_position_ary = {
                new Vector3(x,y_s,-100),
                new Vector3(x,y_s + button_space,-100),
                new Vector3(x,y_s + button_space * 2 , -100),
            };

            for ( int i = 0; i < (int)eSelection.Max; ++i ) {
                m_ButtonIcons[i] = c2dResourceManager.createTexObj( texs[i] );
                m_SelectingIcons[i] = c2dResourceManager.createTexObj( select_texs[i] );
                cLayout.SetPosition( m_ButtonIcons[i].transform,eLayout.CENTER, button_position_ary[i].x, button_position_ary[i].y, button_position_ary[i].z );
                cLayout.SetPosition( m_SelectingIcons[i].transform,eLayout.CENTER, button_position_ary[i].x, button_position_ary[i].y, button_position_ary[i].z );
                // The materia option is drawn dark grey (0.25 on each colour channel) in both its
                // normal and selected images.
                if (i == (int)eSelection.UseMateria ) {
                    Color col = new Color(0.25f,0.25f,0.25f,1);
                    cAssist.changeColor(m_ButtonIcons[i],col);
                    cAssist.changeColor(m_SelectingIcons[i],col);
                }
                GameObject parent = new GameObject();
                parent.name = "2dButton_" + ((eSelection)i).ToString();
                m_ButtonIcons[i].transform.parent = parent.transform;
                m_SelectingIcons[i].transform.parent = parent.transform;
                m_Buttons[i] = new cCustomButton( );
                m_Buttons[i].setObject( parent, m_ButtonIcons[i], m_SelectingIcons[i] );
                m_Buttons[i].setCallBack( callbacks[i] );
            }
            
        }
        //---------------------
        // ボタンイベント
        //---------------------
        bool tapMateria( cButtonInfo info ) {
            // ダミーサウンド
            cSe.PlayOneShot( eSeId.COUNT_DOWN );
            // m_Result is left unchanged, so a caller polling Result still sees Max after this
            // tap.
            return false;
        }

        bool tapItem( cButtonInfo info ) {
            // This is the only handler here that returns true. It records the result before
            // playing the sound.
            m_Result = eSelection.UseItem;
            cSe.PlayOneShot( eSeId.DECIDE );
            return true;
        }

        bool tapCancel( cButtonInfo info ) {
            cSe.PlayOneShot( eSeId.CANCEL );
            // Cancel is recorded as a result rather than closing anything; the caller reacts to
            // it.
            m_Result = eSelection.Cancel;
            return false;
        }

        /// <summary>
        /// Max means nothing has been chosen since the object was created or since the last hide.
        /// </summary>
        public eSelection Result { get { return m_Result; } }
    }
}
