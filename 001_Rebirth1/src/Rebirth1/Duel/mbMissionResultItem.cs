/*
 * Shows one reward slot in the result grid. setData fills the icon, name and reward-type labels
 * and then hides them all; open later reveals them with a short flash animation. IsOpened stays
 * false between the two calls. open sets it true at its end and won't run again until setData
 * clears it. Setting Skip cuts both fade loops short and jumps to the final state.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
  public class mbMissionResultItem : MonoBehaviour
  {
    [SerializeField]
    private mbMissionResultItemIcon m_Icon;
    [SerializeField]
    private UILabel m_RewardType;
    [SerializeField]
    private UILabel m_ItemName;
    [SerializeField]
    private UISprite m_Line;
    [SerializeField]
    private UISprite m_Unknown;
    [SerializeField]
    private UISprite m_Flash;
    [SerializeField]
    private UISprite m_Bonus;
    [SerializeField]
    private AudioClip m_ItemOpenSe = null;

    /// <summary>
    /// Checked on each frame of both fades in open; nothing here clears it.
    /// </summary>
    private bool m_Skip = false;
    private bool m_IsOpened = false;

    public bool Skip
    {
      set { m_Skip = value; }
    }

    public bool IsOpened
    {
      get { return m_IsOpened; }
    }

    public void setData(Rebirth1.Network.EndMissionResponse.MissionReward reward)
    {
      if (reward == null)
      {
        return;
      }
      
      int item_id = cMisc.intParse(reward.ItemId, -1);
      
      if( m_Icon != null )
      {
        // Both anti-enemy dates are DateTime.MinValue, so the icon's date-window check is false
        // for any server time after that, and its anti-enemy mark stays hidden.
        m_Icon.setData(
          reward.Type,
          item_id,
          reward.Rarity,
          reward.IconBackground,
          reward.Level,
          reward.CompositionCount,
          System.DateTime.MinValue,
          System.DateTime.MinValue
        );
        // The icon is filled now but kept hidden until open reveals it.
        m_Icon.gameObject.SetActive(false);
      }

      string name;
      // Crystal and Gil use fixed localized labels; every other type uses reward.Name as the
      // localization key.
      switch (reward.Type) {
      case GameEnum.Item.Crystal:
         name = Localization.Get ("Label_Filter_Item_Gem");
         break;
      case GameEnum.Item.Gil:
         name = Localization.Get ("Label_Filter_Item_Gil");
         break;
      default:
         name = Localization.Get (reward.Name);
         break;
      }
      // A count above 1 is appended, e.g. Count 3 gives "name×3"; a count of 1 or less shows the
      // name alone.
      if (reward.Count > 1) {
        name = name + "×" + reward.Count.ToString ();
      }
      if (m_ItemName != null)
      {
        m_ItemName.text = name;
      }
      if( m_RewardType != null )
      {
        // The key is built from the enum's text, e.g. Bonus gives "RewardType_Bonus".
        m_RewardType.text = Localization.Get("RewardType_" + reward.RewardType);
      }

      if( m_Bonus )
      {
        if (reward.RewardType == GameEnum.RewardType.Bonus)
        {
          m_Bonus.spriteName = "ic_spmark";
        }
        else 
        {
          // Non-bonus rewards clear the sprite name, so the mark shows nothing when open activates
          // it.
          m_Bonus.spriteName = null;
        }
        m_Bonus.gameObject.SetActive(false);
      }

      if( m_Line != null )
      {
        m_Line.gameObject.SetActive(false);
      }
      if( m_ItemName != null )
      {
        m_ItemName.gameObject.SetActive(false);
      }
      if (m_RewardType != null)
      {
        m_RewardType.gameObject.SetActive(false);
      }

      if( m_Flash != null )
      {
        m_Flash.gameObject.SetActive(false);
      }
      // Resets the guard so open can run for this data.
      m_IsOpened = false;
    }

    public IEnumerator open()
    {
      if (m_IsOpened)
      {
        yield break;
      }
      // 適当に画像読み込み待機時間
      yield return null;

      // Fades the flash in from 0 to 1 over 0.125 seconds, one step per frame; e.g. at t = 0.05
      // the alpha is 0.4.
      m_Flash.gameObject.SetActive(true);
      m_Flash.alpha = 0;
      {
        float end = 0.125f;
        for (float t = 0; t < end; t += Time.deltaTime)
        {
          if (m_Skip)
          {
            break;
          }

          float alpha = (t / end);
          if (t >= end)
          {
            alpha = 1;
          }
          m_Flash.alpha = alpha;

          yield return null;
        }
      }
      // Forces full alpha whether the loop ended on time or through Skip.
      m_Flash.alpha = 1;

      if( m_Line != null )
      {
        m_Line.gameObject.SetActive(true);
      }
      if( m_ItemName != null )
      {
        m_ItemName.gameObject.SetActive(true);
      }
      if (m_RewardType != null)
      {
        m_RewardType.gameObject.SetActive(true);
      }
      if( m_Bonus )
      {
        m_Bonus.gameObject.SetActive(true);
      }
      // Unlike the other parts, m_Icon and m_Flash are used with no null check, so both must be
      // assigned.
      m_Icon.gameObject.SetActive(true);

      if (m_ItemOpenSe != null)
      {
        cSe.PlayOneShot(m_ItemOpenSe);
      }

      {
        float end = 0.125f;
        for (float t = 0; t < end; t += Time.deltaTime)
        {
          if (m_Skip)
          {
            break;
          }

          float alpha = (t / end);
          if (t >= end)
          {
            alpha = 1;
          }
          // The second fade runs from 1 to 0 over 0.125 seconds, fading the flash and the
          // m_Unknown cover together to uncover the revealed item.
          alpha = 1 - alpha;
          m_Flash.alpha = alpha;
          m_Unknown.alpha = alpha;

          yield return null;
        }
      }

      // Deactivating both covers leaves the same end state after a Skip break as after a full
      // fade.
      m_Flash.gameObject.SetActive(false);
      m_Unknown.gameObject.SetActive(false);

      m_IsOpened = true;
    }
  }
}
