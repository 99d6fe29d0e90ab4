/**
 * ステージ情報のバイナリ情報
 */
[System.Serializable]
public class cChaseStageBinary
{
    /// <summary>
    /// Plain fields mirroring cChaseStage for serialization; all start null.
    /// </summary>
    public string m_StageParam;
    public string[] m_EntryNames;
    public string[] m_MapNames;
    public string[] m_SetNames;
    public string[] m_BossaiNames;
}
