/*
 * Per-clip voice data, matched to clips by name to choose a channel and character.
 */
using System;

using UnityEngine;

namespace Rebirth1.Sys
{
    [Serializable]
    public class cVoiceSpec
    {
        public string       name;   // AudioClipの名前（組み込む際に調整済み）
        public int          chara;  // キャラ番号 -> 0:クラウド、1:ティファ、2置く以降はキャラ増加ごとに+１
        public bool         ducking;// 大声
    }
}
