/*
 * Listener receiving a list of RouletteInfo models, while IGetRouletteInfoListener takes a single
 * one.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// ルーレット情報（１～５）リスナー
    /// </summary>
    public interface IGetRouletteInfoListListener
    {
        void onGetRouletteInfoList(List<RouletteInfo> response);
    }
}
