/*
 * Listener receiving ticket data as a list of Item objects named response.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// チケット情報（１～５）リスナー
    /// </summary>
    public interface IGetRouletteTicketListListener
    {
        void onGetRouletteTicketList(List<Item> response);
    }
}
