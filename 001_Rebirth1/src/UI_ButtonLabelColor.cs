/*
 * Greys out a button's labels and sprites while the button is disabled, and restores their own
 * colours when it is enabled. Each widget's colour pair is held in a ButtonLabelInfo or
 * ButtonSpriteInfo: the enabled colour is the widget's colour at construction, and the disabled
 * colour is the button's disabledColor. Update compares the button's isEnabled with the last
 * applied state and recolours only on a change. setActive attaches and fills this component at
 * runtime when a button lacks it. Whether the component is enabled decides if that tracking runs.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityLibs;

/// <summary>
/// ボタンのラベルカラーを管理
/// </summary>
public class UI_ButtonLabelColor : MyMonoBehaviour {
	/*	================================================================================
		Class
	 	================================================================================ */
#region
	[System.Serializable]
	public class ButtonLabelInfo {
		[SerializeField]
		private UILabel targetLabel;
		
		[SerializeField]
		private Color  enableColor;
		
		[SerializeField]
		private Color  disableColor = Color.gray;
		
		/// <summary>
		/// Takes the label's current colour as its enabled colour, so it must be built while the
		/// label still shows that colour. Entries made in the Inspector use their serialized values
		/// instead.
		/// </summary>
		public ButtonLabelInfo( UILabel targetLabel, Color disableColor ) {
			this.targetLabel  = targetLabel;
			this.enableColor  = targetLabel.color;
			this.disableColor = disableColor;
		}
		
		/// <summary>
		/// true restores enableColor; false applies disableColor.
		/// </summary>
		public void setLabelColor( bool enable ) {
			this.targetLabel.color = enable ? this.enableColor : this.disableColor;
		}
	}
	
	/// <summary>
	/// Same pairing as ButtonLabelInfo, but for a UISprite tint.
	/// </summary>
	[System.Serializable]
	public class ButtonSpriteInfo {
		[SerializeField]
		private UISprite targetSprite;
		
		[SerializeField]
		private Color    enableColor;
		
		[SerializeField]
		private Color    disableColor = Color.gray;
		
		public ButtonSpriteInfo( UISprite targetSprite, Color disableColor ) {
			this.targetSprite = targetSprite;
			this.enableColor  = targetSprite.color;
			this.disableColor = disableColor;
		}
		
		public void setSpriteColor( bool enable ) {
			this.targetSprite.color = enable ? this.enableColor : this.disableColor;
		}
	}
#endregion	
	
	/*	================================================================================
		Constant field
	 	================================================================================ */
#region
	#pragma warning disable 0169, 0414, 0219
	
	#pragma warning restore
#endregion	
	
	/*	================================================================================
		Enum
	 	================================================================================ */
#region
#endregion	
	
	/*	================================================================================
		instance field
	 	================================================================================ */
#region
	/// <summary>
	/// ボタン
	/// </summary>
	[SerializeField]
	private UIButton targetButton = null;
	
	/// <summary>
	/// ボタンラベルの情報のリスト
	/// </summary>
	[SerializeField]
	private List<ButtonLabelInfo> targetButtonLabelInfoList = null;
	
	/// <summary>
	/// ボタンスプライトの情報のリスト
	/// </summary>
	[SerializeField]
	private List<ButtonSpriteInfo> targetButtonSpriteInfoList = null;
#endregion
	
	
	/*	================================================================================
		properties
	 	================================================================================ */
#region
	/// <summary>
	/// 色の更新を行うかどうか
	/// </summary>
	public bool IsCheckUpdate {
		get;
		set;
	}
	
	/// <summary>
	/// ボタンが無効化
	/// </summary>
	private bool IsButtonEnable {
		get;
		set;
	}
#endregion
	
	
	/*	================================================================================
		Function
	 	================================================================================ */
