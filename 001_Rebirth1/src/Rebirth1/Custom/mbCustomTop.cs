/*
 * Builds the custom menu top screen. Start queues icon loads, fades the screen in, starts the menu
 * music and opens the common caption screen. It then creates five buttons from parallel tables
 * indexed by eButton, each a parent object holding a normal icon, a selected icon and a caption
 * texture. Only the weapon button keeps full colour, can carry a new badge and changes scene when
 * tapped; the other four only play a sound. Update and OnGUI return early while icons load, while
 * the screen fades or while the common screen is not ready, and OnGUI shows a loading box during
 * the wait.
 */
using UnityEngine;

namespace Rebirth1.Custom {
	/// <summary>
	/// カスタムトップ画面制御.
	/// </summary>
	public class mbCustomTop : MonoBehaviour {
		/// <summary>
		/// The order of these entries is the index into every table in Start and into the member
		/// arrays, and Max sets their length, so a new button must go before Max and into all five
		/// tables in Start.
		/// </summary>
		private enum eButton {
			Deck,		///< デッキ.
			Materia,	///< マテリア.
			Weapon,		///< 武器.
			Character,	///< 装備.
			Machine,	///< 機体.
			Max
		}
		private GUIStyle m_ButtonStyle;		///< ボタンの描画スタイルポインタ.

		/// <summary>
		/// Default value returned by PrevScene until a caller assigns one.
		/// </summary>
		private string m_PrevScene = "00entry";

		/// <summary>
		/// 初期化.
		/// </summary>
		public static void Initialize() {
			// 武器アイコンの読み込みを登録.
			for (int i = 1; i < 24; ++i) {
				// Registers each eWeapon value from 1 to 23 by casting the loop counter, so value
				// 0 is not registered.
				Sys.cIconManager.RegistLoad((GM.eWeapon)i);
			}
			
			// マテリアアイコンの読み込みを登録.
			GM.cMateriaBox mat_box = GM.cPlayerWealth.Instance.MateriaBox;
			// Only slots that return a non-null materia are registered and empty slots are
			// skipped; the loads queued here are what Update and OnGUI wait for through IsLoading.
			int num = mat_box.getNumber();
			for (int i = 0; i < num; ++i) {
				GM.cMateria mat = mat_box.getMateria(i);
				if (mat == null) {
					continue;
				}

				Sys.cIconManager.RegistLoad(mat.getID());
			}		
		}
		/// <summary>
		/// 破棄.
		/// </summary>
		public static void Finalize() {
			// アイコンデータを開放.
			Sys.cIconManager.Clear();
		}

		/// <summary>
		/// スタート時に処理.
		/// </summary>
		void Awake() {
		}

		/// <summary>
		/// These four arrays are filled slot by slot in Start, with one element per eButton value.
		/// </summary>
		private cCustomButton[] m_Buttons       = new cCustomButton[(int)eButton.Max];   ///< カスタムボタン操作クラス.
		private GameObject[]    m_ButtonIcons   = new GameObject[(int)eButton.Max];		///< 各種ボタンのアイコン.
		private GameObject[]    m_SelectingIcons= new GameObject[(int)eButton.Max];		///< 選択中のボタンのアイコン.
		private GameObject[]    m_ButtonNames   = new GameObject[(int)eButton.Max];		///< 説明文のオブジェクト.
		
