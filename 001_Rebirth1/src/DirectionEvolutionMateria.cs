/*
 * Builds the materia enhancement effect prefab with three icon slots: the base materia at 0, the
 * consumed materia or ticket at 1, and the evolved materia from the response at 2. create
 * instantiates the prefab and hands the raw inputs to setData, which fills each slot through
 * setIconData. The computed background and rarity-frame UVs wait in parallel lists until the next
 * Update applies them and shows the renderers.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

/// <summary>
/// マテリアの限界突破演出スクリプト
/// </summary>
public partial class DirectionEvolutionMateria : MonoBehaviour {
    /// <summary>限界突破時間差で表示するオブジェクト</summary>
    [SerializeField]
    private GameObject[] success;
    /// <summary>限界突破時間差で表示するオブジェクト</summary>
    [SerializeField]
    private GameObject[] greatSuccess;
    /// <summary>限界突破時(派生時)に光らせるマテリアのエフェクト表示するRenderer※整合とる場合materiaIconBgRenderersのインデックス番号0と共通</summary>
    [SerializeField]
    private Renderer[] materiaIconRenderers;
    /// <summary>限界フレア測定用の輝度が掛っている背景のRenderer</summary>
    [SerializeField]
    private Renderer[] materiaIconBgRenderers;
    /// <summary>レアリティ枠のRenderer</summary>
    [SerializeField]
    private Renderer[] materiaRarityRenderers;
	/// <summary>オフセット調整用の情報を保持するAtlas</summary>
	[SerializeField]
	private UIAtlas bgAtlas;
	/// <summary>背景オフセット座標リスト</summary>
	private List<Vector2> bgOffsetList;
	/// <summary>背景スケール座標リスト</summary>
	private List<Vector2> bgScaleList;
	/// <summary>レアリティ枠オフセット座標リスト</summary>
	private List<Vector2> rarityOffsetList;
	/// <summary>レアリティ枠スケール座標リスト</summary>
	private List<Vector2> rarityScaleList;
	/// <summary>テクスチャオフセットを調整したか</summary>
	private bool isSetBgTextureSize = false;

	/// <summary>
	/// 演出プレハブを生成＆初期化する（マテリアの限界突破(通常カード)）
	/// </summary>
	/// <param name="direction">演出プレハブ</param>
	/// <param name="baseMateria">強化対象</param>
	/// <param name="addMateria">素材</param>
	/// <param name="response">レスポンス情報</param>
	/// <param name="ticket">限界突破チケット</param>
	public static GameObject create(GameObject direction, Materia baseMateria, Materia addMateria, EvolveMateriaResponse response, Item ticket) {
		GameObject prefab = PrefabFactory.create(direction, null, null, true);
		DirectionEvolutionMateria comp = prefab.GetComponent<DirectionEvolutionMateria> ();

        // This setData also takes the response and ticket, so it builds the slot layout itself.
        comp.setData(baseMateria, addMateria, response, ticket);
		return prefab;
	}

	/// <summary>
	/// 表示データを設定する（0:強化対象 1:素材かチケット 2:限界突破後）
	/// </summary>
	private void setData(Materia baseMateria, Materia addMateria, EvolveMateriaResponse response, Item ticket) {
		// New lists on each call keep list positions matched to slot indexes. They must exist
		// before Update reads them, which create ensures.
		bgOffsetList = new List<Vector2> ();
		bgScaleList = new List<Vector2> ();
		rarityOffsetList = new List<Vector2> ();
		rarityScaleList = new List<Vector2> ();
		// Slot indexes are fixed, so each of the three renderer arrays needs at least three
		// elements.
		setIconData (0, GameEnum.Item.Materia, baseMateria.AssetName, baseMateria.Rarity);
		// A ticket overrides addMateria and gets a Consume background, so addMateria is not read
		// and may be null when a ticket is given.
		if (ticket != null) {
			setIconData (1, GameEnum.Item.Consume, ticket.AssetName, ticket.Rarity);
		} else {
			setIconData (1, GameEnum.Item.Materia, addMateria.AssetName, addMateria.Rarity);
		}
		setIconData (2, GameEnum.Item.Materia, response.EvolveMateria.AssetName, response.EvolveMateria.Rarity);
		isSetBgTextureSize = false;
	}

	/// <summary>
	/// アイコン一つ分のテクスチャと背景・レアリティ枠のUVを設定する
	/// </summary>
	private void setIconData(int index, GameEnum.Item item, string assetName, GameEnum.Rarity rarity) {
		// The item icon goes on the effect renderer at this index, while the background and frame
		// use the shared atlas.
		AssetBundleHelper.Instance.loadTexture (materiaIconRenderers[index].material, assetName);
		Texture texture = bgAtlas.texture;
		var sprite = bgAtlas.GetSprite (MenuHelper.getIconBgSpriteName (item, rarity));
		// The y offset is flipped as 1 minus the sprite's bottom edge over the atlas height,
		// turning top-origin pixels into bottom-origin UVs.
		bgOffsetList.Add (new Vector2 ((float)sprite.x / texture.width, 1.0f - (float)(sprite.y + sprite.height) / texture.height));
		bgScaleList.Add (new Vector2 ((float)sprite.width / texture.width, (float)sprite.height / texture.height));
		materiaIconBgRenderers[index].material.mainTexture = texture;
		// Kept hidden until Update sets offset and scale, so the full atlas is never drawn.
		materiaIconBgRenderers[index].enabled = false;
		sprite = bgAtlas.GetSprite (MenuHelper.getRaritySpriteName (rarity));
		rarityOffsetList.Add (new Vector2 ((float)sprite.x / texture.width, 1.0f - (float)(sprite.y + sprite.height) / texture.height));
		rarityScaleList.Add (new Vector2 ((float)sprite.width / texture.width, (float)sprite.height / texture.height));
		materiaRarityRenderers[index].material.mainTexture = texture;
		materiaRarityRenderers[index].enabled = false;
	}

	void Update () {
		if (isSetBgTextureSize == false) {
			// Loops over one entry per slot filled by setData, three here, and enables both
			// renderers only after their UVs are set.
			for(int i=0; i<bgOffsetList.Count; i++) {
				materiaIconBgRenderers[i].material.mainTextureOffset = bgOffsetList[i];
				materiaIconBgRenderers[i].material.mainTextureScale = bgScaleList[i];
				materiaIconBgRenderers[i].enabled = true;

				materiaRarityRenderers[i].material.mainTextureOffset = rarityOffsetList[i];
				materiaRarityRenderers[i].material.mainTextureScale = rarityScaleList[i];
				materiaRarityRenderers[i].enabled = true;
			}
			// Setting the flag stops the UV write from repeating on later frames until setData
			// clears it.
			isSetBgTextureSize = true;
		}
	}
}
