/*
 * Keeps a boss gauge panel positioned over a target on screen and drives its touch-gauge fading
 * and blinking. Awake caches the child renderers and wraps the m_touch2 mesh, and Start looks up
 * the map component. Each frame, Update refreshes the touch gauge and hides the panel during
 * pause, and LateUpdate projects the target to screen space and pushes the panel clear of the
 * screen edges, a corner circle and the speed progress marker. The SetDamage variants reposition
 * the panel first, then pass the damage and an effect type to the shared cBossGaugePanel.
 */
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.Chase;

/// <summary>
/// ボスHPゲージパネル
/// </summary>
public class mbBossGaugePanel : MonoBehaviour {
	/// <summary>
	/// Fractions of the camera's pixel height used as radii in updatePosition; at a height of 1000
	/// pixels they give 130, 230 and 150.
	/// </summary>
	const float WIDTH_SCALE1 = 0.13f;
	const float WIDTH_SCALE2 = 0.23f;
	const float WIDTH_SCALE3 = 0.15f;
	/// <summary>
	/// Step passed to cMakeMap.ApproximateValue while the touch alpha approaches its target rate.
	/// </summary>
	const float FADE_STEP = 0.2f;
	const float BLINK_TIME = 1.2f;
	const float BLINK_TIME2 = 0.6f;
	/// <summary>
	/// HPゲージルートオブジェクト
	/// </summary>
	public GameObject m_hpGauge = null;
	/// <summary>
	/// 攻撃進捗ゲージルートオブジェクト
	/// </summary>
	public GameObject m_atkGauge = null;
	/// <summary>
	/// ガードパワーゲージルートオブジェクト
	/// </summary>
	public GameObject m_guard = null;
	/// <summary>
	/// タッチルートオブジェクト
	/// </summary>
	public GameObject m_touch = null;
	/// <summary>
	/// タッチルートオブジェクト
	/// </summary>
	public GameObject m_touch1 = null;
	/// <summary>
	/// タッチルートオブジェクト
	/// </summary>
	public GameObject m_touch2 = null;
	/// <summary>
	/// 追跡対象
	/// </summary>
	Transform m_target = null;
	/// <summary>
	/// ターゲットからのオフセット量
	/// </summary>
	Vector3 m_offset;
	/// <summary>
	/// Renderers cached from each gauge root in Awake and toggled together by SetVisible.
	/// </summary>
	Renderer[] m_atkRen = null;
	Renderer[] m_hpRen = null;
	Renderer[] m_guardRen = null;
	Renderer[] m_touchRen = null;
	/// <summary>
	/// スクリーン座標のオフセット量
	/// </summary>
	float m_offy = 0.0f;
	/// <summary>
	/// ダメージパネル
	/// </summary>
	cBossGaugePanel m_panel = null;
	/// <summary>
	/// 表示中フラグ
	/// </summary>
	bool m_show = false;
	cMakeMap m_MakeMap = null;
	/// <summary>
	/// Alpha currently applied to the touch gauge; updateTouch recomputes m_Rate every frame and
	/// reapplies alpha only while the two differ.
	/// </summary>
	float m_LastRate = 1f;
	float m_Rate = 1f;
	/// <summary>
	/// 追跡対象
	/// </summary>
	public Transform target {
		set { m_target = value; }
	}

	/// <summary>
	/// ターゲットからのオフセット量
	/// </summary>
	public Vector3 offset {
		set { m_offset = value; }
	}

	/// <summary>
	/// パネルセット
	/// </summary>
	/// <value>The panel.</value>
	public cBossGaugePanel panel {
		set { m_panel = value; }
	}

	void Awake() {
		// Screen-space lift scaled by the GUI scale, added to y after the position is converted in
		// updatePosition.
		m_offy = cLayout.instance.guiScale * 40.0f;
		m_hpRen = m_hpGauge.GetComponentsInChildren<Renderer>();
		m_atkRen = m_atkGauge.GetComponentsInChildren<Renderer>();
		m_guardRen = m_guard.GetComponentsInChildren<Renderer>();
		m_touchRen = m_touch.GetComponentsInChildren<Renderer>();
		m_show = true;
		initTouch();
	}

	void OnDestory() {
		m_touch2Mesh = null;
	}

