/*
 * Plain containers for a roulette result and for the double-up offers that follow it. Other code
 * fills the fields; the only logic is IsRaid, which reports raid mode whenever a raid response is
 * attached.
 */
using Rebirth1.Network;

namespace Rebirth1.GM
{
  //! ルーレット結果を格納するクラス
  public class cRouletteData
  {
    public int LotteryIndex;
    public long[] StoppableIndexes;
    public cRewardItem[] NormalItems;
    public cRewardItem[] Treasures;
    public cRewardItem[] RareDrops;
    public cRewardItem[][] ChargeItems;
    public cRewardItem RarestItem;
    public cRewardItem ProductItem;
    public int RestRarestItem;
    public int Flag;
    public int AdditionBonusPoint;
    public int CurrentBonusPoint;
    public int MaxBonusPoint;
    public int[] TreasureIndexes;
    public int[] RareDropIndexes;
    public int DoubleUpCount;
    /// <summary>
    /// Each entry pairs a double-up bonus with its price.
    /// </summary>
    public cRouletteDoubleUpData[] DoubleUpDatas;
    public EndMissionResponse RaidResponse;

    public bool IsRaid
    {
      get
      {
        return RaidResponse != null;
      }
    }
  }

  //! 次回ダブルアップ演出関係
  public class cRouletteDoubleUpData
  {
    public eRouletteDoubleUpBonus Bonus;
    public int Price;
  }
}
