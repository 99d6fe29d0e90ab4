/**
 * ミッションのバイナリ情報
 */
[System.Serializable]
public class cChaseMissionBinary
{
    /// <summary>
    /// Stage names as copied by cChaseMission.Import and Export.
    /// </summary>
    public string[] m_StageNames;
}
