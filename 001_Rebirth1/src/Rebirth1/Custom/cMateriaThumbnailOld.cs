/*
 * Two widgets for the materia screens. The thumbnail rebuilds only when setMateria gets a
 * different object: createView destroys the old root and makes an unparented background object,
 * main icon and badges, then updatePosition places each piece relative to m_Position in m_Layout,
 * parents it under the root and, once a tap callback is set, attaches a button. changeParam and
 * select add a label and number or a numbered selection mark afterwards, and need the root to
 * exist. The second class creates Clear and Decide buttons on show, stores the last tapped choice
 * in Result, and hide destroys them and resets Result to Max.
 */
namespace Rebirth1.Custom
{
	using UnityEngine;
	using Rebirth1.Sys;
	using Rebirth1.GM;
	using Rebirth1.Duel;
	using Rebirth1.Common;

	public class cMateriaThumbnailOld : cScrollListItem<cMateria> {
		public const float THUMBNAIL_WIDTH = 100f;
		public const float THUMBNAIL_HEIGHT = 100f;

		private GameObject m_Back;						// 背景
		private GameObject m_MainIcon;					// 一番大きいアイコン
		private GameObject m_ParamName;					// Cost, Level, Rarityなど。
		private GameObject m_ParamNumber;				// 数値、星の数など
		private GameObject m_Favorite;					// お気に入り
		private GameObject m_Equip;						// 装備中 or  NEW
		private GameObject m_Selected;					// Selected画像。
		/// <summary>
		/// Set by changeParam; its switch handles Cost, Level and Rarity, and any other value
		/// leaves both parameter objects null.
		/// </summary>
		private eMateriaParam m_ParamSelect;			// 何を表示するか。Cost, Level, Rarity。

		/// <summary>
		/// Offsets added to m_Position; kept so updatePosition can place the label and number again
		/// after the thumbnail moves.
		/// </summary>
		private Vector2 m_ParamNameOffset;
		private Vector2 m_ParamNumberOffset;
		private cCustomButton m_CustomButton;			// ボタンコンポーネント。

		public cMateriaThumbnailOld()
		{
			m_Layer = eLayer.GUI3D;
		}

		public cMateriaThumbnailOld( int layer )
		{
			m_Layer = layer;
		}

		public void setMateria( cMateria materia )
		{
			// Reference comparison: passing the same object does nothing, and passing null
			// destroys the view, after which updatePosition returns early because the root is
			// gone.
			if( materia !=m_Data ){
				m_Data = materia;
				createView();
				updatePosition();
			}
		}

		public override void setData( cMateria data ){ setMateria( data ); }

		public override void createView()
		{
			destroyView();
			// With no data the view stays destroyed and no root exists.
			if( m_Data == null ){ return; }

			// ベースは後で付け加える。
			m_Parent = new GameObject( "MateriaThumbnail_" + m_Data.getID().ToString() );
			m_Parent.layer = m_Layer;

			// An empty object, so updatePosition can move and parent the background like the other
			// pieces without a null check.
			m_Back = new GameObject( "BackDummy" );

			m_MainIcon = c2dResourceManager.createTexObj( eTexScrap.None);

			//--------------
			m_ParamName = m_ParamNumber = null;

			// お気に入り/ NEW!
			if( m_Data.checkFlag( eMateriaFlag.Favorite ) ){
				m_Favorite = c2dResourceManager.createTexObj( eTexScrap.MateriaBox_Icon_Favorite );
			}else{
				// As with the background, an empty object keeps updatePosition free of null
				// checks.
				m_Favorite = new GameObject( "Favorite_Dummy" );
			}

			// New wins over Equip when both flags are set, and updatePosition uses the same New
			// check to pick the badge's x.
			if( m_Data.checkFlag( eMateriaFlag.New ) ){
				m_Equip = c2dResourceManager.createTexObj( eTexScrap.MateriaBox_Icon_New );
			}else	if( m_Data.checkFlag( eMateriaFlag.Equip ) ) {
				m_Equip = c2dResourceManager.createTexObj( eTexScrap.MateriaBox_Icon_Equip );
			}else{
				m_Equip = new GameObject( "EquipIcon_Dummy" );
			}
		}

