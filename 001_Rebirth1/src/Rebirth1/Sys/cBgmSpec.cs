/*
 * Describes one BGM track: an optional bundle name, intro and loop clip names, and fade-in and
 * fade-out times.
 */
using System;

namespace Rebirth1.Sys {
//  BGMのスペック情報
[Serializable]
public class cBgmSpec {
    public string abName;			// AssetBundle名（nullだったらAssetBundleじゃない）
    public string clip0;			// アセット名１
    public string clip1;			// アセット名２
    public float fin;				// フェードイン時間
    public float fout;				// フェードアウト時間

    public bool isAssetBundle {
        get { return abName != null; }
    }
};
}