#region
	/**
	 *	ボタンがアクティブか非アクティブか
	 *	@params : [ UIButton targetButton : 対象のボタン
					bool enable           : 有効化にするかどうか
					bool isTargetSprite   : 対象のスプライトか ]
	 *	@return : [ void : なし ]
	 */
	public static void setActive( UIButton targetButton, bool enable = true, bool isTargetSprite = true ) {
		// A null button is ignored and no component is added.
		if ( targetButton == null ) {
			return;
		}
		
		var targetColorCom = targetButton.GetComponent<UI_ButtonLabelColor>();
		
		if ( targetColorCom == null ) {
			// A component added at runtime has no Inspector data, so initialize collects the
			// button's child labels and, when isTargetSprite is true, its child sprites.
			targetColorCom = targetButton.gameObject.AddComponent<UI_ButtonLabelColor>();
			targetColorCom.initialize( targetButton, isTargetSprite );
		}

		
		// enable switches this component on or off, and so decides whether Update keeps following
		// the button state. It does not enable or disable the button itself.
		targetColorCom.setEnable( enable );

	}
	
	/**
	 *	Use this for initialization
	 */
	private void Awake() {
		// When the component is added through setActive, Awake runs inside AddComponent before
		// initialize. targetButton is then still null here, and IsButtonEnable stays false until
		// setColor runs.
		if ( this.targetButton != null ) {
			this.IsButtonEnable = this.targetButton.isEnabled;
		}	
		// Tracking starts on; callers can pause it through IsCheckUpdate without disabling the
		// component.
		this.IsCheckUpdate = true;
	}
	
	/**
	 *	Use this for initialization
	 */
	private void Start() {
		// In the setActive path, Start runs after initialize, so both the Inspector and runtime
		// paths get their starting colours here.
		if ( this.targetButton != null ) {
			// 初期色の設定
			this.setColor( this.targetButton.isEnabled );
		}
	}
	
	/**
	 *	Update is called once per frame
	 */
	private void Update() {
		// Recolours only when isEnabled differs from the last applied state, so unchanged frames
		// cost just this comparison.
		if ( this.IsCheckUpdate && this.targetButton != null && this.IsButtonEnable != this.targetButton.isEnabled ) {
			this.setColor( this.targetButton.isEnabled );
		}
	}
	
	/**
	 *	初期化
	 *	@params : [ UIButton targetButton : 対象のボタン ]
	 *	@return : [ void : なし ]
	 */
	public void initialize( UIButton targetButton, bool isTargetSprite ) {
		this.targetButton = targetButton;
		
		// Both lists are replaced, which drops any entries set in the Inspector.
		this.targetButtonLabelInfoList = new List<ButtonLabelInfo>();
		// ラベルが複数持ってる場合がある
		var labels = targetButton.GetComponentsInChildren<UILabel>();
		foreach ( var  label in labels ) {
			// GetComponentsInChildren also returns labels on the button's own object. Every
			// label's disabled colour comes from the button's disabledColor.
			ButtonLabelInfo labelInfo = new ButtonLabelInfo( label, this.targetButton.disabledColor );
			this.targetButtonLabelInfoList.Add( labelInfo );
		}
		
		this.targetButtonSpriteInfoList = new List<ButtonSpriteInfo>();
		// With isTargetSprite false the sprite list stays empty, so only the labels change colour.
		if ( isTargetSprite ) {
			var sprites = targetButton.GetComponentsInChildren<UISprite>();
			foreach ( var  sprite in sprites ) {
				ButtonSpriteInfo spriteInfo = new ButtonSpriteInfo( sprite, this.targetButton.disabledColor );
				this.targetButtonSpriteInfoList.Add( spriteInfo );
			}
		}
	}
	
	/**
	 *  更新処理の有効化、無効化
	 *  @params : [ bool enable : 有効化にするかどうか ]
	 *  @return : [ void : なし ]
	 */
	public void setEnable( bool enable ) {
		// Sets MonoBehaviour.enabled, which stops or resumes Update; colours already applied stay
		// as they are.
		this.enabled = enable;
	}
	
	/**
	 *	ボタンの色を変える
	 *	@params : [ bool enable : 有効化にするかどうか ]
	 *	@return : [ void : なし ]
	 */
	public void setColor( bool enable ) {
		// Without a button nothing is recoloured and IsButtonEnable is not updated.
		if ( this.targetButton == null ) {
			return;
		}

		foreach ( ButtonLabelInfo labelInfo in this.targetButtonLabelInfoList ) {
			labelInfo.setLabelColor( enable );
		}
		
		foreach ( ButtonSpriteInfo spriteInfo in this.targetButtonSpriteInfoList ) {
			spriteInfo.setSpriteColor( enable );
		}
		
		// Records the applied state for the change check in Update.
		this.IsButtonEnable = enable;
	}
#endregion	
	
}
