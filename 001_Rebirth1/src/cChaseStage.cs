/*
 * Unity component naming the data a stage uses: one stage-parameter name plus four name arrays for
 * entries, maps, sets and boss-AI tables, each defaulting to three names. Clear, Copy, Import and
 * Export walk the same fields in the same order, m_StageParam first and then the four arrays. Each
 * array gets the same reuse-or-reallocate rule. Import and Export move the data to and from
 * cChaseStageBinary, whose fields match these one for one, so a new field has to be added to both
 * classes and to all four methods.
 */
using System;
using UnityEngine;

/**
 * ステージ情報(暫定で Mission情報と統合する)
 */
[System.Serializable]
public class cChaseStage : MonoBehaviour
{

    /** 使用する cChaseStageParam情報 */
    public string m_StageParam = "cChaseStage0000";
    /** 使用する cChaseEntry情報(deviceDependent配下の) */
    public string[] m_EntryNames = new string[]{
        "entry0002",
        "entry0001",
        "entry0001"
    };
    /** 使用する cMap情報(deviceDependent配下の) */
    public string[] m_MapNames = new string[]{
        "map001",
        "map002",
        "map003"
    };
    /** 使用する cMapSet情報(deviceDependent配下の) */
    public string[] m_SetNames = new string[]{ 
        "set0001",
        "set0001",
        "set0001"
    };
    /** 使用する cChaseBossEntry情報(deviceDependent配下の) */
    public string[] m_BossaiNames = new string[]{
        "bossai0001",
        "bossai0001",
        "bossai0001"
    };

    /** 変数の参照を切る為の処理 */
    public void Clear()
    {
        // The stage-parameter name is set to null with no check, and each array is checked first,
        // so a second Clear call finds everything null and does nothing more.
        m_StageParam = null;
        if (m_EntryNames != null)
        {
            // Slots are nulled before the array is dropped, so another object still holding this
            // same array sees it emptied as well.
            for (int i = 0; i < m_EntryNames.Length; i++)
            {
                m_EntryNames[i] = null;
            }
            m_EntryNames = null;
        }
        if (m_MapNames != null)
        {
            for (int i = 0; i < m_MapNames.Length; i++)
            {
                m_MapNames[i] = null;
            }
            m_MapNames = null;
        }
        if (m_SetNames != null)
        {
            for (int i = 0; i < m_SetNames.Length; i++)
            {
                m_SetNames[i] = null;
            }
            m_SetNames = null;
        }
        if (m_BossaiNames != null)
        {
            for (int i = 0; i < m_BossaiNames.Length; i++)
            {
                m_BossaiNames[i] = null;
            }
            m_BossaiNames = null;
        }
    }

    /** このクラスのインスタンスをコピーする */
    public void Copy(cChaseStage val)
    {
        // Copies the name first. If a later array in val is null, the NullReferenceException
        // leaves m_StageParam and any arrays before it already overwritten, while the rest keep
        // their old contents.
        m_StageParam = val.m_StageParam;
        // A null target array, as after Clear, is simply allocated at the source length, so Copy
        // restores a cleared instance.
        if (m_EntryNames == null)
        {
            m_EntryNames = new string[val.m_EntryNames.Length];
        }
        else if (m_EntryNames.Length != val.m_EntryNames.Length)
        {
            // When the lengths differ, the old array is emptied and replaced. With 3 names here
            // and 2 in val, the result is a fresh 2-slot array; with equal lengths the existing
            // array is reused and overwritten in place, and nothing is allocated.
            for (int i = 0; i < m_EntryNames.Length; i++)
            {
                m_EntryNames[i] = null;
            }
            m_EntryNames = new string[val.m_EntryNames.Length];
        }
        for (int i = 0; i < val.m_EntryNames.Length; i++)
        {
            m_EntryNames[i] = val.m_EntryNames[i];
        }
        // Maps, sets and boss-AI names repeat the same three steps as entries, and each array is
        // resized independently of the others.
        if (m_MapNames == null)
        {
            m_MapNames = new string[val.m_MapNames.Length];
        }
        else if (m_MapNames.Length != val.m_MapNames.Length)
        {
            for (int i = 0; i < m_MapNames.Length; i++)
            {
                m_MapNames[i] = null;
            }
            m_MapNames = new string[val.m_MapNames.Length];
        }
        for (int i = 0; i < val.m_MapNames.Length; i++)
        {
            m_MapNames[i] = val.m_MapNames[i];
        }
        if (m_SetNames == null)
        {
            m_SetNames = new string[val.m_SetNames.Length];
        }
        else if (m_SetNames.Length != val.m_SetNames.Length)
        {
            for (int i = 0; i < m_SetNames.Length; i++)
            {
                m_SetNames[i] = null;
            }
            m_SetNames = new string[val.m_SetNames.Length];
        }
        for (int i = 0; i < val.m_SetNames.Length; i++)
        {
            m_SetNames[i] = val.m_SetNames[i];
        }
        if (m_BossaiNames == null)
        {
            m_BossaiNames = new string[val.m_BossaiNames.Length];
        }
        else if (m_BossaiNames.Length != val.m_BossaiNames.Length)
        {
            for (int i = 0; i < m_BossaiNames.Length; i++)
            {
                m_BossaiNames[i] = null;
            }
            m_BossaiNames = new string[val.m_BossaiNames.Length];
        }
        for (int i = 0; i < val.m_BossaiNames.Length; i++)
        {
            m_BossaiNames[i] = val.m_BossaiNames[i];
        }
    }

