/*
 * Handles the server reply to a bike creation. It refreshes gv.Instance.My from "user", keeps the
 * made bike in newBike and the returned items in Items, then passes "tables" to
 * RequestHelper.updateTables. complete is called only from that method's callback, so callers
 * should read newBike and Items after complete fires, not right after success returns.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using UnityLibs;

namespace Rebirth1.Network
{
    public class CreateBikeResponse : ResponseBase
    {
        public List<Item> Materials;
        public List<Item> Items;

        public Bike newBike
        {
            get;
            private set;
        }

        public CreateBikeResponse()
        {
        }

        /// <summary>
        /// Each entry is cast to a dictionary and parsed by Bike.createBike. newBike is overwritten
        /// on every pass, so with two entries the second one is kept, and an empty list leaves
        /// newBike as it was.
        /// </summary>
        private void createBikeData(List<object> bikeList)
        {
            foreach (var bikeData in bikeList)
            {
                var temp = (Dictionary<string, object>)bikeData;
                var bike = Bike.createBike(temp);
                this.newBike = bike;
            }
        }

        /// <summary>
        /// Items is rebuilt from scratch on each call, so items from an earlier reply on the same
        /// object are dropped. An entry that is not a dictionary throws InvalidCastException.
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
            // The made bike comes under "create_bike"; its row also comes in the tables.
            if (response.ContainsKey("user"))
            {
                gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
            }
            if (response.ContainsKey("create_bike"))
            {
                createBikeData(response["create_bike"] as List<object>);
            }
            if (response.ContainsKey("user_item"))
            {
                createItemData(response["user_item"] as List<object>);
            }
            // "tables" is read without a key check, so a reply lacking it throws
            // KeyNotFoundException and complete never runs.
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
            {
                complete();
            });
        }
    }
}
