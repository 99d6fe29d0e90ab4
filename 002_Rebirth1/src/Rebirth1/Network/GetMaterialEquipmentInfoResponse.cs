/*
 * Fills up to four lists from a reply: unlocked weapons, unlocked bikes, and weapon and bike info.
 * Each list is built only when its key is present, so an absent key leaves that property as it
 * was, which is null on a fresh instance. WeaponInfo and BikeInfo each pair one model object with
 * the strengthening materials that CompositionMaterial.createList reads from the same dictionary.
 * complete is called last and may be null.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public partial class GetMaterialEquipmentInfoResponse : ResponseBase
    {
        public List<Model.UnlockWeapon> UnlockWeapons { get; set; }
        public List<Model.UnlockBike> UnlockBikes { get; set; }
        public List<WeaponInfo> WeaponInfos { get; set; }
        public List<BikeInfo> BikeInfos { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            // The four blocks share one pattern: when the key is present, a new list is built from
            // the array's elements; when it is absent, the property is not touched.
            if (response.ContainsKey("unlock_weapon"))
            {
                this.UnlockWeapons = new List<Model.UnlockWeapon>();
                var unlockWeapon = response["unlock_weapon"] as List<object>;

                foreach (var i in unlockWeapon)
                {
                    // Elements that are not dictionaries reach the constructor as null through the
                    // as cast.
                    this.UnlockWeapons.Add(new Rebirth1.Model.UnlockWeapon(i as Dictionary<string, object>));
                }
            }

            if (response.ContainsKey("unlock_bike"))
            {
                this.UnlockBikes = new List<Model.UnlockBike>();
                var unlockBike = response["unlock_bike"] as List<object>;

                foreach (var i in unlockBike)
                {
                    this.UnlockBikes.Add(new Rebirth1.Model.UnlockBike(i as Dictionary<string, object>));
                }
            }

            if (response.ContainsKey("weapon_info"))
            {
                this.WeaponInfos = new List<WeaponInfo>();
                var weaponInfo = response["weapon_info"] as List<object>;

                foreach (var i in weaponInfo)
                {
                    this.WeaponInfos.Add(new WeaponInfo(i as Dictionary<string, object>));
                }
            }

            if (response.ContainsKey("bike_info"))
            {
                this.BikeInfos = new List<BikeInfo>();
                var bikeInfo = response["bike_info"] as List<object>;

                foreach (var i in bikeInfo)
                {
                    this.BikeInfos.Add(new BikeInfo(i as Dictionary<string, object>));
                }
            }

            // The callback is null-checked, so a caller may pass null and read the lists as soon
            // as success returns.
            if (complete != null)
            {
                complete();
            }
        }

        public partial class WeaponInfo
        {
            /// <summary>
            /// StrengthenMaterials starts as an empty list, so an instance built by hand has a list
            /// to add to.
            /// </summary>
            public WeaponInfo()
            {
                this.StrengthenMaterials = new List<CompositionMaterial>();
            }

            /// <summary>
            /// "weapon" holds the weapon's fields, "strengthen_materials" what strengthening it takes.
            /// </summary>
            public WeaponInfo(Dictionary<string, object> param) : this()
            {
                this.WeaponData = Rebirth1.Model.Weapon.createWeapon(param["weapon"] as Dictionary<string, object>);
                // This replaces the empty list from this(). createList itself returns an empty
                // list when the key is absent, so the property ends up non-null either way.
                this.StrengthenMaterials = CompositionMaterial.createList(param);
            }
            public Rebirth1.Model.Weapon WeaponData { get; set; }
            public List<CompositionMaterial> StrengthenMaterials { get; set; }
        }

        public partial class BikeInfo
        {
            public BikeInfo()
            {
                this.StrengthenMaterials = new List<CompositionMaterial>();
            }

            /// <summary>
            /// Works like WeaponInfo: the "bike" sub-object gives the model through
            /// Model.Bike.createBike, and "strengthen_materials" gives the material list, which is
            /// empty when that key is missing.
            /// </summary>
            public BikeInfo(Dictionary<string, object> param) : this()
            {
                this.BikeData = Rebirth1.Model.Bike.createBike(param["bike"] as Dictionary<string, object>);
                this.StrengthenMaterials = CompositionMaterial.createList(param);
            }
            public Rebirth1.Model.Bike BikeData { get; set; }
            public List<CompositionMaterial> StrengthenMaterials { get; set; }
        }

        /// <summary>
        /// One material line from a "strengthen_materials" entry, shown as an icon through
        /// Model.IAssetBundleIcon. The defaults describe an empty icon with no rarity until
        /// createList overwrites every field.
        /// </summary>
        public class CompositionMaterial : Model.IAssetBundleIcon
        {
            /// <summary>
            /// The defaults give an empty id and asset name, zero name and count, Rarity.None and
            /// the GilAndGem background.
            /// </summary>
            public CompositionMaterial()
            {
                this.ItemId = string.Empty;
                this.Name = 0;
                this.Count = 0;
                this.Rarity = GameEnum.Rarity.None;
                this.IconBackground = GameEnum.IconBackground.GilAndGem;
                this.AssetName = string.Empty;
            }

            /// <summary>
            /// Reads the "strengthen_materials" list; an absent key gives an empty list.
            /// </summary>
            public static List<CompositionMaterial> createList(Dictionary<string, object> param)
            {
                var materials = new List<CompositionMaterial>();
                if (!param.ContainsKey("strengthen_materials"))
                {
                    return materials;
                }

                // Each entry needs all six keys. Values are turned to text and then parsed, so a
                // number sent as a string and one sent as a number both work; non-numeric text
                // throws FormatException.
                foreach (Dictionary<string, object> d in (List<object>)param["strengthen_materials"])
                {
                    var material = new CompositionMaterial();
                    material.ItemId = d["item_id"].ToString();
                    // Name holds a long parsed from the entry, not display text.
                    material.Name = long.Parse(d["name"].ToString());
                    material.Count = long.Parse(d["count"].ToString());
                    // Rarity and icon background are parsed as int and cast to their enums without
                    // a range check, so any int is accepted even if no enum member has that value.
                    material.Rarity = (GameEnum.Rarity)int.Parse(d["rarity"].ToString());
                    material.IconBackground = (GameEnum.IconBackground)int.Parse(d["icon_background"].ToString());
                    // AssetName is read from the key "asset_bundle_name", which differs from the
                    // property name.
                    material.AssetName = d["asset_bundle_name"].ToString();
                    materials.Add(material);
                }
                return materials;
            }

            public string ItemId { get; set; }

            public long Name { get; set; }

            public long Count { get; set; }

            public GameEnum.Rarity Rarity { get; set; }

            public GameEnum.IconBackground IconBackground { get; set; }

            public string AssetName { get; set; }
        }
    }
}
