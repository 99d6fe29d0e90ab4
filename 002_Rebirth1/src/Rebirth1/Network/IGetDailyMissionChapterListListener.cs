/*
 * Listener receiving a list of DailyMissionChapter models, while IGetDailyMissionChapterListener
 * takes a single one.
 */
using Rebirth1.Model;
using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// デイリーミッションチャプター取得リスナー
    /// </summary>
    public interface IGetDailyMissionChapterListListener
    {
        void onGetDailyMissionChapterList(List<DailyMissionChapter> list);
    }
}
