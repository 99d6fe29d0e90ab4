/*
 * Draws a weapon panel in a 640 by 320 window with the weapon's name, grade, attack, an EXP row, a
 * thumbnail and a "3D VIEW" button under one parent object. setWeapon keeps the weapon and
 * rebuilds only when the reference changes. createView clears the old objects through destroyView
 * before it builds, so each instance holds at most one panel, and a null weapon leaves none. The
 * per-slot arrays and the placeholder objects are kept in fields so that destroyView can free them
 * along with the rest.
 */
using MateriaIndex = System.Int32;

using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.GM;

namespace Rebirth1.Custom
{
public class cFeverMenu
{
	const float WINDOW_WIDTH  = 640.0f;
	const float WINDOW_HEIGHT = 320.0f;
	
	//--------
	private cWeapon    m_Data;
	//--------
	private GameObject m_Parent      = null;
	
	private GameObject m_Window      = null;
	
	/// <summary>
	/// Every GameObject field comes from createView and is destroyed and set back to null by
	/// destroyView.
	/// </summary>
	private GameObject m_Name        = null;
	private GameObject m_SkillCaption= null;
	
	private GameObject m_GradeCaption= null;
	private GameObject m_GradeValue  = null;
	
	private GameObject m_AttackCaption= null;
	private GameObject m_AttackValue  = null;
	
	private GameObject m_ExpCaption  = null;
	private GameObject m_ExpBar      = null;
	private GameObject m_ExpValue    = null;
	
	/// <summary>
	/// Slot arrays; createView allocates the first two, and destroyView loops over each, skipping
	/// empty entries.
	/// </summary>
	private GameObject[] m_MateriaPits = null;
	private GameObject[] m_Materias    = null;
	private GameObject[] m_MateriaLinks= null;
	
	private GameObject m_HorizontalBar = null;
	
	/// <summary>
	/// Manages its own objects, so it is torn down with its destroyView instead of a direct Destroy
	/// here.
	/// </summary>
	private cWeaponThumbnail m_Thumbnail = null;
	
	private GameObject m_ViewButton;
	//--------
	public cFeverMenu()
	{
	}
	
	/// <summary>
	/// Reference equality: a changed field on the same cWeapon is not picked up here, so createView
	/// has to be called directly to show it. Passing null after a weapon empties the panel.
	/// </summary>
	public void setWeapon( cWeapon data )
	{
		// 同じなら何もしない
		if( data == m_Data ) return;
			
		m_Data = data;
		createView();
	}
	