		public void changeParam( eMateriaParam ptype )
		{
			m_ParamSelect = ptype;

			// 古いのは消す。
			if( m_ParamName != null ){
				Object.Destroy( m_ParamName );
				m_ParamName = null;
			}
			if( m_ParamNumber != null ){
				Object.Destroy( m_ParamNumber );
				m_ParamNumber = null;
			}

			// 新しいのを作る。
			switch( m_ParamSelect ){
				case eMateriaParam.Cost:
				
					m_ParamName = c2dResourceManager.createTexObj( eTexScrap.MateriaBox_Text_Cost );
					// The label sits at 8, 88 from the thumbnail corner; the number is created
					// with a right origin at x 104, so its right edge stays fixed whatever the
					// digit count.
					m_ParamNameOffset = new Vector2( 8, 88 );

					// 右よせにしたい。cCommonStingで対応済み。今までの「左上原点、左より」から右に行くかもしれない。
					{
						cCommonString csctl = new cCommonString( eFont.HTECHNO2 );
						csctl.mojiColor = Color.white;
						csctl.edgeColor = Color.black;
						csctl.fontSize =  24;
						m_ParamNumber = csctl.generateObj( m_Data.getCost().ToString(), eOriginIs.Right );
						m_ParamNumberOffset = new Vector2( 104, 88 );
						cLayout.SetScale( m_ParamNumber.transform );
					}

				break;

				case eMateriaParam.Level:

					m_ParamName = c2dResourceManager.createTexObj( eTexScrap.MateriaBox_Text_Level );
					// The Level label starts at x 32 instead of 8, while the number keeps the same
					// right-aligned x 104.
					m_ParamNameOffset = new Vector2( 32, 88 );

					{
						cCommonString csctl = new cCommonString( eFont.HTECHNO2 );
						csctl.mojiColor = Color.white;
						csctl.edgeColor = Color.black;
						csctl.fontSize =  24;
						m_ParamNumber = csctl.generateObj( m_Data.getLevel().ToString(), eOriginIs.Right );
						m_ParamNumberOffset = new Vector2( 104, 88 );
						cLayout.SetScale( m_ParamNumber.transform );
					}

				break;

				// Rarity shows only a rank image in m_ParamNumber; m_ParamName stays null, so no
				// label is placed.
				case eMateriaParam.Rarity:

					// Rank textures are taken as consecutive enum values. Rarity 1 maps to
					// MateriaRank_N, and rarity 3 maps to MateriaRank_N + 2.
					m_ParamNumber = c2dResourceManager.createTexObj( eTexScrap.MateriaRank_N - 1 + (int)m_Data.getRarity() );
					m_ParamNumberOffset = new Vector2( 8, 84 );

				break;
			}

			// Assumes the root exists; the new pieces get the thumbnail's layer and the same
			// offset-plus-m_Position placement that updatePosition repeats later.
			if( m_ParamNumber != null ){
				m_ParamNumber.transform.parent = m_Parent.transform;
				m_ParamNumber.layer = m_Layer;
				cLayout.SetPosition( m_ParamNumber.transform, m_Layout, m_Position.x + m_ParamNumberOffset.x, m_Position.y + m_ParamNumberOffset.y, m_Position.z );
			}

			if( m_ParamName != null ){
				m_ParamName.transform.parent = m_Parent.transform;
				m_ParamName.layer = m_Layer;
				cLayout.SetPosition( m_ParamName.transform, m_Layout, m_Position.x + m_ParamNameOffset.x, m_Position.y + m_ParamNameOffset.y, m_Position.z );
			}
		}

		//---------------------------------------
		public override void destroyView()
		{
			// The button is cleared before the root it was set on is destroyed; destroying the
			// root in Unity also destroys every child, including badges and parameter objects.
			if( m_CustomButton != null ){
				m_CustomButton.clear();
				m_CustomButton = null;
			}

			if( m_Parent != null ){
				GameObject.Destroy( m_Parent );
				m_Parent = null;
			}
		}

		//----------------------------------------
		// Select実装。
		public override void select( int number )
		{
			// Any earlier mark is removed first, so a later call with 0 only clears it. For number
			// 3 the image is CustomDetail_SelectNumber1 + 2.
			if( m_Selected != null ){
				Object.Destroy( m_Selected );
				m_Selected = null;
			}

			// Numbers outside 1..5 only clear the mark. Number 1 gives Selected_00.
			if( 0 >= number || number > 5 ) return;

			// CustomDetail_SelectNumber1 から並んだ画像。
			m_Selected = c2dResourceManager.createTexObj( eTexScrap.CustomDetail_SelectNumber1 + number - 1 );
			// Offset 44, 44 with z one less than the thumbnail; updatePosition repeats this
			// placement when the thumbnail moves.
			cLayout.SetPosition( m_Selected.transform, m_Layout, m_Position.x + 44, m_Position.y + 44, m_Position.z - 1 );

			//-----
			m_Selected.transform.parent = m_Parent.transform;
		}

