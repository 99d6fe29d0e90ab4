/*
 * Shows one weapon model at a time under this object and caches each loaded model by id. Callers
 * request an id with SetId. Update reuses a cached object if there is one; otherwise it starts an
 * asset bundle download, waits in LOADING, then instantiates the prefab. While a load runs, SetId
 * and Clear are ignored, and a failed download falls back to the id already shown.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Common;



public class mbWeaponModel : MonoBehaviour
{
  private enum eStat
  {
    NONE,
    LOADING,
  }

  private int LAYER;

  public GameObject m_camera;

  private eWeapon m_id;
  private eWeapon m_now;
  private GameObject m_obj;
  private cWWW m_www;
  private Dictionary<eWeapon,GameObject> m_backup;
  private eStat m_stat;

  //---------------------------------------------------//
  public void SetId(eWeapon id)
  {
    // The id is frozen during a load because instantiateModel reads m_id when the download
    // finishes.
    if (m_stat == eStat.NONE)
    {
      m_id = id;
    }
  }
  //---------------------------------------------------//
  public eWeapon GetNowId()
  {
    return m_now;
  }
  //---------------------------------------------------//
  public bool IsLoading()
  {
    return (m_stat == eStat.LOADING);
  }
  //---------------------------------------------------//
  public void Clear()
  {
    if (m_stat == eStat.NONE)
    {
      updateObj(null);
      // updateObj(null) hides the shown model. Clearing the cache means any id that differs from
      // m_now is downloaded again, even if it was loaded before.
      m_backup.Clear();
    }
  }
  //---------------------------------------------------//
  public Camera GetLocalCamera()
  {
    return m_camera.camera;
  }
  //---------------------------------------------------//
  public GameObject GetLocalObj()
  {
    return m_obj;
  }
  //---------------------------------------------------//
  private void Awake()
  {
    LAYER = eLayer.mdl_player;

    m_backup = new Dictionary<eWeapon,GameObject>();

    m_id = m_now = eWeapon.None;
    m_obj = null;
    m_stat = eStat.NONE;
    m_www = null;

    var cam = GetLocalCamera();
    cam.depth = 70;
    // The camera sees only the model layer; with a layer of 9, for example, the mask would be 512.
    cam.cullingMask = 1 << LAYER;
  }
  //---------------------------------------------------//
  private void Update()
  {
    switch(m_stat)
    {
    case eStat.NONE:
      if (m_id != m_now)
      {
        // A cached weapon is switched in the same frame without starting a download.
        if ( !restoreModel() )
        {
          loadModel();
          m_stat = eStat.LOADING;
        }
      }
      break;

    case eStat.LOADING:
      if (m_www.isDone)
      {
        // A finished download with no bundle is released and the previous id is kept, so later
        // SetId calls are accepted again.
        if (m_www.assetBundle != null)
        {
          instantiateModel();
          m_stat = eStat.NONE;
        }
        else
        {
          m_www.Dispose();
          m_www = null;
          m_id = m_now;
          m_stat = eStat.NONE;
        }
      }
      break;
    }
  }
  //---------------------------------------------------//
  private bool restoreModel()
  {
    GameObject obj;
    if (m_backup.TryGetValue(m_id, out obj))
    {
      updateObj(obj);
      m_now = m_id;
      return true;
    }
    return false;
  }
  //---------------------------------------------------//
  private void loadModel()
  {
    var assetName = cWeaponModel.GetAssetBundleName(m_id);
    m_www = new global::Rebirth1.Sys.cWWW(assetName, true);
  }
  //---------------------------------------------------//
  private void instantiateModel()
  {
    var resName = cWeaponModel.GetPrefabPath(m_id);

    GameObject basedObject;
    // With the INCLUSION debug setting the prefab comes from cResources rather than the bundle,
    // but the download is still awaited and its bundle unloaded.
    if (Rebirth1_Debug.cDebugSetting.assetBundleFrom == Rebirth1_Debug.eAssetBundleFrom.INCLUSION)
    {
      basedObject = cResources.Load(resName) as GameObject;
    }
    else
    {
      basedObject = m_www.assetBundle.Load(resName) as GameObject;
    }
    // Unload(false) releases the bundle but keeps objects already loaded from it, so basedObject
    // can still be instantiated below.
    m_www.assetBundle.Unload(false);
    m_www.Dispose();
    m_www = null;

    var obj = Instantiate(basedObject) as GameObject;
    cMisc.SetLayerRecursively(obj, LAYER);
    obj.transform.parent = this.transform;
    obj.transform.localScale = Vector3.one * 60;

    // Add would throw on a duplicate key, but this runs only after restoreModel found no entry for
    // m_id.
    m_backup.Add(m_id, obj);
    updateObj(obj);
    m_now = m_id;
  }
  //---------------------------------------------------//
  private void updateObj(GameObject obj)
  {
    // The previous model is only deactivated, so it stays in the cache for a later restore.
    if (m_obj != null) m_obj.SetActive(false);
    m_obj = obj;
    if (m_obj != null) m_obj.SetActive(true);
  }
}