	public void createView()
	{
		destroyView();
		
		// 削除したり、メニューを閉じた時などの対応
		if( m_Data == null )
		{
			return;
		}
		
		// While the parent is at the LEFT origin the children are placed and attached, so the
		// final SetPosition call shifts the whole group together.
		m_Parent = new GameObject("cFeverMenu");
		cLayout.SetPosition( m_Parent.transform, eLayout.LEFT, 0.0f, 0.0f, 0.0f );
	
		m_Window = cCommonWindow.GenerateObj( WINDOW_WIDTH, WINDOW_HEIGHT, eOriginIs.LEFT_TOP );
		cLayout.SetScale( m_Window.transform );
		// The window uses z 10, further along z than the texts at 0 and the thumbnail at -1.
		cLayout.SetPosition( m_Window.transform, eLayout.LEFT, 0.0f, 0.0f, 10.0f );
		m_Window.transform.parent = m_Parent.transform;
		
	cTextObj TextObj = new cTextObj( new cTextObjParam{fontSize=24});
		
		//----
		m_Name = TextObj.GenerateObj( m_Data.getName(), eOriginIs.LEFT_TOP );
		cLayout.SetScale( m_Name.transform );
		cLayout.SetPosition( m_Name.transform, eLayout.LEFT, 24.0f, 24.0f, 0.0f );
		m_Name.transform.parent = m_Parent.transform;
		
		//----
		m_SkillCaption = TextObj.GenerateObj( "特性", eOriginIs.LEFT_TOP );
		cLayout.SetScale( m_SkillCaption.transform );
		cLayout.SetPosition( m_SkillCaption.transform, eLayout.LEFT, 24.0f, 206.0f, 0.0f );
		m_SkillCaption.transform.parent = m_Parent.transform;
		//---
		m_GradeCaption = TextObj.GenerateObj( "Grade :", eOriginIs.LEFT_TOP );
		cLayout.SetScale( m_GradeCaption.transform );
		cLayout.SetPosition( m_GradeCaption.transform, eLayout.LEFT, 160.0f, 56.0f, 0.0f );
		m_GradeCaption.transform.parent = m_Parent.transform;
		//---
		m_GradeValue = TextObj.GenerateObj( m_Data.getRarity().ToString(), eOriginIs.Left );
		cLayout.SetScale( m_GradeValue.transform );
		cLayout.SetPosition( m_GradeValue.transform, eLayout.LEFT, 256.0f, 56.0f, 0.0f );
		m_GradeValue.transform.parent = m_Parent.transform;
		//---
		m_AttackCaption = TextObj.GenerateObj( "攻撃力 :", eOriginIs.LEFT_TOP );
		cLayout.SetScale( m_AttackCaption.transform );
		cLayout.SetPosition( m_AttackCaption.transform, eLayout.LEFT, 160.0f, 88.0f, 0.0f );
		m_AttackCaption.transform.parent = m_Parent.transform;
		//---
		m_AttackValue = TextObj.GenerateObj( m_Data.getAttack().ToString(), eOriginIs.LEFT_TOP );
		cLayout.SetScale( m_AttackValue.transform );
		cLayout.SetPosition( m_AttackValue.transform, eLayout.LEFT, 256.0f, 88.0f, 0.0f );
		m_AttackValue.transform.parent = m_Parent.transform;
		//----
		m_ExpCaption = TextObj.GenerateObj( "EXP :", eOriginIs.LEFT_TOP );
		cLayout.SetScale( m_ExpCaption.transform );
		cLayout.SetPosition( m_ExpCaption.transform, eLayout.LEFT, 160.0f, 120.0f, 0.0f );
		m_ExpCaption.transform.parent = m_Parent.transform;
		//---
		m_ExpBar = new GameObject("ExpBar_Dummy");
		cLayout.SetScale( m_ExpBar.transform );
		cLayout.SetPosition( m_ExpBar.transform, eLayout.LEFT, 160.0f, 120.0f, 0.0f );
		m_ExpBar.transform.parent = m_Parent.transform;
		//---
		m_ExpValue = TextObj.GenerateObj( string.Empty, eOriginIs.RIGHT_TOP );
		cLayout.SetScale( m_ExpValue.transform );
		cLayout.SetPosition( m_ExpValue.transform, eLayout.LEFT, 500.0f, 152.0f, 0.0f );
		m_ExpValue.transform.parent = m_Parent.transform;
		//----
		m_HorizontalBar = new GameObject("HorizontalBar_Dummy");
		cLayout.SetScale( m_HorizontalBar.transform );
		cLayout.SetPosition( m_HorizontalBar.transform, eLayout.LEFT, 160.0f, 168.0f, 0.0f );
		m_HorizontalBar.transform.parent = m_Parent.transform;
		//----
		m_Thumbnail = new cWeaponThumbnail();
		m_Thumbnail.setData( m_Data );
		m_Thumbnail.setPosition( eLayout.LEFT, new Vector3( 16.0f, 56.0f, -1.0f ) );
		m_Thumbnail.getGameObject().transform.parent = m_Parent.transform;
		
		//----
		int pits = 1;
		if( pits > 4 ) pits = 4;
		if( pits > 0 )
		{
			m_MateriaPits = new GameObject[pits];
			m_Materias    = new GameObject[pits];
		}
			
		eMateriaConnect Connect = m_Data.getConnect();
		int BarNum = 0;
		switch( Connect )
		{
		case eMateriaConnect.OnePairA: BarNum = 1; break;
		case eMateriaConnect.TwoPairs: BarNum = 2; break;
		default: break;
		}
		
		//-----
	m_ViewButton = cCommonButton.GenerateObj( "3D VIEW", 128, null );
	// set2D parents the button to m_Parent directly, while the text objects above are attached by
	// hand.
	Utility.set2D( m_ViewButton, eLayout.LEFT, new Vector3( 550.0f, 48.0f, 0.0f ), Vector3.one, m_Parent );
	
		//----
		cLayout.SetPosition( m_Parent.transform, eLayout.CENTER, 106.5f, 160.0f, -200.0f );
	}
	
