/*
 * Builds and tears down a Unity panel that shows one cWeapon: a window backdrop, name, grade,
 * attack and EXP captions and values, two empty marker objects, a thumbnail and a "3D VIEW"
 * button. Every object hangs under a single root GameObject. setWeapon triggers a rebuild only
 * when it receives a different weapon reference. createView always calls destroyView first, so
 * repeated builds never stack objects, and a null weapon leaves nothing on screen. Callers reach
 * the finished panel through getGameObject, which returns null whenever no view exists.
 */
#region using

using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Common;

#endregion using

namespace Rebirth1.Custom
{
//==========================================================================
//==========================================================================
//==========================================================================
public class cSuccessRatio
{

// Constant
const float		WINDOW_WIDTH	    = 640.0f;
const float		WINDOW_HEIGHT	    = 320.0f;

// Member Field
cWeapon			m_Data				= null;
/// <summary>
/// Root that every other object is parented to; it is the object handed out by getGameObject and
/// the last one destroyed.
/// </summary>
UnityEngine.GameObject	m_Parent			= null;
UnityEngine.GameObject	m_Window			= null;
UnityEngine.GameObject	m_Name				= null;
UnityEngine.GameObject	m_SkillCaption		= null;
UnityEngine.GameObject	m_GradeCaption		= null;
UnityEngine.GameObject	m_GradeValue		= null;
UnityEngine.GameObject	m_AttackCaption		= null;
UnityEngine.GameObject	m_AttackValue		= null;
UnityEngine.GameObject	m_ExpCaption		= null;
UnityEngine.GameObject	m_ExpBar			= null;
UnityEngine.GameObject	m_ExpValue			= null;
UnityEngine.GameObject[]	m_MateriaPits		= null;
UnityEngine.GameObject[]	m_Materias			= null;
UnityEngine.GameObject[]	m_MateriaLinks		= null;
UnityEngine.GameObject	m_HorizontalBar		= null;
cWeaponThumbnail	m_Thumbnail		    = null;
UnityEngine.GameObject	m_ViewButton		= null;


//==========================================================================
// コンストラクタ
//==========================================================================
public cSuccessRatio()
{
}
//==========================================================================
// Data設定
//==========================================================================
public	void	setWeapon( cWeapon data )
{
	// This is a reference comparison, so passing the same instance again skips the rebuild even if
	// its stats changed; call createView directly to refresh.
	if ( data != m_Data )
	{
		m_Data	= data;
		createView();	// 再生成
	}
}
//==========================================================================
// 生成
//==========================================================================
public	void	createView()
{
    // Every label uses this one 24-point text factory; it is built before the early return, so it
    // is created even when the weapon is null.
    cTextObjParam param = new cTextObjParam();
    param.fontSize = 24;
    cTextObj text	= new cTextObj(param);

	// 既存のView削除
	destroyView();

	// 装備が無い場合はviewを作らない
	if ( m_Data == null )	return;

	// 親ゲームオブジェクト作成
	m_Parent		= new UnityEngine.GameObject("cSuccessRatio");
	// The root is placed at the layout origin first, so each child's SetPosition offset becomes
	// its offset from the root once it is parented. Moving the root at the end of createView then
	// carries the whole panel with it.
	cLayout.SetPosition(m_Parent.transform, eLayout.LEFT, 0.0f, 0.0f, 0.0f);

	// 空ゲームオブジェクト作成
	m_Window		= cCommonWindow.GenerateObj(WINDOW_WIDTH, WINDOW_HEIGHT, eOriginIs.LEFT_TOP);
	cLayout.SetScale(m_Window.transform);
	// The window sits at z 10, behind the labels at z 0 and the thumbnail at z -1.
	cLayout.SetPosition(m_Window.transform, eLayout.LEFT, 0.0f, 0.0f, 10.0f);
	m_Window.transform.parent	= m_Parent.transform;
    
	// スロン名
	m_Name	    = text.GenerateObj(m_Data.getName(), eOriginIs.LEFT_TOP);
	cLayout.SetScale(m_Name.transform);
	cLayout.SetPosition(m_Name.transform, eLayout.LEFT, 24.0f, 24.0f, 0.0f);
	m_Name.transform.parent		= m_Parent.transform;

	// スキルキャプション	
	m_SkillCaption	= text.GenerateObj("特性", eOriginIs.LEFT_TOP);
	cLayout.SetScale(m_SkillCaption.transform);
	cLayout.SetPosition(m_SkillCaption.transform, eLayout.LEFT, 24.0f, 206.0f, 0.0f);
	m_SkillCaption.transform.parent		= m_Parent.transform;

	// グレード（レアリティ）
	m_GradeCaption	    = text.GenerateObj("Grade :", eOriginIs.LEFT_TOP);
	cLayout.SetScale(m_GradeCaption.transform);
	cLayout.SetPosition(m_GradeCaption.transform, eLayout.LEFT,		160.0f, 56.0f, 0.0f);
	m_GradeCaption.transform.parent		= m_Parent.transform;

	// グレード（レアリティ）
	m_GradeValue	    = text.GenerateObj(m_Data.getRarity().ToString(), eOriginIs.Left);
	cLayout.SetScale(m_GradeValue.transform);
	cLayout.SetPosition(m_GradeValue.transform, eLayout.LEFT,		256.0f, 56.0f, 0.0f);
	m_GradeValue.transform.parent		= m_Parent.transform;

	// 攻撃力
	m_AttackCaption	= text.GenerateObj("攻撃力 :", eOriginIs.LEFT_TOP);
	cLayout.SetScale(m_AttackCaption.transform);
	cLayout.SetPosition(m_AttackCaption.transform, eLayout.LEFT,		160.0f, 88.0f, 0.0f);
	m_AttackCaption.transform.parent		= m_Parent.transform;

	m_AttackValue		= text.GenerateObj(m_Data.getAttack().ToString(), eOriginIs.LEFT_TOP);
	cLayout.SetScale(m_AttackValue.transform);
	cLayout.SetPosition(m_AttackValue.transform, eLayout.LEFT,		256.0f, 88.0f, 0.0f);
	m_AttackValue.transform.parent		= m_Parent.transform;

	// EXP
	m_ExpCaption	    = text.GenerateObj("EXP :", eOriginIs.LEFT_TOP);
	cLayout.SetScale(m_ExpCaption.transform);
	cLayout.SetPosition(m_ExpCaption.transform, eLayout.LEFT,	160.0f, 120.0f, 0.0f);
	m_ExpCaption.transform.parent		= m_Parent.transform;

	// An empty GameObject with only a transform, placed at the same point as the EXP caption.
	m_ExpBar		    = new UnityEngine.GameObject("ExpBar_Dummy");
	cLayout.SetScale(m_ExpBar.transform);
	cLayout.SetPosition(m_ExpBar.transform, eLayout.LEFT,		160.0f, 120.0f, 0.0f);
	m_ExpBar.transform.parent		= m_Parent.transform;

	// Created with empty text and a right-top origin at x 500, one row below the EXP caption.
	m_ExpValue		= text.GenerateObj(string.Empty, eOriginIs.RIGHT_TOP);
	cLayout.SetScale(m_ExpValue.transform);
	cLayout.SetPosition(m_ExpValue.transform, eLayout.LEFT,		500.0f, 152.0f, 0.0f);
	m_ExpValue.transform.parent		= m_Parent.transform;

	// 区切り線
	m_HorizontalBar		= new UnityEngine.GameObject("HorizontalBar_Dummy");
	cLayout.SetScale(m_HorizontalBar.transform);
	cLayout.SetPosition(m_HorizontalBar.transform, eLayout.LEFT,		160.0f, 168.0f, 0.0f);
	m_HorizontalBar.transform.parent		= m_Parent.transform;

	//--サムネイル-----------------------------------
	m_Thumbnail	    = new cWeaponThumbnail();
	m_Thumbnail.setData( m_Data );
	m_Thumbnail.setPosition(eLayout.LEFT, new UnityEngine.Vector3(16.0f, 56.0f, -1.0f));
	m_Thumbnail.getGameObject().transform.parent	= m_Parent.transform;

	//--マテリア装着箇所とマテリアの作成---------------
	int materiaSize;
	// The clamp caps the count at 4, and arrays are allocated only when the count is positive;
	// with 1, both arrays get length 1 and their slots stay null.
	materiaSize	= 1;
	if ( materiaSize > 4 )	materiaSize	= 4;
	if ( materiaSize > 0 )
	{
		m_MateriaPits	= new UnityEngine.GameObject[materiaSize];
		m_Materias		= new UnityEngine.GameObject[materiaSize];
	}
	eMateriaConnect connect =	m_Data.getConnect();
	int					arraySize	=	0;
	// This maps OnePairA to 1 and TwoPairs to 2; any other connect value leaves arraySize at 0.
	switch(connect)
	{
	case	eMateriaConnect.OnePairA:	arraySize=1;	break;
	case	eMateriaConnect.TwoPairs:	arraySize=2;	break;
	}

	//-------------------------------------------------
	// ３Ｄビュー
	//-------------------------------------------------
	m_ViewButton	= cCommonButton.GenerateObj("3D VIEW", 128, null);
	// Unlike the other children, the button is scaled and positioned through Utility.set2D, which
	// receives m_Parent.
	Utility.set2D(m_ViewButton, eLayout.LEFT, new UnityEngine.Vector3(550.0f, 48.0f, 0.0f), UnityEngine.Vector3.one, m_Parent);

	// 親視点のView座標を調整
	cLayout.SetPosition(m_Parent.transform, eLayout.CENTER, 106.5f, 320.0f/2, -200.0f);
}
//==========================================================================
// 破棄
//==========================================================================
public	void	destroyView()
{
	// オブジェクト破棄
	if ( m_Window != null )
	{
		// Unity defers Destroy until the end of the frame. Nulling each field right away stops
		// this instance from touching the dying object and makes a second destroyView call a
		// no-op.
		UnityEngine.GameObject.Destroy(m_Window);
		m_Window	    = null;
	}
	if ( m_Name != null )
	{
		UnityEngine.GameObject.Destroy(m_Name);
		m_Name	    = null;
	}
	if ( m_SkillCaption != null )
	{
		UnityEngine.GameObject.Destroy(m_SkillCaption);
		m_SkillCaption	    = null;
	}
	if ( m_GradeCaption != null )
	{
		UnityEngine.GameObject.Destroy(m_GradeCaption);
		m_GradeCaption	    = null;
	}
	if ( m_GradeValue != null )
	{
		UnityEngine.GameObject.Destroy(m_GradeValue);
		m_GradeValue		= null;
	}
	if ( m_AttackCaption != null )
	{
		UnityEngine.GameObject.Destroy(m_AttackCaption);
		m_AttackCaption	    = null;
	}
	if ( m_AttackValue != null )
	{
		UnityEngine.GameObject.Destroy(m_AttackValue);
		m_AttackValue	    = null;
	}
	if ( m_ExpCaption != null )
	{
		UnityEngine.GameObject.Destroy(m_ExpCaption);
		m_ExpCaption	    = null;
	}
	if ( m_ExpBar != null )
	{
		UnityEngine.GameObject.Destroy(m_ExpBar);
		m_ExpBar		    = null;
	}
	if ( m_ExpValue != null )
	{
		UnityEngine.GameObject.Destroy(m_ExpValue);
		m_ExpValue		    = null;
	}
	if ( m_MateriaPits != null )
	{
		// Slots are checked one by one, so arrays with null entries are walked without calling
		// Destroy on them.
		for ( int i = 0; i < m_MateriaPits.Length; i++ )
		{
			if ( m_MateriaPits[i] == null )	continue;
			UnityEngine.GameObject.Destroy(m_MateriaPits[i]);
			m_MateriaPits[i]	= null;
		}
		m_MateriaPits		    = null;
	}
	if ( m_Materias != null )
	{
		for ( int i = 0; i < m_Materias.Length; i++ )
		{
			if ( m_Materias[i] == null )	continue;
			UnityEngine.GameObject.Destroy(m_Materias[i]);
			m_Materias[i]	= null;
		}
		m_Materias	    = null;
	}
	if ( m_MateriaLinks != null )
	{
		for ( int i = 0; i < m_MateriaLinks.Length; i++ )
		{
			if ( m_MateriaLinks[i] == null )	continue;
			UnityEngine.GameObject.Destroy(m_MateriaLinks[i]);
			m_MateriaLinks[i]	= null;
		}
		m_MateriaLinks		    = null;
	}
	if ( m_HorizontalBar != null )
	{
		UnityEngine.GameObject.Destroy(m_HorizontalBar);
		m_HorizontalBar		    = null;
	}


	// クラス削除
	if ( m_Thumbnail != null )
	{
		// The thumbnail is torn down before the root, so it releases its own objects before the
		// root itself is destroyed.
		m_Thumbnail.destroyView();
		m_Thumbnail	    = null;
	}


	//===================================================
	//	削除
	//===================================================
	Utility.destroy(ref m_ViewButton);

	//===================================================
	//	物体の破棄
	//===================================================
	if( m_Parent != null )
	{
		UnityEngine.GameObject.Destroy(m_Parent);

		m_Parent	= null;
	}
}
//==========================================================================
// ゲームオブジェクト取得
// 戻り値		名称
//==========================================================================
public UnityEngine.GameObject	getGameObject()
{ 
	// Returns null before the first build, after destroyView, or when the weapon is null.
	return m_Parent; 
}

}	// end of class_def

}	// end of namespace
