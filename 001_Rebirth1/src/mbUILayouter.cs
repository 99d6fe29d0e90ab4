/*
 * Draws a labelled GUI box for each table entry whose disp flag is set, after applying the chosen
 * layout. The rects and names come from serialized fields.
 */
using System;
using UnityEngine;
using Rebirth1.Sys;

public class mbUILayouter : MonoBehaviour
{
	public string m_layoutName;
	
	[Serializable] public class cLayoutRectTable
	{
		public string name;
		public Rect rect;
		public bool disp;
		
		public cLayoutRectTable()
		{
			name = string.Empty;
			// New entries start as an unnamed, visible 10x10 box at the origin.
			rect = new Rect(0.0f,0.0f,10.0f,10.0f);
			disp = true;
		}
	}
	public cLayoutRectTable[] m_layoutRectTable;
	
	public eLayout m_layout;
	
	public mbUILayouter()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	void OnGUI()
	{
		cLayout.GUILayout(m_layout);
		
		foreach( cLayoutRectTable it in m_layoutRectTable )
		{
			if( it.disp )
			{
				GUI.Box( it.rect , string.Format("{0}",it.name) );
			}
		}
	}
}