    /** Binaryからのインポート */
    public void Import(cChaseStageBinary val)
    {
        // Same order and rules as Copy, reading from the binary form; val and every array in it
        // must be non-null.
        m_StageParam = val.m_StageParam;
        if (m_EntryNames == null)
        {
            m_EntryNames = new string[val.m_EntryNames.Length];
        }
        else if (m_EntryNames.Length != val.m_EntryNames.Length)
        {
            for (int i = 0; i < m_EntryNames.Length; i++)
            {
                m_EntryNames[i] = null;
            }
            m_EntryNames = new string[val.m_EntryNames.Length];
        }
        // Strings are copied by reference, which is enough because a string cannot be changed in
        // place.
        for (int i = 0; i < val.m_EntryNames.Length; i++)
        {
            m_EntryNames[i] = val.m_EntryNames[i];
        }
        if (m_MapNames == null)
        {
            m_MapNames = new string[val.m_MapNames.Length];
        }
        else if (m_MapNames.Length != val.m_MapNames.Length)
        {
            for (int i = 0; i < m_MapNames.Length; i++)
            {
                m_MapNames[i] = null;
            }
            m_MapNames = new string[val.m_MapNames.Length];
        }
        for (int i = 0; i < val.m_MapNames.Length; i++)
        {
            m_MapNames[i] = val.m_MapNames[i];
        }
        if (m_SetNames == null)
        {
            m_SetNames = new string[val.m_SetNames.Length];
        }
        else if (m_SetNames.Length != val.m_SetNames.Length)
        {
            for (int i = 0; i < m_SetNames.Length; i++)
            {
                m_SetNames[i] = null;
            }
            m_SetNames = new string[val.m_SetNames.Length];
        }
        for (int i = 0; i < val.m_SetNames.Length; i++)
        {
            m_SetNames[i] = val.m_SetNames[i];
        }
        if (m_BossaiNames == null)
        {
            m_BossaiNames = new string[val.m_BossaiNames.Length];
        }
        else if (m_BossaiNames.Length != val.m_BossaiNames.Length)
        {
            for (int i = 0; i < m_BossaiNames.Length; i++)
            {
                m_BossaiNames[i] = null;
            }
            m_BossaiNames = new string[val.m_BossaiNames.Length];
        }
        for (int i = 0; i < val.m_BossaiNames.Length; i++)
        {
            m_BossaiNames[i] = val.m_BossaiNames[i];
        }
    }

    /** Binaryへのエクスポート */
    public void Export(ref cChaseStageBinary val)
    {
        // Fills the caller's binary object. val itself must already exist, because only its fields
        // are assigned and the ref parameter is never replaced.
        val.m_StageParam = m_StageParam;
        // Allocates val's array only when it is absent or a different length, so repeated exports
        // into the same binary object of equal size reuse its arrays.
        if (val.m_EntryNames == null)
        {
            val.m_EntryNames = new string[m_EntryNames.Length];
        }
        else if (val.m_EntryNames.Length != m_EntryNames.Length)
        {
            for (int i = 0; i < val.m_EntryNames.Length; i++)
            {
                val.m_EntryNames[i] = null;
            }
            val.m_EntryNames = new string[m_EntryNames.Length];
        }
        // Reads this instance's array, so Export after Clear throws here on the null m_EntryNames.
        for (int i = 0; i < m_EntryNames.Length; i++)
        {
            val.m_EntryNames[i] = m_EntryNames[i];
        }
        if (val.m_MapNames == null)
        {
            val.m_MapNames = new string[m_MapNames.Length];
        }
        else if (val.m_MapNames.Length != m_MapNames.Length)
        {
            for (int i = 0; i < val.m_MapNames.Length; i++)
            {
                val.m_MapNames[i] = null;
            }
            val.m_MapNames = new string[m_MapNames.Length];
        }
        for (int i = 0; i < m_MapNames.Length; i++)
        {
            val.m_MapNames[i] = m_MapNames[i];
        }
        if (val.m_SetNames == null)
        {
            val.m_SetNames = new string[m_SetNames.Length];
        }
        else if (val.m_SetNames.Length != m_SetNames.Length)
        {
            for (int i = 0; i < val.m_SetNames.Length; i++)
            {
                val.m_SetNames[i] = null;
            }
            val.m_SetNames = new string[m_SetNames.Length];
        }
        for (int i = 0; i < m_SetNames.Length; i++)
        {
            val.m_SetNames[i] = m_SetNames[i];
        }
        if (val.m_BossaiNames == null)
        {
            val.m_BossaiNames = new string[m_BossaiNames.Length];
        }
        else if (val.m_BossaiNames.Length != m_BossaiNames.Length)
        {
            for (int i = 0; i < val.m_BossaiNames.Length; i++)
            {
                val.m_BossaiNames[i] = null;
            }
            val.m_BossaiNames = new string[m_BossaiNames.Length];
        }
        for (int i = 0; i < m_BossaiNames.Length; i++)
        {
            val.m_BossaiNames[i] = m_BossaiNames[i];
        }
    }

}
