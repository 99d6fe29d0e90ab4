/*
 * Runs a menu button on top of mbButtonBase that combines a material-colour helper, a
 * texture-offset helper switched by m_texIsTouch, and a ButtonTap clip scrubbed to the button
 * time. Awake prepares all of it, including finding an optional child renderer whose name contains
 * NewIcon and the renderer whose name contains Icon, whose material the texture helper drives.
 * LateUpdate feeds both helpers each frame and carries out any stop request that buttonInit
 * raised.
 */
using UnityEngine;
using Rebirth1.Common;


[ExecuteInEditMode]
public class mbCommonMenuItem : mbButtonBase
{
  private const string ANIM_NAME = "ButtonTap";

  public eCaption m_caption;
  public Vector2[] m_texOffset;
  public Color m_materialColor = Color.white;

  public bool m_texIsTouch;


  //---------------------------------------------------//
  private cAnimMaterialColor m_animMaterialColor;
  private cAnimButtonTex m_animButtonTex;

  private bool m_animStop;

  private bool m_visibleNew;
  private Renderer m_newRen;

  //---------------------------------------------------//
  private void Awake()
  {
    m_animMaterialColor = new cAnimMaterialColor();
    m_animButtonTex = new cAnimButtonTex();
    buttonInit();

    m_newRen = null;
    Material mtrl = null;
    Renderer[] renes = GetComponentsInChildren<Renderer>();
    foreach( Renderer ren in renes )
    {
      // NewIcon is tested first because any name containing NewIcon also contains Icon, and
      // without the else the marker's material would become the button texture. When several
      // children match, the last one found wins.
      if ( ren.name.IndexOf("NewIcon") >= 0 ) m_newRen = ren;
      else
        if ( ren.name.IndexOf("Icon") >= 0 ) mtrl = ren.material;
    }

    AnimationState anim = animation[ANIM_NAME];
    EFF_TIME = anim.length;
    EFF_TIME_HALF = EFF_TIME / 2;
    anim.speed = 0;

    m_animMaterialColor.Start(this);
    // mtrl is still null here if no child name contains Icon.
    m_animButtonTex.Start( mtrl, m_texOffset );

  }
  //---------------------------------------------------//
  private void Update()
  {
    base.Update();
  }
  //---------------------------------------------------//
  private void LateUpdate()
  {
    m_animButtonTex.Update(m_texIsTouch);
    m_animMaterialColor.Update(ref m_materialColor);
    
    // buttonInit only sets m_animStop, so the clip actually stops here, in the next LateUpdate.
    if (m_animStop)
    {
      m_animStop = false;
      animation.Stop();
    }
  }
  //---------------------------------------------------//
  private void OnDestroy()
  {
    m_animMaterialColor.OnDestroy(this);
    m_animMaterialColor = null;
  }
  //---------------------------------------------------//
  public void setVisibleNew(bool f)
  {
    m_visibleNew = f;
    // The marker is optional, so the flag is stored even when no NewIcon renderer was found, and
    // visibleNew still reports it.
    if (m_newRen != null)
    {
      m_newRen.enabled = f;
    }
  }
  //---------------------------------------------------//
  public eCaption caption
  {
    get { return m_caption; }
    set { m_caption = value; }
  }
  //---------------------------------------------------//
  public Vector2[] texOffset
  {
    get { return m_texOffset; }
    set { m_texOffset = value; }
  }
  //---------------------------------------------------//
  public bool texIsDisable
  {
    get { return m_animButtonTex.texIsDisable; }
    set { m_animButtonTex.texIsDisable = value; }
  }
  public int texIs
  {
    get { return m_animButtonTex.texIs; }
  }
  public bool visibleNew
  {
    get { return m_visibleNew; }
    set { setVisibleNew(value); }
  }
  //---------------------------------------------------//
  protected override void buttonInit()
  {
    base.buttonInit();
    if (animation != null)
    {
      m_animStop = true;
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
