/*
 * Listener receiving a single Item object through onGetRouletteTicket.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
    /// <summary>
    /// ルーレットチケット取得リスナー
    /// </summary>
    public interface IGetRouletteTicketListener
    {
        void onGetRouletteTicket(Item response);
    }
}
