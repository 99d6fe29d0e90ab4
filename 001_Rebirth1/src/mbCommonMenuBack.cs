/*
 * Keeps a menu background's material colour in step with m_materialColor by passing it to a
 * cAnimMaterialColor helper every LateUpdate, and ExecuteInEditMode makes this run in the editor
 * too. The helper is built in Awake, started in Start and released in OnDestroy.
 */
using UnityEngine;



[ExecuteInEditMode]
public class mbCommonMenuBack : MonoBehaviour
{

  public Color m_materialColor = Color.white;

  //---------------------------------------------------//
  private Rebirth1.Common.cAnimMaterialColor m_animMaterialColor;

  //---------------------------------------------------//
  void Awake()
  {
    m_animMaterialColor = new Rebirth1.Common.cAnimMaterialColor();
  }
  //---------------------------------------------------//
  void Start()
  {
    m_animMaterialColor.Start(this);
  }
  //---------------------------------------------------//
  void LateUpdate()
  {
    m_animMaterialColor.Update(ref m_materialColor);
  }
  //---------------------------------------------------//
  void OnDestroy()
  {
    m_animMaterialColor.OnDestroy(this);
    m_animMaterialColor = null;
  }
}
