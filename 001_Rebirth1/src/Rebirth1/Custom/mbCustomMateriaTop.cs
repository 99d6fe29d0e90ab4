/*
 * Materia menu scene: Awake loads the menu atlas and builds four buttons in a column on the right,
 * and Start opens the shared caption and back button and fades in. Only the Synthesis button sets
 * m_SelectedButton; the next Update then starts a cMateriaSynthesisMode phase and destroys the
 * buttons while it runs. Update keeps driving the phase until it reports its end, then wakeup
 * restores the message and back button and rebuilds the buttons. The back callback either leaves
 * the scene or steps the running phase back one level.
 */
namespace Rebirth1.Custom
{
	using UnityEngine;
	using Rebirth1.Sys;
	using Rebirth1.GM;
	using Rebirth1.Duel;
	using Rebirth1.Common;

	////////////////////////////////////////////////////////////////////////
	// マテリアメニュー
	////////////////////////////////////////////////////////////////////////
	public class mbCustomMateriaTop : MonoBehaviour
	{
		/// <summary>
		/// Values follow the button order in createButton; Max means no button is pending.
		/// </summary>
		private enum eButton{
			Synthesis,
			Evolution,
			Sell,
			Box,
			Max,
		};

		/// <summary>
		/// Non-null only while a synthesis phase runs; Update and backCallBack both branch on it.
		/// </summary>
		private cDuelPhase m_Phase;

		private string m_PrevScene = "Custom";
		private eButton m_SelectedButton = eButton.Max;

		// 順番で。
		private cCustomButton[] m_Buttons = new cCustomButton[4];
		private GameObject[] m_ButtonIcons = new GameObject[4];
		private GameObject[] m_SelectingIcons = new GameObject[4];

		void Awake()
		{
			createButton();

			// public eLayout Position プロパティにすると静的だからinspectorでセットできないので。
			cLayout.GUILayoutLeft();
		}
		
		//--------------------------------
		// Use this for initialization
		void Start()
		{
			open();
		}

		//-----------------
		private void open()
		{
			cCommonScreen.caption = eCaption.CUSTOM;
			cCommonScreen.message = "マテリアメニュー";
			cCommonScreen.Open();
			// The user status hidden here, like the footer menu and character model below, is
			// shown again by close or backCallBack.
			cUserStatus.Hide();

			// フェードイン
			cScreen.FadeIn();

			//フッターメニューは消しておく。
			cCommonMenu.Close();
			// 戻るを表示。
			cCommonBack.Open( m_PrevScene, false );
			cCommonBack.SetCallback( new cCommonBack.dSelectCB( backCallBack ) );

			cCommonModel.HideChara();
		}

		//--------------------
		// Use this for finalization
		private void close()
		{
			cCommonScreen.Close();
			cCommonBack.Hide();
			cCommonMenu.Open();
			cUserStatus.Open();

			destroyButton();
		}

		// ポップバックから復帰。
		private void wakeup()
		{
			// Only the message and back button are reset; the caption and shared screen from open
			// stay as they were.
			cCommonScreen.message = "マテリアメニュー";	// captionはmenu名。

			// ローカルで持っている合成シーケンスから上がってきてるので、そのシーンを指定しなおす。
			cCommonBack.Open( m_PrevScene, false );
			cCommonBack.SetCallback( new cCommonBack.dSelectCB( backCallBack ) );

			// 作り直し
			createButton();
		}

