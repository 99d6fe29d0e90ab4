/*
 * Holds inspector references to the parts of a user status display, and has no behaviour.
 */
using UnityEngine;



public class mbUserStatus : MonoBehaviour
{
  public GameObject m_crystal;
  public GameObject m_gauge;
  public GameObject m_gil;
  public GameObject m_level;
  public GameObject m_name;
  public GameObject m_stamina;
}
