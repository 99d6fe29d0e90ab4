/*
 * Serializable pair of integer timings for suspending and resuming an animation.
 */
using UnityEngine;

[System.Serializable]
public class cPause
{
    public int Start;   // アニメーション中断時間
    public int Wait;    // 再開待ち時間
}
