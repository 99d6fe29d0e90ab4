/*
 * Turns a shop item record into SQL. An update builds a ShopItem through createShopItemList and
 * serializes it into one replace statement. A delete removes rows by "shop_id" rather than by an
 * item id.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public class ShopItemCommitter : CommitterBase
    {
        public ShopItemCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data) {
            ShopItem shopItem = ShopItem.createShopItemList(data);

            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(shopItem.TableName, shopItem.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // All rows with this shop_id are removed. The value must be boxed as Int64.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new ShopItem().TableName,
                                            new UnityLibs.Column("shop_id", ((Int64)data["shop_id"]).ToString()))
            );

            return sql;
        }
    }
}
