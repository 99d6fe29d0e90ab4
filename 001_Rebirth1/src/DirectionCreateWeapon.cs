/*
 * Plays the reveal for a weapon created from materials. create builds the object from a prefab and
 * calls SetData. SetData fills one icon slot per entry of unlockWeapon.Materials, hides the unused
 * slots, and starts a coroutine that swaps the model under createWeaponParent for the created
 * weapon's model. As in the bike reveal, SetData only records each slot's background and rarity UV
 * rects in four parallel lists and hides those renderers. The first Update afterwards applies the
 * rects and shows the renderers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.GM;
using Rebirth1.Model;
using Rebirth1.Network;
using Rebirth1.Sys;
using Rebirth1_Debug;
using UnityLibs;
 
public partial class DirectionCreateWeapon : MyMonoBehaviour {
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
	/// アイコン表示
	/// </summary>
	[SerializeField]
	private GameObject[] materialIcons = null;
	
	/// <summary>
	/// マテリアルアイコンのレンダラー
	/// </summary>
	[SerializeField]
	private Renderer[] materialIconRenderers = null;
	
	/// <summary>
	/// マテリアルアイコンレンダラー
	/// </summary>
	[SerializeField]
	private Renderer[] materialIconBgRenderers = null;
	
	/// <summary>
	/// マテリアルレアリティレンダラー
	/// </summary>
	[SerializeField]
	private Renderer[] materialRarityRenderers = null;
	
	/// <summary>
	/// アイコン背景のアトラス
	/// </summary>
	[SerializeField]
	private UIAtlas bgAtlas = null;
	
	/// <summary>
	/// 武器の親
	/// </summary>
	[SerializeField]
	private GameObject createWeaponParent = null;
	
	/// <summary>
	/// 背景のオフセット
	/// </summary>
	private List<Vector2> bgOffsetList;
	
	/// <summary>
	/// 背景のスケール
	/// </summary>
	private List<Vector2> bgScaleList;
	
	/// <summary>
	/// レアリティのオフセット
	/// </summary>
	private List<Vector2> rarityOffsetList;
	
	/// <summary>
	/// レアリティのスケール
	/// </summary>
	private List<Vector2> rarityScaleList;
	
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
	 *	武器獲得演出を作成
	 *	@params : [ GameObject direction         : 武器獲得演出
					UnlockWeapon unlockWeapon     : アンロック武器
					CreateWeaponResponse response : 武器生成APIのレスポンス ]
	 *	@return : [ GameObject : 武器獲得演出のゲームオブジェクト ]
	 */
	public static GameObject create( GameObject direction, UnlockWeapon unlockWeapon, CreateWeaponResponse response ) {
		var obj = PrefabFactory.create( direction );
		var com = obj.GetComponent<DirectionCreateWeapon>();

		// SetData runs here, before the object's first Update, which reads the lists SetData
		// creates.
		com.SetData( unlockWeapon, response );

		return obj;
	}

	/**
	 *	データ設定
	 *	@params : [ UnlockWeapon unlockWeapon     : アンロック武器
					CreateWeaponResponse response : 武器生成APIのレスポンス ]
	 *	@return : [ void : なし ]
	 */
	private void SetData( UnlockWeapon unlockWeapon, CreateWeaponResponse response ) {
		// The lists are rebuilt on every call, so they hold entries only for the slots shown this
		// time.
		this.bgOffsetList     = new List<Vector2>();
		this.bgScaleList      = new List<Vector2>();
		this.rarityOffsetList = new List<Vector2>();
		this.rarityScaleList  = new List<Vector2>();
		Texture texture = this.bgAtlas.texture;
		// Slot i is shown only when Materials has an entry i: with 4 slots and 2 materials, slots
		// 0-1 are filled and slots 2-3 are hidden. Shown slots always form a prefix, so list index
		// i matches renderer index i.
		for ( int i = 0; i < this.materialIcons.Length; i++ ) {
			bool isShow = i < unlockWeapon.Materials.Length;
			this.materialIcons[ i ].SetActive( isShow );
			if ( !isShow ) {
				continue;
			}
			var material = unlockWeapon.Materials[ i ];
			AssetBundleHelper.Instance.loadTexture( this.materialIconRenderers[ i ].material, material.AssetName );
			// Unlike the bike reveal, a material's background sprite also depends on its
			// IconBackground value.
			var sprite = this.bgAtlas.GetSprite( MenuHelper.getIconBgSpriteName( GameEnum.Item.Material, material.Rarity, material.IconBackground ) );
			// Uses the same pixel-rect to UV conversion as DirectionCreateBike: offset y is 1
			// minus the sprite's bottom row divided by the texture height.
			this.bgOffsetList.Add( new Vector2( (float)sprite.x / texture.width, 1.0f - (float)( sprite.y + sprite.height ) / texture.height ) );
			this.bgScaleList.Add( new Vector2( (float)sprite.width / texture.width, (float)sprite.height / texture.height ) );
			this.materialIconBgRenderers[ i ].material.mainTexture = texture;
			// Kept hidden until Update applies this slot's rect.
			this.materialIconBgRenderers[ i ].enabled = false;
			sprite = this.bgAtlas.GetSprite( MenuHelper.getRaritySpriteName( material.Rarity ) );
			this.rarityOffsetList.Add( new Vector2( (float)sprite.x / texture.width, 1.0f - (float)( sprite.y + sprite.height ) / texture.height ) );
			this.rarityScaleList.Add( new Vector2( (float)sprite.width / texture.width, (float)sprite.height / texture.height ) );
			this.materialRarityRenderers[ i ].material.mainTexture = texture;
			this.materialRarityRenderers[ i ].enabled = false;
		}
		this.isSetBgTextureSize = false;
		// WeaponId is passed as a string. loadModel parses it, and when the model comes from an
		// asset bundle it runs over several frames.
		StartCoroutine( this.loadModel( this.createWeaponParent, response.DecomposeWeaopn.WeaponId ) );
	}

	/**
	 *	モデルのロードコルーチン
	 *	@params : [ GameObject target : 配置するターゲットのオブジェクト
					string id     : 武器id ]
	 *	@return : [ IEnumerator : 自分 ]
	 */
	private IEnumerator loadModel( GameObject target, string id ) {
		GameObject prefab = null;
		GameObject weapon = null;
		
		eWeapon weaponId = cGM.intParse( id, eWeapon.w001001 );

		string prefabPath = cGM.getModelPrefabPath( weaponId );
		
		// Unless the debug setting says assets are included, the weapon's asset bundle is
		// registered for loading. The coroutine then yields one frame at a time until cResources
		// reports the bundle registered. With INCLUSION the prefab is loaded without waiting.
		if ( cDebugSetting.assetBundleFrom != eAssetBundleFrom.INCLUSION ) {
			string assetName = cGM.getAssetBundleName( weaponId );
			cResources.RegistAssetBundleLoad( assetName );
			
			do {
				yield return 0;
			}
			while ( !cResources.IsRegistAssetBundle( assetName ) );
		}
		
		prefab = cResources.Load( prefabPath ) as GameObject;
		weapon = Object.Instantiate( prefab ) as GameObject;
		
		// target must already have a child. Child 0 is destroyed, and Unity's Destroy takes effect
		// at the end of the frame, while the new model is parented straight away.
		Object.Destroy( target.transform.GetChild( 0 ).gameObject );
		// Resetting local position, rotation and scale makes the new model take the parent's
		// placement exactly.
		weapon.transform.parent 		  = target.transform;
		weapon.transform.localPosition 	  = Vector3.zero;
		weapon.transform.localRotation 	  = Quaternion.identity;
		weapon.transform.localScale 	  = Vector3.one;
		
		cMisc.SetLayerRecursively( weapon, eLayer.mdl_enemy );
	}

	/**
	 *	Update is called once per frame
	 */
	private void Update() {
		if ( !this.isSetBgTextureSize ) {
			// Loops over the lists rather than the slot arrays, so slots hidden by SetData are
			// left untouched and stay disabled.
			for ( int i = 0; i < this.bgOffsetList.Count; i++ ) {	
				this.materialIconBgRenderers[ i ].material.mainTextureOffset = this.bgOffsetList[ i ];
				this.materialIconBgRenderers[ i ].material.mainTextureScale  = this.bgScaleList[ i ];
				this.materialIconBgRenderers[ i ].enabled = true;
				
				this.materialRarityRenderers[ i ].material.mainTextureOffset = this.rarityOffsetList[ i ];
				this.materialRarityRenderers[ i ].material.mainTextureScale  = this.rarityScaleList[ i ];
				this.materialRarityRenderers[ i ].enabled = true;
			}
			// Set after all shown slots are done; the loop runs again only after another SetData.
			this.isSetBgTextureSize = true;
		}
	}
#endregion
}
