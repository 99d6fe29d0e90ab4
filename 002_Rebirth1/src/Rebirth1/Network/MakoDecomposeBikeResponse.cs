using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class MakoDecomposeBikeResponse : Rebirth1.Network.ResponseBase
    {
	    public List<Model.Item> Items { get; set; }

        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
	        gv.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }	
        	
        /// <summary>
        /// Any previous Items list is replaced. Every element must be a dictionary.
        /// </summary>
        private void createItemData(List<object> itemList)
        {
	        this.Items = new List<Model.Item>();

            foreach (Dictionary<string, object> dic in itemList)
            {
		        Model.Item item = Model.Item.createItem(dic);

		        this.Items.Add(item);
            }
        }
    }
}