	/// <summary>
	/// Children are freed first, then the thumbnail's objects, the button and finally the parent.
	/// Each reference is nulled, so repeated calls skip what is gone, and since Destroy finishes at
	/// the end of the frame the old objects coexist briefly with a rebuilt panel.
	/// </summary>
	public void destroyView()
	{
		if( m_Window != null )
		{
			GameObject.Destroy( m_Window );
			m_Window = null;
		}
		
		if( m_Name != null )
		{
			GameObject.Destroy( m_Name );
			m_Name = null;
		}
		
		if( m_SkillCaption != null )
		{
			GameObject.Destroy( m_SkillCaption );
			m_SkillCaption = null;
		}
		
		if( m_GradeCaption != null )
		{
			GameObject.Destroy( m_GradeCaption );
			m_GradeCaption = null;
		}
		
		if( m_GradeValue != null )
		{
			GameObject.Destroy( m_GradeValue );
			m_GradeValue = null;
		}
		
		if( m_AttackCaption != null )
		{
			GameObject.Destroy( m_AttackCaption );
			m_AttackCaption = null;
		}
		
		if( m_AttackValue != null )
		{
			GameObject.Destroy( m_AttackValue );
			m_AttackValue = null;
		}
		
		if( m_ExpCaption != null )
		{
			GameObject.Destroy( m_ExpCaption );
			m_ExpCaption = null;
		}
		
		if( m_ExpBar != null )
		{
			GameObject.Destroy( m_ExpBar );
			m_ExpBar = null;
		}
		
		if( m_ExpValue != null )
		{
			GameObject.Destroy( m_ExpValue );
			m_ExpValue = null;
		}
		
		if( m_MateriaPits != null )
		{
			for( int i = 0; i < m_MateriaPits.Length; i++ )
			{
				if( m_MateriaPits[i] == null ) continue;
				
				GameObject.Destroy( m_MateriaPits[i] );
				m_MateriaPits[i] = null;
			}
			m_MateriaPits = null;
		}
		
		if( m_Materias != null )
		{
			for( int i = 0; i < m_Materias.Length; i++ )
			{
				if( m_Materias[i] == null ) continue;
				
				GameObject.Destroy( m_Materias[i] );
				m_Materias[i] = null;
			}
			m_Materias = null;
		}
		
		if( m_MateriaLinks != null )
		{
			for( int i = 0; i < m_MateriaLinks.Length; i++ )
			{
				if( m_MateriaLinks[i] == null ) continue;
				
				GameObject.Destroy( m_MateriaLinks[i] );
				m_MateriaLinks[i] = null;
			}
			m_MateriaLinks = null;
		}
		
		if( m_HorizontalBar != null )
		{
			GameObject.Destroy( m_HorizontalBar );
			m_HorizontalBar = null;
		}
		
		if( m_Thumbnail != null )
		{
			m_Thumbnail.destroyView();
			m_Thumbnail = null;
		}
		
		Utility.destroy( ref m_ViewButton );
		
		// The parent is released last, once every child has been handled separately.
		if( m_Parent != null )
		{
			GameObject.Destroy( m_Parent );
			m_Parent = null;
		}
	}
	
	/// <summary>
	/// Null before any non-null weapon is shown, and again after destroyView or setWeapon(null).
	/// </summary>
	public GameObject getGameObject()
	{
		return m_Parent;
	}
}
}
