using UnityEngine;

/// <summary>
/// Inspector-edited record that switches the named marker on or off once Time is reached.
/// </summary>
[System.Serializable]
public class cDisp
{
    public string Name;    // 目印名称
    public int Time;       // 表示経過時間
    public bool DispOn;    // true=表示, false=非表示
}
