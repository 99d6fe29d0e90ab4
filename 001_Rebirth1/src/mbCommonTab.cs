/*
 * Runs a tab that implements the common button interface. On a tap, unless a screen fade is
 * running, the tab selects itself by showing its touch object and hiding its normal one, then
 * passes its GameObject to the callback set with setTapCB. The tab never deselects itself, so
 * select(false) has to be called from outside.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;



public class mbCommonTab : MonoBehaviour, iCommonButtonBase
{
  public GameObject[] m_touchParts;
  public GameObject[] m_normalParts;
  public GameObject m_touch;
  public GameObject m_normal;

  private GameObject m_text;

  private bool m_texIsTouch;

  private cCommonButtonBase.dTapCB m_tapCB;

  //---------------------------------------------------//
  private void Awake()
  {
    m_tapCB = null;
  }
  //---------------------------------------------------//
  public bool onButton(cButtonInfo info)
  {
    // Returning false during a fade refuses the input, while every other state, including touch
    // and release, returns true.
    if (cScreen.IsFade()) return false;
    
    switch (info.m_stat)
    {
    case eButtonStat.TAP:
      select(true);
      if (m_tapCB != null) m_tapCB(gameObject);
      break;
    case eButtonStat.TOUCH:
      break;
    case eButtonStat.RELEASE:
      break;
    }

    return true;
  }
  //---------------------------------------------------//
  public void select(bool f)
  {
    m_texIsTouch = f;

    m_normal.SetActive(!m_texIsTouch);
    m_touch.SetActive(m_texIsTouch);
  }
  //---------------------------------------------------//
  public void setTapCB( cCommonButtonBase.dTapCB cb )
  {
    m_tapCB = cb;
  }
  //---------------------------------------------------//
  public void setText( GameObject text )
  {
    m_text = text;
  }
  //---------------------------------------------------//
  public GameObject[] getNormalParts()
  {
    return m_normalParts;
  }
  //---------------------------------------------------//
  public GameObject[] getTouchParts()
  {
    return m_touchParts;
  }
}
