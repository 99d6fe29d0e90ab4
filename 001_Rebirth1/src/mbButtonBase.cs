using UnityEngine;

/// <summary>
/// Base of the mesh menu buttons: Touch runs the tap effect to its half (pressed), Release runs it
/// back, Tap plays it through to EFF_TIME; buttonEffect is called whenever m_buttonTime moves.
/// </summary>
public class mbButtonBase : MonoBehaviour
{
  protected float EFF_TIME = 0.2f;
  protected float EFF_TIME_HALF = 0.1f;
  protected float m_buttonTime;
  private float m_targetTime;

  //---------------------------------------------------//
  protected virtual void buttonInit()
  {
    m_buttonTime = 0f;
    m_targetTime = 0f;
  }
  //---------------------------------------------------//
  public void Touch()
  {
    m_targetTime = EFF_TIME_HALF;
  }
  public void Release()
  {
    m_targetTime = 0f;
  }
  public void Tap()
  {
    m_targetTime = EFF_TIME;
  }
  //---------------------------------------------------//
  protected void Update()
  {
    if (m_buttonTime == m_targetTime) return;
    float dist = Time.deltaTime;
    if (m_buttonTime < m_targetTime) m_buttonTime = Mathf.Min(m_buttonTime + dist, m_targetTime);
    else m_buttonTime = Mathf.Max(m_buttonTime - dist, m_targetTime);
    buttonEffect(dist);
    // A finished tap returns the button to its rest pose.
    if (m_buttonTime >= EFF_TIME) buttonInit();
  }
  //---------------------------------------------------//
  protected virtual void buttonEffect(float distTime)
  {
  }
}
