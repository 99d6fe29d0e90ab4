/*
 * Runs a back button on top of mbButtonBase. The tap effect scrubs the ButtonTap clip to the
 * button's own time instead of letting the clip play, and a cAnimMaterialColor helper applies
 * m_materialColor each frame. Start reads the clip length into the effect timings and freezes the
 * clip, and buttonEffect then moves its time. LateUpdate swaps the normal and touch objects from
 * m_texIsTouch and pins local z to zero. The helper is created in Awake, started in Start and
 * released in OnDestroy.
 */
using UnityEngine;
using Rebirth1.Common;


[ExecuteInEditMode]
public class mbCommonBackItem : mbButtonBase
{
  private const string ANIM_NAME = "ButtonTap";

  public Vector2[] m_texOffset;
  public Color m_materialColor = Color.white;

  public GameObject m_normal;
  public GameObject m_touch;
  public bool m_texIsTouch;


  //---------------------------------------------------//
  private cAnimMaterialColor m_animMaterialColor;

  private bool m_animStop;

  //---------------------------------------------------//
  public void Awake()
  {
    m_animMaterialColor = new cAnimMaterialColor();
  }
  //---------------------------------------------------//
  public void Start()
  {
    buttonInit();
    
    // material 検索処理
    Material mtrl = null;
    Renderer[] renes = GetComponentsInChildren<Renderer>();
    foreach( Renderer ren in renes )
    {
      if ( ren.name.IndexOf("Icon") >= 0 ) mtrl = ren.material;
    }

    AnimationState anim = animation[ANIM_NAME];
    // The effect length follows the clip, so a 0.6 s ButtonTap clip gives EFF_TIME 0.6 and
    // EFF_TIME_HALF 0.3.
    EFF_TIME = anim.length;
    EFF_TIME_HALF = EFF_TIME / 2;
    // At speed zero the clip never advances by itself, and only the time written in buttonEffect
    // moves it.
    anim.speed = 0;

    m_animMaterialColor.Start(this);
  }
  //---------------------------------------------------//
  void Update()
  {
    base.Update();
  }
  //---------------------------------------------------//
  void LateUpdate()
  {
    m_animMaterialColor.Update(ref m_materialColor);

    m_normal.SetActive(!m_texIsTouch);
    m_touch.SetActive(m_texIsTouch);

    if (m_animStop)
    {
      m_animStop = false;
      animation.Stop();
    }
    
    // Z is reset after the frame's animation has run, so any depth the clip writes into the local
    // position does not stay.
    var pos = this.transform.localPosition;
    pos.z = 0;
    this.transform.localPosition = pos;
  }
  //---------------------------------------------------//
  void OnDestroy()
  {
    m_animMaterialColor.OnDestroy(this);
    m_animMaterialColor = null;
  }
  //---------------------------------------------------//
  public Vector2[] texOffset
  {
    get { return m_texOffset; }
    set { m_texOffset = value; }
  }
  //---------------------------------------------------//
  public void setFade(bool f)
  {
    // A faded button draws at a quarter of full opacity, and the helper picks up the new alpha on
    // the next LateUpdate.
    m_materialColor.a = (f)? 0.25f: 1f;
  }
  //---------------------------------------------------//
  protected override void buttonInit()
  {
    base.buttonInit();
    if (animation != null)
    {
      animation.Stop();
    }
  }
  //---------------------------------------------------//
  protected override void buttonEffect(float distTime)
  {
    base.buttonEffect(distTime);

    if (animation != null)
    {
      if (!animation.isPlaying)
      {
        animation.Play(ANIM_NAME);
      }
      var anim = animation[ANIM_NAME];
      anim.time = m_buttonTime;
    }
  }
}
