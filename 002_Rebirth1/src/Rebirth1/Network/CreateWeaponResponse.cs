/*
 * Handles the reply to a weapon creation. It refreshes gv.Instance.My, parses the weapon under
 * "create_weapon" into DecomposeWeaopn, the "material" list into Materials and "user_item" into
 * Items. It then waits for RequestHelper.updateTables before calling complete. Each field is
 * assigned only when its key is present, so a missing key leaves that field null on a fresh
 * object.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network
{
    public class CreateWeaponResponse : ResponseBase
    {
        public Weapon DecomposeWeaopn;
        public List<Item> Materials;
        public List<Item> Items;

        public CreateWeaponResponse()
        {
        }

        /// <summary>
        /// Each entry is parsed by Weapon.createWeapon and overwrites DecomposeWeaopn, so only the
        /// last weapon in the list is kept.
        /// </summary>
        private void createWeaponData(List<object> weaponList)
        {
            foreach (var weaponData in weaponList)
            {
                var temp = (Dictionary<string, object>)weaponData;
                var weapon = Weapon.createWeapon(temp);
                this.DecomposeWeaopn = weapon;
            }
        }

        /// <summary>
        /// Materials and Items are both parsed by Item.createItem but kept apart by the key they
        /// came from. Each call replaces its list rather than appending to it.
        /// </summary>
        private void createMaterialData(List<object> materialList)
        {
            this.Materials = new List<Item>();
            foreach (var materialData in materialList)
            {
                var temp = (Dictionary<string, object>)materialData;
                var item = Item.createItem(temp);
                this.Materials.Add(item);
            }
        }

        private void createItemData(List<object> itemList)
        {
            this.Items = new List<Item>();
            foreach (var itemData in itemList)
            {
                var temp = (Dictionary<string, object>)itemData;
                var item = Item.createItem(temp);
                this.Items.Add(item);
            }
        }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            // The made weapon comes under "create_weapon"; its row also comes in the tables.
            if (response.ContainsKey("user"))
            {
                gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
            }
            if (response.ContainsKey("create_weapon"))
            {
                createWeaponData(response["create_weapon"] as List<object>);
            }
            if (response.ContainsKey("material"))
            {
                createMaterialData(response["material"] as List<object>);
            }
            if (response.ContainsKey("user_item"))
            {
                createItemData(response["user_item"] as List<object>);
            }
            // There is no key check on "tables": without it the indexer throws
            // KeyNotFoundException before complete is called. A value that is not a dictionary
            // reaches updateTables as null through the as cast.
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
            {
                complete();
            });
        }
    }
}
