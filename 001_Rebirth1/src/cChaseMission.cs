/*
 * Unity component that keeps a list of stage names and moves it to and from cChaseMissionBinary.
 * Copy, Import and Export follow one pattern: when the receiving array's length already matches,
 * it is reused. Otherwise its slots are set to null and a new array of the source length is
 * allocated. The names are then copied one by one. Clear drops the array entirely, and a later
 * Copy or Import rebuilds it.
 */
using System;
using UnityEngine;

/**
 * ミッション情報(暫定で Stage情報と統合している)
 */
[System.Serializable]
public class cChaseMission : MonoBehaviour
{

    /** 使用する Stage情報(deviceDependent配下の) */
    public string[] m_StageNames = new string[]{
        "stage0001",
        "stage0002",
        "stage0003"
    };

    /** 変数の参照を切る為の処理 */
    public void Clear()
    {
        // Nulls each slot before dropping the array, so any other holder of the same array also
        // sees only nulls afterwards.
        if (m_StageNames != null)
        {
            for (int i = 0; i < m_StageNames.Length; i++)
            {
                m_StageNames[i] = null;
            }
            m_StageNames = null;
        }
    }

    /** このクラスのインスタンスをコピーする */
    public void Copy(cChaseMission val)
    {
        // Example: 3 names here and 2 in val gives a new 2-slot array, while 3 and 3 overwrites in
        // place. A null val or val.m_StageNames throws.
        if (m_StageNames == null)
        {
            m_StageNames = new string[val.m_StageNames.Length];
        }
        else if (m_StageNames.Length != val.m_StageNames.Length)
        {
            for (int i = 0; i < m_StageNames.Length; i++)
            {
                m_StageNames[i] = null;
            }
            m_StageNames = new string[val.m_StageNames.Length];
        }
        for (int i = 0; i < val.m_StageNames.Length; i++)
        {
            m_StageNames[i] = val.m_StageNames[i];
        }
    }

    /** Binaryからのインポート */
    public void Import(cChaseMissionBinary val)
    {
        if (m_StageNames == null)
        {
            m_StageNames = new string[val.m_StageNames.Length];
        }
        else if (m_StageNames.Length != val.m_StageNames.Length)
        {
            for (int i = 0; i < m_StageNames.Length; i++)
            {
                m_StageNames[i] = null;
            }
            m_StageNames = new string[val.m_StageNames.Length];
        }
        for (int i = 0; i < val.m_StageNames.Length; i++)
        {
            m_StageNames[i] = val.m_StageNames[i];
        }
    }

    /** Binaryへのエクスポート */
    public void Export(ref cChaseMissionBinary val)
    {
        // Writes into val's array rather than reading from it. This instance's m_StageNames must
        // be non-null, so Export after Clear throws.
        if (val.m_StageNames == null)
        {
            val.m_StageNames = new string[m_StageNames.Length];
        }
        else if (val.m_StageNames.Length != m_StageNames.Length)
        {
            for (int i = 0; i < val.m_StageNames.Length; i++)
            {
                val.m_StageNames[i] = null;
            }
            val.m_StageNames = new string[m_StageNames.Length];
        }
        for (int i = 0; i < m_StageNames.Length; i++)
        {
            val.m_StageNames[i] = m_StageNames[i];
        }
    }

}
