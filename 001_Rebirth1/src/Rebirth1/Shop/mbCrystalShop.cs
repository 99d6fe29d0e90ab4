/*
 * Runs the gem shop screen as a singleton MonoBehaviour instantiated from a prefab. Start loads
 * menu resources, builds the item list view, registers the back button and creates two information
 * buttons. Once startSequence is called, a coroutine loops: it waits for a list selection, shows a
 * confirmation window with buy and cancel buttons, and on buy adds the gems to the user data and
 * shows a completion window until any click. The back button sets m_End, which ends that loop, and
 * deleteInstance tears the list view and object down.
 */
namespace Rebirth1.Shop {
    using System;
    using System.Collections;
    using Rebirth1.Common;
    using Rebirth1.Custom;
    using Rebirth1.Duel;
    using Rebirth1.Sys;
    using UnityEngine;

    public class mbCrystalShop : MonoBehaviour {
        /// <summary>
        /// Max is the count of information buttons, and it sizes every per-button array below.
        /// </summary>
        private enum eInformation { LawAboutSettlement, LawAboutTrading, Max }

        private cCrystalShopList m_List = null;
        private bool m_End = false;

        private cCustomButton[] m_Buttons = new cCustomButton[ (int)eInformation.Max ];

        /// <summary>
        /// Makes createButtons a one-time operation.
        /// </summary>
        private bool m_ButtonCreated = false;

        private GameObject m_Parent        = null;
        private GameObject[] m_ButtonIcons  = new GameObject[ (int)eInformation.Max ];
        private GameObject[] m_SelectingIcons = new GameObject[ (int)eInformation.Max ];

        private static mbCrystalShop m_Instance = null;

        private void Awake() {
            // Cached so that the dialog windows and buttons created by the coroutine are parented
            // under this object.
            m_Parent = gameObject;
        }

        private void Start() {
            // The Always and Menu modules are loaded before the list view and the texture buttons
            // are created from c2dResourceManager.
            c2dResourceManager.load4Module( eModule.Always );
            c2dResourceManager.load4Module( eModule.Menu );

            m_List = new cCrystalShopList();
            m_List.createView();

            // The back callback only sets m_End; coroutineSequence polls that flag to stop.
            cCommonBack.SetCallback( new cCommonBack.dSelectCB( cancelButton ) );
            cCommonBack.Open( "", false );

            createButtons();
        }

        private void Update() {
            // m_List is created in Start, so this depends on Start having run first, which Unity
            // guarantees before the first Update.
            m_List.update();

        }

        private void OnGUI() {
            if( cScreen.IsFade() ) {
                return;
            }
            if( !cCommonScreen.IsReady() ) {
                return;
            }

        }

        private void createButtons() {
            if (m_ButtonCreated) {
                return;
            }
            this.m_ButtonCreated = true;

            // These three arrays run in parallel, indexed by eInformation, and each must hold
            // exactly Max entries.
            eTexScrap[] scrapIds = new eTexScrap[ (int)eInformation.Max ] {
                eTexScrap.CrystalShop_Button_A,
                eTexScrap.CrystalShop_Button_B,
            };
            Vector3[] poss = new Vector3[ (int)eInformation.Max ] {
                new Vector3(  82f, 534f, -100f ),
                new Vector3( 458f, 534f, -100f ),
            };
            dButtonReceiverCB[] callbacks = new dButtonReceiverCB[ (int)eInformation.Max ] {
                new dButtonReceiverCB( tapSettlement ),
                new dButtonReceiverCB( tapTrading ),
            };

            for (int i = 0; i < ((int)eInformation.Max); i++) {
                // Each button gets its own parent named after its enum value. Both icons go under
                // it, and it goes under this object, so destroying the shop also removes the
                // buttons.
                GameObject parent = new GameObject( ((eInformation)i).ToString() );
                m_ButtonIcons[i] = c2dResourceManager.createTexObj( scrapIds[i] );
                // The selected-state texture is taken from the scrap id directly after the normal
                // one, so each pair of ids in eTexScrap must stay adjacent.
                m_SelectingIcons[i] = c2dResourceManager.createTexObj( scrapIds[i]+1 );

                m_ButtonIcons[i].SetActive( true );
                m_SelectingIcons[i].SetActive( true );

                cLayout.SetPosition( m_ButtonIcons[i].transform, eLayout.CENTER, poss[i].x, poss[i].y, poss[i].z );
                cLayout.SetPosition( m_SelectingIcons[i].transform, eLayout.CENTER, poss[i].x, poss[i].y, poss[i].z );

                m_ButtonIcons[i].transform.parent = parent.transform;
                m_SelectingIcons[i].transform.parent = parent.transform;

                parent.transform.parent = this.transform;
                m_Buttons[i] = new cCustomButton();
                m_Buttons[i].setObject( parent, m_ButtonIcons[i], m_SelectingIcons[i], null );

                m_Buttons[i].setCallBack( callbacks[i] );
            }
        }

