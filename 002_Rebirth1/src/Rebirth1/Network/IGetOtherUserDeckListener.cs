/*
 * Listener receiving a list of OtherUserMateria models, unlike the Materia list that
 * IGetDeckListener receives.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// 他ユーザーデッキ取得リスナー
    /// </summary>
    public interface IGetOtherUserDeckListener
    {
        void onGetOtherUserDeck(List<OtherUserMateria> list);
    }
}
