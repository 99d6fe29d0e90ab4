/*
 * Applies m_materialColor to a message item every LateUpdate through a cAnimMaterialColor helper,
 * and ExecuteInEditMode makes this run in the editor as well. The helper has to exist from Awake
 * before Start uses it, and OnDestroy releases it and drops the reference.
 */
using UnityEngine;
using Rebirth1.Common;


[ExecuteInEditMode]
public class mbCommonMessageItem : MonoBehaviour
{
  public Color m_materialColor = Color.white;

  //---------------------------------------------------//
  private cAnimMaterialColor m_animMaterialColor;

  //---------------------------------------------------//
  void Awake()
  {
    m_animMaterialColor = new cAnimMaterialColor();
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
