using UnityEngine;
using Rebirth1.Sys;

public class mbDuelShadow : MonoBehaviour {

	// 浮いた時ににアルファを下げる割合
	private const float RATE_FLYING = 0.5f;
	// 着地時のアルファの割合
	private const float RATE_LANDING = 1.0f;

	// 浮いたと判断する距離
	private const float DIST_FLYING = 0.2f;

	// 参照オブジェクト
	public GameObject	m_ReferObject = null;
	
	// 地上の高さ(何なら取っ払ってもいい)
	private float		m_floorY;

	// 地面から見たローカル位置(何なら取っ払ってもいい)
	private Vector3		m_localPos;
	
	// マテリアル
	private Material	m_material = null;

	// 浮く前の初期高さ(何なら取っ払ってもいい)
	private float		m_initY;

	/// <summary>
	/// コモンモードであるか.
	/// 共通で使う場合はtrue にしてください.
	/// </summary>
	/// <value><c>true</c> if is common model; otherwise, <c>false</c>.</value>
	public bool isCommonModel{ get; set; }

	// Use this for initialization
	void Awake () {
		// 地面から見たローカル位置を登録しておく
		m_floorY = transform.position.y;
		// The floor height is taken once here, so the shadow never follows terrain that changes
		// height.
		m_localPos = transform.localPosition;
		// 初期高さを登録しておく
		if( null != m_ReferObject ) {
			m_initY = m_ReferObject.transform.position.y;
		}

		// マテリアルをキャッシュ
		Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>();
		// Only the first renderer's material gets the alpha rate.
		if( 1 <= rends.Length ) {
			m_material = rends[0].material;
		}

		// 共通オブジェクト機能
		isCommonModel = false;
	}

	void Start() {
		// 参照オブジェクトが登録されていなかったら、
		// 親のオブジェクトが参照オブジェクトになる
		if( null == m_ReferObject && null != transform.parent ) {
			// Runs in Start, after Awake, so m_initY is taken here for a parent picked up this way.
			m_ReferObject = transform.parent.gameObject;
			m_initY = m_ReferObject.transform.position.y;
		}

		// 共有機能
		if( !isCommonModel ){
			// 親を決定する
			Transform pare = transform;
			// Reparents the shadow to the hierarchy root so it no longer inherits the character's
			// own motion or rotation. Setting isCommonModel before Start skips this.
			while( null != pare.parent ){
				pare = pare.parent;
			}
			
			// プレイヤやエネミー自身なら無視
			if( pare != this.transform ){
				// 親をルートにする
				transform.parent = pare;
			}
		}
	}
	// Update is called once per frame
	void LateUpdate () {
		// LateUpdate runs after the reference object has moved this frame, so the shadow does not
		// lag a frame behind.
		_update ();
	}

	/// <summary>
	/// 更新
	/// </summary>
	void _update() {
		if( m_ReferObject != null ) {
			// 座標を、参照オブジェクトの座標にする
			Vector3 pos = m_ReferObject.transform.position;
			// 地面から見た、ローカル位置を格納しておく
			pos.y = m_floorY;
			// 地面の高さにする
			transform.position = pos;

			// 参照オブジェクトにスケールを依存させる
			Vector3 scale = m_ReferObject.transform.lossyScale;
			// Uses lossyScale as localScale, which matches world scale only while the new parent
			// is unscaled.
			transform.localScale = scale;

			if( m_material != null ) {
				// 浮いた時にアルファを下げる
				float diff = m_ReferObject.transform.position.y - m_initY;
				// The rate reaches full at 0.2 above the initial height, so a rise of 0.1 gives a
				// multiplier of 0.75. Dropping below the start height clamps to fully landed.
				float rate = Mathf.Clamp( diff/DIST_FLYING, 0.0f, 1.0f );
				float mul = Mathf.Lerp (
					RATE_LANDING, 
					RATE_FLYING,
					rate
				);
				m_material.SetFloat("_Rate", mul );
			}

			/**-------------------------------------------------
			 * 向きは地面に垂直になるようにする
			 *-------------------------------------------------*/
			Vector3	ang = m_ReferObject.transform.eulerAngles;
			// Keeps only the yaw so the shadow stays flat on the ground.
			ang.x = ang.z = 0.0f;
			transform.eulerAngles = ang;
		}
	}
}