		/// <summary>
		/// スタート時に処理.
		/// </summary>
		void Start() {
			// Icon loads are queued first so that the loading wait in Update and OnGUI covers
			// them.
			Initialize();

			Sys.cScreen.FadeIn();

			// BGMを再生.
			Sys.cBgm.Play(Sys.eBgmId.BGM_MENU_001);
			
			Common.cCommonScreen.caption	= Common.eCaption.CUSTOM;
			Common.cCommonScreen.message	= "カスタムメニュー";
			Common.cCommonScreen.Open();
			Common.cCommonBack.Hide();

			// Menu module textures are loaded here because createTexObj is called on the scrap ids
			// below.
			Duel.c2dResourceManager.load4Module(Duel.eModule.Menu);

			// 切り抜き画像テーブル.
			Duel.eTexScrap[] _TEX_TABLE = {
				Duel.eTexScrap.CustomTop_DeckIcon,				// デッキアイコン.
				Duel.eTexScrap.CustomTop_MateriaIcon,			// マテリアアイコン.
				Duel.eTexScrap.CustomTop_WeaponIcon,			// 武器アイコン.
				Duel.eTexScrap.CustomTop_CharacterIcon,			// キャラクターアイコン.
				Duel.eTexScrap.CustomTop_MachineIcon,			// 機体アイコン.
			};
			Duel.eTexScrap[] _SELECT_TEX_TABLE = {
				Duel.eTexScrap.CustomTop_DeckIcon_Selected,		// デッキアイコン.
				Duel.eTexScrap.CustomTop_MateriaIcon_Selected,	// マテリアアイコン.
				Duel.eTexScrap.CustomTop_WeaponIcon_Selected,	// 武器アイコン.
				Duel.eTexScrap.CustomTop_CharacterIcon_Selected,// キャラクターアイコン.
				Duel.eTexScrap.CustomTop_MachineIcon_Selected,	// 機体アイコン.
			};
			Duel.eTexScrap[] _NAME_TEX_TABLE = {
				Duel.eTexScrap.CustomTop_DeckIcon_Text,			// デッキ名.
				Duel.eTexScrap.CustomTop_MateriaIcon_Text,		// マテリアアイコン.
				Duel.eTexScrap.CustomTop_WeaponIcon_Text,		// 武器アイコン.
				Duel.eTexScrap.CustomTop_CharacterIcon_Text,	// キャラクターアイコン.
				Duel.eTexScrap.CustomTop_MachineIcon_Text,		// 機体アイコン.
			};
			// ボタンに渡すコールバック.
			Sys.dButtonReceiverCB[] _BUTTON_CB_TABLE = {
				this.tapDeck,
				this.tapMateria,
				this.tapWeapon,
				this.tapCharacter,
				this.tapMachine,
			};
			// 各ボトンの座標情報.
			float x = 	120.0f;	// アイコンとアイコンの間の幅.
			float y = 	120.0f;	// アイコンとアイコンの間の高さ.
			float base_x = 	525.0f;	// デッキアイコンのx.
			float base_y =	225.0f;	// デッキアイコンのy.
			// Two rows with the values above: deck at (525,225) and materia at (645,225), then
			// weapon, character and machine at (465,345), (585,345) and (705,345), so the second
			// row starts half a step left of the first.
			Vector3[] _BUTTON_POS_TABLE = {
				new Vector3( base_x,         base_y,     -100.0f ),	// デッキ.
				new Vector3( base_x + x,     base_y,     -100.0f ),	// マテリア.
				new Vector3( base_x - (x/2), base_y + y, -100.0f ),	// 武器.
				new Vector3( base_x + (x/2), base_y + y, -100.0f ),	// 装備.
				new Vector3( base_x + (x*1.5f), base_y + y, -100.0f ),	// 機体.
			};
			
			for(int i=0; i<(int)eButton.Max; ++i) {
				// アイコン作成
				m_ButtonIcons[i] = Duel.c2dResourceManager.createTexObj(_TEX_TABLE[i]);
				// 選択時アイコン作成
				m_SelectingIcons[i] = Duel.c2dResourceManager.createTexObj(_SELECT_TEX_TABLE[i]);
				// 名前作成
				m_ButtonNames[i] = Duel.c2dResourceManager.createTexObj(_NAME_TEX_TABLE[i]);
				
				// 位置設定
				Sys.cLayout.SetPosition(m_ButtonIcons[i].transform,   		Sys.eLayout.RIGHT, _BUTTON_POS_TABLE[i].x,      _BUTTON_POS_TABLE[i].y,      _BUTTON_POS_TABLE[i].z);
				Sys.cLayout.SetPosition(m_SelectingIcons[i].transform,		Sys.eLayout.RIGHT, _BUTTON_POS_TABLE[i].x,      _BUTTON_POS_TABLE[i].y,      _BUTTON_POS_TABLE[i].z);
				// The caption is placed 90 units further in y than its icon, while the icon and
				// the selected icon share one position.
				Sys.cLayout.SetPosition(m_ButtonNames[i].transform, 		Sys.eLayout.RIGHT, _BUTTON_POS_TABLE[i].x,      _BUTTON_POS_TABLE[i].y + 90, _BUTTON_POS_TABLE[i].z);
				
				// 武器以外は使用不可なので暗くする.
				if(i != (int)eButton.Weapon) {
					// Icons are set to a quarter of full brightness with alpha kept at 1, and the
					// selected icon gets the same colour so the two match.
					Color color = new Color(0.25f, 0.25f,0.25f,1.0f);
					Duel.cAssist.changeColor(m_ButtonIcons[i], color);
					Duel.cAssist.changeColor(m_SelectingIcons[i], color);
				}
				
				// ボタンのオブジェクト作成.
				GameObject p_button_obj   = new GameObject();
				// Names the parent after the enum member, for example 2dButton_Weapon.
				p_button_obj.name   = "2dButton_" + ((eButton)i).ToString();
				
				// 各アイコンを親子付けして、まとめる.
				m_ButtonIcons[i].transform.parent 		= p_button_obj.transform;
				m_SelectingIcons[i].transform.parent 	= p_button_obj.transform;
				m_ButtonNames[i].transform.parent 		= p_button_obj.transform;

				// リソース登録.
				m_Buttons[i] = new cCustomButton();
				// Only the normal and selected icons are handed to the button; the caption is
				// parented to the button object but not passed in.
				m_Buttons[i].setObject(p_button_obj, m_ButtonIcons[i], m_SelectingIcons[i], null);
				m_Buttons[i].setCallBack( _BUTTON_CB_TABLE[i] );
				
				// 武器のアイコンに「new」バッジ付ける.
				if(i == ((int)eButton.Weapon)) {
					// The badge appears if any one of the weapon, ingredient or materia boxes
					// reports a new sign.
					if( GM.cPlayerWealth.Instance.WeaponBox.NewSign ||
						GM.cPlayerWealth.Instance.IngredientBox.NewSign ||
						GM.cPlayerWealth.Instance.MateriaBox.NewSign ) {
					
						Texture tex = Sys.cResources.Load("Assets/ABResources/Custom/sign_badge.tga") as Texture;
						GameObject new_badge = Sys.cTexObj.Generate(tex,tex.width,tex.height,Color.white,Sys.eOriginIs.CENTER);
						// Adds 24 to the icon's x and y and uses a z one unit smaller than the
						// icon's.
						Sys.cLayout.SetPosition(new_badge.transform,Sys.eLayout.RIGHT,_BUTTON_POS_TABLE[i].x + 24, _BUTTON_POS_TABLE[i].y + 24, _BUTTON_POS_TABLE[i].z - 1.0f);
						Sys.cLayout.SetScale(new_badge.transform);
						new_badge.transform.parent = p_button_obj.transform;
					}
				}
			}
		}

		
		/// <summary>
		/// 更新.
		/// </summary>
		void Update() {
			// アイコンロード待機.
			if(Sys.cIconManager.IsLoading()) {
				return;
			}
			// フェード中.
			if(Sys.cScreen.IsFade()) {
				return;
			}
			// 共通スクリーンがレディ状態になっていなければスキップ.
			if(!Common.cCommonScreen.IsReady()) {
				return;
			}
		}
		
