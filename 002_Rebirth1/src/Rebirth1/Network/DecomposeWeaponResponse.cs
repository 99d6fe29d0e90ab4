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

        /// <summary>
        /// Replaces the shared fever state wholesale rather than merging into it.
        /// </summary>
        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
            StaticParameters.Instance.MyFeverInfo = new StaticParameters.FeverTime(feverInfo);
        }

        /// <summary>
        /// Items is reassigned, so earlier references to the old list keep their contents.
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
    }
}