		//----------
		protected override void updatePosition()
		{
			// Guards the null-data case, where createView left no root.
			if( m_Parent == null ){ return; }

			// 一旦はずす。
			m_Back.transform.parent = null;
			m_MainIcon.transform.parent = null;
			m_Favorite.transform.parent = null;
			m_Equip.transform.parent = null;

			// 位置を決定。
			cLayout.SetPosition( m_Parent.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z );
			// The z offsets order the pieces in depth: background +10, main icon +5, badges at the
			// thumbnail's z, selection mark at -1.
			cLayout.SetPosition( m_Back.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z + 10 );
			cLayout.SetPosition( m_MainIcon.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z + 5 );

			cLayout.SetPosition( m_Favorite.transform, m_Layout, m_Position.x + 12, m_Position.y + 4, m_Position.z );

			// 計算の視認性を上げる。 120 - (72 or 64) - 10(右下から余白余裕10px)
			if( m_Data.checkFlag( eMateriaFlag.New ) ){
				// Worked numbers: the NEW badge lands at x + 46, the equip badge or empty object
				// at x + 38, both 2 above y.
				cLayout.SetPosition( m_Equip.transform, m_Layout, m_Position.x + 120 - 64 - 10, m_Position.y - 2, m_Position.z );
			}else{
				cLayout.SetPosition( m_Equip.transform, m_Layout, m_Position.x + 120 - 72 - 10, m_Position.y - 2, m_Position.z );
			}

			// 親につけなおす。
			m_Back.transform.parent = m_Parent.transform;
			m_MainIcon.transform.parent = m_Parent.transform;
			m_Favorite.transform.parent = m_Parent.transform;
			m_Equip.transform.parent = m_Parent.transform;

			// 何かしら数値を書いてる場合。
			// まずはずす。
			if( m_ParamNumber != null ){
				m_ParamNumber.transform.parent = null;
				cLayout.SetPosition( m_ParamNumber.transform, m_Layout, m_Position.x + m_ParamNumberOffset.x, m_Position.y + m_ParamNumberOffset.y, m_Position.z );
				m_ParamNumber.transform.parent = m_Parent.transform;
			}

			// いったん外して
			if( m_ParamName != null ){
				m_ParamName.transform.parent = null;
				cLayout.SetPosition( m_ParamName.transform, m_Layout, m_Position.x + m_ParamNameOffset.x, m_Position.y + m_ParamNameOffset.y, m_Position.z );
				m_ParamName.transform.parent = m_Parent.transform;
			}

			// Selectedも
			if( m_Selected != null ){
				m_Selected.transform.parent = null;
				cLayout.SetPosition( m_Selected.transform, m_Layout, m_Position.x + 44, m_Position.y + 44, m_Position.z - 1 );
				m_Selected.transform.parent = m_Parent.transform;
			}

			// 反映させる。
			cMisc.SetLayerRecursively( m_Parent, m_Parent.layer );

			// ボタンを登録しなおす。
			if( ( m_TapCallBack != null ) && ( m_CustomButton == null ) ){
				m_CustomButton = new cCustomButton();
				m_CustomButton.setCallBack( new dButtonReceiverCB( tap ) );
				m_CustomButton.setObject( m_Parent, m_MainIcon, null, null );
			}
		}

		// 要素を返す。
		public cMateria getMateria(){ return m_Data; }
	}

	//==========================================================

	public class cSelection_DecideOrClear {
		public cSelection_DecideOrClear()
		{
		}
	
		/// <summary>
		/// Max is both the array size and the value of m_Result meaning nothing has been chosen.
		/// </summary>
		public enum eSelection {
			Clear,
			Decide,
			Max
		};
	
		private cCustomButton[] m_Buttons = new cCustomButton[ (int)eSelection.Max ];
		private GameObject[] m_ButtonIcons = new GameObject[ (int)eSelection.Max ];
		private GameObject[] m_SelectingIcons = new GameObject[ (int)eSelection.Max ];
		private eSelection m_Result = eSelection.Max;
		/// <summary>
		/// Only read and written through Activation in this class.
		/// </summary>
		private bool m_Active = true;
	
