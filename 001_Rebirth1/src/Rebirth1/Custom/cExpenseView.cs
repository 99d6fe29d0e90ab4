/*
 * Builds a small panel that shows a cost next to the money held, remaking every text object each
 * time new values arrive. setMoney stores both numbers and calls createView. createView first runs
 * destroyView, so an instance never keeps two sets of objects. When the cost is larger than the
 * money, both money texts get the "[c赤]" prefix.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.GM;

namespace Rebirth1.Custom
{
public class cExpenseView
{
	const float WINDOW_WIDTH  = 640.0f;
	const float WINDOW_HEIGHT = 320.0f;
	
	//--------
	private long m_Cost;
	/// <summary>
	/// Last values given to setMoney; calling createView alone redraws this same pair.
	/// </summary>
	private long m_Money;
	
	private GameObject m_Parent;
	//--------
	private GameObject m_CostCaption;
	private GameObject m_CostNumber;
	//--------
	private GameObject m_CurrentCaption;
	private GameObject m_CurrentNumber;
	//--------
	public cExpenseView()
	{
	}
	
	public void setMoney( long cost, long current )
	{
		m_Cost  = cost;
		m_Money = current;
		
		createView();
	}
	
	public void createView()
	{
		destroyView();
		
		m_Parent = new GameObject( "cExpenseView" );
		// Children are placed and attached while the parent sits at the LEFT origin, so the final
		// SetPosition on the parent moves the whole group at once.
		cLayout.SetPosition( m_Parent.transform, eLayout.LEFT, 0.0f, 0.0f, 0.0f );
		cTextObj TextObj = new cTextObj( new cTextObjParam{fontSize=24} );
		
		//----
		m_CostCaption = TextObj.GenerateObj( "費用:", eOriginIs.LEFT_TOP );
		Utility.set2D( m_CostCaption, eLayout.LEFT, new Vector3( -440.0f, 0.0f, 0.0f ), Vector3.one, m_Parent );
		
		m_CostNumber = TextObj.GenerateObj( m_Cost.ToString(), eOriginIs.RIGHT_TOP );
		cLayout.SetScale( m_CostNumber.transform );
		cLayout.SetPosition( m_CostNumber.transform, eLayout.LEFT, 0.0f, 0.0f, 0.0f );
		m_CostNumber.transform.parent = m_Parent.transform;
		
		//----
		string State = string.Empty;
		// Equal amounts are not marked: cost 500 with money 500 leaves State empty, while cost 501
		// adds the prefix.
		if( m_Cost > m_Money )
		{
			State = "[c赤]";
		}
		
		m_CurrentCaption = TextObj.GenerateObj( State + "所持金:", eOriginIs.LEFT_TOP );
		cLayout.SetScale( m_CurrentCaption.transform );
		cLayout.SetPosition( m_CurrentCaption.transform, eLayout.LEFT, -440.0f, 32.0f, 0.0f );
		m_CurrentCaption.transform.parent = m_Parent.transform;
		
		m_CurrentNumber = TextObj.GenerateObj( State + m_Money.ToString(), eOriginIs.RIGHT_TOP );
		cLayout.SetScale( m_CurrentNumber.transform );
		cLayout.SetPosition( m_CurrentNumber.transform, eLayout.LEFT, 0.0f, 32.0f, 0.0f );
		m_CurrentNumber.transform.parent = m_Parent.transform;
		
		cLayout.SetPosition( m_Parent.transform, eLayout.CENTER, 106.5f, 160.0f, -200.0f );
	}
	
	/// <summary>
	/// Each reference is nulled after Destroy, so a second call, or createView straight after,
	/// skips objects that are already gone.
	/// </summary>
	public void destroyView()
	{
		if( m_CostCaption != null )
		{
			GameObject.Destroy( m_CostCaption );
			m_CostCaption = null;
		}
		
		if( m_CostNumber != null )
		{
			GameObject.Destroy( m_CostNumber );
			m_CostNumber = null;
		}
		
		if( m_CurrentCaption != null )
		{
			GameObject.Destroy( m_CurrentCaption );
			m_CurrentCaption = null;
		}
		
		if( m_CurrentNumber != null )
		{
			GameObject.Destroy( m_CurrentNumber );
			m_CurrentNumber = null;
		}
		
		if( m_Parent != null )
		{
			GameObject.Destroy( m_Parent );
			m_Parent = null;
		}
	}
	
	/// <summary>
	/// Null before the first setMoney and after destroyView.
	/// </summary>
	public GameObject getGameObject()
	{
		return m_Parent;
	}
}
}
