/*
 * Applies m_materialColor to a status frame every LateUpdate through a cAnimMaterialColor helper,
 * and ExecuteInEditMode makes this run in the editor as well. The helper is created and asserted
 * in Awake, started in Start and released in OnDestroy. LateUpdate and OnDestroy rely on Awake
 * having run first.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;



[ExecuteInEditMode]
public class mbUserStatusFrame : MonoBehaviour
{
  public Color m_materialColor = Color.white;

  //---------------------------------------------------//
  private cAnimMaterialColor m_animMaterialColor;

  //---------------------------------------------------//
  void Awake()
  {
    m_animMaterialColor = new cAnimMaterialColor();
    Rebirth1_Debug.cDebug.Assert( m_animMaterialColor != null, "no AnimMaterialColor" );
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
