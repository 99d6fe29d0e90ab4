using System.Collections.Generic;
using Rebirth1.Model;
using UnityLibs;

namespace Rebirth1.Network
{
    public class DecomposeBikeResponse : ResponseBase
    {
        public List<Item> Items;

        public DecomposeBikeResponse()
        {
        }

        /// <summary>
        /// Rebuilds Items from scratch; each entry must be a string-keyed dictionary or the cast
        /// throws.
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

        /// <summary>
        /// Replaces the shared fever state wholesale rather than merging into it.
        /// </summary>
        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
            StaticParameters.Instance.MyFeverInfo = new StaticParameters.FeverTime(feverInfo);
        }
    }
}
