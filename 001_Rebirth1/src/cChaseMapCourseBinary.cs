/**
 * コースの区間設定情報の配列
 */
[System.Serializable]
public class cChaseMapCourseBinary
{

    /** コースの配列(たくさん) */
    public cChaseMapPartsID.eMAPID[] m_PartsIdx;
    
}
