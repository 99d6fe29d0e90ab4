/*
 * Applies a weapon decompose reply. It replaces gv.Instance.My and fever info when they are
 * present and converts the optional "user_item" array into Items with Model.Item.createItem. It
 * then passes the required "tables" to RequestHelper.updateTables and calls complete from that
 * call's callback.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class MakoDecomposeWeaponResponse : Rebirth1.Network.ResponseBase
    {
	    public List<Model.Item> Items { get; set; }
        
        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
            gv.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }
        
        private void createItemData(List<object> itemList)
        {
            // The list is replaced on each call, so it holds only items from this reply.
            this.Items = new List<Model.Item>();

            // The typed foreach casts each element to a dictionary, so a non-dictionary element
            // throws InvalidCastException.
            foreach (Dictionary<string, object> dic in itemList)
            {
                Model.Item item = Model.Item.createItem(dic);
                this.Items.Add(item);
            }
        }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            if (response.ContainsKey("user"))
            {
                gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
            }
            if (response.ContainsKey("fever_info"))
            {
                createFeverInfoData(response["fever_info"] as Dictionary<string, object>);
            }
            // When "user_item" is absent, Items keeps its earlier value, which is null on a new
            // instance.
            if (response.ContainsKey("user_item"))
            {
                createItemData(response["user_item"] as List<object>);
            }
            // "tables" is read without a check, so a reply without it throws after the state above
            // has changed.
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
            {
                complete();
            });
        }
    }
}
