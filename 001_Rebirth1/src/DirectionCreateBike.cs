/*
 * Plays the reveal for a newly made bike or weapon. A static create builds the object from a
 * prefab and passes the API response to setData. setData loads the icon texture by asset name and
 * works out which part of a shared UI atlas the background and rarity frames should show. It only
 * stores those UV rects and hides both renderers. The next Update writes the rects to the
 * materials and shows the renderers, once per setData call, guarded by isSetBgTextureSize.
 */
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;
using Rebirth1.GM;
using UnityLibs;

public partial class DirectionCreateBike : MonoBehaviour {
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
	/// 成功
	/// </summary>
    [SerializeField]
	private GameObject[] success = null;
	
	/// <summary>
	/// 大成功
	/// </summary>
    [SerializeField]
	private GameObject[] greatSuccess = null;
	
	/// <summary>
	/// 車体アイコンレンダラー
	/// </summary>
	[SerializeField]
	private Renderer bikeIconRenderer = null;
	
	/// <summary>
	/// 車体アイコン背景レンダラー
	/// </summary>
	[SerializeField]
	private Renderer bikeIconBgRenderer = null;
	
	/// <summary>
	/// 車体レアリティレンダラー
	/// </summary>
	[SerializeField]
	private Renderer bikeRarityRenderer = null;
	
	/// <summary>
	/// アイコン背景のアトラス
	/// </summary>
	[SerializeField]
	private UIAtlas bgAtlas = null;
	
	/// <summary>
	/// 背景のオフセット
	/// </summary>
	private Vector2 bgOffset;
	
	/// <summary>
	/// 背景のスケール
	/// </summary>
	private Vector2 bgScale;
	
	/// <summary>
	/// レアリティのオフセット
	/// </summary>
	private Vector2 rarityOffset;
	
	/// <summary>
	/// レアリティのスケール
	/// </summary>
	private Vector2 rarityScale;
	
	/// <summary>
	/// 背景の大きさを設定済みか
	/// </summary>
	private bool isSetBgTextureSize = false;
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
	 *	車体誕生演出を作成
	 *	@params : [ GameObject direction : 車体誕生演出
					CreateBikeResponse response : バイク生成APIのレスポンス ]
	 *	@return : [ GameObject : 車体誕生演出のゲームオブジェクト ]
	 */
	public static GameObject create( GameObject direction, CreateBikeResponse response ) {
		// The prefab must carry a DirectionCreateBike component, otherwise GetComponent returns
		// null and the setData call below throws.
		var obj = PrefabFactory.create( direction );
		var com = obj.GetComponent<DirectionCreateBike>();
		com.setData( response );
		return obj;
	}
	
	/**
	 *	武器獲得演出を作成
	 *	@params : [ GameObject direction : 武器獲得演出
					CreateWeaponResponse response : 武器生成APIのレスポンス ]
	 *	@return : [ GameObject : 武器獲得演出のゲームオブジェクト ]
	 */
	public static GameObject create( GameObject direction, CreateWeaponResponse response ) {
		// The weapon overload reuses this bike presenter, so a weapon response is shown through
		// the same three renderers with the item type set to Weapon.
		var obj = PrefabFactory.create( direction );
		var com = obj.GetComponent<DirectionCreateBike>();
		com.setData( response );
		return obj;
	}

	/**
	 *	データ設定
	 *	@params : [ CreateWeaopnResponse response : 武器生成レスポンス ]
	 *	@return : [ void : なし ]
	 */
	private void setData( CreateWeaponResponse response ) {
		// Takes the asset name and rarity from DecomposeWeaopn; the background sprite is chosen
		// for GameEnum.Item.Weapon.
		this.setData( GameEnum.Item.Weapon, response.DecomposeWeaopn.AssetName, response.DecomposeWeaopn.Rarity );
	}

	/**
	 *	データ設定
	 *	@params : [ CreateBikeResponse response : 車体生成レスポンス ]
	 *	@return : [ void : なし ]
	 */
	private void setData( CreateBikeResponse response ) {
		// Reads newBike for the icon asset and rarity; the background sprite is chosen for
		// GameEnum.Item.Bike.
		this.setData( GameEnum.Item.Bike, response.newBike.AssetName, response.newBike.Rarity );
	}
	
	/**
	 *	データ設定
	 *	@params : [ GameEnum.Item item : アイテム種別
					string assetName : アセット名
					GameEnum.Rarity rarity : レアリティ ]
	 *	@return : [ void : なし ]
	 */
	private void setData( GameEnum.Item item, string assetName, GameEnum.Rarity rarity ) {
		// The icon texture goes straight onto bikeIconRenderer's material; only the background and
		// rarity frames come from the atlas.
		AssetBundleHelper.Instance.loadTexture( this.bikeIconRenderer.material, assetName );
		Texture texture = this.bgAtlas.texture;
		var sprite = this.bgAtlas.GetSprite( MenuHelper.getIconBgSpriteName( item, rarity ) );
		// Turns the sprite's pixel rect, whose y counts down from the top, into a UV offset
		// counted up from the bottom. Example: a sprite at x=64, y=128, 64x64 on a 256x256 atlas
		// gives offset (0.25, 1 - 192/256 = 0.25), and the next line gives scale (0.25, 0.25).
		this.bgOffset = new Vector2( (float)sprite.x / texture.width, 1.0f - (float)( sprite.y + sprite.height ) / texture.height );
		this.bgScale  = new Vector2( (float)sprite.width / texture.width, (float)sprite.height / texture.height );
		this.bikeIconBgRenderer.material.mainTexture = texture;
		// Hidden until Update has applied the offset and scale, so this renderer never shows the
		// whole atlas texture.
		this.bikeIconBgRenderer.enabled = false;
		// The rarity frame lies in the same atlas texture, so the same pixel-to-UV conversion
		// applies.
		sprite = this.bgAtlas.GetSprite( MenuHelper.getRaritySpriteName( rarity ) );
		this.rarityOffset = new Vector2( (float)sprite.x / texture.width, 1.0f - (float)( sprite.y + sprite.height ) / texture.height );
		this.rarityScale  = new Vector2( (float)sprite.width / texture.width, (float)sprite.height / texture.height );
		this.bikeRarityRenderer.material.mainTexture = texture;
		this.bikeRarityRenderer.enabled = false;
		// Clearing the flag makes the next Update push the new rects; each later setData call
		// re-arms it.
		this.isSetBgTextureSize = false;
	}
	
	/**
	 *	Update is called once per frame
	 */
	private void Update() {
		// Runs once after each setData; on later frames Update does nothing.
		if ( !this.isSetBgTextureSize ) {
			this.bikeIconBgRenderer.material.mainTextureOffset = this.bgOffset;
			this.bikeIconBgRenderer.material.mainTextureScale  = this.bgScale;
			this.bikeIconBgRenderer.enabled = true;
			
			this.bikeRarityRenderer.material.mainTextureOffset = this.rarityOffset;
			this.bikeRarityRenderer.material.mainTextureScale  = this.rarityScale;
			this.bikeRarityRenderer.enabled = true;
			
			this.isSetBgTextureSize = true;
		}
	}

#endregion	
}
