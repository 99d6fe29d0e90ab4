using UnityEngine;

namespace Rebirth1.Duel
{
  /// <summary>ダメージ分割データ（デモ中に数字を出す時刻と、総ダメージに対する割合）</summary>
  [System.Serializable]
  public class cDamageDivisionData
  {
    /// <summary>表示時間</summary>
    public float Time;
    /// <summary>総ダメージに対する割合</summary>
    public float Rate;
  }
}
