/*
 * Listener receiving a single DailyMissionChapter object rather than a list.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
    /// <summary>
    /// デイリーミッションチャプタリスナー
    /// </summary>
    public interface IGetDailyMissionChapterListener
    {
        void onGetDailyMissionChapter(DailyMissionChapter list);
    }
}
