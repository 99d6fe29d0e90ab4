using UnityEngine;
using System;
using System.Collections;
using Rebirth1.GM;
using UnityLibs;

public class UI_ScrollBanner : MyMonoBehaviour {
	/*	================================================================================
		Constant field
	 	================================================================================ */
#region
	#pragma warning disable 0169, 0414, 0219
	#pragma warning restore
#endregion	
	
	/*	================================================================================
		Enum
	 	================================================================================ */
#region
#endregion	
	
	/*	================================================================================
		instance field
	 	================================================================================ */
#region
	/// <summary>
	/// ページのお知らせ
	/// </summary>
	[SerializeField]
	private UISprite[] bannerPages = null;
	
	/// <summary>
	/// ページのON
	/// </summary>
	[SerializeField]
	private UISprite bannerPageOn = null;
	
	/// <summary>
	/// スクロールビュー
	/// </summary>
	[SerializeField]
	private UIScrollView scrollView = null;
	
	/// <summary>
	/// ページのグリッド
	/// </summary>
	[SerializeField]
	private UIGrid bannerPagesGrid = null;
	
	/// <summary>
	/// 自動でページを進める（時間）
	/// </summary>
	[SerializeField]
	private float autoNextPageSeconds = 5.0f;
#endregion
	
	
	/*	================================================================================
		properties
	 	================================================================================ */
#region
	/// <summary>
	/// クリッピングの範囲
	/// </summary>
	private Vector4 ClipRange {
		get;
		set;
	}
	
	/// <summary>
	/// 移動する元の座標
	/// </summary>
	private Vector2 movePosBase {
		get;
		set;
	}
	
	/// <summary>
	/// ページの個数
	/// </summary>
	public int PageNum {
		get;
		set;
	}
	
	/// <summary>
	/// 現在のページ
	/// </summary>
	public int PageNow {
		get;
		private set;
	}
	
	/// <summary>
	/// 次のページ
	/// </summary>
	private int PageNext {
		get;
		set;
	}

	/// <summary>
	/// 自動でページを進めるかどうか
	/// </summary>
	private bool IsAutoNextPage {
		get;
		set;
	}
	
	/// <summary>
	/// 次にページを進める時間
	/// </summary>
	private DateTime AutoNextPageTime {
		get;
		set;
	}
#endregion
	
	
	/*	================================================================================
		Function
	 	================================================================================ */
#region
	#pragma warning restore
	
	/**
	 *	Use this for initialization
	 */
	private void Awake() {
	}
	
	/**
	 *	Use this for initialization
	 */
	private void Start() {
		// クリッピングの範囲を取得
		UIPanel uiPanel = this.scrollView.gameObject.GetComponent<UIPanel>();
		// NGUI clipRange holds the clip centre in x,y and its size in z,w, so one page step equals
		// one clip width or height.
		this.ClipRange = uiPanel.clipRange;

		// 縦横によって移動する方向を変える
		switch ( this.scrollView.movement ) {
			case UIScrollView.Movement.Horizontal:
				this.movePosBase = new Vector2( this.ClipRange.z, 0 );
				break;
			case UIScrollView.Movement.Vertical:
				this.movePosBase = new Vector2( 0, this.ClipRange.w );
				break;
			// For other movement modes movePosBase stays zero, and every page move springs back to
			// the origin.
			default:
				break;
		}
	}
	
	/**
	 *	Update is called once per frame
	 */
	private void Update() {
		// 自動でページ送りする場合
		if ( this.IsAutoNextPage && this.autoNextPageSeconds >= 0 && DateTime.Now > this.AutoNextPageTime ) {
			// Auto paging is off when autoNextPageSeconds is negative. moveBanner clears
			// IsAutoNextPage, so the timer is restarted right after; onFinishedMoveBanner restarts
			// it again when the spring stops.
			this.onClick_BannerRight();
			this.setAutoNextPageTime();
		}
	}
	
