/*
 * Loading screen. Awake sets the progress caption from a localized string, and Start plays the
 * bike's start animation once alongside a looping line animation. When the start animation
 * finishes, Update switches the bike to its loop clip and shows a tips panel, which OnDestroy
 * removes.
 */
using UnityEngine;
using Rebirth1.Sys;

//----------------------------------------------------------------------------
/*!	@brief	読み込み中
*/
//----------------------------------------------------------------------------
public class mbNowLoading2 : MonoBehaviour
{
	public Animation m_bikeAnim;
	public Animation m_lineAnim;
	public GameObject m_progress;
	public GameObject m_loading;
	public GameObject m_gauge;
	public GameObject m_progressText;
	public GameObject m_percentText;
	public GameObject m_loadingText;
	GameObject m_uiTips = null;

	//------------------------------------------------------------------------
	/*!	@brief	初期化
	*/
	//------------------------------------------------------------------------
	void Awake()
	{
		cTextObjParam text_param = new cTextObjParam();
		cTextObj text_mng = new cTextObj( text_param );

		// The text is replaced in the existing m_progressText object, which must be assigned in
		// the inspector.
		text_mng.ChangeText( m_progressText, Localization.Get("TextCommon_DataDownLoad") , eOriginIs.CENTER );
	}

	//------------------------------------------------------------------------
	/*!	@brief	Tips作成
	*/
	//------------------------------------------------------------------------
	private void createTips()
	{
		// The m_uiTips guard means the panel is created only once, even if Update calls this
		// again. The global filter is hidden before the tips prefab is instantiated.
		if( m_uiTips != null ) return;
		UniqueComponent<GlobalFilter>.Instance.hide();
		m_uiTips = PrefabFactory.create( "Prefabs/UI/UI_ChaseTipsRoot", "tipsRoot", null , true );
		UI_Tips.create( gameObject, m_uiTips, 0 );
	}

	//------------------------------------------------------------------------
	/*!	@brief	スタート時
	*/
	//------------------------------------------------------------------------
	void Start()
	{
		if( m_bikeAnim != null )
		{
			m_bikeAnim.wrapMode = WrapMode.Once;
			m_bikeAnim.Play( "BikeStart" );
		}
		if( m_lineAnim != null )
		{
			m_lineAnim.Play( "LinesLoop" );
		}
	}

	//------------------------------------------------------------------------
	/*!	@brief	更新
	*/
	//------------------------------------------------------------------------
	void Update()
	{
		// isPlaying turns false when the once-mode start clip ends. After the loop clip starts,
		// this check stays false while that clip plays.
		if( m_bikeAnim != null && !m_bikeAnim.isPlaying )
		{
			m_bikeAnim.wrapMode = WrapMode.Loop;
			m_bikeAnim.Play( "BikeLoop" );
			createTips();
		}
	}

	//------------------------------------------------------------------------
	/*!	@brief	終了時
	*/
	//------------------------------------------------------------------------
	void OnDestroy()
	{
		GameObject.Destroy( m_uiTips );
	}
}
