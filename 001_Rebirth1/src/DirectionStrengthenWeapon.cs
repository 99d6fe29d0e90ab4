/*
 * Shows the weapon strengthening result: icon slots for the materials used, with addTicket's item
 * appended last, and a 3D model of the resulting weapon. create instantiates the prefab and fills
 * the data, then calls boot on every mbSePlayerByAnimation under it. setData fills the icon slots
 * through setIconData, which records atlas crops that Update applies once. setData also starts a
 * coroutine that swaps the model into createWeaponParent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Model;
using Rebirth1.Network;

/// <summary>
/// 強化武器タブによる success の演出クラス
/// </summary>
public partial class DirectionStrengthenWeapon : MonoBehaviour {

    [SerializeField]
    private GameObject[] success;
    [SerializeField]
    private GameObject[] greatSuccess;
    [SerializeField]
    private GameObject[] materialIcons;
    [SerializeField]
    private Renderer[] materialIconRenderers;
    [SerializeField]
    private Renderer[] materialIconBgRenderers;
    [SerializeField]
    private Renderer[] materialRarityRenderers;
    [SerializeField]
    private UIAtlas bgAtlas;
    [SerializeField]
    private GameObject createWeaponParent;

    /// <summary>
    /// Parallel crop lists. setIconData appends one entry per slot that has a background renderer,
    /// and Update uses entry i for slot i.
    /// </summary>
    private List<Vector2> bgOffsetList;
    private List<Vector2> bgScaleList;
    private List<Vector2> rarityOffsetList;
    private List<Vector2> rarityScaleList;
    private bool isSetBgTextureSize;

    /// <summary>
    /// インスタンス生成
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static GameObject create( GameObject direction, Weapon baseWeapon, List<Item> addMaterialList, StrengthenWeaponResponse response, Item ticket ) {
        GameObject obj = PrefabFactory.create( direction, null, null, true );
        DirectionStrengthenWeapon script = obj.GetComponent<DirectionStrengthenWeapon>();
        script.setData( baseWeapon, addMaterialList, response, ticket );
        // boot is called after setData, so the icons are set up by then, while the weapon model is
        // still loading.
        var components = obj.GetComponentsInChildren<Rebirth1.Duel.mbSePlayerByAnimation>();
        foreach( var component in components ) {
            component.boot();
        }
        return obj;
    }

    /// <summary>
    /// 素材アイコンを設定し、強化対象の武器モデルをロードする
    /// </summary>
    private void setData( Weapon baseWeapon, List<Item> addMaterialList, StrengthenWeaponResponse response, Item ticket ) {
        this.bgOffsetList = new List<Vector2>();
        this.bgScaleList = new List<Vector2>();
        this.rarityOffsetList = new List<Vector2>();
        this.rarityScaleList = new List<Vector2>();
        // Copying the list means adding the ticket leaves the caller's addMaterialList unchanged;
        // the ticket becomes the last icon.
        List<Item> items = new List<Item>( addMaterialList );
        if( ticket != null ) {
            items.Add( ticket );
        }
        // Every slot is hidden first so that slots beyond the item count stay hidden; setIconData
        // turns on the ones it fills.
        for( int i = 0; i < this.materialIcons.Length; ++i ) {
            this.materialIcons[i].SetActive( false );
        }
        // Items beyond the slot count are not shown. For example, with four slots, four materials
        // and a ticket, the ticket is dropped.
        for( int i = 0; i < items.Count && i < this.materialIcons.Length; ++i ) {
            setIconData( i, items[i] );
        }
        this.isSetBgTextureSize = false;
        StartCoroutine( loadModel( this.createWeaponParent, response.Result.WeaponId ) );
    }

    /// <summary>
    /// アイコン一つ分のデータを設定する
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    private void setIconData( int index, Item item ) {
        // 素材武器の表示切り替え
        materialIcons[index].SetActive( true );

        // アイコンの表示切り替え
        if( index < this.materialIconRenderers.Length ) {
            // Each renderer array is bounds-checked separately, so a slot may lack an icon
            // renderer or a frame renderer.
            AssetBundleHelper.Instance.loadTexture( this.materialIconRenderers[index].material, item.AssetName );
        }

        // Entries are appended only for indices below materialIconBgRenderers.Length. Because
        // indices start at 0, list position i still matches slot i. materialRarityRenderers is
        // indexed under the same bound.
        if( index < this.materialIconBgRenderers.Length ) {
            var atlas = this.bgAtlas;
            Texture texture = atlas.texture;
            var sprite = atlas.GetSprite( MenuHelper.getIconBgSpriteName( GameEnum.Item.Consume, item.Rarity, item.IconBackground ) );
            // For example, a 128x128 sprite at x 256, y 0 in a 1024x1024 atlas gives offset (0.25,
            // 0.875) and scale (0.125, 0.125). The y term flips the top-origin sprite rect.
            float x = (float)sprite.x / (float)texture.width;
            float y = 1.0f - ( (float)( sprite.y + sprite.height ) / (float)texture.height );
            float w = (float)sprite.width / (float)texture.width;
            float h = (float)sprite.height / (float)texture.height;
            this.bgOffsetList.Add( new Vector2( x, y ) );
            this.bgScaleList.Add( new Vector2( w, h ) );
            materialIconBgRenderers[index].material.mainTexture = texture;
            materialIconBgRenderers[index].enabled = false;
            sprite = atlas.GetSprite( MenuHelper.getRaritySpriteName( item.Rarity ) );
            x = (float)sprite.x / (float)texture.width;
            y = 1.0f - ( (float)( sprite.y + sprite.height ) / (float)texture.height );
            w = (float)sprite.width / (float)texture.width;
            h = (float)sprite.height / (float)texture.height;
            this.rarityOffsetList.Add( new Vector2( x, y ) );
            this.rarityScaleList.Add( new Vector2( w, h ) );
            materialRarityRenderers[index].material.mainTexture = texture;
            materialRarityRenderers[index].enabled = false;
        }
    }

    /// <summary>
    /// Replaces target's first child with the loaded weapon model. In non-INCLUSION mode it first
    /// registers the bundle and polls once per frame until the bundle is registered.
    /// </summary>
    private IEnumerator loadModel( GameObject target, string id ) {
        GameObject prefab = null;
        GameObject weapon = null;
        eWeapon weaponId = cGM.intParse( id, eWeapon.w001001 );
        string prefabPath = cGM.getModelPrefabPath( weaponId );

        if( Rebirth1_Debug.cDebugSetting.assetBundleFrom != Rebirth1_Debug.eAssetBundleFrom.INCLUSION ) {
            string assetName = cGM.getAssetBundleName( weaponId );
            Rebirth1.Sys.cResources.RegistAssetBundleLoad( assetName );

            // AssetBundleが組み込まれるまで待つ
            do {
                yield return 0;
            } while( !Rebirth1.Sys.cResources.IsRegistAssetBundle( assetName ) );
        }

        prefab = Rebirth1.Sys.cResources.Load( prefabPath ) as GameObject;
        weapon = Instantiate( prefab ) as GameObject;

        // ロード完了時点での処理
        GameObject org = target.transform.GetChild( 0 ).gameObject;
        // Destroy takes effect at the end of the frame. Because assigning parent keeps world
        // values, the local transform is reset afterwards.
        Destroy( org );

        weapon.transform.parent = target.transform;
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localRotation = Quaternion.identity;
        weapon.transform.localScale = Vector3.one;
        Rebirth1.Sys.cMisc.SetLayerRecursively( weapon, Rebirth1.Sys.eLayer.mdl_enemy );
    }

    private void Update() {
        if( !this.isSetBgTextureSize ) {
            // Runs once after setData clears the flag, using only the slots that recorded a crop.
            for( int i = 0; i < this.bgOffsetList.Count; ++i ) {
                this.materialIconBgRenderers[i].material.mainTextureOffset = this.bgOffsetList[i];
                this.materialIconBgRenderers[i].material.mainTextureScale = this.bgScaleList[i];
                this.materialIconBgRenderers[i].enabled = true;
                this.materialRarityRenderers[i].material.mainTextureOffset = this.rarityOffsetList[i];
                this.materialRarityRenderers[i].material.mainTextureScale = this.rarityScaleList[i];
                this.materialRarityRenderers[i].enabled = true;
            }
            this.isSetBgTextureSize = true;
        }
    }
}
