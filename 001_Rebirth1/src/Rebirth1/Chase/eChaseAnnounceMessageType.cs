/*
 * Announcement kinds; ENUM_END equals 3, one past the last real entry.
 */
namespace Rebirth1.Chase
{
    public enum eChaseAnnounceMessageType
    {
        NONE,
        RAID_ENCOUNT,	//レイドボス遭遇
        RAID_REPORT,	//レイドボス敗北
        ENUM_END,
    }
}