	void Start() {
		m_hpRen = m_hpGauge.GetComponentsInChildren<Renderer>();
		m_Rate = 1f;
		// Starting just off m_Rate makes the first updateTouch see a difference and apply the
		// alpha at least once.
		m_LastRate = 0.999f;
		var obj = cMakeMap.MapRoot;
		if ( obj != null ) {
			m_MakeMap = obj.GetComponent<cMakeMap>();
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update() {
		updateTouch();
		// m_show limits scale changes to pause transitions: a zero scale hides the panel, and
		// restoring it reapplies the layout scale.
		if ( m_show && cPauseManager.isPause ) {
			transform.localScale = Vector3.zero;
			m_show = false;
		}
		else if ( !m_show && !cPauseManager.isPause ) {
			transform.localScale = Vector3.one;
			cLayout.SetScale(transform);
			m_show = true;
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	void LateUpdate() {
		updatePosition();
	}

	/// <summary>
	/// ダメージゲージの移動
	/// </summary>
	void updatePosition() {
		if ( m_target != null ) {
			Camera camera = Camera.main;
			if ( camera == null ) {
				return;
			}
			Vector3 pos = m_target.position + m_offset;
			// The z component is the depth in front of the camera, and a negative value means the
			// target is behind it.
			Vector3 siv = camera.WorldToScreenPoint(pos);
			float d = siv.z;
			Vector2 mapPos = new Vector2(0, 0);
			bool isVisible = false;
			if ( m_MakeMap != null ) {
				isVisible = m_MakeMap.IsBossVisible();
				var sp = m_MakeMap.raceView.GetSpeedProgress();
				var cam = m_MakeMap.GetCameraGUI3D().GetComponent<Camera>();
				Vector3 mapSP = cam.WorldToScreenPoint(sp.transform.position);
				mapPos = new Vector2(mapSP.x, mapSP.y);
			}
			float baseRadius = camera.pixelHeight * WIDTH_SCALE1;
			float baseRadius2 = camera.pixelHeight * WIDTH_SCALE2;
			float baseRadius3 = camera.pixelHeight * WIDTH_SCALE3;
			// 画面端に留まるところと重ならないように
			if ( isVisible ) {
				// ターゲットが画面内
				if ( siv.x < baseRadius2 ) {
					siv.x = baseRadius2;
				}
				else if ( siv.x > camera.pixelWidth - baseRadius2 ) {
					siv.x = camera.pixelWidth - baseRadius2;
				}
				if ( siv.y < baseRadius2 ) {
					siv.y = baseRadius2;
				}
				else if ( siv.y > camera.pixelHeight - baseRadius2 ) {
					siv.y = camera.pixelHeight - baseRadius2;
				}
			}
			// メダル玉から離す
			Vector2 mapCenter = new Vector2(camera.pixelWidth - baseRadius, camera.pixelHeight - baseRadius);
			Vector2 distMap = new Vector2(siv.x - mapCenter.x, siv.y - mapCenter.y);
			Vector2 distPos = new Vector2(siv.x - mapPos.x, siv.y - mapPos.y);
			float dist = distMap.magnitude;
			if ( dist < baseRadius + baseRadius2 ) {
				distMap *= (baseRadius + baseRadius2) / dist;
				siv.x = mapCenter.x + distMap.x;
				siv.y = mapCenter.y + distMap.y;
			}
			else {
				dist = distPos.magnitude;
				// Only when the corner circle was not hit does the speed progress marker get
				// checked, and then only y is moved out to a distance of baseRadius3 +
				// baseRadius2.
				if ( dist < baseRadius3 + baseRadius2 ) {
					distPos *= (baseRadius3 + baseRadius2) / dist;
					siv.y = mapPos.y + distPos.y;
				}
			}
			pos = cCoordinate.ScreenToObject(siv);
			// z is -10000 when the target is behind the camera or the boss is not visible, and
			// -200 otherwise.
			if ( d < 0 || ! isVisible ) {
				pos.z = -10000f;
			}
			else {
				pos.z = -200f;
			}
			pos.y += m_offy;
			transform.position = pos;
		}
	}

	void SetGauge(float rate) {
	}

	void SetVisible(bool f) {
		// Outside escort mode, the HP, attack and touch gauges follow f and guard is always
		// hidden. In escort mode, HP and guard follow f while attack and touch are always hidden.
		if ( !m_isEscort ) {
			setVisible(f, m_hpRen);
			setVisible(f, m_atkRen);
			setVisible(false, m_guardRen);
			setVisible(f, m_touchRen);
		}
		else {
			setVisible(f, m_hpRen);
			setVisible(false, m_atkRen);
			setVisible(f, m_guardRen);
			setVisible(false, m_touchRen);
		}
	}

	void setVisible(bool f, Renderer[] rens) {
		if ( rens == null ) {
			return;
		}
		foreach ( Renderer ren in rens ) {
			ren.enabled = f;
		}
	}

	void LockOn(bool f) {
	}

	/// <summary>
	/// ダメージ描画
	/// </summary>
	/// <param name="damage">ダメージ量</param>
	void SetDamage(int damage) {
		if ( m_panel != null ) {
			// The position is refreshed first so the damage number appears where the gauge is this
			// frame, not where it was at the last LateUpdate.
			updatePosition();
			bool f = cChaseCamera.IsFullSpeed;
			m_panel.SetDamage(damage, transform.position, f, cChaseAttackInfo.eEffectType.NORMAL);
		}
	}
	void SetDamageW1(int damage) {
		if ( m_panel != null ) {
			updatePosition();
			m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.WEAK);
		}
	}
	void SetDamageW2(int damage) {
		if ( m_panel != null ) {
			updatePosition();
			m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.WEAK2);
		}
	}
	void SetDamageR1(int damage) {
		if ( m_panel != null ) {
			updatePosition();
			m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.RESIST);
		}
	}
	void SetDamageAB(int damage) {
		if ( m_panel != null ) {
			updatePosition();
			m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.ABSORB);
		}
	}
	void SetDamageNE(int damage) {
		if ( m_panel != null ) {
			updatePosition();
			m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.NO_EFFECT);
		}
	}
	void SetDamageNE2(int damage) {
		if ( m_panel != null ) {
			updatePosition();
			m_panel.SetDamage(damage, transform.position, cChaseCamera.IsFullSpeed, cChaseAttackInfo.eEffectType.NO_EFFECT2);
		}
	}

	bool m_isEscort = false;
	/// <summary>
	/// 護衛対象ならtrue
	/// </summary>
	/// <param name="f"></param>
	public void SetEscort(bool f) {
		// Turning escort on shows the escort set of gauges at once, while turning it off changes
		// no visibility here.
		m_isEscort = f;
		// 護衛対象になるなら表示を戻す
		if ( f ) {
			SetVisible(true);
		}
	}

	void SetMeshAlpha(GameObject obj, float a) {
		if ( obj == null ) {
			return;
		}
		MeshRenderer[] rends = obj.GetComponentsInChildren<MeshRenderer>();
		foreach ( MeshRenderer ren in rends ) {
			for ( int i = 0 ; i < ren.materials.Length ; ++i ) {
				Material mat = ren.materials[i];
				// Only materials with a _Color property get changed, and their RGB is kept while
				// alpha is replaced.
				if ( mat.HasProperty("_Color") ) {
					Color col = mat.GetColor("_Color");
					col.a = a;
					mat.SetColor("_Color", col);
				}
			}
		}
	}

	private Color m_blinkColor;
	private int m_breakLevel = 0;
	private float m_blinkTime;
	private float m_blinkTime2;
	cMesh m_touch2Mesh = null;
	// TOUCHゲージ
	void initTouch() {
		m_blinkColor = Color.white;
		m_breakLevel = 0;
		Mesh m = cMisc.GetMesh(m_touch2);
		// The wrapper is created in Awake, so updateTouch can use it whenever a break level above
		// zero is set.
		m_touch2Mesh = new cMesh(m);
	}

	void updateTouch() {
		// Blinking runs only while the break level is positive and leaves the last blink colour in
		// place once it drops to zero.
		if ( m_breakLevel > 0 ) {
			m_blinkTime += Time.deltaTime;
			m_blinkColor.a = cEtc.CalcBlinkAlpha(ref m_blinkTime, BLINK_TIME, 0f, 1f);
			m_touch2Mesh.SetColor(m_blinkColor);
			m_touch2Mesh.Update();
		}

		// Target rate: 0 once the enemy HP is 0 or below, 0.3 while the player's paralyze count is
		// positive, and 1 otherwise.
		if ( cBattleParam.instance.enemy.hp <= 0 ) {
			m_Rate = 0.0f;
		}
		else {
			m_Rate = (cChasePlayer.ParalyzeCount > 0f) ? 0.3f : 1f;
		}

		if ( m_Rate != m_LastRate ) {
			cMakeMap.ApproximateValue(ref m_LastRate, m_Rate, FADE_STEP);
			SetMeshAlpha(m_touch, m_LastRate);
		}
	}

	public void setBreakLevel(int level) {
		Logger.info("setBreakLevel:" + level);
		m_breakLevel = level;
		// Any positive level activates both touch sub-objects and starts the blink in updateTouch,
		// while zero or less deactivates them.
		bool f = level > 0;
		m_touch1.SetActive(f);
		m_touch2.SetActive(f);
	}

}