		/// <summary>
		/// GUI操作.
		/// </summary>
		void OnGUI() {
			// アイコンロード待機.
			if(Sys.cIconManager.IsLoading()) {
				Sys.cLayout.GUILayoutCenter();
				// The box is drawn on every GUI pass while icons load, and returning here skips
				// the fade and ready checks.
				GUI.Box(new Rect(170,288,512,64), "Icon Loading");
				return;
			}
			// フェード中.
			if(Sys.cScreen.IsFade()) {
				return;
			}
			// 共通スクリーンがレディ状態になっていなければスキップ.
			if(!Common.cCommonScreen.IsReady()) {
				return;
			}
		}

		// 来たシーン取得.
		public string PrevScene {
			get {
				return m_PrevScene;
			}
			set {
				this.m_PrevScene = value;
			}
		}
		
		// デッキタップ.
		private bool tapDeck(Sys.cButtonInfo info) {
			// Every button except weapon plays the count-down sound and does nothing else.
			Sys.cSe.PlaySlot( Sys.eSeId.COUNT_DOWN, false );
			return false;
		}
		// マテリアタップ.
		private bool tapMateria(Sys.cButtonInfo info) {
			Sys.cSe.PlaySlot( Sys.eSeId.COUNT_DOWN, false );
			return false;
		}
		// 武器タップ.
		private bool tapWeapon(Sys.cButtonInfo info) {
			Sys.cSe.PlaySlot( Sys.eSeId.DECIDE, false );
			
			// Only the weapon button leaves this screen, moving to the CustomWeapon scene.
			Sys.cSceneManager.ChangeScene("CustomWeapon",false,false);
			return false;
		}
		// キャラタップ.
		private bool tapCharacter(Sys.cButtonInfo info) {
			Sys.cSe.PlaySlot( Sys.eSeId.COUNT_DOWN, false );
			return false;
		}
		// 機体タップ.
		private bool tapMachine(Sys.cButtonInfo info) {
			Sys.cSe.PlaySlot( Sys.eSeId.COUNT_DOWN, false );
			return false;
		}
	}
}
