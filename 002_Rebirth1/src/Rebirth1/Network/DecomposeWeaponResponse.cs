/*
 * Follows the same flow as bike decomposition, but for weapons: optional user and fever info are
 * written to gv.Instance, "user_item" becomes Items, and complete waits on the tables update.
 * Items here has a public setter, so callers can also replace it.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using UnityLibs;

namespace Rebirth1.Network
{
    public class DecomposeWeaponResponse : ResponseBase
    {
        public DecomposeWeaponResponse()
        {
        }

        public List<Item> Items
        {
            get;
            set;
        }

        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
            gv.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }

        /// <summary>
        /// Each call builds a new list. A "user_item" value that is not a List&lt;object&gt;
        /// becomes null through the as cast, and the foreach then throws NullReferenceException.
        /// </summary>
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
            // "user_item" lists what the decomposition gave.
            if (response.ContainsKey("user"))
            {
                gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
            }
            if (response.ContainsKey("fever_info"))
            {
                createFeverInfoData(response["fever_info"] as Dictionary<string, object>);
            }
            if (response.ContainsKey("user_item"))
            {
                createItemData(response["user_item"] as List<object>);
            }
            // "tables" must be present; otherwise the indexer throws KeyNotFoundException and
            // complete is never called.
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
            {
                complete();
            });
        }
    }
}
