using UnityEngine;

public class UI_SliderColor : MyMonoBehaviour {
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
	/// スライダー
	/// </summary>
	[SerializeField]
	private UISlider slider = null;
	
	/// <summary>
	/// 色を変えるスプライト
	/// </summary>
	[SerializeField]
	private UISprite targetSprite = null;
	
	/// <summary>
	/// 指定の値があるか
	/// </summary>
	[SerializeField]
	private bool isAppointValueChange = false;
	
	/// <summary>
	/// 最大色
	/// </summary>
	[SerializeField]
	private Color  maxColor = Color.green;
	
	/// <summary>
	/// 最小色
	/// </summary>
	[SerializeField]
	private Color  minColor = Color.red;
	
	/// <summary>
	/// 指定の値
	/// </summary>
	[SerializeField]
	private float appointValue = 0.3f;
#endregion
	
	
	/*	================================================================================
		properties
	 	================================================================================ */
#region
#endregion
	
	
	/*	================================================================================
		Function
	 	================================================================================ */
#region
	/**
	 *	Use this for initialization
	 */
	private void Awake() {
	}
	
	/**
	 *	Use this for initialization
	 */
	private void Start() {
	}
	
	/**
	 *	スライダーの値が変わった時の処理
	 *	@params : [ void : なし ]
	 *	@return : [ void : なし ]
	 */
	public void onValueChange() {
		if ( this.slider == null ) {
			return;
		}
		
		if ( this.targetSprite == null ) {
			return;
		}
		
		// The colour is set only through this call; nothing applies it at start.
		this.targetSprite.color = this.getHpColor( this.slider.value );
	}
	
	/**
	 *	スライダーの値によって変わる色を取得
	 *	@params : [ float value : スライダーの値 ]
	 *	@return : [ Color : 変更する色 ]
	 */
	private Color getHpColor( float value ) {
		// HPが指定値によって色が変わる場合
		if ( this.isAppointValueChange ) {
			// Strictly greater than: a value exactly at appointValue (default 0.3) gets minColor.
			return value > this.appointValue ? this.maxColor : this.minColor;
		}
		// 状態によって色が変わる場合
		else {
			// Linear blend, including alpha. With the default green and red, 0.25 gives (0.75,
			// 0.25, 0, 1). Slider values within 0..1 keep each channel within 0..1.
			return this.maxColor * value + this.minColor * ( 1.0f - value );
		}	
	}
#endregion
}
