using UnityEngine;

/// <summary>
/// Loading screen shown over scene changes and requests; show() alone, or showWithProgress() with a
/// bar that progress() fills.
/// </summary>
public class NowLoading : UniqueComponent<NowLoading>, IViewer
{
	[SerializeField] private GameObject	m_root			= null;	// 表示のルート
	[SerializeField] private UISlider	m_progressBar	= null;	// 進捗バー
	private bool	m_isShowing;

	public void show()
	{
		setVisible( true, false );
	}

	public void showWithProgress()
	{
		setVisible( true, true );
		progress( 0f );
	}

	public void hide()
	{
		setVisible( false, false );
	}

	public bool isShowing()
	{
		return m_isShowing;
	}

	public void progress( float p )
	{
		if( m_progressBar != null ) { m_progressBar.value = Mathf.Clamp01( p ); }
	}

	private void setVisible( bool f, bool withProgress )
	{
		m_isShowing = f;
		if( m_root != null ) { m_root.SetActive( f ); }
		if( m_progressBar != null ) { m_progressBar.gameObject.SetActive( f && withProgress ); }
	}
}
