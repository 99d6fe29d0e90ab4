using UnityEngine;

namespace Rebirth1.Duel
{
  /// <summary>QTEタイミングデータ</summary>
  [System.Serializable]
  public class cQtePlayData
  {
    /// <summary>タイミング種類</summary>
    public eQteType Type;
    /// <summary>表示開始時間</summary>
    public float EndTime;
    /// <summary>バリア持続時間</summary>
    public float HoldTime;
  }
}
