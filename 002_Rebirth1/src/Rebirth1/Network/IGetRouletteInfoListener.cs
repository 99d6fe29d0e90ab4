/*
 * Listener receiving a single RouletteInfo model through onGetRouletteInfo.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
    /// <summary>
    /// ルーレット情報取得リスナー
    /// </summary>
    public interface IGetRouletteInfoListener
    {
        void onGetRouletteInfo(RouletteInfo response);
    }
}
