/*
 * Builds matrices that map a fixed-size portrait layout onto the current screen. The layout is
 * scaled to the screen width, and three anchors place it flush with the top, centred in the spare
 * height, or flush with the bottom. A second set of matrices maps the same layout coordinates into
 * a centred, y-up 3D space. Everything is recomputed by Update, so it needs calling after the
 * screen size changes.
 */
using UnityEngine;

namespace Rebirth1.Sys {
// 縦画面対応のレイアウト初期化
public class	cPortraitLayout {
	// レイアウト画面のサイズ
	int		m_LayoutWidth;
	int		m_LayoutHeight;
	float	m_LayoutAspect;

	// レイアウト画面に対する GUI 座標のスケール
	float	m_LayoutToGUIScale;

	// 横長アスペクトの画面でのレイアウト領域高さ
	float	m_AvailWidth;
	float	m_AvailHeight;

	// 上部グリッド用の変換行列
	Matrix4x4	m_TopMatrix;
	// 下部グリッド用の変換行列
	Matrix4x4	m_BottomMatrix;
	// 中央グリッド用の変換行列
	Matrix4x4	m_MiddleMatrix;

	// 3D空間での各グリッド用の変換行列
	Matrix4x4	m_3DTopMatrix;
	Matrix4x4	m_3DBottomMatrix;
	Matrix4x4	m_3DMiddleMatrix;

	public	cPortraitLayout( int width, int height )
	{
		Logger.info( "(" + width + "," + height + ") screen(" + Screen.width + "," + Screen.height + ")" );
		
		m_LayoutWidth = width;
		m_LayoutHeight = height;
		// Height over width, so this is the layout height per unit of width.
		m_LayoutAspect = (float)height / width;

		// GUI 行列の生成
		calcGUILayout();
	}

	virtual	public void	Update()
	{
		// GUI 行列の再生成
		calcGUILayout();
	}

	public Matrix4x4	topMatrix
	{
		get{ return	m_TopMatrix; }
	}

	public Matrix4x4	bottomMatrix
	{
		get{ return	m_BottomMatrix; }
	}

	public Matrix4x4	middleMatrix
	{
		get{ return	m_MiddleMatrix; }
	}

	public Matrix4x4	_3DTopMatrix
	{
		get{ return	m_3DTopMatrix; }
	}

	public Matrix4x4	_3DBottomMatrix
	{
		get{ return	m_3DBottomMatrix; }
	}

	public Matrix4x4	_3DMiddleMatrix
	{
		get{ return	m_3DMiddleMatrix; }
	}
	
	public float	guiScale
	{
		get{ return	m_LayoutToGUIScale; }
	}

	private		void	calcGUILayout()
	{
		// レイアウト座標から GUI 座標に変換する行列を作る
		
		// 1/ レイアウト高さの領域の表示幅を求める
		//
		//  ---------------  <- Screen.height
		//  |             |
		//  |-------------|  <- m_AvailWidth * aspect
		//  |             |
		//  ---------------  <- Screen.width

		m_AvailWidth = Screen.width;
		m_AvailHeight = m_AvailWidth * m_LayoutAspect;

		// 2/ レイアウト画面の GUI スケールを求める

		m_LayoutToGUIScale = (float)Screen.width / m_LayoutWidth;
		Vector3	layoutScale = Vector3.one;
		layoutScale.x = layoutScale.y = m_LayoutToGUIScale;
		
		Quaternion	noRot = Quaternion.identity;
		
		// 3/ セーフ領域の上下のスペースを測る
		
		float	availSpace = Screen.height - m_AvailHeight;

		// 4/ レイアウト変換
			
		Vector3		topPos = Vector3.zero;
		Vector3		middlePos;
		Vector3		bottomPos;
		
		middlePos = topPos;
		middlePos.y = availSpace / 2;
		
		bottomPos = topPos;
		bottomPos.y = availSpace;
		
		m_TopMatrix = Matrix4x4.TRS( topPos, noRot, layoutScale );
		m_MiddleMatrix = Matrix4x4.TRS( middlePos, noRot, layoutScale );
		m_BottomMatrix = Matrix4x4.TRS( bottomPos, noRot, layoutScale );
		
		// 3D空間での行列生成
		
		Vector3 pos = new Vector3( -Screen.width/2, Screen.height/2, 0 );
		Vector3 scale = new Vector3( 1.0f, -1.0f, 1.0f );
		Matrix4x4 rootMatrix = Matrix4x4.TRS( pos, noRot, scale );

		// The root transform is applied after each anchor's offset and scale.
		m_3DTopMatrix = rootMatrix * m_TopMatrix;
		m_3DMiddleMatrix = rootMatrix * m_MiddleMatrix;
		m_3DBottomMatrix = rootMatrix * m_BottomMatrix;
	}

	public Vector3	 Get3DVectorMiddle( float x, float y, float z )
	{
		return m_3DMiddleMatrix.MultiplyPoint( new Vector3( x, y, z ) );
	}

	public Vector3	 Get3DVectorTop( float x, float y, float z )
	{
		return m_3DTopMatrix.MultiplyPoint( new Vector3( x, y, z ) );
	}

	public Vector3	 Get3DVectorBottom( float x, float y, float z )
	{
		return m_3DBottomMatrix.MultiplyPoint( new Vector3( x, y, z ) );
	}

	/// <summary>
	/// Only x and y are scaled, matching layoutScale, whose z stays 1.
	/// </summary>
	public Vector3	 Get3DVectorScale( float x, float y, float z )
	{
		return new Vector3( x * m_LayoutToGUIScale, y * m_LayoutToGUIScale, z );
	}

} // cPortraitLayout

}	// namespace Rebirth1.Sys {
