/*
 * Builds a preview of a player character with a bike and a background. Start constructs the
 * character into m_ChObj from a fixed character, bike and weapon, and adds the idle clips. It then
 * puts the character, stage and background on their own layers, with cameras and lights that cull
 * only those layers. LateUpdate keeps the stage under the body_core bone. visibleCH and visibleBG
 * switch each group on or off, and showing the character restarts its clip.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Duel;
using Rebirth1.GM;
using Rebirth1.Sys;



public class mbCommonModel : MonoBehaviour
{
  private const string ANIM_NAME = "STAND";

  public GameObject m_ChObj;
  public GameObject m_ChCamera;
  public GameObject m_ChLight;
  public GameObject m_BgObj;
  public GameObject m_BgCamera;
  public GameObject m_ChStage;

  private GameObject m_cameraTarget;

  public AnimationClip m_CloudAnim;
  public AnimationClip m_BikeAnim;

  private bool m_visibleCH;
  private bool m_visibleBG;

  //---------------------------------------------------//
  private void Awake()
  {
    m_visibleCH = true;
    m_visibleBG = true;

    // Without an assigned character root, the character is built into this component's own
    // GameObject.
    if ( m_ChObj == null ) m_ChObj = this.gameObject;
  }
  //---------------------------------------------------//
  private void Start()
  {
    // The root's local transform is saved and set to identity while the character is constructed,
    // then restored, so the build always runs against an untransformed root.
    var tempPos = m_ChObj.transform.localPosition;
    var tempRot = m_ChObj.transform.localRotation;
    var tempSca = m_ChObj.transform.localScale;
    m_ChObj.transform.localPosition = Vector3.zero;
    m_ChObj.transform.localRotation = Quaternion.identity;
    m_ChObj.transform.localScale = Vector3.one;

    eCharaId chara = eCharaId.p001001;
    eBike bike = eBike.b001001;
    eWeapon weapon = eWeapon.w001001;
    var union = new cDuelPrefabUnion( chara, bike, weapon );
    mbDuelCharacterResource.ConstructData( m_ChObj, eCommonObject.Player, union, null, null, false, false );

    m_ChObj.transform.localPosition = tempPos;
    m_ChObj.transform.localRotation = tempRot;
    m_ChObj.transform.localScale = tempSca;

    Animation[] animes = m_ChObj.GetComponentsInChildren<Animation>();
    foreach( var anime in animes )
    {
      // Both clips are added under the same STAND name, so one PlayAnim call starts the bike and
      // the character together, and Animation components with other names get no clip.
      switch( anime.name )
      {
      case "bike":
        anime.AddClip( m_BikeAnim, ANIM_NAME );
        break;
        
      case "character":
        anime.AddClip( m_CloudAnim, ANIM_NAME );
        break;
      }
    }

    // 影を調整（原点に置く）
    GameObject shadow = cMisc.FindGameObjectIn(m_ChObj, "shadow_00");
    if (shadow != null)
    {
      shadow.transform.localPosition = Vector3.zero;
    }
    
    // カメラターゲットを作成
    m_cameraTarget = cMisc.FindGameObjectIn( m_ChObj, "body_core" );

    // キャラクター設定
    setupSubjectAndCamera( m_ChObj, m_ChCamera, m_ChLight,
                            cCommonModel.chLayer, 70f );
    // キャラクター（土台）設定
    setupSubjectAndCamera( m_ChStage, null, null,
                            cCommonModel.chLayer, 70f );
    // 背景設定
    setupSubjectAndCamera( m_BgObj, m_BgCamera, null,
                            cCommonModel.bgLayer, 60f );

    // モーション再生
    PlayAnim(ANIM_NAME);
  }
  //---------------------------------------------------//
  private void setupSubjectAndCamera( GameObject obj, GameObject cameraObj, GameObject lightObj, int layer, float depth )
  {
    // A single-bit mask: for example, layer 9 gives 512, so a camera or light using it affects
    // only that layer.
    int layerMask = 1 << layer;

    // layerを変更
    if (obj != null)
    {
      cMisc.SetLayerRecursively( obj, layer );
    }

    // カメラ設定
    if ((cameraObj != null) && (cameraObj.camera != null))
    {
      cameraObj.camera.cullingMask = layerMask;
      // Depth sets draw order, so the character camera at 70 draws after the background camera at
      // 60.
      cameraObj.camera.depth = depth;
    }

    // ライト設定
    if(lightObj != null)
    {
      var lights = lightObj.GetComponentsInChildren<Light>();
      foreach(var light in lights)
      {
        light.cullingMask = layerMask;
      }
    }

  }
  //---------------------------------------------------//
  private void Update()
  {
  }
  //---------------------------------------------------//
  private void PlayAnim(string name)
  {
    Animation[] animes = m_ChObj.GetComponentsInChildren<Animation>();
    foreach( var anime in animes )
    {
      // Only Animation components that hold a clip of that name are played, and the rest are left
      // untouched.
      if (anime[name] != null)
      {
        anime.Play(name);
      }
    }
  }
  //---------------------------------------------------//
  private void LateUpdate()
  {
    if ((m_ChCamera != null) && (m_cameraTarget != null))
    {
      Transform target = m_cameraTarget.transform;

      // ステージ位置
      if (m_ChStage != null)
      {
        // The stage is placed 0.35 units below and 0.8 units in front of body_core along the
        // bone's own axes. It is recomputed every frame so that it follows the animated body.
        Vector3 position = target.position
                            - (target.up * 0.35f)
                            + (target.forward * 0.8f);
        m_ChStage.transform.position = position;
      }
    }

    if (m_BgObj != null)
    {
      // The background layer is reapplied every frame, so children added under it after Start are
      // also seen only by the background camera.
      cMisc.SetLayerRecursively( m_BgObj, cCommonModel.bgLayer );
    }
  }
  //---------------------------------------------------//
  private void setVisibleCH(bool f)
  {
    // The flag is stored even when objects are unassigned, and each object is toggled only if it
    // is present.
    m_visibleCH = f;
    
    if (m_ChObj != null)
    {
      m_ChObj.SetActive( f );
    }
    if (m_ChCamera != null)
    {
      m_ChCamera.SetActive( f );
    }
    if (m_ChLight != null)
    {
      m_ChLight.SetActive( f );
    }
    if (m_ChStage != null)
    {
      m_ChStage.SetActive( f );
    }

    // モデルがアクティブになったらモーション再生
    if (f == true) PlayAnim(ANIM_NAME);
  }
  private void setVisibleBG(bool f)
  {
    m_visibleBG = f;

    if (m_BgObj != null)
    {
      m_BgObj.SetActive( f );
    }
    if (m_BgCamera != null)
    {
      m_BgCamera.SetActive( f );
    }
  }
  //---------------------------------------------------//
  public bool visibleCH
  {
    get { return m_visibleCH; }
    set { setVisibleCH(value); }
  }
  public bool visibleBG
  {
    get { return m_visibleBG; }
    set { setVisibleBG(value); }
  }
}
