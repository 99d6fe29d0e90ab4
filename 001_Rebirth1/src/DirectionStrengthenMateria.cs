/*
 * Shows the materia strengthening result with one icon slot per added materia. setData turns on as
 * many slot objects as there are materias and loads each icon texture. It also stores per-slot
 * atlas crops in four parallel lists. Update then applies those crops once and enables the
 * background and rarity renderers.
 */
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;
using Rebirth1.Sys;
using Rebirth1.GM;

/// <summary>
/// 強化マテリアタブによる success の演出クラス
/// </summary>
public partial class DirectionStrengthenMateria : MonoBehaviour {

    [SerializeField]
    private GameObject[] success;
    [SerializeField]
    private GameObject[] greatSuccess;
    [SerializeField]
    private GameObject[] addMateriaIcons;
    [SerializeField]
    private Renderer[] iconRenderers;
    [SerializeField]
    private Renderer[] iconBgRenderers;
    [SerializeField]
    private Renderer[] rarityRenderers;
    [SerializeField]
    private UIAtlas bgAtlas;

    /// <summary>
    /// Parallel lists indexed by slot. Entry i belongs to iconBgRenderers[i] and
    /// rarityRenderers[i].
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
    public static GameObject create(GameObject direction, Materia baseMateria, List<Materia> addMateriaList, StrengthenMateriaResponse response) {
        GameObject obj = PrefabFactory.create( direction, null, null, true );
        DirectionStrengthenMateria script = obj.GetComponent<DirectionStrengthenMateria>();
        script.setData( baseMateria, addMateriaList, response );
        return obj;
    }
    /// <summary>
    /// 素材マテリアのアイコンを設定する
    /// </summary>
    private void setData( Materia baseMateria, List<Materia> addMateriaList, StrengthenMateriaResponse response ) {
        // The lists are recreated on each call, so a repeated setData never appends to earlier
        // crops.
        this.bgOffsetList = new List<Vector2>();
        this.bgScaleList = new List<Vector2>();
        this.rarityOffsetList = new List<Vector2>();
        this.rarityScaleList = new List<Vector2>();
        for( int i = 0; i < this.addMateriaIcons.Length; ++i ) {
            // Slots past the list length are hidden. For example, with three slots and two
            // materias, slots 0 and 1 show and slot 2 is hidden.
            this.addMateriaIcons[i].SetActive( i < addMateriaList.Count );
        }
        Texture texture = this.bgAtlas.texture;
        // Stops at the shorter of the materia list and iconRenderers. iconBgRenderers and
        // rarityRenderers are indexed by the same i, so they need at least as many entries.
        for( int i = 0; i < addMateriaList.Count && i < this.iconRenderers.Length; ++i ) {
            Materia materia = addMateriaList[i];
            AssetBundleHelper.Instance.loadTexture( this.iconRenderers[i].material, materia.AssetName );
            var sprite = this.bgAtlas.GetSprite( MenuHelper.getIconBgSpriteName( GameEnum.Item.Materia, materia.Rarity ) );
            // Offset is x over width and one minus the sprite's bottom edge over height; scale is
            // the sprite size over the texture size.
            this.bgOffsetList.Add( new Vector2( (float)sprite.x / texture.width, 1.0f - (float)( sprite.y + sprite.height ) / texture.height ) );
            this.bgScaleList.Add( new Vector2( (float)sprite.width / texture.width, (float)sprite.height / texture.height ) );
            this.iconBgRenderers[i].material.mainTexture = texture;
            this.iconBgRenderers[i].enabled = false;
            sprite = this.bgAtlas.GetSprite( MenuHelper.getRaritySpriteName( materia.Rarity ) );
            this.rarityOffsetList.Add( new Vector2( (float)sprite.x / texture.width, 1.0f - (float)( sprite.y + sprite.height ) / texture.height ) );
            this.rarityScaleList.Add( new Vector2( (float)sprite.width / texture.width, (float)sprite.height / texture.height ) );
            this.rarityRenderers[i].material.mainTexture = texture;
            this.rarityRenderers[i].enabled = false;
        }
        this.isSetBgTextureSize = false;
    }

    private void Update() {
        if( !this.isSetBgTextureSize ) {
            // Only slots with a recorded crop are visited; slots without a materia are not
            // touched.
            for( int i = 0; i < this.bgOffsetList.Count; ++i ) {
                this.iconBgRenderers[i].material.mainTextureOffset = this.bgOffsetList[i];
                this.iconBgRenderers[i].material.mainTextureScale = this.bgScaleList[i];
                this.iconBgRenderers[i].enabled = true;
                this.rarityRenderers[i].material.mainTextureOffset = this.rarityOffsetList[i];
                this.rarityRenderers[i].material.mainTextureScale = this.rarityScaleList[i];
                this.rarityRenderers[i].enabled = true;
            }
            this.isSetBgTextureSize = true;
        }
    }
}
