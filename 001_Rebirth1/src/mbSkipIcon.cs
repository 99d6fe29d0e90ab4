/*
 * Skip icon that hides itself while the game is paused by setting its scale to zero. Once the
 * pause ends it restores the scale recorded by Setup.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/*!	@brief	スキップアイコン
 */
//----------------------------------------------------------------------------
public class mbSkipIcon : MonoBehaviour
{
	// SEデータ
	public AudioClip m_Se;

	// 表示状態と元の倍率
	bool m_visible;
	Vector3 m_scale;

	//------------------------------------------------------------------------
	/*!	@brief	設置
	 */
	//------------------------------------------------------------------------
	public void Setup()
	{
		// 元の倍率を覚えておく
		m_scale = transform.localScale;
		// Setup must run before the first unpaused Update. m_visible starts false and m_scale
		// starts at zero, so an earlier Update would write a zero scale.
		m_visible = true;
		// サウンドデータをロードしておく
		AudioClip se = Resources.LoadAssetAtPath( "Assets/ABResources/Sound/Se/ui/se_ui_skip.wav", typeof( AudioClip ) ) as AudioClip;
		if( se != null )
		{
			// If the clip cannot be loaded, the one assigned in the inspector is kept.
			m_Se = se;
		}
	}

	//------------------------------------------------------------------------
	/*!	@brief	更新初期
	 */
	//------------------------------------------------------------------------
	void Start()
	{
	}

	//------------------------------------------------------------------------
	/*!	@brief	更新
	 */
	//------------------------------------------------------------------------
	void Update()
	{
		if( Rebirth1.Sys.cPauseManager.isPause )
		{
			// m_visible makes each scale change happen once per transition instead of every frame.
			if( m_visible )
			{
				// ポーズ中はボタンを消す
				gameObject.transform.localScale = Vector3.zero;
				m_visible = false;
			}
		}
		else
		{
			if( !m_visible )
			{
				// ポーズが解けたらボタンを出す
				gameObject.transform.localScale = m_scale;
				m_visible = true;
			}
		}
	}
}
