/*
 * Shows a strengthening result as one icon with a background and a rarity frame. Each create
 * overload instantiates the prefab and hands its response to the matching setData overload. That
 * overload picks the item kind and takes the asset name and rarity from the response. All three
 * meet in one setData, which loads the icon texture and computes the atlas crops. Update applies
 * the crops on a later frame and enables the two frame renderers.
 */
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Model;
using Rebirth1.Network;

/// <summary>
/// 強化バイク/強化武器/強化マテリアルタブによる success の演出クラス
/// </summary>
public partial class DirectionStrengthenBike : MonoBehaviour {
    [SerializeField]
    private GameObject[] success;
    [SerializeField]
    private GameObject[] greatSuccess;
    [SerializeField]
    private Renderer iconRenderer;
    [SerializeField]
    private Renderer iconBgRenderer;
    [SerializeField]
    private Renderer rarityRenderer;
    [SerializeField]
    private UIAtlas bgAtlas;

    /// <summary>
    /// Crops of bgAtlas for the background and rarity sprites. They are written by the shared
    /// setData and read by Update.
    /// </summary>
    private Vector2 bgOffset;
    private Vector2 bgScale;
    private Vector2 rarityOffset;
    private Vector2 rarityScale;

    /// <summary>
    /// Set by Update after it applies the crops and cleared by setData. Because it starts false,
    /// Update runs that step once before any data exists.
    /// </summary>
    private bool isSetBgTextureSize;

    /// <summary>
    /// インスタンス生成
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static GameObject create( GameObject direction, StrengthenBikeResponse response ) {
        // The three create overloads differ only in the response type, and that type alone decides
        // which setData overload runs.
        GameObject obj = PrefabFactory.create( direction, null, null, true );
        DirectionStrengthenBike script = obj.GetComponent<DirectionStrengthenBike>();
        script.setData( response );
        return obj;
    }

    /// <summary>
    /// インスタンス生成
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static GameObject create( GameObject direction, StrengthenWeaponResponse response ) {
        GameObject obj = PrefabFactory.create( direction, null, null, true );
        DirectionStrengthenBike script = obj.GetComponent<DirectionStrengthenBike>();
        script.setData( response );
        return obj;
    }

    /// <summary>
    /// インスタンス生成
    /// </summary>
    /// <param name="direction"></param>
    /// <returns></returns>
    public static GameObject create( GameObject direction, StrengthenMateriaResponse response ) {
        GameObject obj = PrefabFactory.create( direction, null, null, true );
        DirectionStrengthenBike script = obj.GetComponent<DirectionStrengthenBike>();
        script.setData( response );
        return obj;
    }

    /// <summary>
    /// 強化武器用のデータを表示する
    /// </summary>
    /// <param name="response"></param>
    private void setData( StrengthenWeaponResponse response ) {
        // Weapon results read from Result, while the bike and materia overloads read
        // StrengthenedBike and StrengthenedMateria.
        setData( GameEnum.Item.Weapon, response.Result.AssetName, response.Result.Rarity );
    }

    /// <summary>
    /// 強化バイク用のデータを表示する
    /// </summary>
    /// <param name="response"></param>
    private void setData( StrengthenBikeResponse response ) {
        setData( GameEnum.Item.Bike, response.StrengthenedBike.AssetName, response.StrengthenedBike.Rarity );
    }

    /// <summary>
    /// 強化マテリア用のデータを表示する
    /// </summary>
    /// <param name="response"></param>
    private void setData( StrengthenMateriaResponse response ) {
        setData( GameEnum.Item.Materia, response.StrengthenedMateria.AssetName, response.StrengthenedMateria.Rarity );
    }

    /// <summary>
    /// アイコン・背景・レアリティ枠を設定する
    /// </summary>
    private void setData( GameEnum.Item item, string assetName, GameEnum.Rarity rarity ) {
        AssetBundleHelper.Instance.loadTexture( this.iconRenderer.material, assetName );
        Texture texture = this.bgAtlas.texture;
        var sprite = this.bgAtlas.GetSprite( MenuHelper.getIconBgSpriteName( item, rarity ) );
        // The x offset is the sprite's left edge over the texture width. The y offset is one minus
        // the sprite's bottom edge over the texture height, which turns a top-origin rect into a
        // bottom-origin offset. For example, a 64x64 sprite at (128, 64) in a 512x512 atlas gives
        // offset (0.25, 0.75) and scale (0.125, 0.125).
        this.bgOffset = new Vector2( (float)sprite.x / texture.width, 1.0f - (float)( sprite.y + sprite.height ) / texture.height );
        this.bgScale = new Vector2( (float)sprite.width / texture.width, (float)sprite.height / texture.height );
        this.iconBgRenderer.material.mainTexture = texture;
        // Kept hidden until Update has applied the crop; the rarity renderer below is handled the
        // same way.
        this.iconBgRenderer.enabled = false;
        sprite = this.bgAtlas.GetSprite( MenuHelper.getRaritySpriteName( rarity ) );
        this.rarityOffset = new Vector2( (float)sprite.x / texture.width, 1.0f - (float)( sprite.y + sprite.height ) / texture.height );
        this.rarityScale = new Vector2( (float)sprite.width / texture.width, (float)sprite.height / texture.height );
        this.rarityRenderer.material.mainTexture = texture;
        this.rarityRenderer.enabled = false;
        this.isSetBgTextureSize = false;
    }

    private void Update() {
        // Entered only after setData clears the flag, so the crops are applied once per data set.
        if( !this.isSetBgTextureSize ) {
            this.iconBgRenderer.material.mainTextureOffset = this.bgOffset;
            this.iconBgRenderer.material.mainTextureScale = this.bgScale;
            this.iconBgRenderer.enabled = true;
            this.rarityRenderer.material.mainTextureOffset = this.rarityOffset;
            this.rarityRenderer.material.mainTextureScale = this.rarityScale;
            this.rarityRenderer.enabled = true;
            this.isSetBgTextureSize = true;
        }
    }

}