        private bool cancelButton( string sceneName, bool fade ) {
            // Returns false after flagging the end; the shown code does nothing else here.
            m_End = true;

            return false;
        }

        public bool isEnd() {
            return m_End;
        }

        private IEnumerator coroutineSequence() {
            if( cScreen.IsFade() ) {
                yield return null;
            }
            if( !cCommonScreen.IsReady() ) {
                yield return null;
            }

            // Each pass through this loop is one purchase attempt. A cancel jumps back here
            // through continue.
            while( true ) {
                cCommonBack.Show();
                cAssist.changeColor( m_ButtonIcons[0], Color.white );
                cAssist.changeColor( m_ButtonIcons[1], Color.white );

                // The list is re-enabled and any stale selection is cleared before the wait for a
                // new tap begins.
                m_List.Activation = true;
                m_List.SelectedData = null;
                cShopItem item = null;
                while( item == null ) {
                    // After the back button is pressed, the coroutine waits one more frame and
                    // then ends, so no dialog opens.
                    if( isEnd() ) {
                        yield return null;
                        yield break;
                    }
                    if( m_List.SelectedData != null ) {
                        item = m_List.SelectedData;
                        // The selection is cleared as it is taken, so the same tap is not used
                        // again on the next pass.
                        m_List.SelectedData = null;
                        cSe.PlayOneShot( eSeId.DECIDE );
                        break;
                    }
                    yield return null;
                }
                // While the dialog is open, the list stops taking input, both information buttons
                // turn gray and the common back button is hidden.
                m_List.Activation = false;

                cAssist.changeColor( m_ButtonIcons[0], Color.gray );
                cAssist.changeColor( m_ButtonIcons[1], Color.gray );
                cCommonBack.Hide();

                int width = 512;
                int height = 150;
                GameObject window = cCommonWindow.GenerateObj( width, height, eOriginIs.LEFT_MIDDLE );
                {
                    // This is integer arithmetic: (853 - 512) / 2 = 170, not 170.5.
                    float x = (853 - width) / 2;
                    float y = 320f;
                    float z = -900f;
                    Utility.set2D( window, eLayout.CENTER, new Vector3( x, y, z ), Vector3.one, m_Parent );
                    cTextObj text_generator = new cTextObj( new cTextObjParam() { lineSpacing = 1.25f } );
                    string text = "ジェム" + item.Number + "個を\n" + item.Value + "円で購入します。\nよろしいですか？";
                    GameObject text_obj = text_generator.GenerateObj( text, eOriginIs.LEFT_TOP );
                    // The text is placed 32 units in from the window's left edge at y = 320 + 32 -
                    // 75 = 277, with z one unit below the window's z.
                    Utility.set2D( text_obj, eLayout.CENTER, new Vector3( x + 32f, y + 32f - height / 2, z - 1f ), Vector3.one, window );
                }
                {
                    // This is the opening animation: the window's y scale grows from 0 to 1 over
                    // 0.125 s. The time is clamped, so the last frame lands exactly on 1; with a
                    // deltaTime of 0.05 the scale goes 0.4, 0.8, 1.0.
                    float wait = 0.125f;
                    float time = 0f;
                    while (time < wait) {
                        time += Time.deltaTime;
                        if (time > wait) {
                            time = wait;
                        }
                        window.transform.localScale = new Vector3( 1f, time/wait, 1f );
                        cLayout.SetScale( window.transform );
                        yield return null;
                    }
                }

                // The two button delegates capture these locals and set them. Each delegate checks
                // its flag first, so repeated taps play the sound only once.
                bool ok = false, cancel = false;
                GameObject ok_button = cCommonButton.GenerateObj( Localization.Get("Text_On_Mission_BuyButton"), 256,
                    delegate(GameObject obj) {
                        if( !ok ) {
                            cSe.PlayOneShot( eSeId.DECIDE );
                            ok = true;
                        }
                        return;
                    }
                );
                GameObject cancel_button = cCommonButton.GenerateObj( Localization.Get("Text_On_Mission_CencelButton"), 256,
                    delegate(GameObject obj) {
                        if( !cancel ) {
                            cSe.PlayOneShot( eSeId.CANCEL );
                            cancel = true;
                        }
                        return;
                    }
                );
                Utility.set2D( ok_button, eLayout.CENTER, new Vector3( 618f, 460f, -700f ), Vector3.one, m_Parent);
                Utility.set2D( cancel_button, eLayout.CENTER, new Vector3( 234f, 460f, -700f ), Vector3.one, m_Parent);
                while( !ok && !cancel ) {
                    yield return null;
                }
                // The buttons are destroyed before the window shrinks, so no further input reaches
                // them.
                Utility.destroy( ref ok_button );
                Utility.destroy( ref cancel_button );

                {
                    float wait = 0.125f;
                    float time = 0f;
                    while (time < wait) {
                        time += Time.deltaTime;
                        if (time > wait) {
                            time = wait;
                        }
                        // Closing animation, the reverse of the opening one: the y scale falls
                        // from 1 to 0.
                        window.transform.localScale = new Vector3( 1f, 1f-time/wait, 1f );
                        cLayout.SetScale( window.transform );
                        yield return null;
                    }
                }
                Utility.destroy( ref window );

                if( cancel ) {
                    continue;
                }

                // On confirm, the only state change in the shown code is adding item.Number to the
                // user's crystal count and then refreshing the status display.
                Rebirth1.GM.cUserData.instance.crystal += item.Number;
                cUserStatus.Reflesh();

                width = 512;
                height = 150;
                window = cCommonWindow.GenerateObj( width, height, eOriginIs.LEFT_MIDDLE );
                {
                    float x = (853 - width) / 2;
                    float y = 320f;
                    float z = -900f;
                    Utility.set2D( window, eLayout.CENTER, new Vector3( x, y, z ), Vector3.one, m_Parent );
                    cTextObj text_generator = new cTextObj( new cTextObjParam() { lineSpacing = 1.25f } );
                    string text = item.Value + "円を支払って\nジェム" + item.Number + "個を購入しました！";
                    GameObject text_obj = text_generator.GenerateObj( text, eOriginIs.LEFT_TOP );
                    Utility.set2D( text_obj, eLayout.CENTER, new Vector3( x + 32f, y + 32f - height / 2, z - 1f ), Vector3.one, window );
                }
                {
                    float wait = 0.125f;
                    float time = 0f;
                    while (time < wait) {
                        time += Time.deltaTime;
                        if (time > wait) {
                            time = wait;
                        }
                        window.transform.localScale = new Vector3( 1f, time/wait, 1f );
                        cLayout.SetScale( window.transform );
                        yield return null;
                    }
                }

                // The completion window stays open until a click anywhere.
                while( !Common.anywhereClick() ){
                    yield return null;
                }
                cSe.PlayOneShot(eSeId.DECIDE);
                {
                    float wait = 0.125f;
                    float time = 0f;
                    while (time < wait) {
                        time += Time.deltaTime;
                        if (time > wait) {
                            time = wait;
                        }
                        window.transform.localScale = new Vector3( 1f, 1f-time/wait, 1f );
                        cLayout.SetScale( window.transform );
                        yield return null;
                    }
                }
                // The window is gone, and the loop returns to waiting for the next list selection.
                Utility.destroy( ref window );
            }
        }