	/**
	 *	初期ページ数を設定
	 *	@params : [ int pageNum : ページ数 ]
	 *	@return : [ void : なし ]
	 */
	public void setInitPageNum( int pageNum ) {
		this.PageNum = pageNum;
		
		// Capped at the number of indicator sprites. The wrap arithmetic in the click handlers
		// assumes at least one page.
		if ( this.PageNum > this.bannerPages.Length ) {
			Logger.error( "!!bannerLimitOver!! pageNum=" + pageNum );
			this.PageNum = this.bannerPages.Length;
		}
		
		for ( int i = 0; i < this.bannerPages.Length; i++ ) {
			this.bannerPages[ i ].gameObject.SetActive( i < this.PageNum );
		}
		
		this.bannerPagesGrid.Reposition();
		
		base.StartCoroutine( this.coroutineSetInitPageNum() );
	}
	
	/**
	 *	初期のページ数を設定するコルーチン
	 *	@params : [ void : なし ]
	 *	@return : [ IEnumerator : 自分 ]
	 */
	private IEnumerator coroutineSetInitPageNum() {
		// Waits a frame so updatePageOn reads indicator positions after the Reposition above has
		// had a frame to apply.
		yield return 0;
		this.updatePageOn( 0 );
		this.setAutoNextPageTime();
	}
	
	/**
	 *	ON状態のページの設定
	 *	@params : [ int pageNow : 現在のページ ]
	 *	@return : [ void : なし ]
	 */
	private void updatePageOn( int pageNow ) {
		this.PageNow = pageNow;
		
		// 現在のページのONの座標を設定
		Vector3 localPos = this.bannerPageOn.transform.localPosition;
		// Only x is copied, so the indicators are expected to lie in a horizontal row.
		localPos.x = this.bannerPages[ this.PageNow ].transform.localPosition.x;
		this.bannerPageOn.transform.localPosition = localPos;
	}
	
	/**
	 *	次のページに進む時間の設定
	 *	@params : [ void : なし ]
	 *	@return : [ void : なし ]
	 */
	private void setAutoNextPageTime() {
		this.IsAutoNextPage = true;
		
		this.AutoNextPageTime = DateTime.Now;
		this.AutoNextPageTime = this.AutoNextPageTime.AddSeconds( this.autoNextPageSeconds );
	}
	
	/// <summary>
	/// UI_ButtonControllerからの呼び出し
	/// バナー 左クリック
	/// </summary>
	public void onClick_BannerLeft() {
		// Wraps around: with PageNum 3, left from page 0 goes to page 2.
		this.PageNext = this.PageNow > 0 ? this.PageNow - 1 : this.PageNum - 1;
		this.updatePageOn( this.PageNext );
		this.moveBanner( this.PageNext );
	}

	/// <summary>
	/// UI_ButtonControllerからの呼び出し
	/// バナー 右クリック
	/// </summary>
	public void onClick_BannerRight() {
		// Wraps around: with PageNum 3, right from page 2 goes to page 0.
		this.PageNext = this.PageNow < this.PageNum - 1 ? this.PageNow + 1 : 0;
		this.updatePageOn( this.PageNext );
		this.moveBanner( this.PageNext );
	}
	
	/// <summary>
	/// バナーの座標を移動を補間で行う
	/// </summary>
	/// <param name="targetPage"></param>
	public void moveBanner( int targetPage ) {
		// 自動ページ送りを止める
		this.IsAutoNextPage = false;
	
		Vector2 moveTargetPos = this.movePosBase;
		moveTargetPos.x *= targetPage;
		moveTargetPos.y *= targetPage;
		
		// スクロールバーは、ページ送りで逆方向に設定する必要がある
		moveTargetPos.x *= -1.0f;
		// The content moves opposite to the page index. With a horizontal clip width of 600, page
		// 2 targets x = -1200.
		moveTargetPos.y *= -1.0f;
		
		SpringPanel springPanel = SpringPanel.Begin( this.scrollView.gameObject, moveTargetPos, 13.0f );
		// Each move replaces onFinished, so only the latest spring restarts the auto-paging timer.
		springPanel.onFinished = this.onFinishedMoveBanner;
	}
	
	/**
	 *	移動完了後の処理
	 *	@params : [ void : なし ]
	 *	@return : [ void : なし ]
	 */
	public void onFinishedMoveBanner() {
		this.setAutoNextPageTime();
	}
	
#endregion	
   
}
