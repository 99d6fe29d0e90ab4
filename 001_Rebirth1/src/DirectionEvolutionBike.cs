/*
 * Builds an enhancement effect prefab with three icon slots for bikes, weapons or materia: the
 * item being upgraded, the consumed material or ticket, and the upgraded result. Each create
 * overload instantiates the prefab, collects the three entries in that order and passes one list
 * to setData. setData loads each icon texture and computes atlas UV offset and scale for that
 * slot's background and rarity frame. Those UVs wait in four parallel lists until the next Update
 * applies them once and shows the renderers that setIconData hid.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

/// <summary>
/// バイクの限界突破演出スクリプト
/// </summary>
public partial class DirectionEvolutionBike : MonoBehaviour {
    /// <summary>限界突破時間差で表示するオブジェクト</summary>
    [SerializeField]
    private GameObject[] success;
    /// <summary>限界突破時間差で表示するオブジェクト</summary>
    [SerializeField]
    private GameObject[] greatSuccess;
	/// <summary>限界突破時に光らせるバイクのRenderer</summary>
	[SerializeField]
	private Renderer[] bikeIconRenderers;
	/// <summary>限界フレア測定用の輝度が掛っている背景のRenderer</summary>
	[SerializeField]
	private Renderer[] bikeBgIconRenderers;
	/// <summary>レアリティ枠のRenderer</summary>
	[SerializeField]
	private Renderer[] bikeRarityRenderers;
	/// <summary>オフセット調整用の情報を保持するAtlas</summary>
	[SerializeField]
	private UIAtlas bgAtlas;
	/// <summary>背景オフセット座標リスト</summary>
	private List<Vector2> bgOffsetList;
	/// <summary>背景スケール座標リスト</summary>
	private List<Vector2> bgScaleList;
	/// <summary>レアリティ枠枠オフセット座標リスト</summary>
	private List<Vector2> rarityOffsetList;
	/// <summary>レアリティ枠スケール座標リスト</summary>
	private List<Vector2> rarityScaleList;
	/// <summary>テクスチャオフセットを調整したか</summary>
	private bool isSetBgTextureSize = false;

	/// <summary>
	/// 演出プレハブを生成＆初期化する（限界突破(通常カード)）
	/// </summary>
	/// <param name="direction">演出プレハブ</param>
	/// <param name="baseBike">強化対象</param>
	/// <param name="materialBike">素材</param>
	/// <param name="response">レスポンス情報</param>
	/// <param name="ticket">限界突破チケット</param>
	public static GameObject create(GameObject direction, Bike baseBike, Bike materialBike, OverLimitBikeResponse response, Item ticket) {
		// The component must be on the prefab root or comp is null and setData throws.
		GameObject prefab = PrefabFactory.create(direction, null, null, true);
		DirectionEvolutionBike comp = prefab.GetComponent<DirectionEvolutionBike> ();
		List<Bike> bikes = new List<Bike> ();
		bikes.Add (baseBike);

		// With a ticket, a placeholder Bike carries only the ticket's AssetName and Rarity, so
		// slot 1 shows the ticket icon on a bike-type background.
		if (ticket != null) {
			Bike bike = new Bike();
			bike.AssetName = ticket.AssetName;
			bike.Rarity = ticket.Rarity;
			bikes.Add (bike);
		} else {
			bikes.Add (materialBike);
		}

		// Slot 2 is the upgraded bike from the response; the list order (0 base, 1 material or
		// ticket, 2 result) decides which renderer each icon lands on.
		bikes.Add (response.OverLimitBike);

		comp.setData (bikes, null, null);
		return prefab;
	}

	/// <summary>
	/// 演出プレハブを生成＆初期化する（覚醒）
	/// </summary>
	/// <param name="direction">演出プレハブ</param>
	/// <param name="baseWeapon">強化対象</param>
	/// <param name="materialWeapon">素材</param>
	/// <param name="response">レスポンス情報</param>
	/// <param name="ticket">限界突破チケット</param>
	public static GameObject create(GameObject direction, Weapon baseWeapon, Weapon materialWeapon, OverLimitWeaponResponse response, Item ticket) {
		// Same three-slot build as the bike overload, but the list goes to setData's weapon
		// parameter.
		GameObject prefab = PrefabFactory.create(direction, null, null, true);
		DirectionEvolutionBike comp = prefab.GetComponent<DirectionEvolutionBike> ();

		List<Weapon> weapons = new List<Weapon> ();
		weapons.Add (baseWeapon);

		if (ticket != null) {
			Weapon weapon = new Weapon();
			weapon.AssetName = ticket.AssetName;
			weapon.Rarity = ticket.Rarity;
			weapons.Add (weapon);
		} else {
			weapons.Add (materialWeapon);
		}

		weapons.Add (response.OverLimitWeapon);

		comp.setData (null, weapons, null);
		return prefab;
	}

	/// <summary>
	/// 演出プレハブを生成＆初期化する（マテリアの限界突破(通常カード)）
	/// </summary>
	/// <param name="direction">演出プレハブ</param>
	/// <param name="baseMateria">強化対象</param>
	/// <param name="materialMateria">素材</param>
	/// <param name="response">レスポンス情報</param>
	/// <param name="ticket">限界突破チケット</param>
	public static GameObject create(GameObject direction, Materia baseMateria, Materia materialMateria, EvolveMateriaResponse response, Item ticket) {
		// Same three-slot build again, with the result taken from response.EvolveMateria and
		// passed as the materia list.
		GameObject prefab = PrefabFactory.create(direction, null, null, true);
		DirectionEvolutionBike comp = prefab.GetComponent<DirectionEvolutionBike> ();

		List<Materia> materias = new List<Materia> ();
		materias.Add (baseMateria);
		if (ticket != null) {
			Materia materia = new Materia();
			materia.AssetName = ticket.AssetName;
			materia.Rarity = ticket.Rarity;
			materias.Add (materia);
		} else {
			materias.Add (materialMateria);
		}
		materias.Add (response.EvolveMateria);

		comp.setData (null, null, materias);

		return prefab;
	}

	/// <summary>
	/// 表示データを設定する（バイク・武器・マテリアのどれか一つのリストを使う）
	/// </summary>
	private void setData(List<Bike> bikes, List<Weapon> weapons, List<Materia> materias) {
		// New lists on each call keep each list position equal to its renderer index. setData must
		// run before the first Update, which reads their Count; create does this in the same call.
		bgOffsetList = new List<Vector2> ();
		bgScaleList = new List<Vector2> ();
		rarityOffsetList = new List<Vector2> ();
		rarityScaleList = new List<Vector2> ();
		if (bikes != null) {
			for (int i=0; i<bikes.Count; i++) {
				setIconData (i, GameEnum.Item.Bike, bikes[i].AssetName, bikes[i].Rarity);
			}
		}
		if (weapons != null) {
			for (int i=0; i<weapons.Count; i++) {
				setIconData (i, GameEnum.Item.Weapon, weapons[i].AssetName, weapons[i].Rarity);
			}
		}
		if (materias != null) {
			for (int i=0; i<materias.Count; i++) {
				setIconData (i, GameEnum.Item.Materia, materias[i].AssetName, materias[i].Rarity);
			}
		}
		// Clearing the flag makes the next Update apply the UVs just computed.
		isSetBgTextureSize = false;
	}

	/// <summary>
	/// アイコン一つ分のテクスチャと背景・レアリティ枠のUVを設定する
	/// </summary>
	private void setIconData(int index, GameEnum.Item item, string assetName, GameEnum.Rarity rarity) {
		// index must be valid for all three renderer arrays, so a three-entry list needs at least
		// three renderers in each.
		AssetBundleHelper.Instance.loadTexture (bikeIconRenderers[index].material, assetName);
		Texture texture = bgAtlas.texture;
		var sprite = bgAtlas.GetSprite (MenuHelper.getIconBgSpriteName (item, rarity));
		// Converts the sprite's pixel rect, measured from the atlas top, into a UV origin at the
		// bottom. For example, on a 512x512 atlas a 64x64 sprite at x=64, y=128 gives offset
		// (0.125, 1 - 192/512 = 0.625) and scale (0.125, 0.125).
		bgOffsetList.Add (new Vector2 ((float)sprite.x / texture.width, 1.0f - (float)(sprite.y + sprite.height) / texture.height));
		bgScaleList.Add (new Vector2 ((float)sprite.width / texture.width, (float)sprite.height / texture.height));
		bikeBgIconRenderers[index].material.mainTexture = texture;
		// The renderer holds the whole atlas but stays disabled until Update sets its offset and
		// scale, so it never draws the full atlas.
		bikeBgIconRenderers[index].enabled = false;
		// The rarity frame comes from the same atlas texture and goes through the same pixel-to-UV
		// conversion.
		sprite = bgAtlas.GetSprite (MenuHelper.getRaritySpriteName (rarity));
		rarityOffsetList.Add (new Vector2 ((float)sprite.x / texture.width, 1.0f - (float)(sprite.y + sprite.height) / texture.height));
		rarityScaleList.Add (new Vector2 ((float)sprite.width / texture.width, (float)sprite.height / texture.height));
		bikeRarityRenderers[index].material.mainTexture = texture;
		bikeRarityRenderers[index].enabled = false;
	}

	void Update () {
		// The UVs are written once per setData; after that, the flag makes later frames do
		// nothing.
		if (isSetBgTextureSize == false) {
			for(int i=0; i<bgOffsetList.Count; i++) {
				bikeBgIconRenderers[i].material.mainTextureOffset = bgOffsetList[i];
				bikeBgIconRenderers[i].material.mainTextureScale = bgScaleList[i];
				bikeBgIconRenderers[i].enabled = true;

				bikeRarityRenderers[i].material.mainTextureOffset = rarityOffsetList[i];
				bikeRarityRenderers[i].material.mainTextureScale = rarityScaleList[i];
				bikeRarityRenderers[i].enabled = true;
			}
			isSetBgTextureSize = true;
		}
	}
}
