/*
 * Builds and tears down a catalog panel for one cWeapon: a window backdrop, name, grade, attack
 * and speed rows, a title line, a thumbnail and a materia mount, all parented to one root
 * GameObject. setWeapon rebuilds only when it receives a different weapon reference. createView
 * always clears the previous view with destroyView before building, and builds nothing for a null
 * weapon. The thumbnail and materia mount own their own objects, so destroyView releases them
 * through their own destroyView calls.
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
public class cWeaponCatalogWindow
{

// Constant
const float   WINDOW_WIDTH      = 640.0f;
const float		WINDOW_HEIGHT	= 210.0f;

// Member Field
cWeapon					m_Data              = null;
UnityEngine.GameObject	m_Parent			= null;
UnityEngine.GameObject	m_Window		    = null;
UnityEngine.GameObject	m_Name				= null;
UnityEngine.GameObject	m_SkillCaption		= null;
UnityEngine.GameObject	m_SkillContent		= null;
UnityEngine.GameObject	m_SpecialCaption	= null;
UnityEngine.GameObject	m_SpecialContent	= null;
UnityEngine.GameObject	m_GradeCaption		= null;
UnityEngine.GameObject	m_GradeValue		= null;
UnityEngine.GameObject	m_AttackCaption		= null;
UnityEngine.GameObject	m_AttackValue		= null;
UnityEngine.GameObject	m_SpeedCaption		= null;
UnityEngine.GameObject	m_SpeedValue		= null;
cMateriaMount			m_MateriaMount		= null;
UnityEngine.GameObject	m_TitleBar			= null;
UnityEngine.GameObject	m_HorizontalBar		= null;
cWeaponThumbnail		m_Thumbnail         = null;


//==========================================================================
// コンストラクタ
//==========================================================================
public cWeaponCatalogWindow()
{
}
//==========================================================================
// Data設定
//==========================================================================
public	void	setWeapon( cWeapon data )
{
	// This is a reference comparison, so the same instance with changed values is not redrawn
	// unless createView is called directly.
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
	cTextObjParam    param    = new cTextObjParam();


	// 既存のView削除
	destroyView();

	// 装備が無い場合はviewを作らない
	if ( m_Data == null )	return;

	// 親ゲームオブジェクト作成
	m_Parent		= new UnityEngine.GameObject("cWeaponDetailWindow");
    // The root stays at the layout origin while the children are placed, so their offsets become
    // offsets from it. The final root move at the end of createView shifts the whole panel.
    cLayout.SetPosition(m_Parent.transform, eLayout.LEFT, 0.0f, 0.0f, 0.0f);

	// 空ゲームオブジェクト作成
	m_Window		= cCommonWindow.GenerateObj(WINDOW_WIDTH, WINDOW_HEIGHT, eOriginIs.LEFT_TOP);
    cLayout.SetScale(m_Window.transform);
    cLayout.SetPosition(m_Window.transform, eLayout.LEFT, 0.0f, 0.0f, 10.0f);
	m_Window.transform.parent	= m_Parent.transform;
    
	// テキストパラメータ作成
	param.fontSize	    = 22;
	cTextObj	textPlus	= new cTextObj(param);	// プラス値用
	
	param.fontSize	    = 26;
	cTextObj	text		= new cTextObj(param);
	
	param.fontSize	    = 18;
	cTextObj	textSmall	= new cTextObj(param);

	// 武器名	
	m_Name		= text.GenerateObj(m_Data.getName(), eOriginIs.LEFT_TOP);
    cLayout.SetScale(m_Name.transform);
    cLayout.SetPosition(m_Name.transform, eLayout.LEFT, 24.0f, 16.0f, 0.0f);
	m_Name.transform.parent		= m_Parent.transform;

	//--レベル-----------------------------------------
	m_GradeCaption	    = textPlus.GenerateObj("Grade :", eOriginIs.LEFT_TOP);
    cLayout.SetScale(m_GradeCaption.transform);
	cLayout.SetPosition(m_GradeCaption.transform, eLayout.LEFT,		160.0f, 80.0f, 0.0f);
	m_GradeCaption.transform.parent		= m_Parent.transform;

	// The value in the Grade row comes from getLevel, not from rarity.
	m_GradeValue	    = textPlus.GenerateObj(m_Data.getLevel().ToString(), eOriginIs.LEFT_TOP);
    cLayout.SetScale(m_GradeValue.transform);
	cLayout.SetPosition(m_GradeValue.transform, eLayout.LEFT,		256.0f, 80.0f, 0.0f);
	m_GradeValue.transform.parent		= m_Parent.transform;

	//--攻撃力-----------------------------------------
	m_AttackCaption	= textPlus.GenerateObj("攻撃力 :", eOriginIs.LEFT_TOP);
    cLayout.SetScale(m_AttackCaption.transform);
	cLayout.SetPosition(m_AttackCaption.transform, eLayout.LEFT,		160.0f, 112.0f, 0.0f);
	m_AttackCaption.transform.parent		= m_Parent.transform;

	m_AttackValue		= textPlus.GenerateObj(m_Data.getAttack().ToString(), eOriginIs.LEFT_TOP);
    cLayout.SetScale(m_AttackValue.transform);
	cLayout.SetPosition(m_AttackValue.transform, eLayout.LEFT,		256.0f, 112.0f, 0.0f);
	m_AttackValue.transform.parent		= m_Parent.transform;

	//--攻撃速度---------------------------------------
	m_SpeedCaption	    = textPlus.GenerateObj("攻撃速度 :", eOriginIs.LEFT_TOP);
    // Speed rows go through Utility.set2D with m_Parent, instead of the separate SetScale,
    // SetPosition and parent steps used for the rows above.
    Utility.set2D(m_SpeedCaption, eLayout.LEFT, new UnityEngine.Vector3(160.0f, 144.0f, 0.0f), UnityEngine.Vector3.one, m_Parent);

	// Speed is shown as a percentage with one decimal place; for example, a speed of 0.85 becomes
	// 85.0 and is displayed as "85.0%".
	m_SpeedValue	    = textPlus.GenerateObj((m_Data.getSpeed() * 100.0f).ToString("F1") + "%", eOriginIs.LEFT_TOP);
    Utility.set2D(m_SpeedValue, eLayout.LEFT, new UnityEngine.Vector3(256.0f, 144.0f, 0.0f), UnityEngine.Vector3.one, m_Parent);

	//--装飾-------------------------------------------------
	// タイトル装飾
	m_TitleBar		= cCommonLine.GenerateObj( eLineKind.TWO, 616, eOriginIs.LEFT_TOP);
	Utility.set2D(m_TitleBar, eLayout.LEFT, new UnityEngine.Vector3(12.0f, 42.0f, 0.0f), UnityEngine.Vector3.one, m_Parent);

	//--サムネイル-----------------------------------
	m_Thumbnail	    = new cWeaponThumbnail();
	m_Thumbnail.setData( m_Data );
	m_Thumbnail.setPosition(eLayout.LEFT, new UnityEngine.Vector3(32.0f, 66.0f, -1.0f));
	m_Thumbnail.getGameObject().transform.parent	= m_Parent.transform;

	//--マテリア---------------------------------------
	m_MateriaMount	    = new cMateriaMount();
	m_MateriaMount.setWeapon( m_Data );
    UnityEngine.GameObject obj_mate = m_MateriaMount.getGameObject();
    // The mount's root is positioned at x 470 on the right side of the window, at z -1 like the
    // thumbnail, and then parented under the panel root.
    cLayout.SetPosition(obj_mate.transform, eLayout.LEFT, 470.0f, 60.0f, -1.0f);
	obj_mate.transform.parent	= m_Parent.transform;

	// 親視点のView座標を調整
	cLayout.SetPosition(m_Parent.transform, eLayout.CENTER, 106.5f, 215.0f, -200.0f);
}
//==========================================================================
// 破棄
//==========================================================================
public	void	destroyView()
{
	// オブジェクト破棄
	if ( m_Window != null )
	{
		UnityEngine.GameObject.Destroy(m_Window);
		m_Window	    = null;
	}
	if ( m_Name != null )
	{
		UnityEngine.GameObject.Destroy(m_Name);
		m_Name	    = null;
	}
	// These fields are passed by reference, which lets the helper reassign them, unlike the inline
	// blocks above that null their fields explicitly.
	Utility.destroy(ref	m_SkillCaption);
	Utility.destroy(ref	m_SkillContent);
	Utility.destroy(ref	m_SpecialCaption);
	Utility.destroy(ref	m_SpecialContent);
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
	Utility.destroy(ref	m_SpeedCaption);
	Utility.destroy(ref	m_SpeedValue);
	Utility.destroy(ref	m_TitleBar);
	if ( m_HorizontalBar != null )
	{
		UnityEngine.GameObject.Destroy(m_HorizontalBar);
		m_HorizontalBar		    = null;
	}

	// クラス削除
	if ( m_Thumbnail != null )
	{
		m_Thumbnail.destroyView();
		m_Thumbnail	    = null;
	}
	if ( m_MateriaMount != null )
	{
		// The mount releases its own objects; the field is then cleared so a repeated destroyView
		// skips it.
		m_MateriaMount.destroyView();
		m_MateriaMount	= null;
	}

	//===================================================
	//	物体の破棄
	//===================================================
	if( m_Parent != null )
	{
		// The root is destroyed last, after every owned child and helper has been released.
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
