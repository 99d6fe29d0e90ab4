/**
 * ボスの攻撃パターン設定の配列をバイナリ形式で保存する
 */
[System.Serializable]
public class cChaseBossEntryBinary
{

    /// <summary>
    /// Holds the full boss pattern array so it can be serialized as one object.
    /// </summary>
    public cChaseBossEntry[] m_Data;

}
