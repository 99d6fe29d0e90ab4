/*
 * Listener receiving the product list as ShopItem models.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public interface IGetProductListListener
    {
        void onGetProductList(List<ShopItem> list);
    }
}