		public void show()
		{
			// Creates fresh buttons on each call; hide is what destroys them.
			setupButton();
		}
		public void hide()
		{
			for( int i = 0; i < (int)eSelection.Max; ++i ){
				if( m_Buttons[i] != null ){
					// The object getParent returns is fetched before clear and destroyed after it;
					// the icon arrays are destroyed separately below.
					GameObject parent = m_Buttons[i].getParent();
					m_Buttons[i].clear();
					m_Buttons[i] = null;

					if( parent != null ){
						GameObject.Destroy( parent );
					}
				}
	
				if( m_ButtonIcons[i] != null ){
					GameObject.Destroy( m_ButtonIcons[i] );
					m_ButtonIcons[i] = null;
				}
	
				if( m_SelectingIcons[i] != null ){
					GameObject.Destroy( m_SelectingIcons[i] );
					m_SelectingIcons[i] = null;
				}
			}
			// Resetting to Max means a later show starts with no choice recorded.
			m_Result = eSelection.Max;
		}
		public bool Activation
		{
			set
			{
				if( m_Active == value ){ return; }
				m_Active = value;
			}
			get
			{
				return m_Active;
			}
		}
	
		private void setupButton(){
	
			eTexScrap[] eBtnIndexes = { eTexScrap.Button00_Clear,
										eTexScrap.Button00_Decide,
										eTexScrap.CustomButton_Cancel };
			eTexScrap[] eBtnSelectingIndexes = { eTexScrap.Button00_Clear_Selected,
												 eTexScrap.Button00_Decide_Selected,
												 eTexScrap.CustomButton_Cancel_Selected };
			dButtonReceiverCB[] eBtnCallbacks = { tapClear,
												  tapDecide,
												  tapCancel };
	
			// Buttons sit side by side 256 apart at y 560 from the CENTER layout: Clear at x 170,
			// Decide at x 426, both at z -100.
			float ANCHOR_HALF_SIZE = 256f;
			float y = 0f;
	
			float base_position_x = 170f;
			float base_position_y = 560f;
	
			Vector3[] delta_pos = { new Vector3( base_position_x, 				 base_position_y, -100f ),
									new Vector3( base_position_x + ANCHOR_HALF_SIZE, base_position_y + y, -100f )};
	
			for( int i = 0; i < (int)eSelection.Max; ++i ){
				// 2Dオブジェクトを作る。
				m_ButtonIcons[i] = c2dResourceManager.createTexObj( eBtnIndexes[i] );
				m_SelectingIcons[i] = c2dResourceManager.createTexObj( eBtnSelectingIndexes[i] );
	
				// CENTER扱いで作って、載っける。
				cLayout.SetPosition( m_ButtonIcons[i].transform, eLayout.CENTER, delta_pos[i].x, delta_pos[i].y, delta_pos[i].z );
				cLayout.SetPosition( m_SelectingIcons[i].transform, eLayout.CENTER, delta_pos[i].x, delta_pos[i].y, delta_pos[i].z );
	
				//押せるボタンに変える。
				GameObject o = new GameObject();
				o.name = "2dButton_" + ((eSelection)i).ToString();
				m_ButtonIcons[i].transform.parent = o.transform;
				m_SelectingIcons[i].transform.parent = o.transform;
				m_Buttons[i] = new cCustomButton();
				m_Buttons[i].setObject( o, m_ButtonIcons[i], m_SelectingIcons[i], null );
				m_Buttons[i].setCallBack( eBtnCallbacks[i] );
			}
		}
		private bool tapDecide( cButtonInfo info  )
		{
			// Result keeps Decide until the caller resets it through the setter or hide runs.
			m_Result = eSelection.Decide;
			return false; // 上のレイヤーに処理をしてほしくない場合は、falseを返すべし。
		}
		private bool tapClear( cButtonInfo info )
		{
			m_Result = eSelection.Clear;
			return false; // 上のレイヤーに処理をしてほしくない場合は、falseを返すべし。
		}
		private bool tapCancel( cButtonInfo info )
		{
			// Records no result.
			return false; // 上のレイヤーに処理をしてほしくない場合は、falseを返すべし。
		}
		public eSelection Result
		{
			get { return m_Result; }
			set { m_Result = value; }
		}
	}
}