        /// <summary>
        /// Call this only after Start, because the coroutine uses m_List and the button icons that
        /// Start creates.
        /// </summary>
        public void startSequence() {
            StartCoroutine( coroutineSequence() );
        }

        /// <summary>
        /// Both information buttons only play a sound and return false.
        /// </summary>
        private bool tapSettlement( cButtonInfo info ) {
            Rebirth1.Sys.cSe.PlayOneShot(Rebirth1.Sys.eSeId.COUNT_DOWN);
            return false;
        }

        private bool tapTrading( cButtonInfo info ) {
            Rebirth1.Sys.cSe.PlayOneShot(Rebirth1.Sys.eSeId.COUNT_DOWN);
            return false;
        }

        /// <summary>
        /// Creates the instance lazily on first access, so callers never receive null unless the
        /// prefab fails to load.
        /// </summary>
        public static mbCrystalShop getInstance() {
            if (m_Instance == null) {
                createInstance();
            }
            return m_Instance;
        }

        public static void createInstance() {
            if (m_Instance != null) {
                return;
            }

            GameObject prefab = cResources.Load( "Assets/ABResources/Shop/CrystalShop.prefab" ) as GameObject;
            // Instantiating runs Awake right away; Start runs later, before that object's first
            // Update.
            GameObject gameObject = UnityEngine.Object.Instantiate( prefab ) as GameObject;
            m_Instance = gameObject.GetComponent< mbCrystalShop >();
        }

        public static void deleteInstance() {
            if (m_Instance == null) {
                return;
            }
            // The list view is destroyed before the GameObject. Clearing the static lets the next
            // getInstance build a fresh shop.
            m_Instance.m_List.destroyView();
            UnityEngine.Object.Destroy( m_Instance.gameObject );
            m_Instance = null;
        }
    }
}