		private void sleep()
		{
			destroyButton();
		}
		private void destroyButton()
		{
			for( int i = 0; i < 4; ++i ){
				if( m_Buttons[i] != null ){
					// The button's root is fetched before clear, the two icons destroyed, then the
					// root.
					GameObject parent = m_Buttons[i].getParent();
					m_Buttons[i].clear();
					m_Buttons[i] = null;

					GameObject.Destroy( m_ButtonIcons[i] );
					m_ButtonIcons[i] = null;

					GameObject.Destroy( m_SelectingIcons[i] );
					m_SelectingIcons[i] = null;

					if( parent != null ){
						GameObject.Destroy( parent );
					}

				}
			}
		}
		/////////////////////////
		// ボタンのパーツを作る。
		/////////////////////////
		private void createButton(){
			// 4つボタンがある。
			// eModule.Menu相当のアトラスからスクラップのIDをロードする。
			c2dResourceManager.load4Module( eModule.Menu );

			eTexScrap[] eBtnIndexes = { eTexScrap.CustomButton_Synthesis,
										eTexScrap.CustomButton_Evolution,
										eTexScrap.CustomButton_Sell,
										eTexScrap.CustomButton_MateriaBox };
			eTexScrap[] eBtnSelectingIndexes = { eTexScrap.CustomButton_Synthesis_Selected,
												 eTexScrap.CustomButton_Evolution_Selected,
												 eTexScrap.CustomButton_Sell_Selected,
												 eTexScrap.CustomButton_MateriaBox_Selected };
			dButtonReceiverCB[] eBtnCallbacks = { tapSynthesis,
												  tapEvolution,
												  tapSell,
												  tapBox };

			float ANCHOR_HALF_SIZE = 80f;
			float x = 525f;
			float y = 150f;

			// Buttons stack down the right side at x 525, 80 apart: y 150, 230, 310 and 390, all
			// at z -100.
			Vector3[] delta_pos = { new Vector3( x, y + ANCHOR_HALF_SIZE*0, -100f ),
									new Vector3( x, y + ANCHOR_HALF_SIZE*1, -100f ),
									new Vector3( x, y + ANCHOR_HALF_SIZE*2, -100f ),
									new Vector3( x, y + ANCHOR_HALF_SIZE*3, -100f )};

			for( int i = 0; i < 4; ++i ){
				// 2Dオブジェクトを作る。
				m_ButtonIcons[i] = c2dResourceManager.createTexObj( eBtnIndexes[i] );
				m_SelectingIcons[i] = c2dResourceManager.createTexObj( eBtnSelectingIndexes[i] );

				// RIGHT扱いで作って、載っける。
				cLayout.SetPosition( m_ButtonIcons[i].transform, eLayout.RIGHT, delta_pos[i].x, delta_pos[i].y, delta_pos[i].z );
				cLayout.SetPosition( m_SelectingIcons[i].transform, eLayout.RIGHT, delta_pos[i].x, delta_pos[i].y, delta_pos[i].z );

				// Every button but Synthesis, with its highlighted icon, is tinted to a quarter
				// brightness.
				if( i != 0 ){
					// 灰色。
					Color c = new Color( 0.25f, 0.25f, 0.25f, 1f );

					cAssist.changeColor( m_ButtonIcons[i], c );
					cAssist.changeColor( m_SelectingIcons[i], c );
				}
				// 押せるボタンに変える。
				GameObject o = new GameObject();
				o.name = "2dButton_" + ((eButton)i).ToString();
				m_ButtonIcons[i].transform.parent = o.transform;
				m_SelectingIcons[i].transform.parent = o.transform;
				m_Buttons[i] = new cCustomButton();
				m_Buttons[i].setObject( o, m_ButtonIcons[i], m_SelectingIcons[i], null );
				m_Buttons[i].setCallBack( eBtnCallbacks[i] );
			}
		}

		//--------------------------------
		// Update is called once per frame
		void Update()
		{
			if( m_Phase != null ){
				m_Phase.update();
				// The phase is ended and dropped before wakeup, so backCallBack sees no phase
				// afterwards.
				if( m_Phase.isEnd() ){
					m_Phase.end();
					m_Phase = null;

					// 復帰させる。
					wakeup();
				}
			}

			//======================================
			// 選んでる。
			//======================================
			// とりあえずは合成。
			if( m_SelectedButton != eButton.Max ){
				// とりあえずは合成フェーズ。
				m_Phase = new cMateriaSynthesisMode();

				m_Phase.start();
				// The buttons are destroyed so the menu cannot be tapped during the phase, and
				// m_SelectedButton is reset so only one phase starts.
				sleep();
				m_SelectedButton = eButton.Max;
			}
		}

		//--------------------------------
		// 前のシーン。自分を起動する側なので、こっちが分からないポイント。
		public string PrevScene
		{
			set{ m_PrevScene = value; }
			get { return m_PrevScene; }
		}

		////////////////////////////////////////////////
		// backCallBack
		// ○戻る
		////////////////////////////////////////////////
		private  bool backCallBack( string scene, bool fade ){
			cSe.PlayOneShot( eSeId.CANCEL );

			// 今のがPhaseじゃなかったら、戻るというかもう出てっていいわけでModelの_Layerも戻しておかないと。
			if( m_Phase == null ){

				//-------------------
				cCommonModel.ShowChara();
				//-------------------
				cCommonModel.Show();

				return true;
			}

			// ローカルなPhaseに控えてあるので一個浅くする。
			m_Phase.back();

			// ポップバック。「戻る」はここで取り下げる。
			return false;
		}

		//------------------
		// ○ボタンを押した時
		//------------------
		private bool tapSynthesis( cButtonInfo info )
		{
			cSe.PlayOneShot( eSeId.DECIDE );

			// Update reads this on its next call.
			m_SelectedButton = eButton.Synthesis;

			return false; // 上のレイヤーに処理をしてほしくない場合は、falseを返すべし。
		}
		private bool tapEvolution( cButtonInfo info  )
		{
			// The other three buttons only play a sound and never set m_SelectedButton.
			cSe.PlaySlot( eSeId.COUNT_DOWN, false, 1f );

			return false; // 上のレイヤーに処理をしてほしくない場合は、falseを返すべし。
		}
		private bool tapSell( cButtonInfo info )
		{
			cSe.PlaySlot( eSeId.COUNT_DOWN, false, 1f );

			return false; // 上のレイヤーに処理をしてほしくない場合は、falseを返すべし。
		}
		private bool tapBox( cButtonInfo info )
		{
			cSe.PlaySlot( eSeId.COUNT_DOWN, false, 1f );

			return false; // 上のレイヤーに処理をしてほしくない場合は、falseを返すべし。
		}
	}
}
