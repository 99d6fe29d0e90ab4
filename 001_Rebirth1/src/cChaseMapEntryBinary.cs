/*
 * Serializable list of item placements, each holding an item kind name, integer X and Z
 * coordinates, a delay and a target code.
 */
using System;
using Rebirth1.Chase;

/**
 * 狭い道にアイテム設置を行うためのエントリを管理する
 */
[System.Serializable]
public class cChaseMapEntryBinary
{

    /**
     * アイテムを設定するエントリ情報
     */
    [System.Serializable]
    public class cChaseEntry
    {
        /** アイテムの種類 */
        public string m_ItemKind;
        /** 設置するX方向座標 */
        public int m_X;
        /** 設置するZ方向座標 */
        public int m_Z;
        /** 設置直後からゲームが動き始める(この値はマップAのみ有効。Bでは無視される) */
        public int m_Delay;
        /** 設置対象を PLAYER/ENEMYに限定する */
        public int m_Target; //0:PLAYER 1:ENEMY

        public cChaseEntry(cChaseItem.eItemKind _item, int _x, int _z, int _delay, int _target)
        {
            // Stores the enum's name, not its number, so renaming an eItemKind member changes what
            // is written.
            m_ItemKind = _item.ToString();
            m_X = _x;
            m_Z = _z;
            m_Delay = _delay;
            m_Target = _target;
        }
    }

    /** このマップアイテム生成エントリの配列 */
    public cChaseEntry[] m_Data;
    
}
