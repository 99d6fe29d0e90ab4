/*
 * Draws one line of text along the top of the screen with immediate-mode GUI while it is visible.
 * setMessage and setVisible change what it draws and whether it draws.
 */
using UnityEngine;
using Rebirth1.Sys;



public class mbLineMessage : MonoBehaviour
{
  private string m_message;
  private bool m_visible;
  private Rect m_rect;

  //---------------------------------------------------//
  private void Awake()
  {
    m_message = string.Empty;

    m_rect.x = 0;
    m_rect.y = 0;
    // The width scales a base of 853 by the layout's GUI scale, so at a scale of 1.5 the label is
    // 1279.5 wide and 20 high.
    m_rect.width = 853 * cLayout.instance.guiScale;
    m_rect.height = 20;
  }
  //---------------------------------------------------//
  private void Start()
  {

  }
  //---------------------------------------------------//
  private void Update()
  {

  }
  //---------------------------------------------------//
  private void OnGUI()
  {
    if (!m_visible) return;

    cLayout.GUILayoutLeft();
    GUI.Label( m_rect, m_message );
  }
  //---------------------------------------------------//
  public void setMessage( string message )
  {
    m_message = message;
  }
  //---------------------------------------------------//
  public void setVisible(bool f)
  {
    m_visible = f;
  }
}
