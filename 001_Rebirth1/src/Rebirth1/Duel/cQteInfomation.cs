/*
 * Shows an accumulated damage multiplier as a 2D panel: a "Damage" label plus a "×n.nn" sprite
 * number under one root object, which starts hidden. enter() and eject() start a slide between the
 * _X_OVER coordinates and the resting DMG_TEXT_X and RATIO_TEXT_X positions. addRatio() adds to
 * the multiplier, rebuilds the number and starts a short scale pop. update() must run every frame
 * to animate both the slide and the pop. reset() sets the multiplier back to 1 and hides the
 * panel, while clean() destroys it, after which update() does nothing.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Custom;

namespace Rebirth1.Duel
{
  public class cQteInfomation
  {
    #region Private Static
    /// <summary>文字色指定文技</summary>
    private const string RATIO_TEXT = " [c白e#f9720f]×";

    //ダメージテキスト座標
    private const float DMG_TEXT_X	= 700;
    private const float DMG_TEXT_Y	= 128;
    /// <summary>
    /// The constructor places the texts at the _OVER x values. update() interpolates from these to
    /// the resting x while entering and back again while leaving.
    /// </summary>
    private const float DMG_TEXT_X_OVER	= 853;
    //倍率テキスト座標
    private const float RATIO_TEXT_X	= 821;
    private const float RATIO_TEXT_X_OVER	= 1109;
    private const float RATIO_TEXT_Y	= 158;
    /// <summary>拡大縮小アニメ</summary>
    private const float TURNING_TIME	= 0.35f;
    /// <summary>スライドイン・アウト時間。</summary>
    private const float ENTERING_TIME = 0.35f;
    /// <summary>スライドイン時間。</summary>
    private float m_EnteringTime;
    /// <summary>退場状態か</summary>
    private bool m_EnterEject;
    #endregion

    #region Private Fields
    /// <summary>バトルテキスト出力動作中時間アニメ用</summary>
    private float m_Time;

    /// <summary>テキストリソースデータ</summary>
    private mbQteInfomation m_Script;
    /// <summary>表記オブジェクト</summary>
    private GameObject m_2dObj;
    /// <summary>倍率小数点表記オブジェクト</summary>
    private GameObject m_NumberObj;
    /// <summary>ダメージ表記文字オブジェクト</summary>
    private GameObject m_TextObj;

    /// <summary>文字表記デフォルトカラー</summary>
    private Color DefaultFontColor = new Color(0.7f, 0.785f, 1.0f);

    /// <summary>ダメージ倍率</summary>
    private float m_DamageRatio = 1.0f;
    #endregion

    #region UnityEvent
    /// <summary>オブジェクトを確保</summary>
    public cQteInfomation()
    {
      m_2dObj = new GameObject("cQteInfomation");
      m_Script = m_2dObj.AddComponent<mbQteInfomation>();

      // updateRaito() reads this FontColor when it colours the number sprites.
      m_Script.FontColor = DefaultFontColor;

      cLayout.SetPosition(m_2dObj.transform, eLayout.RIGHT, RATIO_TEXT_X, 90.0f, -100.0f);

      //テキスト生成
      GameObject text = cTextObj.Generate("Damage", eOriginIs.LEFT_TOP);
      // If the label cannot be generated, m_TextObj stays null and update() never animates the
      // panel.
      if (text != null)
      {
        cLayout.SetPosition(text.transform, eLayout.RIGHT, DMG_TEXT_X_OVER, DMG_TEXT_Y, -100f);
        cLayout.SetScale(text.transform);
        text.transform.parent = m_2dObj.transform;
      }

      //テキストスプライト生成
      var number = cAssist.createTextSprites("1.00", eOriginIs.RIGHT_TOP);
      // The first "1.00" number gets no colour; updateRaito() replaces it with a coloured "×"
      // number on reset() or addRatio().
      cLayout.SetPosition(number.transform, eLayout.RIGHT, RATIO_TEXT_X_OVER, RATIO_TEXT_Y, -100f);
      cLayout.SetScale(number.transform);
      number.transform.parent = m_2dObj.transform;

      m_NumberObj = number;
      m_TextObj = text;
      m_2dObj.SetActive(false);
    }

    /// <summary>表示初期化</summary>
    public void reset()
    {
      m_DamageRatio = 1.0f;
      m_Time = 0.0f;
      updateRaito(m_DamageRatio);
      m_EnterEject = false;
      m_2dObj.SetActive(false);
    }

    /// <summary>オブジェクトを削除</summary>
    public void clean()
    {
      if (m_2dObj)
      {
        GameObject.Destroy(m_2dObj);
        m_2dObj = null;
        m_TextObj = null;
        m_NumberObj = null;
      }
      m_DamageRatio = 1.0f;
    }

    /// <summary>表示してスライドイン開始</summary>
    public void enter()
    {
      // Calling enter() while already entered is ignored, so a second call does not restart the
      // slide.
      if (m_EnterEject)
      {
        return;
      }
      m_EnterEject = true;
      m_EnteringTime = ENTERING_TIME;
      m_2dObj.SetActive(true);
    }

    /// <summary>スライドアウト開始</summary>
    public void eject()
    {
      if (!m_EnterEject)
      {
        return;
      }
      m_EnterEject = false;
      m_EnteringTime = ENTERING_TIME;
    }

    /// <summary>ダメージ倍率を計算して表示更新</summary>
    public void addRatio(float ratio)
    {
      // Ratios add up. Starting from 1.0, addRatio(0.25) followed by addRatio(-0.1) shows "×1.15".
      m_DamageRatio += ratio;
      m_Time = TURNING_TIME;

      updateRaito(m_DamageRatio);
    }

    /// <summary>アニメ動作Update</summary>
    public void update()
    {
      if (m_2dObj == null || m_TextObj == null || m_NumberObj == null)
      {
        return;
      }

      if (m_Time > 0.0f)
      {
        m_Time -= Time.deltaTime;

        if (m_Time < 0.0f)
        {
          m_Time = 0.0f;
        }

        // work falls from 1 to 0 over TURNING_TIME, so the scale 1 + 0.5·sin(π·work) starts and
        // ends at 1 and peaks at 1.5 halfway through.
        float work = m_Time / TURNING_TIME;

        //アニメ動作設定
        m_2dObj.transform.localScale = Vector3.one * (1.0f + Mathf.Sin(Mathf.PI * work) * 0.5f);
      }

      if (m_EnteringTime > 0.0f)
      {
        m_EnteringTime -= Time.deltaTime;
        
        if (m_EnteringTime < 0.0f)
        {
          m_EnteringTime = 0.0f;

          // The root is hidden only when an eject finishes; an enter simply settles in place.
          if (!m_EnterEject)
          {
            m_2dObj.SetActive(false);
          }
        }

        float work = m_EnteringTime / ENTERING_TIME;

        if (m_EnterEject)
        {
          // While entering, work rises from 0 to 1, moving the texts from the _OVER x toward the
          // resting x. For example, with 0.175 s left, work is 0.5 and dmgX is 776.5.
          work = 1.0f- work;
        }

        float dmgX	= DMG_TEXT_X*work + DMG_TEXT_X_OVER*(1.0f- work);
        float rateX	= RATIO_TEXT_X*work + RATIO_TEXT_X_OVER*(1.0f- work);

        //表示スライドイン・アウト
        m_TextObj.transform.parent = null;
        m_NumberObj.transform.parent = null;
        cLayout.SetPosition(m_TextObj.transform, eLayout.RIGHT, dmgX, DMG_TEXT_Y, -100.0f);
        cLayout.SetPosition(m_NumberObj.transform, eLayout.RIGHT, rateX, RATIO_TEXT_Y, -100.0f);
        m_TextObj.transform.parent = m_2dObj.transform;
        m_NumberObj.transform.parent = m_2dObj.transform;
      }
    }
    #endregion

    /// <summary>ダメージ倍率取得</summary>
    public float getDamageRatio()
    {
      return m_DamageRatio;
    }

    #region Private Methods
    /// <summary>テキスト表記の生成と入れ替え</summary>
    private void updateRaito(float ratio)
    {
      //NOTE:文字の順番を固定できないので作り直し……
      Transform parent = null;
      Vector3 pos = Vector3.zero;
      Vector3 scale = Vector3.one;
      Quaternion rot = Quaternion.identity;

      if (m_NumberObj != null)
      {
        // The old number's parent, local position, scale and rotation are captured so that the
        // rebuilt number takes exactly its place.
        parent = m_NumberObj.transform.parent;
        pos = m_NumberObj.transform.localPosition;
        scale = m_NumberObj.transform.localScale;
        rot = m_NumberObj.transform.rotation;

        cMisc.DestroyObj(ref m_NumberObj);
      }
      // Two decimals are shown, so a ratio of 1.25 appears as "×1.25".
      m_NumberObj = cAssist.createTextSprites("×" + ratio.ToString("f2"), eOriginIs.RIGHT_TOP);
      Color fontColor = DefaultFontColor;
      if (m_Script != null)
      {
        fontColor = m_Script.FontColor;
      }
      cAssist.changeColor(m_NumberObj, fontColor);
      m_NumberObj.transform.parent = parent;
      m_NumberObj.transform.localPosition = pos;
      m_NumberObj.transform.localScale = scale;
      m_NumberObj.transform.rotation = rot;
    }
    #endregion
  }
}
