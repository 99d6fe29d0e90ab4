/*
 * Two components for a target mark. mbTargetMarkCursor runs a material color animation through
 * cAnimMaterialColor, starting from transparent white and updating it in LateUpdate, also in the
 * editor. mbTargetMarkPanel keeps itself over a target transform by projecting it to the screen
 * each LateUpdate, and destroys itself when the target is gone or its cTargetMarkPanel reports
 * isDestroy. Its private methods drive the open and close animation, HP gauge, renderer visibility
 * and the damage numbers reported to that panel.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1_Debug;


/*=================================================================================*/
/*!
 *  @brief	ターゲットーマークのカーソル部分
 */
/*=================================================================================*/
[ExecuteInEditMode]
public class mbTargetMarkCursor : MonoBehaviour
{
	/// <summary>
	/// Passed by ref to cAnimMaterialColor.Update each frame; Awake overwrites any value set in the
	/// Inspector.
	/// </summary>
	public Color	m_materialColor;

	private cAnimMaterialColor	m_animMaterialColor;


	/*=============================================================================*/
	/*! 初期化
	 *=============================================================================*/
	/*=============================================================================*/
	void Awake()
	{
		m_materialColor = Color.white;
		m_materialColor.a = (0.0f);   // ０で始める（出るときにアニメする感じになるから）

		m_animMaterialColor = new cAnimMaterialColor();
	}

	void Start()
	{
		m_animMaterialColor.Start( this );
		m_animMaterialColor.Update( ref m_materialColor );	// 開始時に一発更新しておく、見た目が綺麗
	}


	/*=============================================================================*/
	/*! 更新処理
	 *  @memo	マテリアルカラーのアニメーションを更新する。
	 *=============================================================================*/
	/*=============================================================================*/
	void LateUpdate()
	{
		m_animMaterialColor.Update( ref m_materialColor );
	}


	/*=============================================================================*/
	/*! 破棄
	 *=============================================================================*/
	/*=============================================================================*/
	void OnDestroy()
	{
		// Hands this component back to the helper on destroy, pairing with the Start call.
		m_animMaterialColor.OnDestroy( this );
		m_animMaterialColor = null;
	}
}


/*=================================================================================*/
/*!
 *  @brief	ターゲットマーク脇のパネル
 */
/*=================================================================================*/
public class mbTargetMarkPanel : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before Awake, which reads its mbHpGaugeParts for SetGauge and Kill.
	/// </summary>
	public GameObject	m_gauge;
	public GameObject	m_cursor;

	private cTargetMarkPanel	m_panel;		// Managerが登録されている

	private Renderer[]				m_renderers;
	private Animation				m_anim;
	private Transform				m_target;
	private Vector3					m_offset;

	private mbHpGaugeParts	m_HpGaugeParts;

	void Awake()
	{
		m_anim = animation;
		// The panel needs its own Animation component; LockOn plays its clips.
		cDebug.Assert( m_anim != null, "no anim" );

		// ゲージ取得
		m_HpGaugeParts = m_gauge.GetComponent<mbHpGaugeParts>();
	}

	void Update()
	{
		// Checked first so a panel marked for removal goes away even while its target still
		// exists.
		if( m_panel != null && m_panel.isDestroy ){
			Object.Destroy( gameObject );
			return;
		}
		
		// Unity's bool test on a Transform is false both when it was never set and when its object
		// was destroyed, so target must be assigned before the first Update or the panel removes
		// itself.
		if( !m_target ){
			m_target = null;
			Object.Destroy( gameObject );
			return;
		}
	}

	void LateUpdate()
	{
		// Done in LateUpdate so the projection uses the target's position after this frame's
		// Update movement.
		updatePosition();
	}

	private void updatePosition()
	{
		if( m_target != null ){
			Camera cam = Camera.main;
			if( cam == null ){
				return;
			}

			/* 画面からのスクリーン座標をZバッファだけ現在より手前にする */
			Vector3 pos = m_target.position + m_offset;
			// WorldToScreenPoint gives pixels in x and y and the distance in front of the camera
			// in z; a negative z means the target is behind the camera.
			pos = cam.WorldToScreenPoint(pos);
			float backZ = pos.z;
			pos = cCoordinate.ScreenToObject( pos );
			// The converted z is replaced: -100 while the target is in front of the camera, -10000
			// when it is behind.
			pos.z = (backZ < 0) ? -10000.0f : -100f;

			transform.position = pos;
		}
	}



	public Transform target
	{
		set {
			m_target = value;
		}
	}


	public	cTargetMarkPanel panel
	{
		set {
			m_panel = value;
		}
	}


	/// <summary>
	/// Added to the target's world position before it is projected.
	/// </summary>
	public Vector3 offset
	{
		set {
			m_offset = value;
		}
	}


	/*=============================================================================*/
	/*! カーソル開始
	 *  @param	f	true:開く false:閉じる
	 */
	/*=============================================================================*/
	private void LockOn( bool f )
	{
		// Plays TargetMarkOpen for true and TargetMarkClose for false; both clips must exist on
		// m_anim.
		string anim_name = ( f ) ? "TargetMarkOpen" : "TargetMarkClose";
		m_anim.Play( anim_name );
	}


	/*=============================================================================*/
	/*! ゲージ設定
	 */
	/*=============================================================================*/
	private void SetGauge( float rate )
	{
        if (m_HpGaugeParts != null)
        {
            m_HpGaugeParts.setGauge(rate, -1.0f);
        }
	}


	/*=============================================================================*/
	/*! 表示、非表示
	 */
	/*=============================================================================*/
	private void SetVisible( bool f )
	{
		// Renderers are collected once on first use; renderers added to children later are not
		// affected.
		if( m_renderers == null){
			m_renderers = GetComponentsInChildren<Renderer>();
		}
		foreach( Renderer renderer in m_renderers ){
			renderer.enabled = f;
		}
	}

	private void Kill()
	{
		// あたらないようにディスエイブルにだ
		m_cursor.SetActive( false );
		// 遅延削除呼ぶ
		m_HpGaugeParts.hideDelay();
	}

	private void SetDamage( int damage )
	{
        if (m_panel != null)
        {
			// Refreshes the screen position first so the number appears where the target is now,
			// not where the last LateUpdate left it.
			updatePosition();
			bool slow = cChaseCamera.IsFullSpeed;
            m_panel.SetDamage(damage, transform.position, slow,cChaseAttackInfo.eEffectType.NORMAL);
        }
	}
	/// <summary>
	/// The variants below differ only in the eEffectType passed: WEAK, WEAK2, RESIST, ABSORB,
	/// NO_EFFECT and NO_EFFECT2; each does nothing when no panel is set.
	/// </summary>
	private void SetDamageW1( int damage)
	{
        if (m_panel != null)
        {
			updatePosition();
            m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.WEAK);
        }
	}
	private void SetDamageW2( int damage)
	{
        if (m_panel != null)
        {
			updatePosition();
            m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.WEAK2);
        }
	}
	private void SetDamageR1( int damage)
	{
        if (m_panel != null)
        {
			updatePosition();
            m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.RESIST);
        }
	}
	private void SetDamageAB( int damage)
	{
        if (m_panel != null)
        {
			updatePosition();
            m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.ABSORB);
        }
	}
	private void SetDamageNE( int damage)
	{
        if (m_panel != null)
        {
			updatePosition();
            m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.NO_EFFECT);
        }
	}
	private void SetDamageNE2( int damage)
	{
        if (m_panel != null)
        {
			updatePosition();
            m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.NO_EFFECT2);
        }
	}
	
}
